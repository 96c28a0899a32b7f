/*
 * Runs a coin flip with four multiplier prizes. Flip checks the balance, takes the bet, then draws
 * four multipliers from 0 to 3, shown through the PrizeNDisplay strings. CoinSelected records
 * which coin was played, and Reset shows x1 on all four.
 */
using Plugin.Maui.Audio;

namespace PirateTreasure.ViewModels
{
    public class Game4VM
    {

        IAudioPlayer FlipPlayer;

        public int CoinSelected { get; set; } // Номер какой монетой сыграли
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

        public int Prize1 { get; set; }
        public int Prize2 { get; set; }
        public int Prize3 { get; set; }
        public int Prize4 { get; set; }

        public string Prize1Display { get => $"х{Prize1}"; }
        public string Prize2Display { get => $"х{Prize2}"; }
        public string Prize3Display { get => $"х{Prize3}"; }
        public string Prize4Display { get => $"х{Prize4}"; }

		public Game4VM()
        {
            BetSize = 100;
            InitializeSounds();
		}

        private async void InitializeSounds()
        {
            FlipPlayer = AudioManager.Current.CreatePlayer(await FileSystem.OpenAppPackageFileAsync("coin.mp3"));
        }

        public async Task <bool> Go()
        {
            return await CheckLowBalance();
        }

        /// <summary>
        /// Returns without charging if the balance is too low. The draws repeat until the four
        /// values are neither all 1 nor all 0, so neither 1,1,1,1 nor 0,0,0,0 ever appears.
        /// </summary>
        public async Task Flip()
        {
            if (await CheckLowBalance()) return;

            if (Preferences.Default.Get("Sounds", true)) FlipPlayer.Play();
            VibrationVM.VibrateShort();

            


            ScoreVM.Balance -= BetSize;

            while (true)
            {
                Prize1 = GeneratePrize();
                Prize2 = GeneratePrize();
                Prize3 = GeneratePrize();
                Prize4 = GeneratePrize();

                if (Prize1 == 1 && Prize2 == 1 && Prize3 == 1 && Prize4 == 1) continue;
                if (Prize1 == 0 && Prize2 == 0 && Prize3 == 0 && Prize4 == 0) continue;

                break;
            }

		}

        /// <summary>
        /// Draws 1 to 100: 91-100 give 3, 76-90 give 2, 51-75 give 1 and 1-50 give 0, so half the
        /// draws are 0.
        /// </summary>
        private int GeneratePrize()
        {
			Random random = new Random();
			var randnum = random.Next(1, 101);
			if (randnum > 90)
				return 3;
			else if (randnum > 75)
				return 2;
			else if (randnum > 50)
				return 1;
			else
				return 0;
		}

        /// <summary>
        /// BetSize and CoinSelected keep their values.
        /// </summary>
        public void Reset()
		{
            Prize1 = 1;
            Prize2 = 1;
            Prize3 = 1;
            Prize4 = 1;

		}
        public async Task<bool> CheckLowBalance()
        {
            
            if (BetSize > ScoreVM.Balance)
            {
                if (await App.Current.MainPage.DisplayAlert("Low balance", "Your balance is low. Do you want to reset your account?", "Yes", "No"))
                {
                   NavigationVM.PrevPage = "//game4";
                   await Shell.Current.GoToAsync("///settings");
                }
                return true;
            }
            else return false;
        }

        /// <summary>
        /// Stops playback only when the Sounds preference is on.
        /// </summary>
        public void StopSound()
        {
            if (Preferences.Default.Get("Sounds", true)) FlipPlayer.Stop();
        }
    }
}
