namespace PirateTreasure.ViewModels
{
    /// <summary>
    /// Static fields that hold the last game's outcome for the result page.
    /// </summary>
    public static class ResultVM
    {
        public static GameResult Game1 { get; set; }
        public static bool IsWin { get; set; }

        public static int Score { get; set; }

        public static Navigation ReturnTo { get; set; }
    }
}
