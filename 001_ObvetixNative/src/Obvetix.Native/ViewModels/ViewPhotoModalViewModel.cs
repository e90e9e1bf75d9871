/*
 * Backs a modal that shows the preroll photo of a mission's first action. OnInit reads the mission
 * from the parameter, builds an attribution string from a new Guid and records a media-opened
 * event with it. It then fills the photo source, an HTML image source string and the size from the
 * preroll's thumbnail data. OnAppearing forces screenshot prevention on; closing lifts it unless
 * the action needs it, records a media-closed event and pops all popups.
 */
using System;
using System.Threading.Tasks;
using CommunityToolkit.Mvvm.Input;
using Microsoft.Maui.Controls;
using Obvetix.Native.Core;
using Obvetix.Native.Core.Enums;
using Obvetix.Native.Core.Parameters;
using Obvetix.Native.ViewModels.Interfaces;
using Suzy.SDK.Models;

namespace Obvetix.Native.ViewModels;

public class ViewPhotoModalViewModel : BaseViewModel<ViewPhotoModalParameters>
{
    #region Members
    private MissionSlim _mission;
    private ActionSlim _action;
    #endregion

    #region Properties
    public string Text_Photo_Error => API.Language.Localize(I18NTokenSection.general, I18NToken.PhotoModal_Error_Text, "Uh oh...");
    protected override string AnalyticsPageName => "Mission: Preroll Photo";
    #endregion

    #region Bindable Properties
    private ImageSource _photoSource;
    public ImageSource PhotoSource
    {
        get { return _photoSource; }
        set
        {
            SetProperty(ref _photoSource, value);
        }
    }

    private string _photoSourceUrl;
    public string PhotoSourceUrl
    {
        get { return _photoSourceUrl; }
        set
        {
            SetProperty(ref _photoSourceUrl, value);
        }
    }

    private int _photoHeight;
    public int PhotoHeight
    {
        get { return _photoHeight; }
        set
        {
            SetProperty(ref _photoHeight, value);
        }
    }

    private int _photoWidth;
    public int PhotoWidth
    {
        get { return _photoWidth; }
        set
        {
            SetProperty(ref _photoWidth, value);
        }
    }

    private string _imageAttribution;
    public string ImageAttribution
    {
        get { return _imageAttribution; }
        set
        {
            SetProperty(ref _imageAttribution, value);
        }
    }
    #endregion

    #region Commands
    private IAsyncRelayCommand _closeModalCommand;
    public IAsyncRelayCommand CloseModalCommand => _closeModalCommand ?? (_closeModalCommand = new AsyncRelayCommand(CloseModalAsync));

    public Task CloseModalAsync()
    {
        return ExecuteMethodAsync(nameof(CloseModalAsync), async () =>
        {
            if (!_action.ShouldPreventScreenshots())
            {
                API.ViewPlatform.SetScreenshotPrevention(false);
            }

            API.SegmentAnalytics.TrackMediaClosed(_mission, _action);
            // Pops every open popup, not only the top one as the link modal's close does.
            await API.PopupNavigation.PopAllIfNecessaryAsync();
        });
    }
    #endregion

    #region Constructors
    public override void OnInit()
    {
        base.ExecuteMethod(nameof(OnInit), () =>
        {
            base.OnInit();

            _mission = Parameter.Mission;
            _action = _mission.first_action;

            // Derived from a fresh Guid on each init; the same value goes to the media-opened
            // event and to the ImageAttribution binding.
            ImageAttribution = Guid.NewGuid().AsImageAttribution();
            API.SegmentAnalytics.TrackMediaOpened(_mission, _action, true, ImageAttribution);

            var thumbData = _mission.first_action.preroll.GetThumbData();
            // Without thumbnail data the photo bindings keep their field defaults: a null source
            // and URL, and a size of zero.
            if (thumbData != null)
            {
                // The explicit cast uses ImageSource's conversion from string, which treats the
                // text as a URI or a file path.
                PhotoSource = (ImageSource)thumbData.url;
                PhotoSourceUrl = thumbData.url.ToHtmlImageSource();

                if (thumbData.size != null)
                {
                    PhotoHeight = thumbData.size.height;
                    PhotoWidth = thumbData.size.width;
                }
                else
                {
                    // With no size in the data, each dimension falls back to the default of the
                    // matching request property, parsed from its text. A default that does not
                    // parse as an integer leaves that dimension at its previous value.
                    if (int.TryParse(VisualElement.HeightRequestProperty.DefaultValue.ToString(), out int height))
                    {
                        PhotoHeight = height;
                    }

                    if (int.TryParse(VisualElement.WidthRequestProperty.DefaultValue.ToString(), out int width))
                    {
                        PhotoWidth = width;
                    }
                }
            }
        });
    }
    #endregion

    #region Lifecycle
    public override void OnAppearing()
    {
        base.ExecuteMethod(nameof(OnAppearing), () =>
        {
            base.OnAppearing();
            API.ViewPlatform.SetScreenshotPrevention(true);
        });

    }
    #endregion
}
