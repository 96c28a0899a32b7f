/*
 * Runs a tic-tac-toe round on a nine-cell board where the player places Blue and the device
 * answers with Yellow. A tap enters through SetPlayerMove, which marks the cell, raises
 * UpdateBoard and starts WinCheck. After 500 ms WinCheck_Elapsed looks for a result and, if there
 * is none, starts Cooldown, whose handler places the reply through GameMove and checks again.
 * GameMoveProcessing stays set from the tap until the reply is placed, and GameOver blocks further
 * moves until Reset. Win, Lose and Draw report the outcome, Result names the winning line, and the
 * bet is checked against ScoreVM.Balance.
 */
using Plugin.Maui.Audio;
using System.Threading.Tasks;

namespace PirateTreasure.ViewModels
{
    public class Game1VM
    {
        /// <summary>
        /// Static one-shot timers: with AutoReset false, each Start fires Elapsed once. Elapsed
        /// runs on a thread-pool thread, so the handlers below and the events they raise run off
        /// the UI thread.
        /// </summary>
        static System.Timers.Timer Cooldown; // Время перед ходом противника
        /// <summary>
        /// Started by SetPlayerMove; its handler decides whether Cooldown starts at all.
        /// </summary>
        static System.Timers.Timer WinCheck; // Время между ходом игрока и проверкой выигрыша. Чтобы блики не мешали глазу

        /// <summary>
        /// Sound1Player plays on the player's tap and Sound2Player on the reply; InitializeSounds
        /// assigns both after construction returns.
        /// </summary>
        IAudioPlayer Sound1Player;
        IAudioPlayer Sound2Player;
        /// <summary>
        /// When true, GenerateGameMove skips the line rules and lets MakeRandomMove pick any empty
        /// cell.
        /// </summary>
        bool IsEasyMode = false; // Это игра со случайными ходами

        /// <summary>
        /// Win, Lose and Draw come from CheckWinConditions, which runs inside timer handlers, so
        /// subscribers run on that thread; Result is already set when Win or Lose fires.
        /// </summary>
        public event EventHandler Draw;
        public event EventHandler Win;
        public event EventHandler Lose;
        /// <summary>
        /// Raised once per filled cell: from SetPlayerMove on the caller's thread and from GameMove
        /// on a timer thread.
        /// </summary>
        public event EventHandler UpdateBoard;
       

        /// <summary>
        /// Cells are indexed row by row: 0-2 top, 3-5 middle, 6-8 bottom. State.None marks an empty
        /// cell.
        /// </summary>
        public State[] Board { get; set; }
        private int betSize = 100;
        /// <summary>
        /// A value outside 1..900 is dropped and the previous bet is kept. For example, setting 950
        /// leaves 100 in place.
        /// </summary>
        public int BetSize
        {
            get => betSize;
            set // Обязательно нужно делать проверку, так как это двустороннее связывание
            {
                if (value > 0 && value <= 900)
                {
                    betSize = value;
                }
            }
        }
        /// <summary>
        /// Reads the whole board on every get and is true only when all nine cells are State.None.
        /// </summary>
        public bool IsFirstMove // Признак это первый ход или нет
        {
            get
            {
                bool result = true; // Считаем что пусто
                foreach (var x in Board) // Если в массиве есть не нули, значит ходы были
                {
                    if (x != State.None)
                        result = false;
                }
                return result;
            }
        }
        /// <summary>
        /// SetPlayerMove sets it and Cooldown_Elapsed clears it once the reply is placed; while it
        /// is set, further taps are ignored.
        /// </summary>
        public bool GameMoveProcessing { get; set; }
        /// <summary>
        /// Set by CheckWinConditions on a win, a loss or a full board, and cleared only by Reset.
        /// </summary>
        public bool GameOver { get; set; }
        /// <summary>
        /// Set by the line checks just before Win or Lose is raised. A draw leaves it as it was.
        /// </summary>
        public GameResult Result { get; set; }

        public Game1VM()
        {
            Board = new State[9];
            Cooldown = new System.Timers.Timer(500);
            Cooldown.Elapsed += Cooldown_Elapsed;
            // Because AutoReset is false, each step of the turn runs only when the previous step
            // starts the next timer.
            Cooldown.AutoReset = false;

            WinCheck = new System.Timers.Timer(500);
            WinCheck.Elapsed += WinCheck_Elapsed;
            WinCheck.AutoReset = false;

            InitializeSounds();
        }

        /// <summary>
        /// Async void and not awaited by the constructor, so the two players are assigned only
        /// after both package files have opened.
        /// </summary>
        private async void InitializeSounds()
        {
            Sound1Player = AudioManager.Current.CreatePlayer(await FileSystem.OpenAppPackageFileAsync("player_move.mp3"));
            Sound2Player = AudioManager.Current.CreatePlayer(await FileSystem.OpenAppPackageFileAsync("game_move.mp3"));

        }

        /// <summary>
        /// Returns true whenever the bet exceeds the balance, whether or not the user accepts the
        /// reset; for example, a balance of 60 and a bet of 100 give true. Accepting stores this
        /// game's route in NavigationVM.PrevPage before opening settings, so that page knows where
        /// to return.
        /// </summary>
        public async Task<bool> CheckLowBalance()
        {

            if (BetSize > ScoreVM.Balance)
            {
                if (await App.Current.MainPage.DisplayAlert("Low balance", "Your balance is low. Do you want to reset your account?", "Yes", "No"))
                {
                    NavigationVM.PrevPage = "//game1";
                    await Shell.Current.GoToAsync("///settings");
                }
                return true;
            }
            else return false;
        }

        /// <summary>
        /// Runs 500 ms after the player's move. If that move ended the game, Cooldown is not
        /// started, so no reply is placed and GameMoveProcessing stays set; GameOver already blocks
        /// further taps.
        /// </summary>
        private void WinCheck_Elapsed(object sender, System.Timers.ElapsedEventArgs e)
        {
            if (!GameOver)
            {
                if (!CheckWinConditions()) // Если игра еще не окончена, ходит игра
                {
                    Cooldown.Start();
                }
            }
        }

        /// <summary>
        /// Runs 500 ms after WinCheck found no result. GameMoveProcessing is cleared only after the
        /// reply and its result check, so taps are ignored for the whole gap of about one second.
        /// </summary>
        private void Cooldown_Elapsed(object sender, System.Timers.ElapsedEventArgs e)
        {
            GameMove();
            GameMoveProcessing = false;
        }

        /// <summary>
        /// Checks rows, then columns, then diagonals, then a full board, and stops at the first
        /// hit. Because lines come first, a move that fills the last cell and completes a line
        /// counts as a win or loss, not a draw: Blue on 0, 4 and 8 on a full board raises Win only.
        /// </summary>
        public bool CheckWinConditions()
        {
            if (CheckHorizontalWinConditions())
            {
                GameOver = true;
                return true;
            }
            if (CheckVerticalWinConditions())
            {
                GameOver = true;
                return true;
            }
            if (CheckDiagonalWinConditions())
            {
                GameOver = true;
                return true;
            }
            if (CheckFullBoard())
            {
                GameOver = true;
                // Draw is raised here, while each line helper raises Win or Lose itself.
                Draw?.Invoke(this, EventArgs.Empty);
                return true;
            }

            return false;
        }

        /// <summary>
        /// Each line helper tests Blue lines before Yellow ones, sets Result, then raises Win for
        /// Blue or Lose for Yellow and returns true. For example, Yellow on 3, 4 and 5 gives
        /// Horizontal2 and Lose.
        /// </summary>
        private bool CheckHorizontalWinConditions()
        {
            if (Board[0] == State.Blue && Board[1] == State.Blue && Board[2] == State.Blue)
            {
                Result = GameResult.Horizontal1;
                Win?.Invoke(this, EventArgs.Empty);
                return true;
            }
            if (Board[3] == State.Blue && Board[4] == State.Blue && Board[5] == State.Blue)
            {
                Result = GameResult.Horizontal2;
                Win?.Invoke(this, EventArgs.Empty);
                return true;
            }
            if (Board[6] == State.Blue && Board[7] == State.Blue && Board[8] == State.Blue)
            {
                Result = GameResult.Horizontal3;
                Win?.Invoke(this, EventArgs.Empty);
                return true;
            }
            if (Board[0] == State.Yellow && Board[1] == State.Yellow && Board[2] == State.Yellow)
            {
                Result = GameResult.Horizontal1;
                Lose?.Invoke(this, EventArgs.Empty);
                return true;
            }
            if (Board[3] == State.Yellow && Board[4] == State.Yellow && Board[5] == State.Yellow)
            {
                Result = GameResult.Horizontal2;
                Lose?.Invoke(this, EventArgs.Empty);
                return true;
            }
            if (Board[6] == State.Yellow && Board[7] == State.Yellow && Board[8] == State.Yellow)
            {
                Result = GameResult.Horizontal3;
                Lose?.Invoke(this, EventArgs.Empty);
                return true;
            }

            return false;
        }

        /// <summary>
        /// Same pattern for columns 0-3-6, 1-4-7 and 2-5-8, which map to Vertical1 through
        /// Vertical3.
        /// </summary>
        private bool CheckVerticalWinConditions()
        {
            if (Board[0] == State.Blue && Board[3] == State.Blue && Board[6] == State.Blue)
            {
                Result = GameResult.Vertical1;
                Win?.Invoke(this, EventArgs.Empty);
                return true;
            }
            if (Board[1] == State.Blue && Board[4] == State.Blue && Board[7] == State.Blue)
            {
                Result = GameResult.Vertical2;
                Win?.Invoke(this, EventArgs.Empty);
                return true;
            }
            if (Board[2] == State.Blue && Board[5] == State.Blue && Board[8] == State.Blue)
            {
                Result = GameResult.Vertical3;
                Win?.Invoke(this, EventArgs.Empty);
                return true;
            }
            if (Board[0] == State.Yellow && Board[3] == State.Yellow && Board[6] == State.Yellow)
            {
                Result = GameResult.Vertical1;
                Lose?.Invoke(this, EventArgs.Empty);
                return true;
            }
            if (Board[1] == State.Yellow && Board[4] == State.Yellow && Board[7] == State.Yellow)
            {
                Result = GameResult.Vertical2;
                Lose?.Invoke(this, EventArgs.Empty);
                return true;
            }
            if (Board[2] == State.Yellow && Board[5] == State.Yellow && Board[8] == State.Yellow)
            {
                Result = GameResult.Vertical3;
                Lose?.Invoke(this, EventArgs.Empty);
                return true;
            }

            return false;
        }

        /// <summary>
        /// The diagonal 0-4-8 maps to DiagonalTopLeft and 2-4-6 to DiaginalTopRight.
        /// </summary>
        private bool CheckDiagonalWinConditions()
        {
            if (Board[0] == State.Blue && Board[4] == State.Blue && Board[8] == State.Blue)
            {
                Result = GameResult.DiagonalTopLeft;
                Win?.Invoke(this, EventArgs.Empty);
                return true;
            }
            if (Board[2] == State.Blue && Board[4] == State.Blue && Board[6] == State.Blue)
            {
                Result = GameResult.DiaginalTopRight;
                Win?.Invoke(this, EventArgs.Empty);
                return true;
            }
            if (Board[0] == State.Yellow && Board[4] == State.Yellow && Board[8] == State.Yellow)
            {
                Result = GameResult.DiagonalTopLeft;
                Lose?.Invoke(this, EventArgs.Empty);
                return true;
            }
            if (Board[2] == State.Yellow && Board[4] == State.Yellow && Board[6] == State.Yellow)
            {
                Result = GameResult.DiaginalTopRight;
                Lose?.Invoke(this, EventArgs.Empty);
                return true;
            }

            return false;
        }

        /// <summary>
        /// True when no cell is State.None. CheckWinConditions calls it only after every line check
        /// fails, so a true result here means a draw.
        /// </summary>
        private bool CheckFullBoard()
        {
            if (Board[0] != State.None
                && Board[1] != State.None
                && Board[2] != State.None
                && Board[3] != State.None
                && Board[4] != State.None
                && Board[5] != State.None
                && Board[6] != State.None
                && Board[7] != State.None
                && Board[8] != State.None)
            {
                return true;
            }
            return false;
        }

        /// <summary>
        /// Handles a tap on cell cellnum. It returns without effect when the game is over, the cell
        /// is taken or a reply is still pending. Otherwise it plays the tap sound when the Sounds
        /// preference is on (the default), vibrates, places Blue, redraws and starts WinCheck,
        /// leaving the rest of the turn to the timers.
        /// </summary>
        public async void SetPlayerMove(int cellnum)
        {
            if (GameOver) return;
            if (Board[cellnum] != State.None) return; // Защита от установки крестика на занятое поле
            if (GameMoveProcessing) return; // Защита от двойного клика. Чтобы пользователь не успевал походить дважды до хода игры

            // Set before the timers start, so a second tap during the next second is dropped by
            // the check above.
            GameMoveProcessing = true;
           
            if (Preferences.Default.Get("Sounds", true)) Sound1Player.Play();
            VibrationVM.VibrateShort();

            if (cellnum >= 0 && cellnum < 9)
            {
                Board[cellnum] = State.Blue;
            }
            UpdateBoard?.Invoke(this, EventArgs.Empty);

            // Returns at once; the result check and the reply follow on timer threads.
            WinCheck.Start(); // Время между ходом игрока и проверкой выигрыша. Чтобы блики не мешали глазу

        }
       
        /// <summary>
        /// Places the reply, redraws, then checks the result, so a completed Yellow line raises
        /// Lose after UpdateBoard.
        /// </summary>
        private async void GameMove()
        {
            GenerateGameMove();
            UpdateBoard?.Invoke(this, EventArgs.Empty);
            CheckWinConditions();
        }

        /// <summary>
        /// Places exactly one Yellow mark and returns. Outside easy mode it takes the centre if
        /// empty. Otherwise it applies the first matching rule, walking rows 0-1-2, 3-4-5 and
        /// 6-7-8, then the columns, then the diagonals; on each line it first completes a Yellow
        /// pair, then blocks a Blue pair. If no rule matches, it takes a random free cell. Because
        /// rules are grouped by line, blocking an earlier line wins over winning on a later one.
        /// </summary>
        private void GenerateGameMove()
        {
            // The reply sound and vibration come before the cell is chosen; sound again depends on
            // the Sounds preference.
            if (Preferences.Default.Get("Sounds", true)) Sound2Player.Play();
            VibrationVM.VibrateShort();

            if (IsEasyMode)
            {
                MakeRandomMove();            
            }
            else // Логика хода игры, устанавливает нолик 
            {
                // ВЫБОР ХОДА: 1) центр, 2) по каждой линии - победа в одном ходу или блокировка хода игрока, 3) случайная свободная клетка

                // ---------------- Сначала найдем центр и займем его --------------------
                if (Board[4] == State.None)
                {
                    // For example, when Blue opens on cell 0, the reply takes 4 here and returns.
                    Board[4] = State.Yellow;
                    return;
                }

                // -------------- Если в одном ходу позволит выиграть- походим и выиграем --------------
                // Горизонтали
                if (Board[0] == State.Yellow && Board[1] == State.Yellow && Board[2] == State.None)
                {
                    Board[2] = State.Yellow;
                    return;
                }
                if (Board[0] == State.Yellow && Board[1] == State.None && Board[2] == State.Yellow)
                {
                    Board[1] = State.Yellow;
                    return;
                }
                if (Board[0] == State.None && Board[1] == State.Yellow && Board[2] == State.Yellow)
                {
                    Board[0] = State.Yellow;
                    return;
                }
                // И не проиграем
                if (Board[0] == State.Blue && Board[1] == State.Blue && Board[2] == State.None)
                {
                    // For example, with Blue on 0 and 1, Yellow on 4 and cell 2 empty, the row has
                    // no Yellow pair, so this rule puts Yellow on 2.
                    Board[2] = State.Yellow;
                    return;
                }
                if (Board[0] == State.Blue && Board[1] == State.None && Board[2] == State.Blue)
                {
                    Board[1] = State.Yellow;
                    return;
                }
                if (Board[0] == State.None && Board[1] == State.Blue && Board[2] == State.Blue)
                {
                    Board[0] = State.Yellow;
                    return;
                }

                // The middle row is tried only after the top row offered neither a win nor a
                // block.
                if (Board[3] == State.Yellow && Board[4] == State.Yellow && Board[5] == State.None)
                {
                    Board[5] = State.Yellow;
                    return;
                }
                if (Board[3] == State.Yellow && Board[4] == State.None && Board[5] == State.Yellow)
                {
                    Board[4] = State.Yellow;
                    return;
                }
                if (Board[3] == State.None && Board[4] == State.Yellow && Board[5] == State.Yellow)
                {
                    Board[3] = State.Yellow;
                    return;
                }
                if (Board[3] == State.Blue && Board[4] == State.Blue && Board[5] == State.None)
                {
                    Board[5] = State.Yellow;
                    return;
                }
                if (Board[3] == State.Blue && Board[4] == State.None && Board[5] == State.Blue)
                {
                    Board[4] = State.Yellow;
                    return;
                }
                if (Board[3] == State.None && Board[4] == State.Blue && Board[5] == State.Blue)
                {
                    Board[3] = State.Yellow;
                    return;
                }

                if (Board[6] == State.Yellow && Board[7] == State.Yellow && Board[8] == State.None)
                {
                    Board[8] = State.Yellow;
                    return;
                }
                if (Board[6] == State.Yellow && Board[7] == State.None && Board[8] == State.Yellow)
                {
                    Board[7] = State.Yellow;
                    return;
                }
                if (Board[6] == State.None && Board[7] == State.Yellow && Board[8] == State.Yellow)
                {
                    Board[6] = State.Yellow;
                    return;
                }
                if (Board[6] == State.Blue && Board[7] == State.Blue && Board[8] == State.None)
                {
                    Board[8] = State.Yellow;
                    return;
                }
                if (Board[6] == State.Blue && Board[7] == State.None && Board[8] == State.Blue)
                {
                    Board[7] = State.Yellow;
                    return;
                }
                if (Board[6] == State.None && Board[7] == State.Blue && Board[8] == State.Blue)
                {
                    Board[6] = State.Yellow;
                    return;
                }

                // Вертикали
                if (Board[0] == State.Yellow && Board[3] == State.Yellow && Board[6] == State.None)
                {
                    // Columns follow, in the same order of rules.
                    Board[6] = State.Yellow;
                    return;
                }
                if (Board[0] == State.Yellow && Board[3] == State.None && Board[6] == State.Yellow)
                {
                    Board[3] = State.Yellow;
                    return;
                }
                if (Board[0] == State.None && Board[3] == State.Yellow && Board[6] == State.Yellow)
                {
                    Board[0] = State.Yellow;
                    return;
                }
                if (Board[0] == State.Blue && Board[3] == State.Blue && Board[6] == State.None)
                {
                    Board[6] = State.Yellow;
                    return;
                }
                if (Board[0] == State.Blue && Board[3] == State.None && Board[6] == State.Blue)
                {
                    Board[3] = State.Yellow;
                    return;
                }
                if (Board[0] == State.None && Board[3] == State.Blue && Board[6] == State.Blue)
                {
                    Board[0] = State.Yellow;
                    return;
                }

                if (Board[1] == State.Yellow && Board[4] == State.Yellow && Board[7] == State.None)
                {
                    // By this point the centre always holds a mark, since an empty centre is taken
                    // first.
                    Board[7] = State.Yellow;
                    return;
                }
                if (Board[1] == State.Yellow && Board[4] == State.None && Board[7] == State.Yellow)
                {
                    Board[4] = State.Yellow;
                    return;
                }
                if (Board[1] == State.None && Board[4] == State.Yellow && Board[7] == State.Yellow)
                {
                    Board[1] = State.Yellow;
                    return;
                }
                if (Board[1] == State.Blue && Board[4] == State.Blue && Board[7] == State.None)
                {
                    Board[7] = State.Yellow;
                    return;
                }
                if (Board[1] == State.Blue && Board[4] == State.None && Board[7] == State.Blue)
                {
                    Board[4] = State.Yellow;
                    return;
                }
                if (Board[1] == State.None && Board[4] == State.Blue && Board[7] == State.Blue)
                {
                    Board[1] = State.Yellow;
                    return;
                }

                if (Board[2] == State.Yellow && Board[5] == State.Yellow && Board[8] == State.None)
                {
                    Board[8] = State.Yellow;
                    return;
                }
                if (Board[2] == State.Yellow && Board[5] == State.None && Board[8] == State.Yellow)
                {
                    Board[5] = State.Yellow;
                    return;
                }
                if (Board[2] == State.None && Board[5] == State.Yellow && Board[8] == State.Yellow)
                {
                    Board[2] = State.Yellow;
                    return;
                }
                if (Board[2] == State.Blue && Board[5] == State.Blue && Board[8] == State.None)
                {
                    Board[8] = State.Yellow;
                    return;
                }
                if (Board[2] == State.Blue && Board[5] == State.None && Board[8] == State.Blue)
                {
                    Board[5] = State.Yellow;
                    return;
                }
                if (Board[2] == State.None && Board[5] == State.Blue && Board[8] == State.Blue)
                {
                    Board[2] = State.Yellow;
                    return;
                }

                // Диагонали
                if (Board[0] == State.Yellow && Board[4] == State.Yellow && Board[8] == State.None)
                {
                    // Each rule needs the third cell of its line to be empty, so a line holding
                    // marks of both colours never triggers a rule.
                    Board[8] = State.Yellow;
                    return;
                }
                if (Board[0] == State.Yellow && Board[4] == State.None && Board[8] == State.Yellow)
                {
                    Board[4] = State.Yellow;
                    return;
                }
                if (Board[0] == State.None && Board[4] == State.Yellow && Board[8] == State.Yellow)
                {
                    Board[0] = State.Yellow;
                    return;
                }
                if (Board[0] == State.Blue && Board[4] == State.Blue && Board[8] == State.None)
                {
                    Board[8] = State.Yellow;
                    return;
                }
                if (Board[0] == State.Blue && Board[4] == State.None && Board[8] == State.Blue)
                {
                    Board[4] = State.Yellow;
                    return;
                }
                if (Board[0] == State.None && Board[4] == State.Blue && Board[8] == State.Blue)
                {
                    Board[0] = State.Yellow;
                    return;
                }

                // The anti-diagonal 2-4-6 is the last line tried before the random fallback.
                if (Board[2] == State.Yellow && Board[4] == State.Yellow && Board[6] == State.None)
                {
                    Board[6] = State.Yellow;
                    return;
                }
                if (Board[2] == State.Yellow && Board[4] == State.None && Board[6] == State.Yellow)
                {
                    Board[4] = State.Yellow;
                    return;
                }
                if (Board[2] == State.None && Board[4] == State.Yellow && Board[6] == State.Yellow)
                {
                    Board[2] = State.Yellow;
                    return;
                }
                if (Board[2] == State.Blue && Board[4] == State.Blue && Board[6] == State.None)
                {
                    Board[6] = State.Yellow;
                    return;
                }
                if (Board[2] == State.Blue && Board[4] == State.None && Board[6] == State.Blue)
                {
                    Board[4] = State.Yellow;
                    return;
                }
                if (Board[2] == State.None && Board[4] == State.Blue && Board[6] == State.Blue)
                {
                    Board[2] = State.Yellow;
                    return;
                }

                // Reached only when no line has two equal marks next to an empty cell. For
                // example, after Blue 0, Yellow 4 and Blue 8, the diagonal 0-4-8 is mixed and no
                // other line has a pair, so a random free cell is chosen.
                MakeRandomMove(); // Если подходящих позиций не нашлось, просто выберем случайную свободную ячейку
                                  // Мы уже уверены что есть свободная ячейка. GameOver определяется раньше и не дает обработать пустую доску при полном заполнении
            }
        }

        /// <summary>
        /// Draws indices 0 to 8 until it hits an empty cell, so it needs at least one State.None
        /// cell or it never returns. GameMove runs only after the result check finds the board not
        /// full. With the player moving first, after the player's k-th move (k up to 4) 2k-1 cells
        /// are filled, which leaves at least two free.
        /// </summary>
        private void MakeRandomMove()
        {
            Random random = new Random();
            int index = 0;
            // Выбираем случайную ячейку пока не найдем пустую
            do index = random.Next(0, 9); while (Board[index] != State.None);
            Board[index] = State.Yellow;
        }

        /// <summary>
        /// Clears all nine cells, restores the bet of 100 and clears GameOver so the next tap is
        /// accepted.
        /// </summary>
        public void Reset()
        {
            Board[0] = State.None;
            Board[1] = State.None;
            Board[2] = State.None;
            Board[3] = State.None;
            Board[4] = State.None;
            Board[5] = State.None;
            Board[6] = State.None;
            Board[7] = State.None;
            Board[8] = State.None;
            BetSize = 100;
            GameOver = false;
        }
        /// <summary>
        /// Runs only the low-balance check; true means the round cannot start.
        /// </summary>
        public async Task<bool> Go()
        {
            return await CheckLowBalance();
        }
    }
}
