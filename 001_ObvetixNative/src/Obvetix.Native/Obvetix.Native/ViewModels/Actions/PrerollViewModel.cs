/*
 * Runs the preroll step shown before a mission: a two-slot carousel with a splash first and,
 * second, an image viewer or a web view chosen by the preroll kind of the mission's first action.
 * OnInit resolves the content (thumbnail URL and size for images, a normalized URL for links) and
 * skips the step when there is nothing to show. SplashUp moves to the viewer, blocks screenshots
 * and logs analytics; the close commands return to the splash and lift the block; EndPrerollAsync
 * lifts it too and opens the mission's tile with its outro action.
 */
using System;
using System.Collections.ObjectModel;
using CommunityToolkit.Mvvm.Input;
using Obvetix.Native.Core;
using Obvetix.Native.Core.Enums;
using Obvetix.Native.Core.Interfaces;
using Obvetix.Native.Core.Parameters;
using Obvetix.Native.Core.Utilities;
using Obvetix.Native.Data.Models.UI;

namespace Obvetix.Native.ViewModels.Actions
{
    public class PrerollViewModel : ActionViewModel<PrerollRouteInfo>
    {

        #region Fields

        /// <summary>
        /// Analytics screen name for the viewer, written by TrackPrerollDetail and read by
        /// OnScreenshotTakenAsync, so it is null until SplashUp first runs and empty for a kind
        /// with no viewer.
        /// </summary>
        string _segmentScreenName;

        /// <summary>
        /// These two flags record which viewer is open; SplashUp sets the one matching the preroll
        /// kind and the matching close method clears it.
        /// </summary>
        bool _hasPhotoViewerBeenNavigatedTo;
        bool _hasWebBrowserBeenNavigatedTo;
        /// <summary>
        /// Background of the whole page: the route's action color on the splash, black while a
        /// viewer is open.
        /// </summary>
        Color _fullPageBackground;
        /// <summary>
        /// 0 is the splash and 1 the viewer, matching the order of the entries OnInit puts into
        /// PrerollItems.
        /// </summary>
        int _carouselPosition;
        /// <summary>
        /// The route's action color, saved in OnInit so the close methods can restore
        /// FullPageBackground after the viewer's black.
        /// </summary>
        Color _prerollBackgroundColor;
        int _prerollImageHeight;
        int _prerollImageWidth;
        string _splashTitle;
        string _splashViewKind;
        string _prerollInstructions;
        /// <summary>
        /// Set from the thumbnail URL only when the preroll is an image.
        /// </summary>
        ImageSource _prerollImageSource;
        /// <summary>
        /// URL of the content: the thumbnail URL for images or the normalized body for links; it is
        /// also sent with screenshot reports.
        /// </summary>
        string _prerollUrl;
        ArrowDirection _splashArrowDirection;
        string _prerollLink;
        ObservableCollection<PrerollDataInfo> _prerollItems;
        string _imageAttribution;
        /// <summary>
        /// The commands below are created lazily on first access and cached in these fields.
        /// </summary>
        IAsyncRelayCommand _endPrerollCommand;
        Command _splashUpCommand;
        Command _closePhotoViewerCommand;
        Command _closeWebviewCommand;

        #endregion

        #region Text Translations

        public string Preroll_Splash_Skip =>
            API.Language.Localize(I18NTokenSection.preroll, I18NToken.Preroll_Splash_Skip, "SKIP");

        public string Preroll_Error_Skip_Question =>
            API.Language.Localize(I18NTokenSection.preroll, I18NToken.Preroll_Error_Skip_Question, "Skip this question");

        public string Preroll_Retry_Button =>
            API.Language.Localize(I18NTokenSection.preroll, I18NToken.Preroll_Retry_Button, "Retry");

        public string Preroll_Media_Splash_Title_Default =>
            API.Language.Localize(I18NTokenSection.preroll, I18NToken.Preroll_Media_Splash_Title_Default, "Please take a look at the following image.");

        public string Preroll_Media_Splash_Message_Default =>
            API.Language.Localize(I18NTokenSection.preroll, I18NToken.Preroll_Media_Splash_Message_Default, "We will ask you a question after viewing.");

        /// <summary>
        /// Uses the same Preroll_Tap_To_View token as Preroll_Link_Tap_To_View, so both kinds show
        /// the same translated label.
        /// </summary>
        public string Preroll_Media_Tap_To_View =>
            API.Language.Localize(I18NTokenSection.preroll, I18NToken.Preroll_Tap_To_View, "TAP TO VIEW");

        public string Preroll_Media_PhotoViewer_Continue =>
            API.Language.Localize(I18NTokenSection.preroll, I18NToken.Preroll_Media_PhotoViewer_Continue, "Continue");

        public string Preroll_Media_PhotoViewer_Lottie_OhNo =>
            API.Language.Localize(I18NTokenSection.preroll, I18NToken.Preroll_Media_PhotoViewer_Lottie_OhNo, "Oh no! Something went wrong...");

        public string Preroll_Media_PhotoViewer_Lottie_Loading =>
            API.Language.Localize(I18NTokenSection.preroll, I18NToken.Preroll_Media_PhotoViewer_Lottie_Loading, "Loading content, this may take a moment...");

        public string Preroll_Link_Splash_Title_Default =>
            API.Language.Localize(I18NTokenSection.preroll, I18NToken.Preroll_Link_Splash_Title_Default, "Please take a look at the following link.");

        public string Preroll_Link_Tap_To_View =>
            API.Language.Localize(I18NTokenSection.preroll, I18NToken.Preroll_Tap_To_View, "TAP TO VIEW");

        #endregion

        #region Properties

        protected override string AnalyticsPageName => "Mission: Preroll Cover";

        public override bool HasStartedAnswering => false;

        public bool HasPhotoViewerBeenNavigatedTo
        {
            get => _hasPhotoViewerBeenNavigatedTo;
            set => SetProperty(ref _hasPhotoViewerBeenNavigatedTo, value);
        }

        public bool HasWebBrowserBeenNavigatedTo
        {
            get => _hasWebBrowserBeenNavigatedTo;
            set => SetProperty(ref _hasWebBrowserBeenNavigatedTo, value);
        }

        public Color FullPageBackground
        {
            get => _fullPageBackground;
            set => SetProperty(ref _fullPageBackground, value);
        }

        public int CarouselPosition
        {
            get => _carouselPosition;
            set => SetProperty(ref _carouselPosition, value);
        }

        public Color PrerollBackgroundColor
        {
            get => _prerollBackgroundColor;
            set => SetProperty(ref _prerollBackgroundColor, value);
        }

        public int PrerollImageHeight
        {
            get => _prerollImageHeight;
            set => SetProperty(ref _prerollImageHeight, value);
        }

        public int PrerollImageWidth
        {
            get => _prerollImageWidth;
            set => SetProperty(ref _prerollImageWidth, value);
        }

        public string SplashTitle
        {
            get => _splashTitle;
            set => SetProperty(ref _splashTitle, value);
        }

        public string SplashViewKind
        {
            get => _splashViewKind;
            set => SetProperty(ref _splashViewKind, value);
        }

        public string PrerollInstructions
        {
            get => _prerollInstructions;
            set => SetProperty(ref _prerollInstructions, value);
        }

        public ImageSource PrerollImageSource
        {
            get => _prerollImageSource;
            set => SetProperty(ref _prerollImageSource, value);
        }

        public string PrerollUrl
        {
            get => _prerollUrl;
            set => SetProperty(ref _prerollUrl, value);
        }

        public ArrowDirection SplashArrowDirection
        {
            get => _splashArrowDirection;
            set => SetProperty(ref _splashArrowDirection, value);
        }

        public string PrerollLink
        {
            get => _prerollLink;
            set => SetProperty(ref _prerollLink, value);
        }

        public ObservableCollection<PrerollDataInfo> PrerollItems
        {
            get => _prerollItems;
            set => SetProperty(ref _prerollItems, value);
        }

        public string ImageAttribution
        {
            get => _imageAttribution;
            set => SetProperty(ref _imageAttribution, value);
        }

        public IAsyncRelayCommand EndPrerollCommand => _endPrerollCommand ??
            (_endPrerollCommand = new AsyncRelayCommand(EndPrerollAsync));

        /// <summary>
        /// Screenshot prevention is lifted first, the media close and mission start are logged, and
        /// only then is the route's open callback awaited with the tile, mission and outro action.
        /// </summary>
        public async Task EndPrerollAsync() =>
            await ExecuteMethodAsync(nameof(EndPrerollAsync), async () =>
            {
                API.ViewPlatform.SetScreenshotPrevention(false);

                API.SegmentAnalytics.TrackMediaClosed(Route.Mission, Action);
                API.SegmentAnalytics.TrackMissionStarted(Route.Mission, Route.Tile);

                await Route.OpenAction(Route.Tile, Route.Mission, Route.TileOutroAction, true);
            });

        public Command SplashUpCommand => _splashUpCommand ??
            (_splashUpCommand = new Command(SplashUp));

        public void SplashUp()
        {
            ExecuteMethod(nameof(SplashUp), () =>
            {
                // Moves the carousel to the viewer slot; the switch then sets the flag and black
                // background for the kind, and a none or unknown kind changes nothing else.
                CarouselPosition = 1;

                switch (Route.Mission.first_action.preroll_kind)
                {
                    case Suzy.SDK.Models.PreRollKind.image:
                        HasPhotoViewerBeenNavigatedTo = true;
                        FullPageBackground = Colors.Black;
                        break;
                    case Suzy.SDK.Models.PreRollKind.link:
                        HasWebBrowserBeenNavigatedTo = true;
                        FullPageBackground = Colors.Black;
                        break;
                    case Suzy.SDK.Models.PreRollKind.none:
                    default:
                        break;
                }

                // Screenshots stay blocked while the content is on screen, until ClosePhotoViewer,
                // CloseWebview or EndPrerollAsync turns this off.
                API.ViewPlatform.SetScreenshotPrevention(true);

                // TrackPrerollDetail runs before TrackMediaOpened and also sets _segmentScreenName
                // for later screenshot reports.
                TrackPrerollDetail();
                API.SegmentAnalytics.TrackMediaOpened(Route.Mission, Action, false, ImageAttribution);
            });
        }

        public Command ClosePhotoViewerCommand => _closePhotoViewerCommand ??
            (_closePhotoViewerCommand = new Command(ClosePhotoViewer));

        public void ClosePhotoViewer()
        {
            ExecuteMethod(nameof(ClosePhotoViewer), () =>
            {
                // Reverses SplashUp for the image kind: logs the close, returns to the splash
                // slot, restores the saved background and lifts screenshot prevention.
                API.SegmentAnalytics.TrackMediaClosed(Route.Mission, Action);

                CarouselPosition = 0;
                FullPageBackground = PrerollBackgroundColor;
                HasPhotoViewerBeenNavigatedTo = false;

                API.ViewPlatform.SetScreenshotPrevention(false);
            });
        }

        public Command CloseWebviewCommand => _closeWebviewCommand ??
            (_closeWebviewCommand = new Command(CloseWebview));

        public void CloseWebview()
        {
            ExecuteMethod(nameof(CloseWebview), () =>
            {
                // Same reversal as ClosePhotoViewer, but clears the web browser flag instead.
                API.SegmentAnalytics.TrackMediaClosed(Route.Mission, Action);

                CarouselPosition = 0;
                FullPageBackground = PrerollBackgroundColor;
                HasWebBrowserBeenNavigatedTo = false;

                API.ViewPlatform.SetScreenshotPrevention(false);
            });
        }

        #endregion

        #region Methods

        protected override List<I18NTokenSection> GetLanguageSections()
        {
            // Only the preroll section is listed; every localized string on this page reads from
            // it.
            return ExecuteFunction<List<I18NTokenSection>>(nameof(GetLanguageSections), () =>
            {
                return new List<I18NTokenSection>()
                {
                    I18NTokenSection.preroll
                };
            });
        }

        protected void TrackPrerollDetail()
        {
            ExecuteMethod(nameof(TrackPrerollDetail), () =>
            {
                // Reset first so a kind outside image and link, which the switch doesn't match,
                // reports an empty screen name rather than a stale one.
                _segmentScreenName = string.Empty;

                switch (Route.Mission.first_action.preroll_kind)
                {
                    case Suzy.SDK.Models.PreRollKind.image:
                        _segmentScreenName = "Mission: Preroll Photo";
                        break;
                    case Suzy.SDK.Models.PreRollKind.link:
                        _segmentScreenName = "Mission: Preroll Link";
                        break;
                    case Suzy.SDK.Models.PreRollKind.none:
                        break;
                }

                // The screen view is sent even when the name is empty.
                API.SegmentAnalytics.ScreenView(_segmentScreenName, null);
            });
        }

        public override void OnInit()
        {
            ExecuteMethod(nameof(OnInit), () =>
            {
                base.OnInit();

                // A blank or whitespace-only instruction falls back to the default message.
                if (!string.IsNullOrWhiteSpace(Route.Mission.first_action.preroll_instruction))
                {
                    PrerollInstructions = Route.Mission.first_action.preroll_instruction;
                }
                else
                {
                    PrerollInstructions = Preroll_Media_Splash_Message_Default;
                }

                // The action color is stored before the switch, so every branch, including the
                // ones that skip, leaves a background set.
                PrerollBackgroundColor = Route.ActionColor;
                FullPageBackground = PrerollBackgroundColor;

                PrerollViewType dataViewType;
                List<PrerollDataInfo> prerollDataList;
                switch (Route.Mission.first_action.preroll_kind)
                {
                    case Suzy.SDK.Models.PreRollKind.image:
                        //Get detail preroll object
                        var thumbData = Route.Mission.first_action.preroll.GetThumbData();
                        if (thumbData == null)
                        {
                            //Oh no, nil data object
                            DoSkipAsync().SafeFireAndForget();
                            // Returning here leaves PrerollItems unset, so no carousel is built
                            // while the skip runs without being awaited.
                            return;
                        }

                        if (thumbData.url is not null)
                        {
                            // The string URL converts implicitly to an ImageSource for display and
                            // is also kept as PrerollUrl for screenshot analytics.
                            PrerollImageSource = thumbData.url;
                            PrerollUrl = thumbData.url;
                        }

                        if (thumbData.size is not null)
                        {
                            PrerollImageHeight = thumbData.size.height;
                            PrerollImageWidth = thumbData.size.width;
                        }
                        else
                        {
                            //Finally set a default height/width for images without thumb_data size
                            if (int.TryParse(VisualElement.HeightRequestProperty.DefaultValue.ToString(), out int defaultImageHeight))
                            {
                                // A dimension whose default doesn't parse as an int keeps its
                                // previous value.
                                PrerollImageHeight = defaultImageHeight;
                            }


                            if (int.TryParse(VisualElement.WidthRequestProperty.DefaultValue.ToString(), out int defaultImageWidth))
                            {
                                PrerollImageWidth = defaultImageWidth;
                            }
                        }

                        
                        SplashTitle = Preroll_Media_Splash_Title_Default;
                        SplashViewKind = Preroll_Media_Tap_To_View;
                        dataViewType = PrerollViewType.ImageViewer;

                        // A new attribution value is made on every init and passed to
                        // TrackMediaOpened when the viewer opens.
                        ImageAttribution = Guid.NewGuid().AsImageAttribution();

                        break;
                    case Suzy.SDK.Models.PreRollKind.link:
                        var dataBody = Route.Mission.first_action.preroll_body;
                        // Text already starting with http in any letter case is kept as is, and an
                        // empty or whitespace body passes through unchanged.
                        if (!string.IsNullOrWhiteSpace(dataBody) && !dataBody.ToLower().StartsWith("http"))
                        {
                            // Verify we don't fail because they don't have double slashes https://
                            // Check if there's a TLD, if so prefix with https://
                            if (dataBody.Contains("."))
                            {
                                dataBody = $"https://{dataBody.TrimStart(':').TrimStart('/')}";
                            }
                            else
                            {
                                // Text with no dot is dropped, leaving PrerollUrl empty.
                                dataBody = string.Empty;
                            }
                        }
                        SplashTitle = Preroll_Link_Splash_Title_Default;
                        SplashViewKind = Preroll_Link_Tap_To_View;
                        PrerollUrl = dataBody;
                        dataViewType = PrerollViewType.WebViewer;
                        break;
                    case Suzy.SDK.Models.PreRollKind.none:
                    default:
                        // A none or unrecognised kind skips the step at once, unawaited, and
                        // returns before PrerollItems is built.
                        DoSkipAsync().SafeFireAndForget();
                        return;
                }

                // Both entries point back to this view model, so each carousel slot binds to the
                // same properties and commands.
                prerollDataList = new List<PrerollDataInfo>()
                {
                    new PrerollDataInfo()
                    {
                        PrerollDataType = PrerollViewType.Splash,
                        ViewModel = this
                    },
                    new PrerollDataInfo()
                    {
                        PrerollDataType = dataViewType,
                        ViewModel = this
                    }
                };

                PrerollItems = new ObservableCollection<PrerollDataInfo>(prerollDataList);
            });
        }

        protected override async Task OnScreenshotTakenAsync(IObvetixApplication application)
        {
            await ExecuteMethodAsync(nameof(OnScreenshotTakenAsync), async () =>
            {
                await base.OnScreenshotTakenAsync(application);
                // After the base handling, the screenshot is reported with the screen name from
                // the last TrackPrerollDetail and the current PrerollUrl.
                API.SegmentAnalytics.TrackScreenshotTaken(Route.Mission, _segmentScreenName, PrerollUrl);
            });
        }

        #endregion

    }
}
