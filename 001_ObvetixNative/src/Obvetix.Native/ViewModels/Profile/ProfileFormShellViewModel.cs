/*
 * Hosts the profile editor as a carousel of eight pages: seven content view models and a final
 * save page. Initialize creates them all and stores them in ProfileInfos in a fixed order that
 * _fragmentPositions mirrors. Pages edit NewUserProfile, a clone of the current user's profile,
 * while UserProfile keeps the loaded one. CurrentPosition is the single cursor: the next and back
 * commands step it, NavigateToFragment jumps it, and each move is followed by
 * ApplyProgressVisuals, which pushes step text and a bar fraction through Visual. The carousel's
 * position-change command then makes the page now showing run OnFragmentAppear.
 */
using Obvetix.Native.Core;
using Obvetix.Native.Core.Enums;
using Obvetix.Native.Data.Models;
using Obvetix.Native.Data.Models.UI;
using Obvetix.Native.ViewModels.Fragments;
using Obvetix.Native.ViewModels.Interfaces;
using Obvetix.Native.ViewModels.Menu;
using Suzy.SDK.Models;
using System.Collections.ObjectModel;
using Microsoft.Maui.Controls.Shapes;

namespace Obvetix.Native.ViewModels.Profile
{
    /// <summary>
    /// Inherits menu navigation from MenuViewModel. BackAsync, used to leave from the first page,
    /// comes from that base.
    /// </summary>
    public class ProfileFormShellViewModel : MenuViewModel
    {
        #region Member Variables
        /// <summary>
        /// Maps each page kind to its index in ProfileInfos. These numbers must follow the order of
        /// the fragments list, or NavigateToFragment lands on the wrong page.
        /// </summary>
        private Dictionary<ProfilePageKind, int> _fragmentPositions;
        /// <summary>
        /// Shared by both navigation commands. While one is running, further back or next calls
        /// return at once, so rapid taps move at most one step at a time.
        /// </summary>
        private bool _isTransitioning;
        #endregion

        #region Text
        public string NextButtonText
        {
            get
            {
                return Language.Localize(I18NTokenSection.profile, I18NToken.Profile_Shell_Button_Next, "Next");
            }
        }

        public string ProgressStep
        {
            get
            {
                // Template with {0} for the current page number and {1} for the total page count,
                // filled in by CreateProgressStepText.
                return Language.Localize(I18NTokenSection.profile, I18NToken.Profile_Shell_Progress_Step, "Step {0} of {1}");
            }
        }

        public string SaveProfileText
        {
            get
            {
                return Language.Localize(I18NTokenSection.profile, I18NToken.Profile_Shell_Save, "Save");
            }
        }
        #endregion

        /// <summary>
        /// Platform surface for showing, hiding and filling the progress bar. Every call on it is
        /// null-conditional, so a null Visual just skips those updates.
        /// </summary>
        public IProfileFormShellVisual Visual { get; set; }

        #region Properties
        private string _progressBarText;

        /// <summary>
        /// Text shown with the progress bar, for example "Step 3 of 8" at position 2.
        /// ApplyProgressVisuals sets it only while a content page is showing.
        /// </summary>
        public string ProgessBarText
        {
            get
            {
                return _progressBarText;
            }

            set
            {
                SetProperty(ref _progressBarText, value);
            }
        }

        private int _currentPosition;

        /// <summary>
        /// Zero-based index of the visible page in ProfileInfos. Setting it only raises change
        /// notification; callers refresh the bar themselves by calling ApplyProgressVisuals.
        /// </summary>
        public int CurrentPosition
        {
            get
            {
                return _currentPosition;
            }

            set
            {
                SetProperty(ref _currentPosition, value);
            }
        }

        private UserProfile? _userProfile;

        /// <summary>
        /// The profile as loaded from the current user. The pages leave it untouched and edit
        /// NewUserProfile instead.
        /// </summary>
        public UserProfile? UserProfile
        {
            get
            {
                return _userProfile;
            }

            set
            {
                SetProperty(ref _userProfile, value);
            }
        }
        private UserProfile? _newUserProfile;
        /// <summary>
        /// Working copy made with Clone in Initialize. Content pages write their selections here.
        /// </summary>
        public UserProfile? NewUserProfile
        {
            get
            {
                return _newUserProfile;
            }

            set
            {
                SetProperty(ref _newUserProfile, value);
            }
        }

        private ObservableCollection<ProfileShellFragmentInfo>? _profileInfos;

        /// <summary>
        /// Eight entries in page order. Each sets its kind and the one view model property matching
        /// that kind, and leaves the others unset.
        /// </summary>
        public ObservableCollection<ProfileShellFragmentInfo>? ProfileInfos
        {
            get
            {
                return _profileInfos;
            }

            set
            {
                SetProperty(ref _profileInfos, value);
            }
        }

        private bool _isCarouselAnimationEnabled;

        public bool IsCarouselAnimationEnabled
        {
            get
            {
                return _isCarouselAnimationEnabled;
            }
            set
            {
                SetProperty(ref _isCarouselAnimationEnabled, value);
            }
        }

        private ButtonLoadingState _buttonState;

        /// <summary>
        /// Reset to NotLoading at the end of every NavigateNextAsync run, whatever the outcome.
        /// </summary>
        public ButtonLoadingState ButtonState
        {
            get
            {
                return _buttonState;
            }
            set
            {
                SetProperty(ref _buttonState, value);
            }
        }

        #endregion

        #region Constructors
        /// <summary>
        /// Visual is assigned before Initialize runs. The navigation service and parent view model
        /// both come from the settings dashboard, which is also passed on to the save page.
        /// </summary>
        public ProfileFormShellViewModel(SettingsDashboardViewModel settingsDashboardViewModel, IProfileFormShellVisual visual) : base("ProfileFormShellViewModel", settingsDashboardViewModel.Navigation, settingsDashboardViewModel)
        {
            Visual = visual;
            Initialize();
        }
        #endregion

        /// <summary>
        /// Refreshes the bar for the current position and turns on keyboard-driven view resizing.
        /// OnDisappearing turns resizing off again, so the setting does not outlive this screen.
        /// </summary>
        public override void OnAppearing()
        {
            ExecuteMethod(nameof(OnAppearing), () =>
            {
                base.OnAppearing();
                ApplyProgressVisuals();
                ViewPlatform.ToggleViewResizeWithKeyboard(true);
            });
        }

        public override void OnDisappearing()
        {
            ExecuteMethod(nameof(OnDisappearing), () =>
            {
                base.OnDisappearing();
                ViewPlatform.ToggleViewResizeWithKeyboard(false);
            });
        }

        #region Command

        #region NavigateBackCommand

        private CommunityToolkit.Mvvm.Input.IAsyncRelayCommand _navigateBackCommand;

        public CommunityToolkit.Mvvm.Input.IAsyncRelayCommand NavigateBackCommand
        {
            get { return _navigateBackCommand ?? (_navigateBackCommand = new CommunityToolkit.Mvvm.Input.AsyncRelayCommand(NavigateBackAsync)); }
        }

        /// <summary>
        /// On any page after the first, steps back one page without validation. On the first page
        /// it leaves the form through BackAsync. Values already written to NewUserProfile are kept
        /// when stepping back.
        /// </summary>
        public async Task NavigateBackAsync()
        {
            await ExecuteMethodAsync(nameof(NavigateBackAsync), async () =>
            {
                // Prevent double execution
                if (_isTransitioning)
                    return;

                _isTransitioning = true;

                try
                {
                    if (CurrentPosition != 0)
                    {
                        // The 100 ms pause that follows keeps _isTransitioning set a little
                        // longer, so taps made during the carousel move are dropped.
                        CurrentPosition--;
                        ApplyProgressVisuals();

                        // Small delay to ensure smooth transition
                        await Task.Delay(100);
                    }
                    else
                    {
                        await BackAsync();
                    }
                }
                finally
                {
                    // Cleared in finally, so an exception from BackAsync or the visual update does
                    // not leave both commands blocked.
                    _isTransitioning = false;
                }
            });
        }

        #endregion

        #region NavigateNextCommand

        private CommunityToolkit.Mvvm.Input.IAsyncRelayCommand _navigateNextCommand;

        public CommunityToolkit.Mvvm.Input.IAsyncRelayCommand NavigateNextCommand
        {
            get { return _navigateNextCommand ?? (_navigateNextCommand = new CommunityToolkit.Mvvm.Input.AsyncRelayCommand(NavigateNextAsync)); }
        }

        /// <summary>
        /// With eight entries, it advances only from positions 0 to 6, and only after the current
        /// page's ValidateForm passes. A failed check leaves the position where it is, the page
        /// having already shown its alert. At position 7, the save page, the call only resets
        /// ButtonState.
        /// </summary>
        public async Task NavigateNextAsync()
        {
            await ExecuteMethodAsync(nameof(NavigateNextAsync), async () =>
            {
                // Prevent double execution
                if (_isTransitioning)
                    return;

                _isTransitioning = true;

                try
                {
                    // -1 is to account for the Save navigation that won't support next
                    if (CurrentPosition < ProfileInfos.Count - 1)
                    {
                        // Get the current fragment's view model and validate
                        IProfileContentViewModel currentViewModel = GetViewModelAtPosition(CurrentPosition);

                        // A null view model, returned for a kind with no case, blocks advancing.
                        if (currentViewModel != null)
                        {
                            if (currentViewModel.ValidateForm())
                            {
                                CurrentPosition++;
                                ApplyProgressVisuals();

                            }
                        }
                    }
                }
                finally
                {
                    ButtonState = ButtonLoadingState.NotLoading;
                    _isTransitioning = false;
                }
            });
        }

        /// <summary>
        /// Jumps straight to the page of the given kind without validating the page being left. A
        /// kind absent from _fragmentPositions makes the dictionary indexer throw
        /// KeyNotFoundException.
        /// </summary>
        public void NavigateToFragment(ProfilePageKind profilePage)
        {
            ExecuteMethod(nameof(NavigateToFragment), () =>
            {
                CurrentPosition = _fragmentPositions[profilePage];
                ApplyProgressVisuals();
            });
        }
        #endregion

        #region CarouselPositionChangedCommand
        private Microsoft.Maui.Controls.Command _carouselPositionChangedCommand;

        public Microsoft.Maui.Controls.Command CarouselPositionChangedCommand
        {
            // Lazily wraps OnCarouselPositionChanged so the carousel can report each new position.
            get { return _carouselPositionChangedCommand ?? (_carouselPositionChangedCommand = new Microsoft.Maui.Controls.Command(OnCarouselPositionChanged)); }
        }
        #endregion

        #endregion

        #region Methods

        #region Initialization
        /// <summary>
        /// Each content view model's InitializeAsync is started without awaiting, so the option
        /// fetches overlap and may finish after the carousel is shown. Only the basic information
        /// page gets OnFragmentAppear here, because it sits at position 0 before any navigation.
        /// The save page gets no InitializeAsync call.
        /// </summary>
        public void Initialize()
        {
            ExecuteMethod(nameof(Initialize), () =>
            {
                IsCarouselAnimationEnabled = true;
                UserProfile = CurrentUser.profile;
                // Pages edit this clone rather than UserProfile, so UserProfile keeps the values
                // loaded here.
                NewUserProfile = CurrentUser.profile.Clone();

                ProfileBasicInformationViewModel basicInfoViewModel = new(this);
                basicInfoViewModel.InitializeAsync().SafeFireAndForget();
                basicInfoViewModel.OnFragmentAppear();


                ProfileAddressViewModel addressViewModel = new(this);
                addressViewModel.InitializeAsync().SafeFireAndForget();

                ProfileEthnicityViewModel viewModelEthnicity = new(this);
                viewModelEthnicity.InitializeAsync().SafeFireAndForget();

                ProfileEducationViewModel viewModelEdu = new(this);
                viewModelEdu.InitializeAsync().SafeFireAndForget();

                ProfileEmploymentViewModel viewModelEmployment = new(this);
                viewModelEmployment.InitializeAsync().SafeFireAndForget();

                ProfileIncomeHouseholdViewModel viewModelIncomeHousehold = new(this);
                viewModelIncomeHousehold.InitializeAsync().SafeFireAndForget();

                ProfileParentViewModel viewModelParent = new(this);
                viewModelParent.InitializeAsync().SafeFireAndForget();

                ProfileSaveViewModel saveViewModel = new(this,SettingsDashboardViewModel);

                // The order of this list defines the page positions and must match
                // _fragmentPositions below.
                List<ProfileShellFragmentInfo> fragments = new ()
                {
                    new ProfileShellFragmentInfo()
                    {
                        FragmentKind = ProfilePageKind.basic_info,
                        BasicInfoViewModel =  basicInfoViewModel
                    },
                    new ProfileShellFragmentInfo()
                    {
                        FragmentKind = ProfilePageKind.address,
                        AddressViewModel =  addressViewModel
                    },
                    new ProfileShellFragmentInfo()
                    {
                        FragmentKind = ProfilePageKind.ethnicity,
                        EthnicityViewModel = viewModelEthnicity
                    },
                    new ProfileShellFragmentInfo()
                    {
                        FragmentKind = ProfilePageKind.education,
                        EducationViewModel = viewModelEdu
                    },
                    new ProfileShellFragmentInfo()
                    {
                        FragmentKind = ProfilePageKind.employment,
                        EmploymentViewModel = viewModelEmployment
                    },
                    new ProfileShellFragmentInfo()
                    {
                        FragmentKind = ProfilePageKind.income_household,
                        IncomeHouseholdViewModel = viewModelIncomeHousehold
                    },
                    new ProfileShellFragmentInfo()
                    {
                        FragmentKind = ProfilePageKind.parenting,
                        ParentViewModel = viewModelParent
                    },
                    new ProfileShellFragmentInfo()
                    {
                        FragmentKind = ProfilePageKind.save,
                        SaveViewModel = saveViewModel
                    },
                };
                ProfileInfos = new ObservableCollection<ProfileShellFragmentInfo>(fragments);

                _fragmentPositions = new Dictionary<ProfilePageKind, int>
                {
                    { ProfilePageKind.basic_info, 0 },
                    { ProfilePageKind.address, 1 },
                    { ProfilePageKind.ethnicity, 2 },
                    { ProfilePageKind.education, 3 },
                    { ProfilePageKind.employment, 4 },
                    { ProfilePageKind.income_household, 5 },
                    { ProfilePageKind.parenting, 6 },
                    { ProfilePageKind.save, 7 }
                };
            });
        }
        #endregion

        #region UIManagement
        /// <summary>
        /// With eight pages, positions 0 to 6 show the bar with text for page n+1 and fraction
        /// (n+1)/8. For example, position 2 gives "Step 3 of 8" and 0.375. Position 7 hides the
        /// bar. The total counts the save page, so the bar peaks at 7/8 = 0.875 on the last content
        /// page.
        /// </summary>
        public void ApplyProgressVisuals()
        {
            ExecuteMethod(nameof(ApplyProgressVisuals), () =>
            {
                // Returns early until Initialize has filled ProfileInfos.
                if (ProfileInfos is null)
                {
                    return;
                }
                // -1 to account for the past navigation "Save" ranking off the progress bar UI
                if (CurrentPosition < ProfileInfos.Count - 1)
                {
                    Visual?.ShowProgressBar();
                    ProgessBarText = CreateProgressStepText(CurrentPosition + 1);
                    double progressPercentage = (CurrentPosition + 1) / Convert.ToDouble(ProfileInfos.Count);
                    Visual?.SetProgressPercentage(progressPercentage);
                }
                else
                {
                    Visual?.HideProgressBar();
                }
            });
        }

        /// <summary>
        /// Builds a rectangle of the requested width and a height of 1.
        /// </summary>
        protected Rectangle CreateRectangle(double rectangleLength)
        {
            return ExecuteFunction(nameof(CreateRectangle), () =>
            {
                return new Rectangle()
                {
                    WidthRequest = rectangleLength,
                    HeightRequest = 1
                };
            });
        }

        /// <summary>
        /// Page number and total are passed as strings. The total is ProfileInfos.Count, which
        /// includes the save page.
        /// </summary>
        protected string CreateProgressStepText(int pageNumber)
        {
            return ExecuteFunction(nameof(CreateProgressStepText), () =>
            {
                return string.Format(ProgressStep, pageNumber.ToString(), ProfileInfos.Count.ToString());
            });
        }
        
        /// <summary>
        /// Runs when the carousel command fires. The bounds check keeps GetViewModelAtPosition
        /// inside the list, and the page found runs its OnFragmentAppear; for example, position 2
        /// reaches the ethnicity page.
        /// </summary>
        public void OnCarouselPositionChanged()
        {
            ExecuteMethod(nameof(OnCarouselPositionChanged), () =>
            {
                if (ProfileInfos is not null)
                {
                    if (CurrentPosition >= 0 && CurrentPosition < ProfileInfos.Count)
                    {
                        IProfileContentViewModel? viewPositionAfterChange = GetViewModelAtPosition(CurrentPosition);

                        viewPositionAfterChange?.OnFragmentAppear();
                    }

                }
            });
        }
        #endregion

        #region Translation
        /// <summary>
        /// Only the profile section is requested, the one every localized string in this shell
        /// uses.
        /// </summary>
        protected override List<I18NTokenSection> GetLanguageSections()
        {
            return ExecuteFunction(nameof(GetLanguageSections), () =>
            {
                return
                [
                    I18NTokenSection.profile
                ];
            });
        }
        #endregion
        #region Helpers
        /// <summary>
        /// Returns the view model property that matches the entry's FragmentKind. The index is not
        /// range-checked here, so callers must pass a value from 0 to Count-1. Kinds without a case
        /// give null.
        /// </summary>
        private IProfileContentViewModel? GetViewModelAtPosition(int position)
        {
            return ExecuteFunction<IProfileContentViewModel?>(nameof(GetViewModelAtPosition), () =>
            {
                ProfileShellFragmentInfo fragmentInfo = ProfileInfos[position];
                switch (fragmentInfo.FragmentKind)
                {
                    case ProfilePageKind.address:
                        return fragmentInfo.AddressViewModel;
                    case ProfilePageKind.basic_info:
                        return fragmentInfo.BasicInfoViewModel;
                    case ProfilePageKind.education:
                        return fragmentInfo.EducationViewModel;
                    case ProfilePageKind.employment:
                        return fragmentInfo.EmploymentViewModel;
                    case ProfilePageKind.ethnicity:
                        return fragmentInfo.EthnicityViewModel;
                    case ProfilePageKind.income_household:
                        return fragmentInfo.IncomeHouseholdViewModel;
                    case ProfilePageKind.parenting:
                        return fragmentInfo.ParentViewModel;
                    case ProfilePageKind.save:
                        return fragmentInfo.SaveViewModel;
                    default:
                        return null;
                }
            });
        }
        #endregion
        #endregion
    }
}
