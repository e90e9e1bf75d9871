/*
 * Drives the board-cleared state of the dashboard gameboard. ApplyClearBoardTheme reads theme
 * flags from the shared DashboardViewModel in a fixed priority: summer, then fall week 1, then
 * fall week 2, then the default. One private setter then sets CurrentState and, for themed boards,
 * Title, and reports an analytics event with PointsEarned; the visual's enter animation starts
 * without being awaited. The view must assign RefillAsync before RefillBoardCommand runs.
 * SetAsLoadingAsync switches the button to Loading, then waits on RefreshButtonStateTask when one
 * has been supplied.
 */
using CommunityToolkit.Mvvm.Input;
using Obvetix.Native.Core;
using Obvetix.Native.Core.Enums;
using Obvetix.Native.Data.Models.UI;
using Obvetix.Native.ViewModels.Interfaces;
using Microsoft.Maui.Controls;
using System;
using System.Runtime.CompilerServices;
using System.Threading.Tasks;

namespace Obvetix.Native.ViewModels.Fragments
{
    public class BoardClearedViewModel
        : BaseViewModel
    {
        #region Local Variables..
        /// <summary>
        /// Its theme flags choose which layout is shown, and ApplyClearBoardTheme turns off its
        /// AllowMissionRefresh.
        /// </summary>
        private readonly DashboardViewModel _dashboardViewModel;
        /// <summary>
        /// May be null; every use below checks it first.
        /// </summary>
        private readonly IGameboardStateVisual _gameboardStateVisual;

        private int _pointsEarned;
        private ButtonLoadingState _refreshButtonState;
        /// <summary>
        /// Awaited by SetAsLoadingAsync after the button enters Loading; null means that method
        /// does not wait.
        /// </summary>
        private Task _refreshButtonStateTask;
        private GameboardState _currentState;
        private bool _isDefaultBoardCleared;
        private string _buttonText;
        private string _title;
        private int _fallThemeWeek;
        private bool _springTheme_HasUserClearedBoard;

        /// <summary>
        /// Built on the first read of RefillBoardCommand and reused afterwards.
        /// </summary>
        private IAsyncRelayCommand _refillBoardCommand;
        #endregion

        #region Constructor
        public BoardClearedViewModel(
            INavigation navigation,
            DashboardViewModel dashboardViewModel,
            IGameboardStateVisual gameboardStateVisual)
            : base("BoardClearedViewModel", navigation, true)
        {
            this._dashboardViewModel = dashboardViewModel;
            this._gameboardStateVisual = gameboardStateVisual;

            // Stored once at construction, so ButtonText does not follow a later language change,
            // unlike the computed Text_ properties.
            ButtonText = Text_Clear_Board_Button;
        }
        #endregion

        #region Language Methods..
        public string Text_Points_Earned
            => API.Language.Localize(I18NTokenSection.dashboard, I18NToken.Gameboard_Points_Earned, "+{0}");

        public string Text_FallTheme_Title_Halloween
            => API.Language.Localize(I18NTokenSection.dashboard, I18NToken.Gameboard_Halloween_Clear_Board_Title, "Happy Halloween");

        public string Text_FallTheme_Title_Week1
            => API.Language.Localize(I18NTokenSection.dashboard, I18NToken.Gameboard_Fall_Week1_Clear_Board_Title, "Welcome Fall!");

        public string Text_Summer_Clear_Board_Title
            => API.Language.Localize(I18NTokenSection.dashboard, I18NToken.Gameboard_Summer_Clear_Board_Title, "Hello Summer!");

        public string Text_Clear_Board_Button
            => API.Language.Localize(I18NTokenSection.dashboard, I18NToken.Gameboard_Keep_Going, "Keep going");

        public string Text_Points_Earned_Summary_Text
            => API.Language.Localize(I18NTokenSection.dashboard, I18NToken.Gameboard_Points_Earned_Summary, "Points earned this board: ");

        public string Text_Clear_Board_Title
            => API.Language.Localize(I18NTokenSection.dashboard, I18NToken.Gameboard_Clear_Board_Title, "You've cleared the board!");
        #endregion

        #region Bound Properties..

        // Must be configured by the view...
        public Func<Task> RefillAsync { get; set; }

        /// <summary>
        /// Example: with the fallback format "+{0}" and PointsEarned 25, this yields "+25". A
        /// localized format naming an index above {0} would make string.Format throw, since only
        /// one argument is passed.
        /// </summary>
        public string PointsEarnedFormat
            => string.Format(Text_Points_Earned, PointsEarned);

        public int PointsEarned
        {
            get => _pointsEarned;
            set
            {
                // SetProperty returns true only when the value actually changed. The derived
                // PointsEarnedFormat has no backing field, so its change must be announced here.
                if (SetProperty(ref _pointsEarned, value))
                {
                    OnPropertyChanged(nameof(PointsEarnedFormat));
                }
            }
        }

        public ButtonLoadingState RefreshButtonState
        {
            get => _refreshButtonState;
            set => SetProperty(ref _refreshButtonState, value);
        }

        public Task RefreshButtonStateTask
        {
            get => _refreshButtonStateTask;
            set => SetProperty(ref _refreshButtonStateTask, value);
        }

        public GameboardState CurrentState
        {
            get => _currentState;
            set => SetProperty(ref _currentState, value);
        }

        public bool IsDefaultBoardCleared
        {
            get => _isDefaultBoardCleared;
            set => SetProperty(ref _isDefaultBoardCleared, value);
        }

        public string ButtonText
        {
            get => _buttonText;
            set => SetProperty(ref _buttonText, value);
        }
        public string Title
        {
            get => _title;
            set => SetProperty(ref _title, value);
        }

        public int FallThemeWeek
        {
            get => _fallThemeWeek;
            set => SetProperty(ref _fallThemeWeek, value);
        }

        public bool SpringTheme_HasUserClearedBoard
        {
            get => _springTheme_HasUserClearedBoard;
            set => SetProperty(ref _springTheme_HasUserClearedBoard, value);
        }
        #endregion

        #region Command Methods

        public IAsyncRelayCommand RefillBoardCommand =>
            _refillBoardCommand ??= new AsyncRelayCommand(RefillBoardAsync);
        /// <summary>
        /// Invokes the view-supplied delegate; if RefillAsync was never set, invoking it throws.
        /// </summary>
        private Task RefillBoardAsync()
            => ExecuteMethodAsync(nameof(RefillBoardAsync), async () =>
            {
                await RefillAsync();
            });
        #endregion

        /// <summary>
        /// Branch order is the precedence: if several flags are true, summer wins over fall, and
        /// fall week 1 wins over week 2.
        /// </summary>
        public void ApplyClearBoardTheme()
        {
            ExecuteMethod(nameof(ApplyClearBoardTheme), () =>
            {
                // Set before any branch, so mission refresh is disabled on every path; nothing in
                // this class sets it back.
                _dashboardViewModel.AllowMissionRefresh = false;

                if (_dashboardViewModel.IsSummerThemeEnabled)
                {
                    SetAsSummerTheme();

                    // The animation is started but not awaited, so this method returns before the
                    // animation finishes.
                    if (this._gameboardStateVisual != null)
                        this._gameboardStateVisual.AnimateStateEnterAsync().SafeFireAndForget();
                }
                else if (_dashboardViewModel.IsFallThemeEnabledWeek1)
                {
                    SetAsFallThemeWeek(FallThemes.Week1);

                    if (this._gameboardStateVisual != null)
                        this._gameboardStateVisual.AnimateStateEnterAsync().SafeFireAndForget();
                }
                else if (_dashboardViewModel.IsFallThemeEnabledWeek2)
                {
                    // The week 2 flag maps to the Halloween title.
                    SetAsFallThemeWeek(FallThemes.Halloween);

                    if (this._gameboardStateVisual != null)
                        this._gameboardStateVisual.AnimateStateEnterAsync().SafeFireAndForget();
                }
                else
                {
                    SetAsGameboardClearedV1();

                    if (this._gameboardStateVisual != null)
                        this._gameboardStateVisual.AnimateStateEnterAsync().SafeFireAndForget();
                }
            });
        }

        public Task SetAsLoadingAsync()
            => ExecuteMethodAsync(nameof(SetAsLoadingAsync), async () =>
            {
                // Set before the await so the button already shows Loading while the external task
                // is pending.
                RefreshButtonState = ButtonLoadingState.Loading;

                if (RefreshButtonStateTask != null)
                    await RefreshButtonStateTask;
            });

        #region Private Methods..
        private void SetAsSummerTheme()
        {
            ExecuteMethod(nameof(SetAsSummerTheme), () =>
            {
                CurrentState = GameboardState.SummerThemeBoardCleared;

                Title = Text_Summer_Clear_Board_Title;

                SegmentAnalytics.TrackDashboardCleared(Title, PointsEarned);
            });
        }

        /// <summary>
        /// Sets FallThemeWeek before CurrentState, so bindings keyed on the week already hold the
        /// right value when the state change is raised.
        /// </summary>
        private void SetAsFallThemeWeek(FallThemes fallTheme)
        {
            ExecuteMethod(nameof(SetAsFallThemeWeek), () =>
            {
                // Stores the enum's numeric value so bindings can compare an int.
                FallThemeWeek = (int)fallTheme;

                switch (fallTheme)
                {
                    case FallThemes.Week1:
                        Title = Text_FallTheme_Title_Week1;
                        break;
                    case FallThemes.Halloween:
                    // Any value other than Week1 falls through to the Halloween title.
                    default:
                        Title = Text_FallTheme_Title_Halloween;
                        break;
                }

                CurrentState = GameboardState.FallThemeBoardCleared;

                SegmentAnalytics.TrackDashboardCleared(Title, PointsEarned);
            });
        }

        /// <summary>
        /// Unlike the themed setters, this path leaves Title untouched and relies on
        /// IsDefaultBoardCleared instead.
        /// </summary>
        private void SetAsGameboardClearedV1()
        {
            ExecuteMethod(nameof(SetAsGameboardClearedV1), () =>
            {
                CurrentState = GameboardState.GameboardCleared_V1;

                // Never reset to false in this class, so it stays true after the first default
                // clear.
                IsDefaultBoardCleared = true;

                // The title is passed explicitly because Title is not assigned on this path and
                // may still hold an earlier value.
                SegmentAnalytics.TrackDashboardCleared(Text_Clear_Board_Title, PointsEarned);
            });
        }
        #endregion

        #region Overrides..
        /// <summary>
        /// Raises the base notification first, so listeners see the change before the debug log is
        /// written.
        /// </summary>
        protected override void OnPropertyChanged([CallerMemberName] string propertyName = "")
        {
            ExecuteMethod(nameof(OnPropertyChanged), () =>
            {
                base.OnPropertyChanged(propertyName);

                // Logs only changes to CurrentState, and every other property name passes straight
                // through.
                if (propertyName == nameof(CurrentState))
                {
                    Logger.LogDebug($"BoardClearedVM :: CurrentState changed :: {CurrentState}", nameof(OnPropertyChanged));
                }
            });
        }
        #endregion
    }
}
