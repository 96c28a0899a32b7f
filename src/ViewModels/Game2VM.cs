/*
 * Runs a prize wheel where a bet buys a number of spins. Each Spin picks a prize by weighted
 * chance, adds its value to CurrentPlayScore and returns the wheel angle for that prize. Setting
 * PlayInProgress to true starts a round: it sets the spin count and takes the bet from
 * ScoreVM.Balance. Reset ends the round, and the spin sound stops when the app goes to sleep.
 */
using Plugin.Maui.Audio;

namespace PirateTreasure.ViewModels
{
    public class Game2VM
    {

        IAudioPlayer SpinPlayer;

        /// <summary>
        /// Running total of prize values for the round; a Zero prize adds nothing.
        /// </summary>
        public int CurrentPlayScore { get; set; } = 0;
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

        public string SpinNumber
        {
            get => $"{SpinCounter}";
        }

        

        private int spinCounter = 1;
        /// <summary>
        /// Negative values are ignored and the previous count is kept.
        /// </summary>
        public int SpinCounter
        {
            get => spinCounter;
            set 
            {
                if (value >= 0) spinCounter = value;
            } 
        }

        private bool playInProgress = false;
        /// <summary>
        /// Only true has an effect: a bet of 300 gives three spins and takes 300 from the balance.
        /// Setting false is ignored, which is why Reset writes the field directly.
        /// </summary>
        public bool PlayInProgress 
        { 
            get => playInProgress; 
            set
            {
                if (value)
                {
                    SpinCounter = betSize / 100;
                    playInProgress = value;
                    ScoreVM.Balance -= betSize;
                }
            }
        }
        /// <summary>
        /// Angle for the last prize, the same value Spin returned.
        /// </summary>
        public int CurrentDiffAngle
        {
            get => GetRotateAngle(CurrentPrize);
        }
        public WheelValue CurrentPrize { get; set;}

        /// <summary>
        /// Subscribes to the app's Sleep event, so the spin sound stops when the app goes to the
        /// background.
        /// </summary>
        public Game2VM()
        {
            CurrentPrize = WheelValue.OneHundred;
            BetSize = 100;
            SpinCounter = 1;
            (Application.Current as App).Sleep += Game2VM_Sleep;
            InitializeSounds();
        }

        private void Game2VM_Sleep(object sender, EventArgs e)
        {
            StopSounds();
        }

        public void StopSounds()
        {
            SpinPlayer?.Stop();
        }

        private async void InitializeSounds()
        {
            SpinPlayer = AudioManager.Current.CreatePlayer(await FileSystem.OpenAppPackageFileAsync("spin.mp3"));
        }

        /// <summary>
        /// Draws a number from 0 to 1000 inclusive and maps bands to prizes: 991-1000 (10 values)
        /// EightHundred, 971-990 SevenHundred, 951-970 SixHundred, 901-950 FiveHundred, 851-900
        /// FourHundred, 801-850 ThreeHundred, 601-800 OneHundred and 0-600 Zero. For example, 975
        /// gives SevenHundred, adds 700 and returns 90. It does not change SpinCounter.
        /// </summary>
        public async Task <int> Spin()
        {
           
            if (Preferences.Default.Get("Sounds", true)) SpinPlayer.Play();
            VibrationVM.VibrateShort();

            Random random = new();
            int randnum = random.Next(0, 1001);
            if (randnum > 990)
                CurrentPrize = WheelValue.EightHundred;
            else if (randnum > 970)
                CurrentPrize = WheelValue.SevenHundred;
            else if (randnum > 950)
                CurrentPrize = WheelValue.SixHundred;
            else if (randnum > 900)
                CurrentPrize = WheelValue.FiveHundred;
            else if (randnum > 850)
                CurrentPrize = WheelValue.FourHundred;
            else if (randnum > 800)
                CurrentPrize = WheelValue.ThreeHundred;
            else if (randnum > 600)
                CurrentPrize = WheelValue.OneHundred;
            else 
                CurrentPrize = WheelValue.Zero;

            switch (CurrentPrize)
            {
                case WheelValue.OneHundred:
                    CurrentPlayScore += 100;
                    break;
                case WheelValue.ThreeHundred:
                    CurrentPlayScore += 300;
                    break;         
                case WheelValue.FourHundred:
                    CurrentPlayScore += 400;
                    break;
                case WheelValue.FiveHundred:
                    CurrentPlayScore += 500;
                    break;
                case WheelValue.SixHundred:
                    CurrentPlayScore += 600;
                    break;
                case WheelValue.SevenHundred:
                    CurrentPlayScore += 700;
                    break;
                case WheelValue.EightHundred:
                    CurrentPlayScore += 800;
                    break;
			}

            return GetRotateAngle(CurrentPrize);

        }

        

        /// <summary>
        /// Prizes sit 45 degrees apart: OneHundred at 0, EightHundred at 45, SevenHundred at 90 and
        /// so on to Zero at 315. An unlisted value falls back to 0.
        /// </summary>
        private int GetRotateAngle(WheelValue state)
        {
           
            switch (state)
            {
                case WheelValue.Zero:
                    return 315;
                case WheelValue.OneHundred:
                    return 0;
                case WheelValue.ThreeHundred:
                    return 270;
                case WheelValue.FourHundred:
                    return 225;
                case WheelValue.FiveHundred:
                    return 180;
                case WheelValue.SixHundred:
                    return 135;
                case WheelValue.SevenHundred:
                    return 90;
                    case WheelValue.EightHundred:
                        return 45;
                default: 
                    return 0;
        }
        }

        /// <summary>
        /// Writes playInProgress directly because the property setter ignores false. CurrentPrize
        /// is left as it was.
        /// </summary>
        public void Reset()
		{
            BetSize = 100;
            CurrentPlayScore = 0;
            SpinCounter = 1;
            playInProgress = false;
		}

        /// <summary>
        /// Returns true when the bet exceeds the balance; accepting the reset stores //game2 as the
        /// page to return to.
        /// </summary>
        public async Task<bool> CheckLowBalance()
        {

            if (BetSize > ScoreVM.Balance)
            {
                if (await App.Current.MainPage.DisplayAlert("Low balance", "Your balance is low. Do you want to reset your account?", "Yes", "No"))
                {
                    NavigationVM.PrevPage = "//game2";
                    await Shell.Current.GoToAsync("///settings");
                }
                return true;
            }
            else return false;
        }

    }
}
