/*
 * Plays a themed "board cleared" overlay built from Lottie animations, whose files are chosen by
 * the bound Week and a scene counter that cycles from 1 to 3. Setting Week formats four file paths
 * and assigns them to the animation views. Setting DashboardItem can register this view as the
 * gameboard's state visual. AnimateStateEnterAsync then fades the layers in, using separate top
 * and bottom layers for week 4 and one full background for other weeks. AnimateStateExit hides
 * everything, moves to the next scene and reloads the sources, so each enter after an exit plays
 * the next scene's files.
 */
using Obvetix.Native.Controls.Animations;
using Obvetix.Native.Core;
using Obvetix.Native.Core.Elements;
using Obvetix.Native.Data.Models.UI;
using Obvetix.Native.ViewModels.Interfaces;
using Microsoft.Extensions.DependencyInjection;

namespace Obvetix.Native.Pages.Fragments.Dashboard.BoardCleared;

public partial class FallThemeBoardClearedFragment : BaseContentView, IGameboardStateVisual
{
    /// <summary>
    /// Scene index in the range 1 to 3, starting at 1; only AnimateStateExit changes it.
    /// </summary>
    private int _currentScene = 1;

    /// <summary>
    /// Backing field for the bindable string below; InitializeScene sets each control's Source
    /// directly instead of going through these properties.
    /// </summary>
    private string _backgroundFullAnimationSource;

    /// <summary>
    /// {0} is Week and {1} is the scene. For example, Week 2 and scene 3 give
    /// Animations/FallThemeWeek2/Scene3/background_scene3.json.
    /// </summary>
    private readonly string _backgroundFullAnimationSourceString = "Animations/FallThemeWeek{0}/Scene{1}/background_scene{1}.json";

    private string _backgroundBottomAnimationSource;

    private readonly string _backgroundBottomAnimationSourceString = "Animations/FallThemeWeek{0}/Scene{1}/background_bottom_week{0}_scene{1}.json";

    private string _backgroundTopAnimationSource;

    private readonly string _backgroundTopAnimationSourceString = "Animations/FallThemeWeek{0}/Scene{1}/background_top_week{0}_scene{1}.json";

    private string _vanDrivingAnimationSource;

    private readonly string _vanDrivingAnimationSourceString = "Animations/FallThemeWeek{0}/Scene{1}/van_driving_week{0}_scene{1}.json";

    /// <summary>
    /// Only the week 4 branch of AnimateStateEnterAsync assigns this.
    /// </summary>
    private Rect _backgroundBottomLayoutBounds;

    public string BackgroundFullAnimationSource
    {
        get => _backgroundFullAnimationSource;
        set => SetProperty(ref _backgroundFullAnimationSource, value);
    }

    public string BackgroundBottomAnimationSource
    {
        get => _backgroundBottomAnimationSource;
        set => SetProperty(ref _backgroundBottomAnimationSource, value);
    }

    public string BackgroundTopAnimationSource
    {
        get => _backgroundTopAnimationSource;
        set => SetProperty(ref _backgroundTopAnimationSource, value);
    }

    public string VanDrivingAnimationSource
    {
        get => _vanDrivingAnimationSource;
        set => SetProperty(ref _vanDrivingAnimationSource, value);
    }

	/// <summary>
	/// SetProperty raises change notification, so a binding can move the bottom layer when enter
	/// picks a per-platform offset.
	/// </summary>
	public Rect BackgroundBottomLayoutBounds
	{
		get => _backgroundBottomLayoutBounds;
		set => SetProperty(ref _backgroundBottomLayoutBounds, value);
	}


	/// <summary>
	/// Each change to Week reaches OnPropertyChanged, which reloads all scene sources.
	/// </summary>
	public static readonly BindableProperty WeekProperty =
        BindableProperty.Create(
            nameof(Week),
            typeof(int),
            typeof(FallThemeBoardClearedFragment),
            defaultValue: null
        );
    public int Week
    {
        get => (int)GetValue(WeekProperty);
        set => SetValue(WeekProperty, value);
    }

    /// <summary>
    /// Each change to DashboardItem reaches OnPropertyChanged, which may register this view with
    /// the gameboard.
    /// </summary>
    public static readonly BindableProperty DashboardItemProperty =
        BindableProperty.Create(
            nameof(DashboardItem),
            typeof(DashboardItem),
            typeof(FallThemeBoardClearedFragment),
            defaultValue: null
        );
    public DashboardItem DashboardItem
    {
        get => (DashboardItem)GetValue(DashboardItemProperty);
        set => SetValue(DashboardItemProperty, value);
    }

    public FallThemeBoardClearedFragment() : base("FallThemeBoardClearedFragment")
    {
        InitializeComponent();
    }

    /// <summary>
    /// Loads all four animations for the current Week and scene, whichever week it is, so both the
    /// week 4 layers and the full background always hold matching files.
    /// </summary>
    private void InitializeScene()
    {
        ExecuteMethod(nameof(InitializeScene), () =>
        {
            // Week 4 and scene 1 give Animations/FallThemeWeek4/Scene1/background_scene1.json.
            var backgroundFullAnimationSource =
                string.Format(_backgroundFullAnimationSourceString, Week, _currentScene);

            backgroundFullAnimation.Source = new SkiaSharp.Extended.UI.Controls.SKFileLottieImageSource
            {
                File = backgroundFullAnimationSource
            };

            var backgroundTopAnimationSource =
                string.Format(_backgroundTopAnimationSourceString, Week, _currentScene);

            backgroundTopAnimation.Source = new SkiaSharp.Extended.UI.Controls.SKFileLottieImageSource
            {
                File = backgroundTopAnimationSource
            };

            var backgroundBottomAnimationSource =
                string.Format(_backgroundBottomAnimationSourceString, Week, _currentScene);

            backgroundBottomAnimation.Source = new SkiaSharp.Extended.UI.Controls.SKFileLottieImageSource
            {
                File = backgroundBottomAnimationSource
            };

            var vanDrivingAnimationSource =
                string.Format(_vanDrivingAnimationSourceString, Week, _currentScene);

            vanDrivingAnimation.Source = new SkiaSharp.Extended.UI.Controls.SKFileLottieImageSource
            {
                File = vanDrivingAnimationSource
            };
        });
    }

    /// <summary>
    /// Runs on the main thread and finishes only after the staggered delays, so callers awaiting it
    /// wait until the label fade has started.
    /// </summary>
    public Task AnimateStateEnterAsync()
    {
        return ExecuteMethodOnMainThreadAsync(nameof(AnimateStateEnterAsync), async () =>
        {
            if (Week is 4)
            {   
				// Scene 1 sets these bounds and scene 2 replaces them in the else branch. Scene 3
				// keeps whatever bounds were assigned last, which is scene 2's value when the
				// scenes cycle in order.
				if(_currentScene == 1) BackgroundBottomLayoutBounds = DeviceInfo.Platform == DevicePlatform.iOS ? new Rect(0, 0.967, 1, 0.6) : new Rect(0, 0.95, 1, 0.6);

                // A repeat count of -1 loops scenes 1 and 3. Scene 2 plays once, using Restart
                // mode with a count of 0.
                if (_currentScene is 1 or 3)
                {
                    backgroundTopAnimation.RepeatCount = -1;
                    backgroundBottomAnimation.RepeatCount = -1;
                }
                else
                {
					BackgroundBottomLayoutBounds = DeviceInfo.Platform == DevicePlatform.iOS ? new Rect(0, 0.99, 1, 0.6) : new Rect(0, 0.96, 1, 0.6);
					
                    backgroundTopAnimation.RepeatMode = SkiaSharp.Extended.UI.Controls.SKLottieRepeatMode.Restart;
                    backgroundTopAnimation.RepeatCount = 0;
                    backgroundBottomAnimation.RepeatMode = SkiaSharp.Extended.UI.Controls.SKLottieRepeatMode.Restart;
                    backgroundBottomAnimation.RepeatCount = 0;
                }

                // The fade is started but not awaited. Exit set Opacity to 0, so the view fades in
                // from transparent once it becomes visible.
                backgroundTopAnimation.FadeTo(1, 250).SafeFireAndForget();
                backgroundTopAnimation.IsVisible = true;

                backgroundBottomAnimation.FadeTo(1, 250).SafeFireAndForget();
                backgroundBottomAnimation.IsVisible = true;

                lightningAnimation.IsVisible = true;

                // Exit hides the cobweb under the same scene check and before the scene advances,
                // so the two checks match.
                if (_currentScene is 2)
                {
                    cobwebAnimation.IsVisible = true;
                }

                vanDrivingAnimation.FadeTo(1, 250).SafeFireAndForget();
                vanDrivingAnimation.IsVisible = true;
            }
            else
            {   
                if (_currentScene is 1 or 3)
                {
                    backgroundFullAnimation.RepeatCount = -1;
                }
                else
                {
                    backgroundFullAnimation.RepeatMode = SkiaSharp.Extended.UI.Controls.SKLottieRepeatMode.Restart;
                    backgroundFullAnimation.RepeatCount = 0;
                }

                // In scene 3, the background and the tent start fading first. After 500 ms the
                // lights, background, van and tent become visible together.
                if (_currentScene is 3)
                {
                    backgroundFullAnimation.FadeTo(1, 250).SafeFireAndForget();
                    tentAnimation.FadeTo(1, 250).SafeFireAndForget();

                    // The 500 ms delay staggers the van behind the background.
                    await Task.Delay(500);

                    lightsAnimation.IsVisible = true;
                    backgroundFullAnimation.IsVisible = true;

					vanDrivingAnimation.FadeTo(1, 250).SafeFireAndForget();
					vanDrivingAnimation.IsVisible = true;
					tentAnimation.IsVisible = true;
                }
                else 
                {   
                    backgroundFullAnimation.IsVisible = true;
                    backgroundFullAnimation.FadeTo(1, 250).SafeFireAndForget();

                    await Task.Delay(500);

                    vanDrivingAnimation.IsVisible = true;
                    vanDrivingAnimation.FadeTo(1, 250).SafeFireAndForget();
                }
            }

            
            // The moon is shown for every week and scene.
            moonAnimation.IsVisible = true;

            // After 800 ms the board-cleared container and the points label fade in over the
            // scene.
            await Task.Delay(800);

            clearBoardContainer.FadeTo(1, 250).SafeFireAndForget();
            pointsEarnedLabel.FadeTo(1, 250).SafeFireAndForget();
        });
    }

    /// <summary>
    /// Resets opacities to 0 so that the FadeTo(1) calls in the next enter animate from
    /// transparent.
    /// </summary>
    public void AnimateStateExit()
    {
        ExecuteMethodOnMainThread("AnimateStateExit", () =>
        {
            moonAnimation.IsVisible = false;

            vanDrivingAnimation.Opacity = 0;
            vanDrivingAnimation.IsVisible = false;

            clearBoardContainer.Opacity = 0;
            pointsEarnedLabel.Opacity = 0;

            if (Week is 4)
            {
                lightningAnimation.IsVisible = false;

                backgroundTopAnimation.Opacity = 0;
                backgroundTopAnimation.IsVisible = false;

                backgroundBottomAnimation.Opacity = 0;
                backgroundBottomAnimation.IsVisible = false;

                // _currentScene still holds the scene being left here, because it is advanced only
                // after this branch.
                if (_currentScene is 2)
                {
                    cobwebAnimation.IsVisible = false;
                }
            }
            else
            {
                backgroundFullAnimation.Opacity = 0;
                backgroundFullAnimation.IsVisible = false;

                if (_currentScene is 3)
                {
                    lightsAnimation.Opacity = 0;
                    lightsAnimation.IsVisible = false;

                    tentAnimation.Opacity = 0;
                    tentAnimation.IsVisible = false;
                }
            }

            // The scene wraps from 3 back to 1; for example, 2 becomes 3 and 3 becomes 1.
            _currentScene = _currentScene == 3 ? 1 : _currentScene + 1;
            // Reloads the sources for the new scene so they are ready before the next enter.
            InitializeScene();
        });
    }

    protected override void OnPropertyChanged(string propertyName = null)
    {
        ExecuteMethod(nameof(OnPropertyChanged), () =>
        {
            // The base call runs first so that property-change notification still happens before
            // the extra handling.
            base.OnPropertyChanged(propertyName);

            if (propertyName == DashboardItemProperty.PropertyName && DashboardItem != null)
            {
                // Registration happens only when the week 1 or week 2 flag on the dashboard view
                // model is true; otherwise StateVisual is left unchanged.
                if (DashboardItem.DashboardViewModel.IsFallThemeEnabledWeek1 || DashboardItem.DashboardViewModel.IsFallThemeEnabledWeek2)
                {
                    DashboardItem.GameboardViewModel.StateVisual = this;
                }
            }

            // A Week change reloads the sources but keeps the current scene index.
            if (propertyName == WeekProperty.PropertyName)
            {
                InitializeScene();
            }
        });
    }

    /// <summary>
    /// After the van animation finishes, it stays visible in scenes 1 and 3; in scene 2 its
    /// visibility is left as it is.
    /// </summary>
    private void VanDrivingAnimation_OnOnFinishedAnimation(object sender, EventArgs e)
    {
        ExecuteMethod(nameof(VanDrivingAnimation_OnOnFinishedAnimation), () =>
        {
            if (_currentScene is 1 or 3)
            {
                vanDrivingAnimation.IsVisible = true;
            }
        });
    }
}
