/*
 * A MAUI content view puts a slider over a row of round tick dots so the user can pick one of
 * several scale columns. Assigning ScaleGridColumns sets the slider range to 1 through the column
 * count, starts the thumb at three quarters of that count and draws one tick per column. Both a
 * drag and a tap end in SetClampedValue, which snaps the slider to a whole step, switches the
 * thumb image and tells ScaleGridRow which column was picked. BarColor only repaints the
 * background border.
 */
using System;
using System.Collections.Generic;
using Obvetix.Native.Core.Elements;
using Obvetix.Native.Core.Utilities;
using Obvetix.Native.Data.Models.UI;
using Microsoft.Maui.Controls.Internals;
using Microsoft.Maui.Controls.Shapes;
using Microsoft.Maui.Controls.Xaml;
using Microsoft.Maui.Devices;
using Microsoft.Maui.Graphics;

namespace Obvetix.Native.Controls;

[XamlFilePath("Controls/TickedScaleSlider.xaml")]
public partial class TickedScaleSlider : BaseContentView
{
    public static readonly BindableProperty BarColorProperty =
        BindableProperty.Create(nameof(BarColor), typeof(Color), typeof(TickedScaleSlider));
    
    public static readonly BindableProperty ScaleGridColumnsProperty =
        BindableProperty.Create(nameof(ScaleGridColumns),
            typeof(List<ActionGridScaleColumn>),
            typeof(TickedScaleSlider));

    public static readonly BindableProperty ScaleGridRowProperty =
        BindableProperty.Create(nameof(ScaleGridRow),
            typeof(ActionGridScaleRow),
            typeof(TickedScaleSlider));
    
    private const string UNSELECTED_SCALE_IMAGE = "scale_unselected_drag_arrow.png";
    private const string SELECTED_SCALE_IMAGE = "scale_selected_drag_arrow.png";
    
    private readonly Color _tickColor;

    /// <summary>
    /// This is the cut-off for the fractional part of a value: anything at or above it rounds up to
    /// the next step.
    /// </summary>
    private const double SLIDER_MIDDLE = 0.5;

    public TickedScaleSlider() : base(nameof(TickedScaleSlider))
    {
        InitializeComponent();
        slider.ThumbImageSource = UNSELECTED_SCALE_IMAGE;
        _tickColor = ResourcesUtility.GetColorResource("CtDarkmodeAccent1", Color.FromArgb("#444444"));

        if (DeviceInfo.Platform == DevicePlatform.Android)
        {
            // on android, dragging was broken because a touch event was being interpreted as a tap and not a drag
            // clearing the gesture recognizers fixed it ¯\_(ツ)_/¯  
            slider.GestureRecognizers.Clear(); 
        }
    }

    #region PUBLIC PROPERTIES

    public Color BarColor
    {
        get => (Color)GetValue(BarColorProperty);
        set => SetValue(BarColorProperty, value);
    }
    
    public List<ActionGridScaleColumn> ScaleGridColumns
    {
        get => (List<ActionGridScaleColumn>)GetValue(ScaleGridColumnsProperty);
        set => SetValue(ScaleGridColumnsProperty, value);
    }

    public ActionGridScaleRow ScaleGridRow
    {
        get => (ActionGridScaleRow)GetValue(ScaleGridRowProperty);
        set => SetValue(ScaleGridRowProperty, value);
    }

    #endregion

    #region PRIVATE METHODS

    private void DrawTicks()
    {
        ExecuteMethod("DrawTicks", () =>
        {
            // Clearing first lets the ticks be redrawn each time the columns change, without the
            // old ones piling up.
            tickGrid.ColumnDefinitions.Clear();
            tickGrid.Children.Clear();
            
            const double padding = 10;
            // These offsets are multiples of the density-scaled padding. Each one becomes a tick's
            // left margin, pulling it toward the thumb's real resting spot. For example, with 3
            // columns at density 2 the padding is 20 pixels, so the first tick gets a margin of
            // -50. The 7-column entry is all zeros, so those ticks stay centred in equal star
            // columns.
            Dictionary<int, double[]> scalePositions = new Dictionary<int, double[]>
            {
                { 3, [-2.5, 0, 2.5] },
                { 4, [-1.75, -0.8, 0.8, 1.75] },
                { 5, [-1.25, -0.7, 0, 0.7, 1.25] },
                { 6, [-1, -0.66, -0.33, 0.33, 0.66, 1] },
                { 7, new double[7] } // Just uses a uniform distribution
            };
            
            var count = ScaleGridColumns.Count;
            var paddingPixels = ConvertUnitsToPixels(padding);

            // The lookup expects a column count of 3 to 7. Any other count is not a key here, and
            // the indexer throws KeyNotFoundException.
            var positions = scalePositions[count];

            for (var i = 0; i < count; i++)
            {
                var extraPadding = paddingPixels * positions[i];
                tickGrid.ColumnDefinitions.Add(new ColumnDefinition() { Width = GridLength.Star });
                
                var tick = new BoxView()
                {
                    WidthRequest = 7, // required so that it doesn't automatically expand, causing byproblem with the positioning
                    HeightRequest = 7, // required so that it doesn't automatically expand, causing byproblem with the positioning
                    CornerRadius = 7 / 2d,
                    Color = _tickColor,
                    HorizontalOptions = LayoutOptions.Center,
                    VerticalOptions = LayoutOptions.Center,
                    Margin = new Thickness(extraPadding, 0, 0, 0),
                };
                
                tickGrid.Children.Add(tick);
                Grid.SetColumn(tick, i);
            }
        });
    }

    private void SetClampedValue(double value)
    { 
        ExecuteMethod("SetClampedValue", ()=>
        {
            // The fraction decides the rounding. For example, 2.4 has a fraction of 0.4 and floors
            // to 2, while 2.5 ceils to 3. Values stay positive because Minimum is 1.
            var math = value % 1d;
            slider.Value = math < SLIDER_MIDDLE
                ? Math.Floor(value)
                : Math.Ceiling(value);
            slider.ThumbImageSource = SELECTED_SCALE_IMAGE;

            // Slider steps start at 1 and column indexes start at 0. For example, a value of 3
            // selects ScaleGridColumns[2]. Only the matching column is passed to SelectColumn.
            var selectedIndex = (int)slider.Value - 1;
            for (var i = 0; i < ScaleGridColumns.Count; i++)
            {
                if (i == selectedIndex)
                {
                    ScaleGridRow.SelectColumn(ScaleGridColumns[i]);
                } 
            }
        });
    }

    private void Slider_OnDragCompleted(object sender, EventArgs e)
    {
        ExecuteMethod("Slider_OnDragCompleted", () =>
            {
                SetClampedValue(slider.Value);
            });
    }

    private void Slider_OnDragStarted(object sender, EventArgs e)
    {
        ExecuteMethod("Slider_OnDragStarted", () =>
        {
            slider.ThumbImageSource = SELECTED_SCALE_IMAGE;

            // The handler unsubscribes itself, so it runs on the first drag only. Later drags keep
            // the selected image because SetClampedValue sets it too.
            slider.DragStarted -= Slider_OnDragStarted;
        });
    }

    private void TapGestureRecognizer_OnTapped(object sender, TappedEventArgs e)
    {
        ExecuteMethod("TapGestureRecognizer_OnTapped", () =>
        {
            var point = e.GetPosition(slider);
            // With no position for the tap, nothing changes.
            if (point == null) return;
            var clickedPos = point.Value.X;
            var sliderWidth = slider.Width;
            // The tap is mapped onto the value range. For example, a tap at x 150 on a slider 200
            // wide is 0.75 of the width. With Minimum 1 and Maximum 5 that gives 1 + 0.75 × 4 = 4.
            var percentClicked = Math.Clamp(clickedPos / sliderWidth, 0, 1);
            
            var sliderRange = slider.Maximum - slider.Minimum;

            var value = slider.Minimum + percentClicked * sliderRange;
            SetClampedValue(value);
        });
    }

    #endregion

    #region OVERRIDES

    protected override void OnPropertyChanged(string propertyName = null)
    {
        ExecuteMethod("OnPropertyChanged",() =>
        {
            // The base call runs first so that normal property-change notification still happens
            // before the view reacts.
            base.OnPropertyChanged(propertyName);

            if (propertyName == BarColorProperty.PropertyName)
            {
                backgroundBorder.BackgroundColor = BarColor;
            }
            else if (propertyName == ScaleGridColumnsProperty.PropertyName)
            {
                slider.Maximum = ScaleGridColumns.Count;
                slider.Minimum = 1;
                // For example, 5 columns give a starting value of 3.75. It stays unrounded, and no
                // column is selected, until the first drag or tap.
                slider.Value = slider.Maximum * 0.75; // sets it a little beyond the middle
                
                DrawTicks();
            }

        });
    }

    private float ConvertUnitsToPixels(double units)
    {
        return ExecuteFunction("ConvertUnitsToPixels", () =>
        {
            // Units are scaled by screen density. For example, 10 units at density 3 become 30
            // pixels.
            var pixels = DeviceDisplay.MainDisplayInfo.Density * units;
            return (float)pixels;
        });
    }

    #endregion
}
