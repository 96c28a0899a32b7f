namespace PirateTreasure.ViewModels
{
    public static class ScoreVM
    {
        public const int MaxBet = 900;
        /// <summary>
        /// The default balance is 3000. Writes below zero are ignored, so a bet of the whole balance
        /// takes it to 0, and one that would take it below leaves the stored value unchanged.
        /// </summary>
        public static int Balance
        { 
            get => Preferences.Default.Get("Balance", 3000);
            set 
            { 
                if (value >= 0) Preferences.Default.Set("Balance", value);
            }
        }
    }
}
