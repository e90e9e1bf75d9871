/*
 * Shows a menu header by copying its bindable properties onto named child elements. Header and
 * subheader text go straight to two labels, while the picture-related properties all lead to
 * ApplyProfilePicture, which chooses whether the picture, the default-picture grid or neither is
 * visible. Every property change passes through the OnPropertyChanged override, which runs the
 * base handler first and then dispatches by property name. Both methods run their bodies through
 * the base class's ExecuteMethod, tagged with their own names.
 */
using CommunityToolkit.Maui.Layouts;
using Obvetix.Native.Core.Elements;
using Microsoft.Maui.Controls.Shapes;
using System.Runtime.CompilerServices;
namespace Obvetix.Native.Controls.Menu;

public partial class MenuHeader : BaseContentView
{
    
    public static readonly BindableProperty HeaderTextProperty =
        BindableProperty.Create(nameof(HeaderText), typeof(string), typeof(MenuHeader));

    public static readonly BindableProperty SubheaderTextProperty =
        BindableProperty.Create(nameof(SubheaderText), typeof(string), typeof(MenuHeader));

    public static readonly BindableProperty HasProfilePictureProperty =
       BindableProperty.Create(nameof(HasProfilePicture), typeof(bool), typeof(MenuHeader));

    public static readonly BindableProperty ProfilePictureSourceProperty =
       BindableProperty.Create(nameof(ProfilePictureSource), typeof(ImageSource), typeof(MenuHeader));

    public static readonly BindableProperty ProfileDefaultSourceProperty =
       BindableProperty.Create(nameof(ProfileDefaultSource), typeof(string), typeof(MenuHeader));


    public MenuHeader() : base(nameof(MenuHeader))
    {
        InitializeComponent();
        // Runs after InitializeComponent, because the named elements it sets exist only from then
        // on. With default values (HasProfilePicture false), both the picture and the default grid
        // start hidden.
        ApplyProfilePicture();
    }

    public string HeaderText
    {
        get => (string)GetValue(HeaderTextProperty);
        set => SetValue(HeaderTextProperty, value);
    }

    public string SubheaderText
    {
        get => (string)GetValue(SubheaderTextProperty);
        set => SetValue(SubheaderTextProperty, value);
    }

    public bool HasProfilePicture
    {
        get => (bool)GetValue(HasProfilePictureProperty);
        set => SetValue(HasProfilePictureProperty, value);
    }

    public ImageSource ProfilePictureSource
    {
        get => (ImageSource)GetValue(ProfilePictureSourceProperty);
        set => SetValue(ProfilePictureSourceProperty, value);
    }

    public string ProfileDefaultSource
    {
        get => (string)GetValue(ProfileDefaultSourceProperty);
        set => SetValue(ProfileDefaultSourceProperty, value);
    }

    private void ApplyProfilePicture()
    {
        ExecuteMethod(nameof(ApplyProfilePicture), () =>
        {
            if (HasProfilePicture)
            {
                // When a picture is wanted but no source is set, the default grid is shown in its
                // place.
                if (ProfilePictureSource != null)
                {
                    profileImage.ImageSource = ProfilePictureSource;
                    profileImage.IsVisible = true;    
                    DefaultProfileImageGrid.IsVisible = false;
                    
                }
                else
                {
                    profileImage.IsVisible = false;
                    DefaultProfileImageGrid.IsVisible = true;  
                }
            }
            else
            {
                // The source is cleared here as well as hidden, so switching back later shows only
                // a newly applied source.
                profileImage.ImageSource = null;
                profileImage.IsVisible = false;
                DefaultProfileImageGrid.IsVisible = false;  
            }
        });
    }

    protected override void OnPropertyChanged([CallerMemberName] string propertyName = null)
    {
        ExecuteMethod(nameof(OnPropertyChanged), () =>
        {
            // The base handler runs before the dispatch below, so its change notification goes out
            // first.
            base.OnPropertyChanged(propertyName);
            // A change to any picture-related property reruns the whole visibility decision rather
            // than updating a single element.
            if (propertyName == ProfilePictureSourceProperty.PropertyName || 
                propertyName == HasProfilePictureProperty.PropertyName ||
                propertyName == ProfileDefaultSourceProperty.PropertyName ||
                propertyName == HasProfilePictureProperty.PropertyName)
            {
                ApplyProfilePicture();
            }
            else if (propertyName == HeaderTextProperty.PropertyName)
            {
                // Only the changed text is copied, so each label keeps its last value until its
                // own property changes again.
                headerLabel.Text = HeaderText;
            }
            else if(propertyName == SubheaderTextProperty.PropertyName)
            {
                subheaderLabel.Text = SubheaderText;
            }
        });
    }
}
