/*
 * Draws a bar showing progress toward a points goal. A `progress` element's width animates to the
 * share of GoalPoints reached, over a row of thin tick Borders and a small circle canvas held in
 * `tickContainer`. Changes to the points, goal, width or background color all go through
 * OnPropertyChanged, which calls SetupTicks and then AnimateProgress. Width and goal changes set
 * `_resetTicks`, so SetupTicks rebuilds the ticks once the control has a positive width. Other
 * changes only restyle the existing children, and OnSurfacePaint draws the circle on the canvas
 * that SetupTicks creates.
 */
using Microsoft.Maui.Controls;
using Obvetix.Native.Core.Utilities;
using SkiaSharp;
using SkiaSharp.Views.Maui;
using SkiaSharp.Views.Maui.Controls;
using Microsoft.Maui.Graphics;
using Microsoft.Maui;
using Microsoft.Maui.Controls.Shapes;
using Obvetix.Native.Core;
using Obvetix.Native.Core.Utilities;
using Obvetix.Native.Core.Elements;

namespace Obvetix.Native.Controls;

public partial class RewardGoalProgressBar : BaseContentView
{
    public static readonly BindableProperty CurrentPointsProperty =
        BindableProperty.Create(nameof(CurrentPoints),
            typeof(int),
            typeof(RewardGoalProgressBar));

    public static readonly BindableProperty GoalPointsProperty =
        BindableProperty.Create(nameof(GoalPoints),
            typeof(int),
            typeof(RewardGoalProgressBar));

    public static readonly BindableProperty BackgroundProgressColorProperty =
        BindableProperty.Create(nameof(BackgroundProgressColor),
            typeof(Color),
            typeof(RewardGoalProgressBar));

    /// <summary>
    /// Set by SetupTicks whenever it rebuilds the ticks; OnSurfacePaint reads its size to centre
    /// the circle.
    /// </summary>
    private SKCanvasView _circleCanvasView;
    public RewardGoalProgressBar() : base(nameof(RewardGoalProgressBar))
    {
        InitializeComponent();
        // Resource lookups with fallbacks: white for the circle fill and light grey for the ticks.
        BackgroundProgressColor = ResourcesUtility.GetColorResource("GreyscaleWhite", Colors.White);
        _tickColor = ResourcesUtility.GetColorResource("GreyscaleGrey", Color.FromArgb("#CECECE"));
    }

    /// <summary>
    /// Set by width or goal changes in OnPropertyChanged and cleared only after SetupTicks
    /// rebuilds, so while Width is 0 it stays set and each SetupTicks call keeps the existing
    /// children hidden.
    /// </summary>
    private bool _resetTicks = false;
    private readonly Color _tickColor;

    public int CurrentPoints
    {
        get => (int)GetValue(CurrentPointsProperty);
        set => SetValue(CurrentPointsProperty, value);
    }

    public int GoalPoints
    {
        get => (int)GetValue(GoalPointsProperty);
        set => SetValue(GoalPointsProperty, value);
    }

    public Color BackgroundProgressColor
    {
        get => (Color)GetValue(BackgroundProgressColorProperty);
        set => SetValue(BackgroundProgressColorProperty, value);
    }

    /// <summary>
    /// Ticks are wanted only when the goal spans more than one interval and is not yet reached;
    /// once CurrentPoints equals or passes GoalPoints, the restyle pass hides every tick and the
    /// circle.
    /// </summary>
    public bool NeedsTicks => GoalPoints > AppAssumptions.REWARD_GOAL_PROGRESS_INTERVAL && CurrentPoints < GoalPoints;

    #region Private Helpers

    protected void SetupTicks() =>
        ExecuteMethod(nameof(SetupTicks), () =>
        {
            bool needsTicks = NeedsTicks;
            double tickWidth = 1.0;
            double tickHeight = progress.HeightRequest;

            // One tick per whole interval in the goal; for example, if the interval were 100, a
            // goal of 450 gives 4.
            int numOfTicks = (int)Math.Floor(GoalPoints / (double)AppAssumptions.REWARD_GOAL_PROGRESS_INTERVAL);

            // Restyles the current children first. Every Border, start and end ticks included, is
            // shown only when there are at least two intervals and ticks are needed, so end ticks
            // created hidden become visible on a later non-reset pass.
            foreach (var item in tickContainer.Children)
            {
                if (item is Border tick)
                {
                    tick.BackgroundColor = _tickColor;
                    tick.Stroke = _tickColor;
                    tick.Padding = 0;
                    tick.Margin = 0;
                    tick.WidthRequest = tickWidth;
                    tick.IsVisible = numOfTicks > 1 && needsTicks;

                    // On a reset pass everything is hidden because these children are about to be
                    // cleared and rebuilt; if Width is still 0 they stay hidden until a later pass
                    // with a width.
                    if (_resetTicks)
                    {
                        tick.WidthRequest = tickWidth;
                        tick.HeightRequest = tickHeight;
                        tick.IsVisible = false;
                    }
                }

                // The circle canvas follows NeedsTicks alone and is kept 1 unit wide.
                if (item is CanvasView canvasView)
                {
                    canvasView.IsVisible = needsTicks;
                    canvasView.HeightRequest = tickHeight;
                    canvasView.WidthRequest = tickWidth;

                    if (_resetTicks)
                    {
                        canvasView.WidthRequest = 1;
                        canvasView.HeightRequest = tickHeight;
                        canvasView.IsVisible = false;
                    }
                }
            }

            // Rebuilds only when there are no children yet or a reset is pending, and only once
            // Width has been measured.
            if ((tickContainer.Children == null ||
                 tickContainer.Children.Count == 0 ||
                 _resetTicks) && this.Width > 0)
            {
                tickContainer.Children.Clear();

                // One more Border than intervals, so the first and last mark the two ends: 4
                // intervals give 5 Borders, with indices 0 and 4 as the end ticks.
                ++numOfTicks;
                for (int i = 0; i < numOfTicks; i++)
                {
                    var distance = (float)(this.Width / (numOfTicks - 1));
                    // End ticks have rounded corners and are created hidden; the restyle loop on a
                    // later call may show them.
                    if (i == 0)
                    {
                        // Draw Start Tick
                        var tickView = new Border
                        {
                            StrokeThickness = 0,
                            StrokeShape = new RoundRectangle { CornerRadius = 4 },
                            BackgroundColor = _tickColor,
                            Stroke = _tickColor,
                            HeightRequest = progress.HeightRequest,
                            Margin = new Thickness(0),
                            Padding = 0,
                            WidthRequest = tickWidth,
                            IsVisible = needsTicks
                        };

                        tickView.WidthRequest = tickWidth;
                        tickView.HeightRequest = tickHeight;
                        tickView.IsVisible = false;
                        tickContainer.Children.Add(tickView);

                        continue;
                    }

                    if (i == numOfTicks - 1)
                    {
                        // Draw End Tick
                        var tickView = new Border
                        {
                            StrokeThickness = 0,
                            StrokeShape = new RoundRectangle { CornerRadius = 4 },
                            BackgroundColor = _tickColor,
                            Stroke = _tickColor,
                            HeightRequest = progress.HeightRequest,
                            Margin = new Thickness(0),
                            Padding = 0,
                            WidthRequest = tickWidth,
                            IsVisible = needsTicks
                        };

                        tickView.WidthRequest = tickWidth;
                        tickView.HeightRequest = tickHeight;
                        tickView.IsVisible = false;
                        tickContainer.Children.Add(tickView);

                        continue;
                    }

                    // Inner ticks have square corners and are visible whenever ticks are needed.
                    var tick = new Border
                    {
                        BackgroundColor = _tickColor,
                        Stroke = _tickColor,
                        HeightRequest = progress.HeightRequest,
                        WidthRequest = tickWidth,
                        Margin = new Thickness(0),
                        Padding = 0,
                        IsVisible = needsTicks
                    };

                    tickContainer.Children.Add(tick);
                }

                // The circle canvas is added after all Borders and starts hidden; only the restyle
                // loop on a later call can show it.
                var circleCanvasView = new CanvasView
                {
                    WidthRequest = tickWidth,
                    HeightRequest = tickHeight,
                    BackgroundColor = Colors.Transparent,
                    IsVisible = false
                };

                // OnSurfacePaint centres its drawing on `_circleCanvasView`, which is assigned
                // here together with the subscription.
                circleCanvasView.PaintSurface += OnSurfacePaint;
                _circleCanvasView = circleCanvasView;

                tickContainer.Children.Add(circleCanvasView);
                tickContainer.WidthRequest = this.Width;
                tickContainer.HeightRequest = tickHeight;
                tickContainer.Padding = 0;

                // Cleared only here, so a reset requested while Width was 0 carries over to the
                // next call.
                _resetTicks = false;
            }
        });

    /// <summary>
    /// Animates `progress.WidthRequest` from 0 to the reached fraction of Width over 1500 ms with
    /// CubicOut easing; every call starts again from 0.
    /// </summary>
    protected void AnimateProgress() =>
        ExecuteMethodOnMainThreadOrSkip(nameof(AnimateProgress), () =>
        {
            // Nothing happens, and `progress` keeps its current visibility, when either point
            // value is 0 or the control has no width yet.
            if (GoalPoints > 0 && CurrentPoints > 0 && this.Width > 0)
            {
                progress.IsVisible = true;

                var percentage = (double)CurrentPoints / (double)GoalPoints;
                // Overshoot is clamped to full width: 250 of 500 points on a 300-wide bar gives
                // 150, while 600 of 500 gives 300.
                var progressDistance = percentage > 1.0 ? Width : this.Width * percentage;
                Task.Run(() => new Animation((width) => progress.WidthRequest = width, 0, progressDistance, Easing.CubicOut)
                                 .Commit(this, "Reward Goal Progress Bar Animation", 60, 1500))
                    .SafeFireAndForget();
            }
        });

    #endregion Private Helpers

    #region Overrides

    protected override void OnPropertyChanged(string propertyName = null)
    {
        ExecuteMethod(nameof(OnPropertyChanged),
                      () =>
                      {
                          base.OnPropertyChanged(propertyName);
                          // Only these four properties affect the drawing; any other change just
                          // goes to the base class.
                          if (propertyName == GoalPointsProperty.PropertyName ||
                              propertyName == CurrentPointsProperty.PropertyName ||
                              propertyName == WidthProperty.PropertyName ||
                              propertyName == BackgroundProgressColorProperty.PropertyName)
                          {
                              // Width and goal change the tick count or spacing, so they force a
                              // rebuild; points and color changes only restyle.
                              if (propertyName == WidthProperty.PropertyName ||
                                  propertyName == GoalPointsProperty.PropertyName)
                              {
                                  _resetTicks = true;
                              }

                              // For every relevant change the ticks are set up before the
                              // animation starts.
                              SetupTicks();
                              AnimateProgress();
                          }
                      });
    }

    /// <summary>
    /// Paints the circle marker as a green ring, then fills its inside with
    /// BackgroundProgressColor.
    /// </summary>
    protected void OnSurfacePaint(object paing, SKPaintSurfaceEventArgs args)
    {
        ExecuteMethod(nameof(OnSurfacePaint), () =>
        {
            // get the canvas
            SKCanvas canvas = args.Surface.Canvas;
            canvas.Clear();

            // stroke color circle
            var paint = new SKPaint
            {
                Style = SKPaintStyle.Stroke,
                Color = ResourcesUtility.GetColorResource("ColorGreen", Color.FromArgb("#68C97F")).ToSKColor(),
                StrokeWidth = 2,
            };

            // A 2-wide stroke on radius 7 covers radii 6 to 8, so the following radius 6 fill
            // meets the ring's inner edge exactly.
            canvas.DrawCircle(
                (float)(_circleCanvasView.Width / 2),
                (float)(_circleCanvasView.Height / 2),
                7,
                paint);

            // background circle
            paint = new SKPaint
            {
                Style = SKPaintStyle.Fill,
                Color = BackgroundProgressColor.ToSKColor(),
            };

            canvas.DrawCircle(
                (float)(_circleCanvasView.Width / 2),
                (float)(_circleCanvasView.Height / 2),
                6,
                paint);
        });
    }

    #endregion Overrides
}
