/*
 * Draws a circular progress ring with SkiaSharp: a full background circle in StrokeColor, and on
 * top of it an arc in ProgressColor that starts at the top and whose sweep follows Progress.
 * Bindable property changes go through OnPropertyChanged, which rebuilds the two SKPaint objects
 * in UpdatePaint when a color or width changes and then invalidates the canvas surface. Each paint
 * pass runs DrawProgressPath on the main thread, which turns Progress into a sweep angle. When
 * Progress differs from the value last drawn, a one-shot timer asks for one more repaint.
 */
using System.Runtime.CompilerServices;
using Obvetix.Native.Core.Elements;
using Obvetix.Native.Core.Utilities;
using Microsoft.Maui.ApplicationModel;
using SkiaSharp;
using SkiaSharp.Views.Maui;
using DefaultMAUIResources = Microsoft.Maui.Graphics;

namespace Obvetix.Native.Controls;

public partial class CircularProgressBar : BaseContentView
{
    #region Attributes

    /// <summary>
    /// Progress is read on a 0–100 scale by the angle formula in DrawProgressPath.
    /// </summary>
    public static readonly BindableProperty ProgressProperty = BindableProperty.Create(nameof(Progress), typeof(float), typeof(CircularProgressBar), (float)0f, BindingMode.OneWay);

    public static readonly BindableProperty ProgressStrokeWidthProperty = BindableProperty.Create(nameof(ProgressStrokeWidth), typeof(double), typeof(CircularProgressBar), (double)9, BindingMode.OneWay);

    public static readonly BindableProperty ProgressColorProperty = BindableProperty.Create(nameof(ProgressColor), typeof(Color), typeof(CircularProgressBar), DefaultMAUIResources.Colors.White, BindingMode.OneWay);

    /// <summary>
    /// Width of the background circle; DrawProgressPath also uses it to inset the drawing
    /// rectangle.
    /// </summary>
    public static readonly BindableProperty StrokeWidthProperty = BindableProperty.Create(nameof(StrokeWidth), typeof(float), typeof(CircularProgressBar), (float)2.0f, BindingMode.OneWay);

    public static readonly BindableProperty StrokeColorProperty = BindableProperty.Create(nameof(StrokeColor), typeof(Color), typeof(CircularProgressBar), DefaultMAUIResources.Colors.White, BindingMode.OneWay);

    private SKPaint _paint;
    private SKPaint _paintBackground;
    /// <summary>
    /// Progress value used by the most recent draw; Canvas_PaintSurface compares against it to
    /// decide whether to schedule a repaint.
    /// </summary>
    private float _lastProgressValue;
    /// <summary>
    /// Delay before the follow-up repaint requested when Progress has changed.
    /// </summary>
    private TimeSpan _drawInterval = TimeSpan.FromMilliseconds(30);

    #endregion

    public CircularProgressBar() : base(nameof(CircularProgressBar))
    {
        InitializeComponent();

        UpdatePaint();
    }

    #region Properties

    public float Progress
    {
        get => (float)GetValue(ProgressProperty);
        set => SetValue(ProgressProperty, value);
    }

    public double ProgressStrokeWidth
    {
        get => (double)GetValue(ProgressStrokeWidthProperty);
        set => SetValue(ProgressStrokeWidthProperty, value);
    }

    public Color ProgressColor
    {
        get => (Color)GetValue(ProgressColorProperty);
        set => SetValue(ProgressColorProperty, value);
    }

    public float StrokeWidth
    {
        get => (float)GetValue(StrokeWidthProperty);
        set => SetValue(StrokeWidthProperty, value);
    }

    public Color StrokeColor
    {
        get => (Color)GetValue(StrokeColorProperty);
        set => SetValue(StrokeColorProperty, value);
    }

    #endregion Properties

    protected override void InvalidateLayout()
    {
        this.ExecuteMethod(nameof(InvalidateLayout), () =>
        {
            base.InvalidateLayout();
            canvas?.InvalidateSurface();
        });
    }

    protected override void OnPropertyChanged([CallerMemberName] string? propertyName = null)
    {
        ExecuteMethodOnMainThread(nameof(OnPropertyChanged), () =>
          {
              base.OnPropertyChanged(propertyName);
              // Only the five drawing properties trigger a repaint; other property changes just go
              // to the base class.
              if (propertyName == ProgressColorProperty.PropertyName ||
                  propertyName == StrokeColorProperty.PropertyName ||
                  propertyName == StrokeWidthProperty.PropertyName ||
                  propertyName == ProgressProperty.PropertyName ||
                  propertyName == ProgressStrokeWidthProperty.PropertyName)
              {
                  // Progress is left out here because it changes the arc, not the paints.
                  if (propertyName == ProgressColorProperty.PropertyName ||
                  propertyName == StrokeColorProperty.PropertyName ||
                  propertyName == ProgressStrokeWidthProperty.PropertyName ||
                   propertyName == StrokeWidthProperty.PropertyName)
                  {
                      UpdatePaint();
                  }
                  canvas.InvalidateSurface();
              }
          });
    }

    private void UpdatePaint()
    {
        ExecuteMethodOnMainThread(nameof(UpdatePaint), () =>
        {
            // A null ProgressColor falls back to the ColorBlue resource, or to the given hex color
            // if that resource is not found.
            var progressColor = ProgressColor ?? ResourcesUtility.GetColorResource("ColorBlue", Color.FromArgb("#3589F9"))!;

            _paint = new()
            {
                Style = SKPaintStyle.Stroke,
                Color = progressColor.ToSKColor(),
                StrokeCap = SKStrokeCap.Round,
                StrokeJoin = SKStrokeJoin.Round,
                StrokeWidth = (float)ProgressStrokeWidth,
                IsAntialias = true
            };

            // The clone keeps the stroke style, round caps and antialiasing, so only the width and
            // color need changing.
            _paintBackground = _paint.Clone();
            _paintBackground.StrokeWidth = StrokeWidth;
            _paintBackground.Color = StrokeColor.ToSKColor();
        });
    }

    private void Canvas_PaintSurface(object sender, SKPaintSurfaceEventArgs e)
    {
        this.ExecuteMethod(nameof(Canvas_PaintSurface), () =>
        {
            // This check runs before DrawProgressPath updates _lastProgressValue, so a changed
            // Progress schedules exactly one extra repaint.
            if (Progress != _lastProgressValue)
            {
                Dispatcher.StartTimer(_drawInterval, () =>
                {
                    canvas.InvalidateSurface();
                    // Returning false stops the timer after one tick.
                    return false;
                });
            }

            // Drawing happens on the main thread, either directly or posted to it.
            if (MainThread.IsMainThread)
            {
                DrawProgressPath(e);
            }
            else
            {
                MainThread.BeginInvokeOnMainThread(() =>
                {
                    DrawProgressPath(e);
                });
            }
        });
    }

    private void DrawProgressPath(SKPaintSurfaceEventArgs e)
    {
        this.ExecuteMethod(nameof(DrawProgressPath), () =>
        {
            // Skips the frame until UpdatePaint has created the paints.
            if (_paintBackground == null) return;

            var canvas = e.Surface.Canvas;
            canvas.Clear();

            var strokeWidth = StrokeWidth;
            // Insetting by half the stroke width on each side keeps the stroke inside the surface,
            // e.g. a 200×200 surface with StrokeWidth 2 gives a 198×198 rect at (1, 1).
            SKRect rect = new()
            {
                Size = new SKSize(e.Info.Width - strokeWidth, e.Info.Height - strokeWidth),
                Location = new SKPoint(strokeWidth / 2, strokeWidth / 2)
            };

            // Adding the full difference sets _lastProgressValue equal to Progress in a single
            // step.
            var progress = Progress - _lastProgressValue;
            _lastProgressValue += progress;

            float circleOffset = StrokeWidth / 2;
            // With StrokeWidth 2, circleOffset is 1, so Progress 50 sweeps 50/101×360 ≈ 178.2° and
            // Progress 100 sweeps ≈ 356.4°, which leaves a small gap.
            float absoluteProgress = _lastProgressValue / (100f + circleOffset) * 360f;
            // In Skia, 0° points to three o'clock and angles grow clockwise, so 270° starts the
            // arc at twelve o'clock.
            float offset = 270;

            SKPath path = new();
            path.AddArc(rect, offset, absoluteProgress);

            SKPath backgroundPath = new();
            backgroundPath.AddArc(rect, 0, 360);

            // The background is drawn first, so the progress arc is painted over it.
            canvas.DrawPath(backgroundPath, _paintBackground);
            canvas.DrawPath(path, _paint);
        });
    }
}
