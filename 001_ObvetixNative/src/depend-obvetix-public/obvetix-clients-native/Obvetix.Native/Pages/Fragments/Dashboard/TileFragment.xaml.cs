/*
 * Runs a dashboard tile's tap and the animations that open its mission and close it again. A tap
 * passes the bound Tile to the Gameboard view model's OpenTileAsync, with AnimateOut and
 * AnimateBackIn as callbacks, so the view model chooses when each one runs. AnimateOut fades the
 * tile's overlays and grows the tile ninefold. AnimateBackIn shrinks it back, restores its
 * overlays and blends its back color toward the tile's color. The fall and points animations are
 * separate methods that other code can call.
 */
using Obvetix.Native.Controls;
using Obvetix.Native.Core;
using Obvetix.Native.Data.Models.UI;
using Obvetix.Native.UITests.Data;
using Obvetix.Native.ViewModels;
using Obvetix.Native.ViewModels.Fragments;

namespace Obvetix.Native.Pages.Fragments.Dashboard;

public partial class TileFragment
{
    /// <summary>
    /// Tile, Gameboard and Dashboard are bindable so markup can supply them. The tap handler and
    /// the animations read Tile and Gameboard without a null check, so both need to be bound before
    /// the tile is used.
    /// </summary>
    public static readonly BindableProperty TileProperty = BindableProperty.Create(
        nameof(Tile),
        typeof(Tile),
        typeof(TileFragment)
    );
    public static readonly BindableProperty GameboardProperty = BindableProperty.Create(
        nameof(Gameboard),
        typeof(GameboardViewModel),
        typeof(TileFragment)
    );
    
    public static readonly BindableProperty DashboardProperty = BindableProperty.Create(
        nameof(Dashboard),
        typeof(DashboardViewModel),
        typeof(TileFragment)
    );

    /// <summary>
    /// Frame interval in milliseconds passed to Commit; 16 ms gives roughly 60 frames per second.
    /// </summary>
    private const uint _frameRate = 16;
    /// <summary>
    /// Shared length of the open and close transforms, used for scale, rotation, the color blend
    /// and the dashboard close call.
    /// </summary>
    private const uint _durationMS = 350;
    public TileFragment()
        : base("TileFragment")
    {
        InitializeComponent();
    }

    public Grid BoxView => bvBack;

    public CachedImage SpecialTileImage => specialTileImage;

    public Grid PointsOnTileGrid => pointsOnTileGrid;

    public Tile Tile
    {
        get => (Tile)GetValue(TileProperty);
        set => SetValue(TileProperty, value);
    }

    public GameboardViewModel Gameboard
    {
        get => (GameboardViewModel)GetValue(GameboardProperty);
        set => SetValue(GameboardProperty, value);
    }
    
    public DashboardViewModel Dashboard
    {
        get => (DashboardViewModel)GetValue(DashboardProperty);
        set => SetValue(DashboardProperty, value);
    }

    /// <summary>
    /// Gameboard decides the order of work and calls back into AnimateOut and AnimateBackIn for the
    /// visual steps.
    /// </summary>
    private async void Fragment_Tapped(object sender, EventArgs e)
    {
        await ExecuteMethodAsync(
            nameof(Fragment_Tapped),
            async () =>
            {
                await Gameboard.OpenTileAsync(Tile, AnimateBackIn, AnimateOut);
            }
        );
    }

    public Task AnimateSpecialTileImageFallAsync(uint durationMS)
    {
        return ExecuteMethodOnMainThreadAsync(
            nameof(AnimateSpecialTileImageFallAsync),
            async () =>
            {
                // Non-special tiles keep their image as it is.
                if (!Tile.IsSpecialTile)
                {
                    return;
                }

                var weakReference = new WeakReference<CachedImage>(specialTileImage);
                if (weakReference.TryGetTarget(out var image))
                {
                    // The image waits for 80% of the duration and fades in during the rest; for
                    // example 500 ms waits 400 ms and then fades for 100 ms.
                    var timeToWait = (int)(durationMS * 0.8);
                    var timeToAnimate = durationMS - timeToWait;

                    await Task.Delay(timeToWait);
                    await image.FadeTo(1, (uint)timeToAnimate);
                }
            }
        );
    }

    public Task AnimateTotalPointsFallAsync(uint durationMS)
    {
        return ExecuteMethodOnMainThreadAsync(
            nameof(AnimateTotalPointsFallAsync),
            async () =>
            {
                // Tiles that show no points leave the grid untouched.
                if (!Tile.ShouldShowPointsOnTile)
                {
                    return;
                }

                var weakReference = new WeakReference<Grid>(pointsOnTileGrid);
                if (weakReference.TryGetTarget(out var grid))
                {
                    // Same 80/20 split as the special image, so both overlays appear together when
                    // given the same duration.
                    var timeToWait = (int)(durationMS * 0.8);
                    var timeToAnimate = durationMS - timeToWait;
                    await Task.Delay(timeToWait);
                    await grid.FadeTo(1, (uint)timeToAnimate);
                }
            }
        );
    }

    public Task AnimateBackIn(MissionSlimEx mission)
    {
        return ExecuteMethodOnMainThreadAsync(
            nameof(AnimateBackIn), 
            () =>
            {
                // Turns the Commit finish callback into a Task, so callers can await the end of
                // the color blend.
                var completionSource = new TaskCompletionSource<bool>();
                var parentAnimation = new Animation();
                var weakSelf = new WeakReference<TileFragment>(this);
                if (weakSelf.TryGetTarget(out var self))
                {
                    // With the 350 ms duration, the overlays wait 280 ms and then fade in over the
                    // remaining 70 ms.
                    var timeToWait = 280;
                    var timeToAnimate = _durationMS - timeToWait;
                    // The delay is not awaited, so it runs alongside the scale and color
                    // animations.
                    Task.Delay(timeToWait)
                        .ContinueWith(_ =>
                        {
                            var weakSelf = new WeakReference<TileFragment>(this);
                            if (weakSelf.TryGetTarget(out var boardTile))
                            {
                                boardTile.SpecialTileImage.FadeTo(1, (uint)timeToAnimate).SafeFireAndForget();
                                boardTile.PointsOnTileGrid.FadeTo(1, (uint)timeToAnimate).SafeFireAndForget();
                            }
                        });
                    // Only Nativeform missions rotate in AnimateOut, so only they rotate back to
                    // 0.
                    if (mission.mission_kind == Suzy.SDK.Models.MissionKind.Nativeform)
                    {
                        self.RotateTo(0, _durationMS).SafeFireAndForget();
                    }
                    // Returns the tile from the scale of 9 set by AnimateOut to normal size.
                    self.ScaleTo(1, _durationMS).SafeFireAndForget();
                }
                var backReference = new WeakReference<Grid>(bvBack);
                // The start color is captured once, so every frame blends from the same fixed
                // point.
                var fromColor = bvBack.BackgroundColor;
                var toColor = Tile.TileColor;
                var animation = new Action<double>(
                    target =>
                    {
                        if (backReference.TryGetTarget(out var bvBack))
                        {
                            // Linear blend per channel; for example, red going from 0.2 to 0.8 is
                            // 0.5 at target 0.5.
                            bvBack.BackgroundColor = Color.FromRgba(
                                fromColor.Red + (target * (toColor.Red - fromColor.Red)),
                                fromColor.Green + (target * (toColor.Green - fromColor.Green)),
                                fromColor.Blue + (target * (toColor.Blue - fromColor.Blue)),
                                fromColor.Alpha + (target * (toColor.Alpha - fromColor.Alpha))
                            );
                        }
                    }
                );
                parentAnimation.Add(0, 1, new Animation(animation, 0, 1, Easing.Linear));
                Dashboard?.Visual?.AnimateCloseTile(_durationMS);

                // The bool handed to the finished callback is MAUI's cancelled flag, so the
                // returned task yields true when the animation was cancelled.
                parentAnimation.Commit(this, "TileFragment", _frameRate, _durationMS, null,
                    (_, result) =>
                    {
                        completionSource.SetResult(result);
                    }
                );
                return completionSource.Task;
            }
        );
    }

    /// <summary>
    /// Builds an animation without starting it; the caller commits it and sets its length.
    /// </summary>
    public Animation CreateTilePointsAnimation(int points)
    {
        return ExecuteFunction(nameof(CreateTilePointsAnimation), () =>
        {
            var pointReference = new WeakReference<Label>(pointValueLabel);
            if (pointReference.TryGetTarget(out var label))
            {
                // The label starts hidden, at the tile's current scale, and shows the points
                // value.
                label.Opacity = 0;
                label.Scale = Scale;
                label.Text = points.ToString();
            }
            const double fadeInPeak = 0.3;
            const double fadeOutStart = 0.7;
            const double scaleMidpoint = 0.3;
            
            var webAnimation = new Animation(target =>
                {
                    if (pointReference.TryGetTarget(out var pointLabel))
                    {
                        pointLabel.Opacity = target;
                    }
                },
                fadeInPeak,
                1,
                Easing.Linear);

            var animation = new Animation();
            
            // Covers the first 60% of the parent (0 to 0.6) and takes the label's opacity from 0.3
            // to 1.
            animation.Add(0, fadeInPeak + 0.3, webAnimation);
            
            var webAnimation1 = new Animation(target =>
                {
                    if (pointReference.TryGetTarget(out var pointLabel))
                    {
                        pointLabel.Opacity = target;
                    }
                },
                Opacity,
                0,
                Easing.Linear);
            
            // Over the last 30% of the parent, opacity goes from the tile's own Opacity to 0.
            animation.Add(fadeOutStart, 1, webAnimation1);
            
            var webAnimation2 = new Animation(target =>
                {
                    if (pointReference.TryGetTarget(out var pointLabel))
                    {
                        pointLabel.Scale = target;
                    }
                },
                Scale,
                Scale * 2,
                Easing.Linear);
            
            // Between 30% and 70% of the parent the label grows to twice the tile's scale, for
            // example from 1 to 2.
            animation.Add(scaleMidpoint, fadeOutStart, webAnimation2);
            
            return animation;
        });
    }

    public Task AnimateOut(MissionSlimEx mission)
    {
        return ExecuteMethodOnMainThreadAsync(
            nameof(AnimateOut), 
            async () =>
            {
                // this is to bring the tile to the front
                if (Parent is Grid parent)
                {
                    // Raising the tile makes it draw above its siblings while it grows.
                    parent.RaiseChild(this);
                }
                var weakSelf = new WeakReference<TileFragment>(this);
                if (weakSelf.TryGetTarget(out var self))
            {
                var animationTasks = new List<Task>();
                // The overlays fade quickly so they are gone before most of the 350 ms transform
                // has run.
                animationTasks.Add(specialTileImage.FadeTo(0, 100));
                animationTasks.Add(pointsOnTileGrid.FadeTo(0, 100));
               if (mission.mission_kind == Suzy.SDK.Models.MissionKind.Nativeform)
                {
                     // we don't want to animate other missions
                    animationTasks.Add(self.RotateTo(90, _durationMS));
                }
                // Grows the tile ninefold; AnimateBackIn scales it back to 1.
                animationTasks.Add(self.ScaleTo(9, _durationMS));
                
                // this is the remaining time going to the tile mission page
                const uint timeUntilRoute = 210;
                // Not awaited; the await below waits only for the tile's own fade, scale and
                // rotation tasks.
                Dashboard?.Visual?.AnimateOpenTile(timeUntilRoute);
                await Task.WhenAll(animationTasks);
               }
                
            }
        );
    }

}
