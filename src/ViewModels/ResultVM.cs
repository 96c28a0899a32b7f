namespace PirateTreasure.ViewModels
{
    /// <summary>
    /// Static fields that hold the last game's outcome for the result page.
    /// </summary>
    public static class ResultVM
    {
        public static GameResult Game1 { get; set; }
        public static bool IsWin { get; set; }

        private static int score;
        /// <summary>
        /// Setting a round's score marks it as not yet added to the balance.
        /// </summary>
        public static int Score
        {
            get => score;
            set
            {
                score = value;
                IsCredited = false;
            }
        }

        /// <summary>
        /// True once the result page has added Score to the balance.
        /// </summary>
        public static bool IsCredited { get; set; }

        public static Navigation ReturnTo { get; set; }
    }
}
