/*
 * A content view that shows an icon and a localized caption for one of four display kinds, and
 * stays hidden until IsLinkVisible becomes true. Changes to its bindable properties arrive through
 * OnPropertyChanged, which sends DisplayType changes to ApplyVisuals and copies IsLinkVisible into
 * IsVisible. ApplyVisuals sets the icon glyph, the icon margin and the caption from the localized
 * Text_ properties. The constructor caches the preroll token section before any caption is read.
 */
using Obvetix.Native.Core;
using Obvetix.Native.Core.Elements;
using Obvetix.Native.Core.Enums;
using Obvetix.Native.Data.Models.UI;
using System.Windows.Input;

namespace Obvetix.Native.Controls.Fabs;

public partial class ViewLink : BaseContentView
{
    #region Bindable Properties

    /// <summary>
    /// No default is given, so DisplayType starts at the enum's default value. Assigning the value
    /// it already holds raises no change, so ApplyVisuals does not run for it.
    /// </summary>
    public static readonly BindableProperty DisplayTypeProperty = BindableProperty.Create(
        propertyName: nameof(DisplayType),
        returnType: typeof(ViewLinkDisplayTypeOption),
        declaringType: typeof(ViewLink), defaultBindingMode: BindingMode.TwoWay);
    public static readonly BindableProperty CommandProperty = BindableProperty.Create(
        propertyName: nameof(Command),
        returnType: typeof(ICommand),
        declaringType: typeof(ViewLink), defaultBindingMode: BindingMode.TwoWay);
    /// <summary>
    /// Defaults to false, which matches the constructor hiding the view; setting it to true shows
    /// the view through OnPropertyChanged.
    /// </summary>
    public static readonly BindableProperty IsLinkVisibleProperty = BindableProperty.Create(
        propertyName: nameof(IsLinkVisible),
        returnType: typeof(bool),
        defaultValue: false,
        declaringType: typeof(ViewLink), defaultBindingMode: BindingMode.TwoWay);

    #endregion

    #region Constructors

    public ViewLink() :
        base(nameof(ViewLink))
    {
        InitializeComponent();

        // Caches the preroll section's tokens so the Text_ properties can localize from it. Each
        // property falls back to its English literal.
        API.Language.CacheTokenValuesForSections(I18NTokenSection.preroll);
        // The view starts hidden; after this, only an IsLinkVisible change alters IsVisible.
        this.IsVisible = false;
    }

    #endregion
    #region Bindable Properties - Getters & Setters

    /// <summary>
    /// Evaluated on every read, so a caption uses the language in effect when ApplyVisuals runs.
    /// </summary>
    public string Text_ViewLink => API.Language.Localize(I18NTokenSection.preroll, I18NToken.Preroll_Link_Splash_ViewLink, "View Link");
    public string Text_ViewPhoto => API.Language.Localize(I18NTokenSection.preroll, I18NToken.Preroll_Image_Splash_ViewPhoto, "View Photo");
    public string Text_ViewMedia => API.Language.Localize(I18NTokenSection.preroll, I18NToken.Preroll_Media_Splash_ViewMedia, "View Media");
    public string Text_ViewText => API.Language.Localize(I18NTokenSection.preroll, I18NToken.Preroll_Text_Splash_ViewText, "View Text");

    public ViewLinkDisplayTypeOption DisplayType
    {
        get { return (ViewLinkDisplayTypeOption)GetValue(DisplayTypeProperty); }
        set { SetValue(DisplayTypeProperty, value); }
    }
    public ICommand Command
    {
        get { return (ICommand)GetValue(CommandProperty); }
        set { SetValue(CommandProperty, value); }
    }
    public bool IsLinkVisible
    {
        get { return (bool)GetValue(IsLinkVisibleProperty); }
        set { SetValue(IsLinkVisibleProperty, value); }
    }

    #endregion

    #region Methods - Getters & Setters

    protected override void OnPropertyChanged([System.Runtime.CompilerServices.CallerMemberName] string propertyName = null)
        => this.ExecuteMethod(nameof(OnPropertyChanged), delegate
        {
            // The base call runs first, so normal change notification happens before this view
            // reacts.
            base.OnPropertyChanged(propertyName);

            // The name is compared with each PropertyName string. For example, setting
            // IsLinkVisible to true also sets IsVisible to true.
            if (propertyName == DisplayTypeProperty.PropertyName)
                ApplyVisuals();
            else if (propertyName == IsLinkVisibleProperty.PropertyName)
                this.IsVisible = IsLinkVisible;
        });
    protected void ApplyVisuals()
        => this.ExecuteMethod(nameof(ApplyVisuals), delegate
        {
            // A value outside these four cases leaves the icon and caption as they were.
            switch (DisplayType)
            {
                case ViewLinkDisplayTypeOption.Link:
                    lblIcon.Text = ObveTixIcons.Link;
                    lblIcon.Margin = new Thickness(5);
                    lblText.Text = Text_ViewLink;
                    break;
                case ViewLinkDisplayTypeOption.Image:
                    lblIcon.Text = ObveTixIcons.ImageV;
                    // Only Image uses a horizontal-only margin of 8; the other cases use a uniform
                    // 5.
                    lblIcon.Margin = new Thickness(8, 0, 8, 0);
                    lblText.Text = Text_ViewPhoto;
                    break;
                case ViewLinkDisplayTypeOption.Video:
                    lblIcon.Text = ObveTixIcons.Compass;
                    lblIcon.Margin = new Thickness(5);
                    lblText.Text = Text_ViewMedia;
                    break;
                case ViewLinkDisplayTypeOption.Text:
                    lblIcon.Text = ObveTixIcons.Eye;
                    lblIcon.Margin = new Thickness(5);
                    lblText.Text = Text_ViewText;
                    break;
            }
        });

    #endregion
}
