namespace PirateTreasure.ViewModels
{
    public static class ScoreVM
    {
        public const int MaxBet = 900;
        /// <summary>
        /// The default balance is 3000. Writes of zero or less are ignored, so a bet that would
        /// take the balance to exactly 0 or below leaves the stored value unchanged.
        /// </summary>
        public static int Balance
        { 
            get => Preferences.Default.Get("Balance", 3000);
            set 
            { 
                if (value > 0) Preferences.Default.Set("Balance", value);
            }
        }
    }
}
