/*
 * Shows a header icon button that navigates back by popping either a page or a modal. The icon's
 * glyph, size and color come from two bindable enum properties, and they are reapplied whenever
 * either property changes, through the property-changed override. The constructor builds the icon
 * after InitializeComponent. It then points BackCommand at the lazily created CloseCommand, so
 * binding a different BackCommand replaces the default pop behavior while CloseCommand stays
 * available.
 */
using System.Windows.Input;
using CommunityToolkit.Mvvm.Input;
using Obvetix.Native.Core;
using Obvetix.Native.Core.Utilities;
using Obvetix.Native.Data.Models.UI;
using Colors = Microsoft.Maui.Graphics.Colors;

namespace Obvetix.Native.Controls.Menu;

public partial class HeaderCloseButton : Core.Elements.BaseContentView
{
    /// <summary>
    /// BackCommand has no default value; the constructor assigns CloseCommand to it, so binding
    /// another command replaces the built-in back navigation.
    /// </summary>
    public static readonly BindableProperty BackCommandProperty = BindableProperty.Create(nameof(BackCommand), typeof(ICommand), typeof(HeaderCloseButton));

    public static readonly BindableProperty CloseColorProperty = BindableProperty.Create(nameof(CloseColor), typeof(CloseIconColor), typeof(HeaderCloseButton), CloseIconColor.black);

    public static readonly BindableProperty CloseIconProperty = BindableProperty.Create(nameof(CloseIcon), typeof(CloseIconKind), typeof(HeaderCloseButton), CloseIconKind.x);

    public static readonly BindableProperty CloseNavigationProperty = BindableProperty.Create(nameof(CloseNavigation), typeof(CloseNavigationType), typeof(HeaderCloseButton));

    private IAsyncRelayCommand? _closeCommand;

    public HeaderCloseButton() : base(nameof(HeaderCloseButton))
    {
        InitializeComponent();
        // This must run after InitializeComponent because it writes to headerIcon, the named
        // element created from the XAML; with the default property values it gives a black
        // Multiply glyph at size 24.
        ApplySourceSVG();
        BackCommand = CloseCommand;
    }

    /// <summary>
    /// The command is created on first access and cached in _closeCommand, so every read returns
    /// the same instance that wraps NavigateBackAsync.
    /// </summary>
    public IAsyncRelayCommand CloseCommand => _closeCommand ??= new AsyncRelayCommand(NavigateBackAsync);

    public ICommand BackCommand
    {
        get => (ICommand)GetValue(BackCommandProperty);
        set => SetValue(BackCommandProperty, value);
    }

    public CloseIconColor CloseColor
    {
        get => (CloseIconColor)GetValue(CloseColorProperty);
        set => SetValue(CloseColorProperty, value);
    }

    public CloseIconKind CloseIcon
    {
        get => (CloseIconKind)GetValue(CloseIconProperty);
        set => SetValue(CloseIconProperty, value);
    }

    public CloseNavigationType CloseNavigation
    {
        get => (CloseNavigationType)GetValue(CloseNavigationProperty);
        set => SetValue(CloseNavigationProperty, value);
    }

    public void ApplySourceSVG()
    {
        ExecuteMethod(nameof(ApplySourceSVG), () =>
        {
            var blackColor = ResourcesUtility.GetColorResource(nameof(Colors.Black), Colors.Black);
            var whiteColor = ResourcesUtility.GetColorResource(nameof(Colors.White), Colors.White);

            switch (CloseIcon)
            {
                case CloseIconKind.x:
                    if (CloseColor == CloseIconColor.black)
                    {
                        headerIcon.Text = ObveTixIcons.Multiply;
                        headerIcon.FontSize = 24.0;
                        headerIcon.TextColor = blackColor;
                    }
                    else
                    {
                        headerIcon.Text = ObveTixIcons.Multiply;
                        headerIcon.FontSize = 24.0;
                        headerIcon.TextColor = whiteColor;
                    }
                    break;
                // The black arrow branch uses AngleLeft and sets no FontSize, so the label keeps
                // whatever size it already had; the white branch uses ArrowLeft at size 32.
                case CloseIconKind.arrow:
                    if (CloseColor == CloseIconColor.black)
                    {
                        headerIcon.Text = ObveTixIcons.AngleLeft;
                        headerIcon.TextColor = blackColor;
                    }
                    else
                    {
                        headerIcon.Text = ObveTixIcons.ArrowLeft;
                        headerIcon.FontSize = 32.0;
                        headerIcon.TextColor = whiteColor;
                    }
                    break;
                // Any other icon kind falls back to the black Multiply glyph at size 24 and
                // ignores CloseColor.
                default:
                    headerIcon.Text = ObveTixIcons.Multiply;
                    headerIcon.FontSize = 24.0;
                    headerIcon.TextColor = blackColor;
                    break;
            }
        });
    }

    public Task NavigateBackAsync()
    {
        return ExecuteMethodAsync(nameof(NavigateBackAsync), async () =>
        {
            // The modal value pops the modal stack; the page value and any other value pop the
            // page navigation stack.
            switch (CloseNavigation)
            {
                case CloseNavigationType.page:
                    await Navigation.PopAsync();
                    break;
                case CloseNavigationType.modal:
                    await Navigation.PopModalAsync();
                    break;
                default:
                    await Navigation.PopAsync();
                    break;
            }
        });
    }

    protected override void OnPropertyChanged([System.Runtime.CompilerServices.CallerMemberName] string propertyName = null!)
    {
        ExecuteMethod(nameof(OnPropertyChanged), () =>
       {
           base.OnPropertyChanged(propertyName);

           // base.OnPropertyChanged runs first; after that, only changes to CloseColor or
           // CloseIcon rebuild the icon, so setting either one after construction replaces the
           // glyph drawn by the constructor.
           if ((propertyName == CloseColorProperty.PropertyName) || (propertyName == CloseIconProperty.PropertyName))
           {
               ApplySourceSVG();
           }
       });
    }
}
