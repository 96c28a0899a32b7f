/*
 * Runs a 24-cell pick game in which each cell hides a random prize and IsPop tracks which cells
 * are still unopened. Go checks the balance, then sets the pick count from the bet and takes the
 * bet from ScoreVM.Balance. A pick is made by setting SelectedPop to a 1-based cell number and
 * then calling CollectBonus, which reads that cell and adds to or multiplies CurrentPlayScore.
 * Reset reopens every cell and deals a new board.
 */
using Plugin.Maui.Audio;
using System.Threading.Tasks;

namespace PirateTreasure.ViewModels
{
    public class Game3VM
    {
        IAudioPlayer PopPlayer;

        /// <summary>
        /// Indexed in parallel with Board; true means the cell is still closed.
        /// </summary>
        public bool[] IsPop { get; set; }
        public Prize[] Board { get; set; }
        public int CurrentPlayScore { get; set; } = 0;
        private int selectedpop = 0;

        /// <summary>
        /// Holds a 1-based cell number, where 0 means none and leaves IsPop untouched. For example,
        /// setting 5 marks IsPop[4] as opened.
        /// </summary>
        public int SelectedPop
        {
            get => selectedpop;
            set
            {
                selectedpop = value;
                if (selectedpop > 0) IsPop[selectedpop - 1] = false; // Одновременно ставим признак что попап будет закрыт
            }
        }
        private int betSize = 100;
        public int BetSize
        {
            get => betSize;
            set
            {
                if (value > 0 && value <= 900)
                {
                    betSize = value;
                }
            }
        }

        public string PushNumber
        {
            get => $"{PushCounter}";
        }
        


        public Game3VM()
        {
            PushCounter = 1;
            BetSize = 100;

            IsPop = new bool[24];
            for (int i = 0; i < 24; i++) 
                IsPop[i] = true;

            Board = new Prize[24];
            GenerateNewBoard();
            InitializeSounds();
        }

        private async void InitializeSounds()
        {
            PopPlayer = AudioManager.Current.CreatePlayer(await FileSystem.OpenAppPackageFileAsync("pop.mp3"));
        }

        private int pushCounter = 1;
        public int PushCounter
        {
            get => pushCounter;
            set
            {
                if (value >= 0) pushCounter = value;
            }
        }

        private bool playInProgress = false;
        public bool PlayInProgress
        {
            get => playInProgress;
            set => playInProgress = value;
        }

        /// <summary>
        /// Returns true when a low balance blocks play. Otherwise a bet of 200 gives two picks and
        /// takes 200 from the balance.
        /// </summary>
        public async Task <bool> Go()
        {
            bool s = await CheckLowBalance();
            if (!s)
            {
                PlayInProgress = true;
                PushCounter = betSize / 100;
                ScoreVM.Balance -= betSize;
            }
            return s;
        }

        public void Reset()
		{
            SelectedPop = 0;
            BetSize = 100;
            CurrentPlayScore = 0;
            PushCounter = 1;
            PlayInProgress = false;
            for (int i = 0; i < 24; i++)
                IsPop[i] = true;
            GenerateNewBoard();
        }

        /// <summary>
        /// Draws 0 to 100 for each cell: 96-100 (5 of 101 values) Triple, 81-95 Double, 61-80
        /// OneHundred, 16-60 Fifty and 0-15 Zero.
        /// </summary>
        private void GenerateNewBoard()
        {
            Random random = new Random();
            int randnum;
           
           
            for (int i = 0; i < 24; i++)
            {
                randnum = random.Next(0, 101);
                if (randnum > 95)
                    Board[i] = Prize.Triple;
                else if (randnum > 80)
                    Board[i] = Prize.Double;
                else if (randnum > 60)
                    Board[i] = Prize.OneHundred;
                else if (randnum > 15)
                    Board[i] = Prize.Fifty;
                else
                    Board[i] = Prize.Zero;
            }
        }
        

        

        /// <summary>
        /// SelectedPop must be 1 to 24 first. Multipliers act on the score so far, so order
        /// matters: Fifty then Double gives 100, while Double then Fifty from zero gives 50. The
        /// returned text is the prize's label.
        /// </summary>
        public async Task <string> CollectBonus()
        {

            if (Preferences.Default.Get("Sounds", true)) PopPlayer.Play();
            VibrationVM.VibrateShort();
            

            switch (Board[SelectedPop - 1])
            {
                case Prize.Zero:
                    return "0";
                case Prize.Fifty:
                    CurrentPlayScore += 50;
                    return "50";
                case Prize.OneHundred:
                    CurrentPlayScore += 100;
                    return "100";
                case Prize.Double:
                    CurrentPlayScore *= 2;
                    return "x2";
                case Prize.Triple:
                    CurrentPlayScore *= 3;
                    return "x3";

            }
            return "0";
        }

        public async Task <bool> CheckLowBalance()
        {

            if (BetSize > ScoreVM.Balance)
            {
                if (await App.Current.MainPage.DisplayAlert("Low balance", "Your balance is low. Do you want to reset your account?", "Yes", "No"))
                {
                    NavigationVM.PrevPage = "//game3";
                    await Shell.Current.GoToAsync("///settings");
                }
                return true;
            }
            else return false;
        }
    }
}
