/*
 * Runs the final review-and-confirm step of the profile form. It takes the edited profile from the
 * form shell and turns it into five cards of label and value rows. It uploads the profile only
 * after the user ticks the confirmation checkbox. OnFragmentAppear calls InitializeAsync each time
 * the fragment is shown, which rebuilds the card lists and the footer paragraph and clears the
 * checkbox. The edit button on each card title routes back through the shell to the matching form
 * page. SaveProfileAsync checks ValidateForm, waits for any pending animation and uploads. It then
 * either swaps the settings dashboard to the completion fragment or shows an error with a choice
 * to retry or go back.
 */
using Controls.UserDialogs.Maui;
using Obvetix.Native.Core;
using Obvetix.Native.Core.Enums;
using Obvetix.Native.Core.MessageData;
using Obvetix.Native.Data.Models;
using Obvetix.Native.Data.Models.UI;
using Obvetix.Native.Pages;
using Obvetix.Native.Pages.Fragments.Dashboard.Settings;
using Obvetix.Native.ViewModels.Fragments;
using Obvetix.Native.ViewModels.Interfaces;
using Obvetix.Native.ViewModels.Menu;
using CommunityToolkit.Mvvm.Input;
using Suzy.SDK.Models;

namespace Obvetix.Native.ViewModels.Profile
{
    /// <summary>
    /// Implements IProfileContentViewModel so the profile form shell can host it as one of its
    /// content pages. It uses the navigation, messaging, dialog and ExecuteMethod/ExecuteFunction
    /// wrappers that it calls without defining here.
    /// </summary>
    public class ProfileSaveViewModel : MenuViewModel, IProfileContentViewModel
    {
        #region Declarations

        /// <summary>
        /// The edited profile under review, taken from the shell's NewUserProfile. The shell's own
        /// UserProfile is read separately at save time as the version before editing.
        /// </summary>
        private UserProfile? _userProfile;
        private List<InfoCardItem>? _basicInfoCardItems;
        private List<InfoCardItem>? _residentialInfoCardItems;
        private List<InfoCardItem>? _educationEmploymentCardItems;
        private List<InfoCardItem>? _householdIncomeCardItems;
        private List<InfoCardItem>? _parentingCardItems;
        /// <summary>
        /// The five card lists in display order. It is set to null when the user jumps to a form
        /// page and rebuilt by InitializeAsync on the next appearance.
        /// </summary>
        private List<List<InfoCardItem>?>? _infoCards;
        /// <summary>
        /// Confirmation checkbox state. ValidateForm lets a save through only when this is
        /// on_enabled and sets it to error otherwise.
        /// </summary>
        private CheckBoxState _termsCheckboxState;
        private ProfileFormShellViewModel? _profileFormShellViewModel;
        private FormattedString? _formattedParagraphTwo;
        /// <summary>
        /// Save button state: Loading while the upload runs, Success after a good upload, and
        /// NotLoading again after a failed one.
        /// </summary>
        private ButtonLoadingState _buttonLoadingState;
        /// <summary>
        /// Backing fields for the three commands, each created on first access and then reused.
        /// </summary>
        private Command<ProfilePageKind>? _navigateToFragmentCommand;
        private Command? _toggleTermsStateCommand;
        private IAsyncRelayCommand? _SaveProfileCommand;

        #endregion

        #region Constructor

        /// <summary>
        /// Every localized string is looked up again on each get, with the English text as the
        /// fallback when no translation is found.
        /// </summary>
        public string Text_Bullet => API.Language.Localize(I18NTokenSection.general, I18NToken.Generic_Bullet, "•");
        public string Title_Text => API.Language.Localize(I18NTokenSection.profile, I18NToken.Profile_Save_Title, "Is this correct?");
        public string Subtitle_Text => API.Language.Localize(I18NTokenSection.profile, I18NToken.Profile_Save_Subtitle, "Review the information below to ensure that it is true and accurate.");
        public string SaveProfileText => API.Language.Localize(I18NTokenSection.profile, I18NToken.Profile_Shell_Save, "Save");
        public string BasicInfo_Title_Text => API.Language.Localize(I18NTokenSection.profile, I18NToken.Profile_Overview_Basic_Info_Title, "Basic Info");
        public string BasicInfo_GenderTitle_Text => API.Language.Localize(I18NTokenSection.profile, I18NToken.Profile_Overview_Basic_Info_Gender_Label, "Gender:");
        public string BasicInfo_BirthDateTitle_Text => API.Language.Localize(I18NTokenSection.profile, I18NToken.Profile_Overview_Basic_Info_Birthdate_Label, "Birthdate:");
        public string BasicInfo_EthnicityTitle_Text => API.Language.Localize(I18NTokenSection.profile, I18NToken.Profile_Overview_Basic_Info_Ethnicity_Label, "Ethnicity:");
        public string BasicInfo_StateTitle_Text => API.Language.Localize(I18NTokenSection.profile, I18NToken.Profile_Overview_Basic_Info_State_Label, "State:");
        public string ResidentialInfo_Title_Text => API.Language.Localize(I18NTokenSection.profile, I18NToken.Profile_Overview_Residential_Info_Title, "Residential Info");
        public string ResidentialInfo_Address_Text => API.Language.Localize(I18NTokenSection.profile, I18NToken.Profile_Overview_Residential_Info_Address_Label, "Address:");
        public string ResidentialInfo_City_Text => API.Language.Localize(I18NTokenSection.profile, I18NToken.Profile_Overview_Residential_Info_City_Label, "City:");
        public string ResidentialInfo_State_Text => API.Language.Localize(I18NTokenSection.profile, I18NToken.Profile_Overview_Residential_Info_State_Label, "State:");
        public string ResidentialInfo_ZipCode_Text => API.Language.Localize(I18NTokenSection.profile, I18NToken.Profile_Overview_Residential_Info_ZipCode_Label, "Zip code:");
        public string ResidentialInfo_Country_Text => API.Language.Localize(I18NTokenSection.profile, I18NToken.Profile_Overview_Residential_Info_Country_Label, "Country:");
        public string EducationEmployment_Title_Text => API.Language.Localize(I18NTokenSection.profile, I18NToken.Profile_Overview_EducationEmployment_Title, "Education & Employment");
        public string EducationEmployment_EducationLevel_Text => API.Language.Localize(I18NTokenSection.profile, I18NToken.Profile_Overview_EducationEmployment_Level_Label, "Education level:");
        public string EducationEmployment_EmploymentStatus_Text => API.Language.Localize(I18NTokenSection.profile, I18NToken.Profile_Overview_EducationEmployment_Status_Label, "Employment status:");
        public string EducationEmployment_Industry_Text => API.Language.Localize(I18NTokenSection.profile, I18NToken.Profile_Overview_EducationEmployment_Industry_Label, "Industry:");
        public string EducationEmployment_Occupation_Text => API.Language.Localize(I18NTokenSection.profile, I18NToken.Profile_Overview_EducationEmployment_Occupation_Label, "Occupation:");
        public string IncomeHousehold_Title_Text => API.Language.Localize(I18NTokenSection.profile, I18NToken.Profile_Overview_IncomeHousehold_Title, "Income & Household");
        public string IncomeHousehold_CombinedIncome_Text => API.Language.Localize(I18NTokenSection.profile, I18NToken.Profile_Overview_IncomeHousehold_CombinedIncome_Label, "Combined household income:");
        public string IncomeHousehold_RelationshipStatus_Text => API.Language.Localize(I18NTokenSection.profile, I18NToken.Profile_Overview_IncomeHousehold_RelationshipStatus_Label, "Relationship status:");
        public string IncomeHousehold_SizeOfHousehold_Text => API.Language.Localize(I18NTokenSection.profile, I18NToken.Profile_Overview_IncomeHousehold_SizeOfHousehold_Label, "Size of household:");
        public string Parenting_Title_Text => API.Language.Localize(I18NTokenSection.profile, I18NToken.Profile_Overview_Parenting_Title, "Parenting & Children");
        public string Parenting_Status_Text => API.Language.Localize(I18NTokenSection.profile, I18NToken.Profile_Overview_Parenting_Status_Label, "Parenting status:");
        /// <summary>
        /// Format templates whose {0} is filled by string.Format in InitializeAsync, e.g. child
        /// number 2 gives "Child 2" and birth year 2015 gives "Born in 2015".
        /// </summary>
        public string Parenting_Child_Text => API.Language.Localize(I18NTokenSection.profile, I18NToken.Profile_Overview_Parenting_Child_Label, "Child {0}");
        public string Parenting_BornIn_Text => API.Language.Localize(I18NTokenSection.profile, I18NToken.Profile_Overview_Parenting_Born_In_Label, "Born in {0}");
        /// <summary>
        /// Joins the short and long state names, so "NY" and "New York" become "NY - New York".
        /// </summary>
        public string Parenting_State_Separator => API.Language.Localize(I18NTokenSection.profile, I18NToken.Profile_Overview_State_Separator, " - ");
        public string Footer_Title => API.Language.Localize(I18NTokenSection.profile, I18NToken.Profile_Overview_Save_Footer_Title, "Ensure accurate information");
        public string Footer_Paragraph_One => API.Language.Localize(I18NTokenSection.profile, I18NToken.Profile_Overview_Save_Footer_Paragraph_One, "Once you tap SAVE you will not be able to change or update your information for three (3) months.");
        /// <summary>
        /// The three parts are assembled into FormattedParagraphTwo so that the middle word alone
        /// can be styled as a link and tapped.
        /// </summary>
        public string Footer_Paragraph_Two_Begin => API.Language.Localize(I18NTokenSection.profile, I18NToken.Profile_Overview_Save_Footer_Paragraph_Two_Begin, "Learn more about why we lock your profile ");
        public string Footer_Paragraph_Two_Middle => API.Language.Localize(I18NTokenSection.profile, I18NToken.Profile_Overview_Save_Footer_Paragraph_Two_Middle, "here");
        public string Footer_Paragraph_Two_End => API.Language.Localize(I18NTokenSection.profile, I18NToken.Profile_Overview_Save_Footer_Paragraph_Two_End, ".");
        public string Footer_Paragraph_Three => API.Language.Localize(I18NTokenSection.profile, I18NToken.Profile_Overview_Save_Footer_Paragraph_Three, "I have reviewed the information above and I ensure that the information I am submitting is true and accurate.");
        public string Text_Save_Error => API.Language.Localize(I18NTokenSection.profile, I18NToken.Profile_Overview_Save_Error, "There was an issue saving your profile information.");

        /// <summary>
        /// The shell supplies both the navigation passed to the base class and the profile to show.
        /// The settings dashboard is the host whose fragment is replaced after a successful save.
        /// </summary>
        public ProfileSaveViewModel(ProfileFormShellViewModel shellViewModel, SettingsDashboardViewModel settingsDashboardViewModel)
            : base("ProfileSaveViewModel", shellViewModel.Navigation, settingsDashboardViewModel)
        {
            // The profile reference is read once here. InitializeAsync and SaveProfileAsync both
            // work on this property rather than asking the shell again.
            UserProfile = shellViewModel.NewUserProfile;
            ProfileFormShellViewModel = shellViewModel;
        }
        #endregion

        #region Properties

        /// <summary>
        /// Set to true at the end of InitializeAsync; nothing shown here sets it back to false.
        /// </summary>
        public bool HasInitialized { get; private set; }

        protected override string AnalyticsPageName => "Profile: Save";

        /// <summary>
        /// Both protocols are fetched from the application object on every access rather than
        /// stored.
        /// </summary>
        public Core.Interfaces.IProfileProtocol ProfileProtocol => API.Application.ProfileProtocol;

        public Core.Interfaces.IUserProtocol UserProtocol => API.Application.UserProtocol;

        public UserProfile? UserProfile
        {
            get => _userProfile;
            set => SetProperty(ref _userProfile, value);
        }

        public List<InfoCardItem>? BasicInfoCardItems
        {
            get => _basicInfoCardItems;
            set => SetProperty(ref _basicInfoCardItems, value);
        }

        public List<InfoCardItem>? ResidentialInfoCardItems
        {
            get => _residentialInfoCardItems;
            set => SetProperty(ref _residentialInfoCardItems, value);
        }

        public List<InfoCardItem>? EducationEmploymentCardItems
        {
            get => _educationEmploymentCardItems;
            set => SetProperty(ref _educationEmploymentCardItems, value);
        }

        public List<InfoCardItem>? HouseholdIncomeCardItems
        {
            get => _householdIncomeCardItems;
            set => SetProperty(ref _householdIncomeCardItems, value);
        }

        public List<InfoCardItem>? ParentingCardItems
        {
            get => _parentingCardItems;
            set => SetProperty(ref _parentingCardItems, value);
        }

        public List<List<InfoCardItem>?>? InfoCards
        {
            get => _infoCards;
            set => SetProperty(ref _infoCards, value);
        }

        public CheckBoxState TermsCheckboxState
        {
            get => _termsCheckboxState;
            set => SetProperty(ref _termsCheckboxState, value);
        }
        public ProfileFormShellViewModel? ProfileFormShellViewModel
        {
            get => _profileFormShellViewModel;
            set => SetProperty(ref _profileFormShellViewModel, value);
        }

        public FormattedString? FormattedParagraphTwo
        {
            get => _formattedParagraphTwo;
            set => SetProperty(ref _formattedParagraphTwo, value);
        }

        public ButtonLoadingState ButtonLoadingState
        {
            get => _buttonLoadingState;
            set => SetProperty(ref _buttonLoadingState, value);
        }

        /// <summary>
        /// Optional task set from outside this class. SaveProfileAsync awaits it before uploading
        /// and again before each outcome's next UI change, so those steps wait for that task to
        /// finish first.
        /// </summary>
        public Task? AnimationCompletionTask { get; set; }

        #endregion

        #region Command Methods

        /// <summary>
        /// Every card title item shares this one command and passes its own ProfilePageKind as the
        /// parameter, e.g. ProfilePageKind.address for the residential card.
        /// </summary>
        public Command<ProfilePageKind> NavigateToFragmentCommand => _navigateToFragmentCommand ??= new Command<ProfilePageKind>(NavigateToFragment);
        protected void NavigateToFragment(ProfilePageKind profilePageKind)
        {
            ExecuteMethod(nameof(NavigateToFragment), () =>
            {
                // Carousel animation is turned off for the jump so the shell moves straight to the
                // target page, then turned back on. Clearing InfoCards drops the current cards,
                // which are rebuilt with the edited values when this fragment appears again.
                ProfileFormShellViewModel!.IsCarouselAnimationEnabled = false;
                ProfileFormShellViewModel!.NavigateToFragment(profilePageKind);
                InfoCards = null;
                ProfileFormShellViewModel!.IsCarouselAnimationEnabled = true;
            });
        }

        public Command ToggleTermsStateCommand => _toggleTermsStateCommand ??= new Command(ToggleTermsState);
        protected void ToggleTermsState()
        {
            ExecuteMethod(nameof(ToggleTermsState), () =>
            {
                // Toggle table: error and off_enabled both go to on_enabled, and on_enabled goes
                // to off_enabled. The two disabled states and any other value leave the state
                // unchanged, so a checkbox flagged by ValidateForm turns on with a single tap.
                switch (TermsCheckboxState)
                {
                    default: return;
                    case CheckBoxState.error:
                        TermsCheckboxState = CheckBoxState.on_enabled;
                        break;
                    case CheckBoxState.off_enabled:
                        TermsCheckboxState = CheckBoxState.on_enabled;
                        break;
                    case CheckBoxState.on_enabled:
                        TermsCheckboxState = CheckBoxState.off_enabled;
                        break;
                    case CheckBoxState.off_disabled:
                    case CheckBoxState.on_disabled:
                        break;
                };
            });
        }
        /// <summary>
        /// Async relay command wrapping SaveProfileAsync, created on first access and then reused.
        /// </summary>
        public IAsyncRelayCommand SaveProfileCommand => _SaveProfileCommand ??= new AsyncRelayCommand(SaveProfileAsync);
        public Task SaveProfileAsync() => ExecuteMethodAsync(nameof(SaveProfileAsync), async () =>
        {
            // When validation fails, ValidateForm has already shown the alert and flagged the
            // checkbox, so nothing else happens and the button never enters Loading.
            if (ValidateForm())
            {
                ButtonLoadingState = ButtonLoadingState.Loading;

                if (AnimationCompletionTask is not null)
                {
                    await AnimationCompletionTask;
                }

                // Analytics receives the shell's profile from before editing together with the
                // edited one, and is called before the upload, whatever its result.
                UserProfile originalUserProfile = ProfileFormShellViewModel!.UserProfile;
                API.SegmentAnalytics.TrackProfileUpdated(originalUserProfile, UserProfile!);

                var updateUserProfileResult = await ProfileProtocol.UploadUserProfileAsync(UserProfile!);
                if (updateUserProfileResult.IsSuccessResult())
                {
                    // After a successful upload the user record is refreshed with forceRefresh
                    // set, then ProfileUpdatedMessage goes out. Any listener reacting to the
                    // message therefore sees the refreshed user.
                    await UserProtocol.RefreshUserIfRequiredAsync(forceRefresh: true);
                    Messaging.Send<ProfileUpdatedMessage>();
                    ButtonLoadingState = ButtonLoadingState.Success;

                    // The completion fragment is told whether the saved profile's profile_state is
                    // still incomplete, so it can show the right follow-up.
                    bool isProfileIncomplete = UserProfile!.profile_state == ProfileState.incomplete;

                    var settingsProfileCompleteFragment = new SettingsProfileCompleteFragment(isProfileIncomplete, SettingsDashboardViewModel);

                    if (AnimationCompletionTask is not null)
                    {
                        await AnimationCompletionTask;
                    }

                    // addCurrentToBackStack is false, so going back from the completion page does
                    // not return to this review page.
                    await SettingsDashboardViewModel.SetFragmentAsync(settingsProfileCompleteFragment, addCurrentToBackStack: false);
                }
                else
                {
                    // Failure path: the button goes back to NotLoading before any message is
                    // shown, so the user can tap save again.
                    ButtonLoadingState = ButtonLoadingState.NotLoading;

                    if (AnimationCompletionTask is not null)
                    {
                        await AnimationCompletionTask;
                    }

                    // A result that carries an error_code gets a snackbar with text from
                    // GetErrorTextFromResult and ends here, without the retry dialog.
                    if (updateUserProfileResult.error_code is not null)
                    {
                        string errorToDisplay = GetErrorTextFromResult(updateUserProfileResult);
                        await DisplaySnackbarAsync(errorToDisplay);
                        return;
                    }

                    // Without an error code, production builds show the generic error text.
                    // Non-production builds show the server's message instead to aid diagnosis.
                    string messageToDisplay = Text_Generic_Error;

                    if (!AppAssumptions.IsProduction)
                    {
                        messageToDisplay = updateUserProfileResult.message;
                    }

                    ConfirmConfig config = new ConfirmConfig
                    {
                        OkText = Text_Generic_TryAgain,
                        CancelText = Text_Generic_GoBack,
                        Message = messageToDisplay,
                        Title = Text_Generic_Error,
                    };

                    // ConfirmAsync returns true for the OK button, labelled Try Again. A retry
                    // runs SaveProfileAsync from the top, including ValidateForm. The checkbox is
                    // still on_enabled at that point, so validation passes. Go Back calls
                    // BackAsync instead.
                    bool tryAgain = await API.Dialogs.ConfirmAsync(config);

                    if (tryAgain)
                    {
                        await SaveProfileAsync();
                    }
                    else
                    {
                        await BackAsync();
                    }
                }
            }
        });

        /// <summary>
        /// Returns true only for on_enabled. Every other state is turned into error and triggers a
        /// modal alert, so it cannot be used as a silent check.
        /// </summary>
        public bool ValidateForm() => ExecuteFunction<bool>(nameof(ValidateForm), () =>
        {
            if (TermsCheckboxState == CheckBoxState.on_enabled)
            {
                return true;
            }
            else
            {
                TermsCheckboxState = CheckBoxState.error;
                API.Dialogs.Alert(Text_Form_Error_Body, Text_Form_Error_Title);
                return false;
            }
        });
        #endregion

        #region Methods

        /// <summary>
        /// All the work is synchronous and the method returns an already completed task. It can run
        /// many times; each run replaces every card list and the footer paragraph.
        /// </summary>
        public Task InitializeAsync() => ExecuteMethodAsync(nameof(InitializeAsync), () =>
        {
            // The checkbox is cleared on every initialization, so the user must confirm again each
            // time this fragment appears.
            TermsCheckboxState = CheckBoxState.off_enabled;

            string? stateValue = string.Empty;

            // Looks up the state record by the profile's state_id as a string, which requires
            // UserProfile and state_id to be set. When no record is found, stateValue stays empty
            // and only the short code is shown.
            var provincie = ProfileProtocol.GetStateProvinceByStateID(UserProfile!.state_id!.ToString()!);

            if (provincie is not null)
            {
                stateValue = provincie.state_long;
            }

            string? state = UserProfile.state_short;

            // If there is a 'state_long' value on the user profile, fill it in accordingly. 
            // Example: "NY - New York"
            if (!String.IsNullOrWhiteSpace(stateValue))
            {
                state = UserProfile.state_short + Parenting_State_Separator + stateValue;
            }

            // Each card list starts with a Title item that carries the shared navigate command and
            // its page kind, followed by SingleInfoField rows. The state text built above appears
            // in both the basic and the residential card.
            BasicInfoCardItems = new List<InfoCardItem>()
            {
                new InfoCardItem()
                {
                    ItemType = InfoItemKind.Title,
                    InfoTitle = BasicInfo_Title_Text,
                    IsCardEditable = true,
                    NavigateCommand = NavigateToFragmentCommand,
                    NavigateCommandParameter = ProfilePageKind.basic_info,
                },
                new InfoCardItem()
                {
                    ItemType = InfoItemKind.SingleInfoField,
                    InfoLabel = BasicInfo_GenderTitle_Text,
                    SingleInfoText = UserProfile.gender.ToString().UppercaseFirst()
                },
                new InfoCardItem()
                {
                    ItemType = InfoItemKind.SingleInfoField,
                    InfoLabel = BasicInfo_BirthDateTitle_Text,
                    SingleInfoText = UserProfile.birthdate?.ToShortDateString() ?? string.Empty
                },
                new InfoCardItem()
                {
                    ItemType = InfoItemKind.SingleInfoField,
                    InfoLabel = BasicInfo_EthnicityTitle_Text,
                    SingleInfoText = UserProfile.ethnicity_name
                },
                new InfoCardItem()
                {
                    ItemType = InfoItemKind.SingleInfoField,
                    InfoLabel = BasicInfo_StateTitle_Text,
                    SingleInfoText = state
                }
            };

            // Residential info

            ResidentialInfoCardItems = new List<InfoCardItem>()
            {
                new InfoCardItem()
                {
                    ItemType = InfoItemKind.Title,
                    InfoTitle = ResidentialInfo_Title_Text,
                    IsCardEditable = true,
                    NavigateCommand = NavigateToFragmentCommand,
                    NavigateCommandParameter = ProfilePageKind.address,
                },
                new InfoCardItem()
                {
                    ItemType = InfoItemKind.SingleInfoField,
                    InfoLabel = ResidentialInfo_City_Text,
                    SingleInfoText = UserProfile.city
                },
                new InfoCardItem()
                {
                    ItemType = InfoItemKind.SingleInfoField,
                    InfoLabel = ResidentialInfo_State_Text,
                    SingleInfoText = state
                },
                new InfoCardItem()
                {
                    ItemType = InfoItemKind.SingleInfoField,
                    InfoLabel = ResidentialInfo_ZipCode_Text,
                    SingleInfoText = UserProfile.zip_code
                },
                new InfoCardItem()
                {
                    ItemType = InfoItemKind.SingleInfoField,
                    InfoLabel = ResidentialInfo_Country_Text,
                    SingleInfoText = UserProfile.country_code
                }
            };

            // The address row goes in at index 1, right after the title, and only when address1 is
            // not blank. The residential card therefore has 5 rows with an address and 4 without.
            if (!String.IsNullOrWhiteSpace(UserProfile.address1))
            {
                ResidentialInfoCardItems.Insert(1, new InfoCardItem()
                {
                    ItemType = InfoItemKind.SingleInfoField,
                    InfoLabel = ResidentialInfo_Address_Text,
                    SingleInfoText = UserProfile.address1
                });
            }

            // EducationAndEmployment

            EducationEmploymentCardItems = new List<InfoCardItem>()
            {
                new InfoCardItem()
                {
                    ItemType = InfoItemKind.Title,
                    InfoTitle = EducationEmployment_Title_Text,
                    IsCardEditable = true,
                    NavigateCommand = NavigateToFragmentCommand,
                    NavigateCommandParameter = ProfilePageKind.education,
                },
                new InfoCardItem()
                {
                    ItemType = InfoItemKind.SingleInfoField,
                    InfoLabel = EducationEmployment_EducationLevel_Text,
                    SingleInfoText = UserProfile.education_name
                },
                new InfoCardItem()
                {
                    ItemType = InfoItemKind.SingleInfoField,
                    InfoLabel = EducationEmployment_EmploymentStatus_Text,
                    SingleInfoText = UserProfile.employment_name
                },
            };

            // HouseholdIncome
            HouseholdIncomeCardItems = new List<InfoCardItem>()
            {
                new InfoCardItem()
                {
                    ItemType = InfoItemKind.Title,
                    InfoTitle = IncomeHousehold_Title_Text,
                    IsCardEditable = true,
                    NavigateCommand = NavigateToFragmentCommand,
                    NavigateCommandParameter = ProfilePageKind.income_household,
                },
                new InfoCardItem()
                {
                    ItemType = InfoItemKind.SingleInfoField,
                    InfoLabel = IncomeHousehold_CombinedIncome_Text,
                    SingleInfoText = UserProfile.income_level_name
                },
                new InfoCardItem()
                {
                    ItemType = InfoItemKind.SingleInfoField,
                    InfoLabel = IncomeHousehold_RelationshipStatus_Text,
                    SingleInfoText = UserProfile.relationship_name
                },
                new InfoCardItem()
                {
                    ItemType = InfoItemKind.SingleInfoField,
                    InfoLabel = IncomeHousehold_SizeOfHousehold_Text,
                    SingleInfoText = UserProfile.household_name
                }
            };

            // Parenting

            ParentingCardItems = new List<InfoCardItem>()
            {
                new InfoCardItem()
                {
                    ItemType = InfoItemKind.Title,
                    InfoTitle = Parenting_Title_Text,
                    IsCardEditable = true,
                    NavigateCommand = NavigateToFragmentCommand,
                    NavigateCommandParameter = ProfilePageKind.parenting,
                },
                new InfoCardItem()
                {
                    ItemType = InfoItemKind.SingleInfoField,
                    InfoLabel = Parenting_Status_Text,
                    SingleInfoText = UserProfile.parenting_name
                }
            };

            // Add the children details that the user added.
            int childCounter = 1;

            // Children are numbered from 1 in list order. Each becomes a MultiInfoField row whose
            // texts are the optional birth year line, then the gender. A child born in 2015 gives
            // "Child 1" with "Born in 2015" and its gender. A second child with no birth year
            // gives "Child 2" with only its gender.
            if (UserProfile.children_details is not null)
            {
                foreach (var item in UserProfile.children_details)
                {
                    InfoCardItem infoItem = new InfoCardItem();
                    infoItem.ItemType = InfoItemKind.MultiInfoField;
                    infoItem.InfoLabel = string.Format(Parenting_Child_Text, childCounter.ToString());
                    infoItem.MultiInfoTexts = new List<string>();
                    if (item.birth_year_utc.HasValue)
                    {
                        string birthdateString = string.Format(Parenting_BornIn_Text, item.birth_year_utc.Value.Year.ToString());
                        infoItem.MultiInfoTexts.Add(birthdateString);
                    }
                    // The gender enum's name is shown with its first letter upper-cased, for
                    // children and for the user's own gender alike.
                    infoItem.MultiInfoTexts.Add(item.gender.ToString().UppercaseFirst());
                    ParentingCardItems.Add(infoItem);
                    childCounter++;
                }
            }

            // The order of this list is the order in which the cards are shown: basic,
            // residential, education and employment, household income, parenting.
            InfoCards = new List<List<InfoCardItem>?>()
            {
                BasicInfoCardItems,
                ResidentialInfoCardItems,
                EducationEmploymentCardItems,
                HouseholdIncomeCardItems,
                ParentingCardItems
            };

            TermsCheckboxState = CheckBoxState.off_enabled;

            // Base style for the footer spans: a fixed font family, size 16 and white text.
            var defaultSpanStyle = new Style(typeof(Span))
            {
                Setters = {
                    new Setter
                    {
                        Property = Span.FontFamilyProperty,
                        Value = "QuicksandMedium"
                    },
                    new Setter
                    {
                        Property = Span.FontSizeProperty,
                        Value = 16
                    },
                    new Setter
                    {
                        Property = Span.TextColorProperty,
                        Value = Colors.White
                    }
                }
            };

            // The link style inherits the base style and adds a blue color and an underline, so
            // only the tappable word looks different.
            var hyperlinkSpanStyle = new Style(typeof(Span))
            {
                BasedOn = defaultSpanStyle,
                Setters = {
                    new Setter
                    {
                        Property = Label.TextColorProperty,
                        Value = Color.FromArgb("#5596FF")
                    },
                    new Setter
                    {
                        Property = Label.TextDecorationsProperty,
                        Value = TextDecorations.Underline
                    }
                }
            };

            // FontAutoScalingEnabled is false on all three spans, so the paragraph keeps size 16
            // whatever the system text size.
            var footnoteHyperlinkSpan = new Span
            {
                Style = hyperlinkSpanStyle,
                Text = Footer_Paragraph_Two_Middle,
                FontAutoScalingEnabled = false,
            };

            // Tapping the middle word runs ViewTermsOfServiceCommand, a command this class uses
            // without defining it.
            footnoteHyperlinkSpan.GestureRecognizers.Add(new TapGestureRecognizer()
            {
                Command = ViewTermsOfServiceCommand
            });

            // The span order (begin, link, end) rebuilds the localized sentence with only its
            // middle part tappable.
            var formattedString = new FormattedString()
            {
                Spans =
                {
                    new Span
                    {
                        Style = defaultSpanStyle,
                        Text = Footer_Paragraph_Two_Begin,
                        FontAutoScalingEnabled = false,
                    },
                    footnoteHyperlinkSpan,
                    new Span
                    {
                        Style = defaultSpanStyle,
                        Text = Footer_Paragraph_Two_End,
                        FontAutoScalingEnabled = false,
                    }
                }
            };

            FormattedParagraphTwo = formattedString;
            HasInitialized = true;

            return Task.CompletedTask;
        });

        /// <summary>
        /// Runs on each appearance: the base OnAppearing first, then InitializeAsync, which
        /// rebuilds the cards from the current profile and resets the checkbox.
        /// </summary>
        public void OnFragmentAppear() => ExecuteMethod(nameof(OnFragmentAppear), () =>
        {
            OnAppearing();

            InitializeAsync();
        });
        #endregion

        #region Override Methods

        /// <summary>
        /// Only the profile section is named here, even though Text_Bullet is localized from the
        /// general section.
        /// </summary>
        protected override List<I18NTokenSection> GetLanguageSections()
        {
            return ExecuteFunction(nameof(GetLanguageSections), () =>
            {
                return new List<I18NTokenSection>()
                {
                    I18NTokenSection.profile
                };
            });
        }
        #endregion
    }
}//end namespace
