/*
 * A three-step progress bar in which a filled box covers a share of a background box given by
 * Progress, and one of three captions is shown in a highlight color to mark the current step.
 * Captions, icons and colors are bindable properties. The constructor reads the two caption text
 * colors from app resources once. After that, OnPropertyChanged resizes the filled box and
 * recolors the captions whenever Progress changes, and only resizes the box when WidthRequest
 * changes.
 */
using Obvetix.Native.Core.Elements;
using Obvetix.Native.Core.Utilities;

namespace Obvetix.Native.Controls;

public partial class StepProgressBar : BaseContentView
{
    public StepProgressBar() : base("StepProgressBar")
    {
        InitializeComponent();

        // This must follow InitializeComponent. It fills the two caption color fields so that
        // later Progress changes have colors to apply. Until it runs, both fields hold their
        // default value.
        InitializeValues();
    }

    #region Public properties

    public static readonly BindableProperty Step1CaptionProperty =
        BindableProperty.Create(nameof(Step1Caption), typeof(string), typeof(StepProgressBar));

    public string Step1Caption
    {
        get => (string)GetValue(Step1CaptionProperty);
        set => SetValue(Step1CaptionProperty, value);
    }

    public static readonly BindableProperty Step2CaptionProperty =
            BindableProperty.Create(nameof(Step2Caption), typeof(string), typeof(StepProgressBar));

    public string Step2Caption
    {
        get => (string)GetValue(Step2CaptionProperty);
        set => SetValue(Step2CaptionProperty, value);
    }

    public static readonly BindableProperty Step3CaptionProperty =
        BindableProperty.Create(nameof(Step3Caption), typeof(string), typeof(StepProgressBar));

    public string Step3Caption
    {
        get => (string)GetValue(Step3CaptionProperty);
        set => SetValue(Step3CaptionProperty, value);
    }

    public static readonly BindableProperty Step1IconProperty =
        BindableProperty.Create(nameof(Step1Icon), typeof(ImageSource), typeof(StepProgressBar), default(ImageSource));

    public ImageSource Step1Icon
    {
        get => (ImageSource)GetValue(Step1IconProperty);
        set => SetValue(Step1IconProperty, value);
    }

    public static readonly BindableProperty Step2IconProperty =
        BindableProperty.Create(nameof(Step2Icon), typeof(ImageSource), typeof(StepProgressBar), default(ImageSource));

    public ImageSource Step2Icon
    {
        get => (ImageSource)GetValue(Step2IconProperty);
        set => SetValue(Step2IconProperty, value);
    }

    public static readonly BindableProperty Step3IconProperty =
        BindableProperty.Create(nameof(Step3Icon), typeof(ImageSource), typeof(StepProgressBar), default(ImageSource));

    public ImageSource Step3Icon
    {
        get => (ImageSource)GetValue(Step3IconProperty);
        set => SetValue(Step3IconProperty, value);
    }

    public static readonly BindableProperty UnselectedColorProperty =
        BindableProperty.Create(nameof(UnselectedColor), typeof(Color), typeof(StepProgressBar), default(Color));

    public Color UnselectedColor
    {
        get => (Color)GetValue(UnselectedColorProperty);
        set => SetValue(UnselectedColorProperty, value);
    }

    public static readonly BindableProperty SelectedColorProperty =
        BindableProperty.Create(nameof(SelectedColor), typeof(Color), typeof(StepProgressBar), default(Color));

    public Color SelectedColor
    {
        get => (Color)GetValue(SelectedColorProperty);
        set => SetValue(SelectedColorProperty, value);
    }

    /// <summary>
    /// ValidateProgressValue is the validateValue callback, so SetValue refuses any Progress
    /// outside 0 to 1 before it is stored.
    /// </summary>
    public static readonly BindableProperty ProgressProperty =
        BindableProperty.Create(nameof(Progress), typeof(double), typeof(StepProgressBar), null, defaultBindingMode: BindingMode.OneWay,
            propertyChanged: null, validateValue: ValidateProgressValue, coerceValue: null, defaultValueCreator: null);

    public double Progress
    {
        get => (double)GetValue(ProgressProperty);
        set => SetValue(ProgressProperty, value);
    }
    
    
    /// <summary>
    /// Returns true only when the target is a StepProgressBar and the value lies in the inclusive
    /// range 0 to 1. For example, 0, 0.5 and 1 pass, while -0.1 and 1.2 fail.
    /// </summary>
    private static bool ValidateProgressValue(BindableObject bindable, object value) =>
      CoreUtility.ExecuteFunction("StepProgressBar.ValidateProgressValue", () =>
      {
          var newProgress = (double)value;
          if (bindable is StepProgressBar && newProgress is >= 0 and <= 1)
              return true;
          return false;
      });
    


    public static readonly BindableProperty TextColorProperty =
        BindableProperty.Create(nameof(TextColor), typeof(Color), typeof(StepProgressBar), default(Color));

    public Color TextColor
    {
        get => (Color)GetValue(TextColorProperty);
        set => SetValue(TextColorProperty, value);
    }

    #endregion

    #region Private properties

    /// <summary>
    /// The highlight color for the caption of the current step, set once by InitializeValues.
    /// </summary>
    private Color _focusedTextColor;

    /// <summary>
    /// The color for the captions of the other two steps.
    /// </summary>
    private Color _unFocusedTextColor;

    #endregion

    #region Private methods

    private void InitializeValues() => ExecuteMethod("InitializeValues", () =>
    {
        // Each resource key has its own fallback color, used when the resource cannot be supplied.
        _focusedTextColor = ResourcesUtility.GetColorResource("StepProgressBarFocusedTextColor", Colors.White);
        _unFocusedTextColor = ResourcesUtility.GetColorResource("StepProgressBarUnfocusedTextColor", Color.FromArgb("#919099"));
    });

    protected override void OnPropertyChanged([System.Runtime.CompilerServices.CallerMemberName] string? propertyName = null)
     => ExecuteMethod("OnPropertyChanged", () =>
     {
         // The base call runs first, so normal change handling happens before the control's own
         // layout updates.
         base.OnPropertyChanged(propertyName);
         if (propertyName == ProgressProperty.PropertyName)
         {
             // The filled width scales the background box's requested width. For example, Progress
             // 0.4 with a requested width of 300 gives 120.
             selectedBox.WidthRequest = Progress * unselectedBox.WidthRequest;


             // The ranges cover all of 0 to 1 with no gaps, so each accepted value highlights
             // exactly one caption. Below 0.5 is step 1, 0.5 up to just under 1 is step 2, and 1
             // is step 3. For example, 0.5 highlights caption2.
             if (Progress < 0.5)
             {
                 caption1.TextColor = _focusedTextColor;
                 caption2.TextColor = _unFocusedTextColor;
                 caption3.TextColor = _unFocusedTextColor;
             }
             else if (Progress >= 0.5 && Progress < 1)
             {
                 caption1.TextColor = _unFocusedTextColor;
                 caption2.TextColor = _focusedTextColor;
                 caption3.TextColor = _unFocusedTextColor;
             }
             else if (Progress >= 1)
             {
                 caption1.TextColor = _unFocusedTextColor;
                 caption2.TextColor = _unFocusedTextColor;
                 caption3.TextColor = _focusedTextColor;
             }
         }

         //When StepProgressBar width changes and the progress is not changed
         else if (propertyName == WidthRequestProperty.PropertyName)
         {
             // Here the fraction scales the background box's actual laid-out Width rather than its
             // WidthRequest. For example, Progress 0.25 with a Width of 200 gives 50. Caption
             // colors stay as they are, because the step has not changed.
             selectedBox.WidthRequest = Progress * unselectedBox.Width;
         }
     });

    #endregion
}
