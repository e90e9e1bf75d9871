/*
 * Builds the read-only profile summary shown inside the settings dashboard. On its first
 * appearance it refreshes the user and fetches every profile lookup list in parallel. It then
 * works out a lock status and turns the current user's profile into five lists of card rows,
 * gathered in display order into InfoCards. The _hasLoadedFragments flag makes later appearances
 * keep the built cards until it is cleared, either by a ProfileUpdatedMessage received after the
 * edit form is opened or by ToggleAllowDataRefresh. Editing swaps the dashboard fragment for the
 * profile form instead of pushing a page, and OnDisappearing removes the message registration that
 * editing adds.
 */
using System;
using System.Collections.Generic;
using System.Threading.Tasks;

using CommunityToolkit.Mvvm.ComponentModel;
using CommunityToolkit.Mvvm.Input;
using Microsoft.Maui.Controls;

using Obvetix.Native.Core;
using Obvetix.Native.Core.Enums;
using Obvetix.Native.Core.Interfaces;
using Obvetix.Native.Core.MessageData;
using Obvetix.Native.Data.Models.UI;
using Obvetix.Native.Pages.Fragments.Dashboard.Settings;
using Obvetix.Native.ViewModels.Fragments;
using Obvetix.Native.ViewModels.Interfaces;
using Suzy.SDK.Models;

namespace Obvetix.Native.ViewModels.Profile
{
    /// <summary>
    /// The base class supplies ExecuteMethod wrappers, Messaging, CurrentUser, the bonus-point
    /// values and BackAsync; this class adds only the state and card building for the profile
    /// overview.
    /// </summary>
    public class ProfileOverviewViewModel : BaseProfileMenuViewModel
    {
        /// <summary>
        /// Guards the rebuild in OnAppearing. It becomes true only after every card list is
        /// assigned, and it goes back to false through EditProfileAsync's message handler or
        /// ToggleAllowDataRefresh, so the next appearance reloads.
        /// </summary>
        private bool _hasLoadedFragments;

        /// <summary>
        /// Set to loading in the constructor, so IsLoading is true before the first fetch
        /// completes.
        /// </summary>
        private ProfileLockStatus _profileLockStatus;
        private UserProfile _userProfile;

        /// <summary>
        /// Both labels are assigned in OnAppearing according to the lock status; the second label
        /// binds directly to LockCardSecondLabelLocked_Text.
        /// </summary>
        private string _lockCardFirstLabel;
        private string _lockCardThirdLabel;

        /// <summary>
        /// Each list is one card: its first row is a Title item and the remaining rows are field
        /// items.
        /// </summary>
        private List<InfoCardItem> _basicInfoCardItems;
        private List<InfoCardItem> _residentialInfoCardItems;
        private List<InfoCardItem> _educationEmploymentCardItems;
        private List<InfoCardItem> _householdIncomeCardItems;
        private List<InfoCardItem> _parentingCardItems;

        /// <summary>
        /// Holds the five card lists in display order. A new outer list is assigned on each load,
        /// so the property change is raised even if the contents look alike.
        /// </summary>
        private List<List<InfoCardItem>> _infoCards;
        private string _bonusPointsIntroTitle;
        /// <summary>
        /// Reset to true on each load and turned off only when the profile is unlocked and bonus
        /// points are available, so the bonus intro takes the place of the lock card.
        /// </summary>
        private bool _hasLockableCardDisplay;

        /// <summary>
        /// Each command is created on first access to its property and then reused.
        /// </summary>
        private IAsyncRelayCommand _navigateBackCommand;
        private IAsyncRelayCommand _editProfileCommand;

        /// <summary>
        /// The visual is fixed for the view model's lifetime; the base gets the class name string,
        /// the navigation and the dashboard view model.
        /// </summary>
        public ProfileOverviewViewModel(INavigation navigation, IProfileOverviewVisual visual, SettingsDashboardViewModel settingsDashboardViewModel) : base("ProfileOverviewViewModel", navigation, settingsDashboardViewModel)
        {
            Visual = visual;
            ProfileLockStatus = ProfileLockStatus.loading;
        }

        /// <summary>
        /// Each text property calls Localize on every read and passes the English string as the
        /// fallback.
        /// </summary>
        public string Title_Text => API.Language.Localize(I18NTokenSection.profile, I18NToken.Profile_Overview_Title, "Profile");
        public string Subtitle_Text => API.Language.Localize(I18NTokenSection.profile, I18NToken.Profile_Overview_Subtitle, "Keep your profile up-to-date to receive questions that are relevant to you.");
        public string LockCardFirstLabelUnlocked_Text => API.Language.Localize(I18NTokenSection.profile, I18NToken.Profile_Overview_LockCard_Unlocked_Label, "Need to make changes?");
        public string LockCardButtonUnlocked_Text => API.Language.Localize(I18NTokenSection.profile, I18NToken.Profile_Overview_LockCard_Unlocked_Button, "Edit Profile");
        public string LockCardFirstLableLocked_Text => API.Language.Localize(I18NTokenSection.profile, I18NToken.Profile_Overview_LockCard_Locked_FirstLabel, "Need to make changes?");
        public string LockCardSecondLabelLocked_Text => API.Language.Localize(I18NTokenSection.profile, I18NToken.Profile_Overview_LockCard_Locked_SecondLabel, "You can edit again on");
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
        /// One placeholder, filled in OnAppearing with the child's 1-based position, e.g. "Child 2"
        /// for the second child.
        /// </summary>
        public string Parenting_Child_Text => API.Language.Localize(I18NTokenSection.profile, I18NToken.Profile_Overview_Parenting_Child_Label, "Child {0}");
        /// <summary>
        /// Filled with the child's birth year, so a birth_year_utc in 2015 yields "Born in 2015"
        /// with the fallback text.
        /// </summary>
        public string Parenting_BornIn_Text => API.Language.Localize(I18NTokenSection.profile, I18NToken.Profile_Overview_Parenting_Born_In_Label, "Born in {0}");
        /// <summary>
        /// Joins the short and long state names; with the fallback, "CA" and "California" become
        /// "CA - California".
        /// </summary>
        public string BasicInfo_State_Separator => API.Language.Localize(I18NTokenSection.profile, I18NToken.Profile_Overview_State_Separator, " - ");
        /// <summary>
        /// Both placeholders use the same argument, first as month name, day and four-digit year,
        /// then as the culture's short time pattern.
        /// </summary>
        public string Unlock_At_Date_Format => API.Language.Localize(I18NTokenSection.profile, I18NToken.Profile_Overview_Unlock_At_Date_Format, "{0:MMMM d, yyyy} at {0:t}");
        public string Text_Update_Profile => API.Language.Localize(I18NTokenSection.profile, I18NToken.Profile_Overview_Update_Profile, "Update Profile");
        public string Text_Bonus_Points_Body => API.Language.Localize(I18NTokenSection.profile, I18NToken.Profile_Overview_Update_Profile, "To personalize your questions, update your profile. You will be able to update your profile every 3 months.");

        public IProfileOverviewVisual Visual { get; }

        /// <summary>
        /// Derived from ProfileLockStatus and has no backing field, so the ProfileLockStatus setter
        /// raises its change notification.
        /// </summary>
        public bool IsLoading => ProfileLockStatus == ProfileLockStatus.loading;
        /// <summary>
        /// Read through API.Application on each access rather than held in a field.
        /// </summary>
        public IProfileProtocol ProfileProtocol => API.Application.ProfileProtocol;

        public ProfileLockStatus ProfileLockStatus
        {
            get
            {
                return _profileLockStatus;
            }
            set
            {
                // IsLoading is notified only when SetProperty reports a real change, so assigning
                // the same status again sends no extra notification.
                if (SetProperty(ref _profileLockStatus, value))
                {
                    RaisePropertyChanged(nameof(IsLoading));
                }
            }
        }

        /// <summary>
        /// Assigned from CurrentUser.profile after the refresh in OnAppearing, and every card row
        /// is read from this value.
        /// </summary>
        public UserProfile UserProfile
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

		public string LockCardFirstLabel
		{
			get
			{
				return _lockCardFirstLabel;
			}
			set
			{
				SetProperty(ref _lockCardFirstLabel, value);
			}
		}

		public string LockCardThirdLabel
		{
			get
			{
				return _lockCardThirdLabel;
			}
			set
			{
				SetProperty(ref _lockCardThirdLabel, value);
			}
		}

		public List<InfoCardItem> BasicInfoCardItems
		{
			get
			{
				return _basicInfoCardItems;
			}
			set
			{
				SetProperty(ref _basicInfoCardItems, value);
			}
		}

		public List<InfoCardItem> ResidentialInfoCardItems
		{
			get
			{
				return _residentialInfoCardItems;
			}
			set
			{
				SetProperty(ref _residentialInfoCardItems, value);
			}
		}

		public List<InfoCardItem> EducationEmploymentCardItems
		{
			get
			{
				return _educationEmploymentCardItems;
			}
			set
			{
				SetProperty(ref _educationEmploymentCardItems, value);
			}
		}

		public List<InfoCardItem> HouseholdIncomeCardItems
		{
			get
			{
				return _householdIncomeCardItems;
			}
			set
			{
				SetProperty(ref _householdIncomeCardItems, value);
			}
		}

        public List<InfoCardItem> ParentingCardItems
        {
            get
            {
                return _parentingCardItems;
            }
            set
            {
                SetProperty(ref _parentingCardItems, value);
            }
        }

		public List<List<InfoCardItem>> InfoCards
		{
			get
			{
				return _infoCards;
			}
			set
			{
				SetProperty(ref _infoCards, value);
			}
		}

		public string BonusPointsIntroTitle
		{
			get
			{
				return _bonusPointsIntroTitle;
			}
			set
			{
				SetProperty(ref _bonusPointsIntroTitle, value);
			}
		}

		public bool HasLockableCardDisplay
		{
			get
			{
				return _hasLockableCardDisplay;
			}
			set
			{
				SetProperty(ref _hasLockableCardDisplay, value);
			}
		}

        /// <summary>
        /// Back navigation runs inside ExecuteMethodAsync under the method's name, like the other
        /// actions in this class.
        /// </summary>
        public IAsyncRelayCommand NavigateBackCommand => _navigateBackCommand ?? (_navigateBackCommand = new AsyncRelayCommand(NavigateBackAsync));
        public Task NavigateBackAsync()
        {
            return ExecuteMethodAsync(nameof(NavigateBackAsync), async () =>
            {
                await BackAsync();
            });
        }

        public IAsyncRelayCommand EditProfileCommand => _editProfileCommand ?? (_editProfileCommand = new AsyncRelayCommand(EditProfileAsync));
        public Task EditProfileAsync()
        {
            return ExecuteMethodAsync(nameof(EditProfileAsync), async () =>
            {
                // Registered just before the form is shown, so a profile save while the form is
                // open clears _hasLoadedFragments and the next appearance rebuilds the cards with
                // the new data; OnDisappearing removes this registration.
                Messaging.Register<ProfileUpdatedMessage>(this, (_) =>
                {
                    _hasLoadedFragments = false;
                }, true);

                // A new form fragment is built on each edit from the shared dashboard view model
                // and handed to SetFragmentAsync.
                var settingsProfileFormShellFragment = new SettingsProfileFormShellFragment(SettingsDashboardViewModel);
                await SettingsDashboardViewModel.SetFragmentAsync(settingsProfileFormShellFragment, true);
            });
        }

        public override void OnAppearing()
        {
            // The wrapper's task is not awaited here, so OnAppearing returns while the loading
            // work is still running; base.OnAppearing runs inside that work.
            ExecuteMethodAsync(nameof(OnAppearing), async () =>
            {
                base.OnAppearing();

                // On repeat appearances the whole rebuild is skipped until the flag is cleared.
                if (!_hasLoadedFragments)
                {
                    // Resets the loading state and the lock card before fetching, so a reload
                    // shows loading again and a bonus-point layout from an earlier load does not
                    // carry over.
                    ProfileLockStatus = ProfileLockStatus.loading;
                    HasLockableCardDisplay = true;

                    // All ten calls start together and the method waits for every one; the state
                    // lookup further down reads from the states fetched here.
                    await Task.WhenAll(new List<Task>()
                    {
                        API.Application.UserProtocol.RefreshUserIfRequiredAsync(),
                        ProfileProtocol.FetchEthnicitiesAsync(true),
                        ProfileProtocol.FetchEmploymentsAsync(true),
                        ProfileProtocol.FetchRelationshipsAsync(true),
                        ProfileProtocol.FetchHouseholdsAsync(true),
                        ProfileProtocol.FetchEducationLevelsAsync(true),
                        ProfileProtocol.FetchIncomeLevelsAsync(true),
                        ProfileProtocol.FetchStatesAsync(true),
                        ProfileProtocol.FetchCountriesAsync(true),
                        ProfileProtocol.FetchParentingAsync(true)
                    });

                    UserProfile = CurrentUser.profile;

                    UserProfile profile = UserProfile;
                    // The null-conditional read gives null both when the profile is missing and
                    // when it has no lock date.
                    DateTime? dateTime = profile?.locked_until_utc;
                    // Default unlock time, the current local time plus
                    // DEFAULT_NUM_DAYS_EDIT_PROFILE days, used only when no lock date exists.
                    DateTime profileLockedDate = DateTime.Now.AddDays(AppAssumptions.DEFAULT_NUM_DAYS_EDIT_PROFILE);

                    // A missing lock date counts as locked, and the default time above becomes the
                    // shown unlock time.
                    if (dateTime == null)
                    {
                        ProfileLockStatus = ProfileLockStatus.locked;
                    }
                    else
                    {
                        profileLockedDate = dateTime.GetValueOrDefault();
                        // Strict comparison against the current UTC time: a lock date an hour
                        // ahead gives locked, and one at or before now gives unlocked.
                        ProfileLockStatus = (profileLockedDate > DateTime.UtcNow) ? ProfileLockStatus.locked : ProfileLockStatus.unlocked;
                    }

                    // In the locked case the third label shows the unlock time after ToLocalTime,
                    // formatted through Unlock_At_Date_Format.
                    if (ProfileLockStatus == ProfileLockStatus.locked)
                    {
                        LockCardFirstLabel = LockCardFirstLabelUnlocked_Text;
                        LockCardThirdLabel = string.Format(Unlock_At_Date_Format, profileLockedDate.ToLocalTime());
                    }
                    else
                    {
                        LockCardFirstLabel = LockCardFirstLableLocked_Text;

                        // Only the unlocked case can hide the lock card, and the intro title is
                        // formatted from the base's bonus-point format and BonusPoints value.
                        if (AreBonusPointsAvailable)
                        {
                            HasLockableCardDisplay = false;
                            BonusPointsIntroTitle = string.Format(Text_IntroTitleBonusPointsFormat, BonusPoints);
                        }
                    }

                    // Stays empty when no state or province matches, and then only the short code
                    // is shown.
                    var switchedState = string.Empty;

                    // The state ID is turned into a string for the lookup.
                    var stateProvince = API.Application.ProfileProtocol.GetStateProvinceByStateID(UserProfile.state_id.ToString());

                    if (stateProvince != null)
                    {
                        switchedState = stateProvince.state_long;
                    }

                    var state_short = UserProfile.state_short;

                    // With a long name found, "CA" and "California" combine into "CA -
                    // California"; otherwise state_short keeps the profile's short code.
                    if (!string.IsNullOrEmpty(switchedState))
                    {
                        state_short = $"{UserProfile.state_short}{BasicInfo_State_Separator}{switchedState}";
                    }

                    // Each card begins with a non-editable Title row followed by its labelled
                    // fields.
                    BasicInfoCardItems = new List<InfoCardItem>()
                    {
                        new InfoCardItem() { ItemType = InfoItemKind.Title, InfoTitle = BasicInfo_Title_Text, IsCardEditable = false },
                        new InfoCardItem() { ItemType = InfoItemKind.SingleInfoField, InfoLabel = BasicInfo_GenderTitle_Text, SingleInfoText = UserProfile.gender.ToString().UppercaseFirst() },
                        new InfoCardItem() { ItemType = InfoItemKind.SingleInfoField, InfoLabel = BasicInfo_BirthDateTitle_Text, SingleInfoText = UserProfile.birthdate?.ToShortDateString() ?? string.Empty },
                        new InfoCardItem() { ItemType = InfoItemKind.SingleInfoField, InfoLabel = BasicInfo_EthnicityTitle_Text, SingleInfoText = UserProfile.ethnicity_name },
                        new InfoCardItem() { ItemType = InfoItemKind.SingleInfoField, InfoLabel = BasicInfo_StateTitle_Text, SingleInfoText = state_short }
                    };

                    ResidentialInfoCardItems = new List<InfoCardItem>()
                    {
                        new InfoCardItem() { ItemType = InfoItemKind.Title, InfoTitle = ResidentialInfo_Title_Text, IsCardEditable = false },
                        new InfoCardItem() { ItemType = InfoItemKind.SingleInfoField, InfoLabel = ResidentialInfo_City_Text, SingleInfoText = UserProfile.city },
                        new InfoCardItem() { ItemType = InfoItemKind.SingleInfoField, InfoLabel = ResidentialInfo_State_Text, SingleInfoText = state_short },
                        new InfoCardItem() { ItemType = InfoItemKind.SingleInfoField, InfoLabel = ResidentialInfo_ZipCode_Text, SingleInfoText = UserProfile.zip_code },
                        new InfoCardItem() { ItemType = InfoItemKind.SingleInfoField, InfoLabel = ResidentialInfo_Country_Text, SingleInfoText = UserProfile.country_code }
                    };

                    // The address row is added only when address1 has non-whitespace content.
                    // Inserting at index 1 places it right after the title, giving Title, Address,
                    // City, State, Zip code, Country.
                    if (!string.IsNullOrWhiteSpace(UserProfile.address1))
                    {
                        ResidentialInfoCardItems.Insert(1, new InfoCardItem() { ItemType = InfoItemKind.SingleInfoField, InfoLabel = ResidentialInfo_Address_Text, SingleInfoText = UserProfile.address1 });
                    }

                    EducationEmploymentCardItems = new List<InfoCardItem>()
                    {
                        new InfoCardItem() { ItemType = InfoItemKind.Title, InfoTitle = EducationEmployment_Title_Text, IsCardEditable = false },
                        new InfoCardItem() { ItemType = InfoItemKind.SingleInfoField, InfoLabel = EducationEmployment_EducationLevel_Text, SingleInfoText = UserProfile.education_name },
                        new InfoCardItem() { ItemType = InfoItemKind.SingleInfoField, InfoLabel = EducationEmployment_EmploymentStatus_Text, SingleInfoText = UserProfile.employment_name },
                    };

                    HouseholdIncomeCardItems = new List<InfoCardItem>()
                    {
                        new InfoCardItem() { ItemType = InfoItemKind.Title, InfoTitle = IncomeHousehold_Title_Text, IsCardEditable = false },
                        new InfoCardItem() { ItemType = InfoItemKind.SingleInfoField, InfoLabel = IncomeHousehold_CombinedIncome_Text, SingleInfoText = UserProfile.income_level_name },
                        new InfoCardItem() { ItemType = InfoItemKind.SingleInfoField, InfoLabel = IncomeHousehold_RelationshipStatus_Text, SingleInfoText = UserProfile.relationship_name },
                        new InfoCardItem() { ItemType = InfoItemKind.SingleInfoField, InfoLabel = IncomeHousehold_SizeOfHousehold_Text, SingleInfoText = UserProfile.household_name }
                    };

                    // Starts with the title and parenting status; one row per child is appended
                    // below.
                    ParentingCardItems = new List<InfoCardItem>()
                    {
                        new InfoCardItem() { ItemType = InfoItemKind.Title, InfoTitle = Parenting_Title_Text, IsCardEditable = false },
                        new InfoCardItem() { ItemType = InfoItemKind.SingleInfoField, InfoLabel = Parenting_Status_Text, SingleInfoText = UserProfile.parenting_name }
                    };

                    // Numbering starts at 1 and goes up once per child whether or not a birth year
                    // is known.
                    int childNumber = 1;
                    if(UserProfile.children_details != null)
                    {
                        foreach (var child in UserProfile.children_details)
                        {
                            // Each child becomes a MultiInfoField row whose first text is the
                            // gender, uppercased like the profile gender.
                            InfoCardItem temp = new InfoCardItem() { ItemType = InfoItemKind.MultiInfoField, InfoLabel = string.Format(Parenting_Child_Text, childNumber.ToString()), MultiInfoTexts = new List<string>() { child.gender.ToString().UppercaseFirst() } };
                            // The birth year line is added only when known, so a child without one
                            // shows the gender alone.
                            if (child.birth_year_utc != null)
                                temp.MultiInfoTexts.Add(string.Format(Parenting_BornIn_Text, child.birth_year_utc.GetValueOrDefault().Year.ToString()));
                            ParentingCardItems.Add(temp);
                            childNumber++;
                        }
                    }

                    // The order of this list is the order in which the cards are displayed.
                    InfoCards = new List<List<InfoCardItem>>()
                    {
                        BasicInfoCardItems,
                        ResidentialInfoCardItems,
                        EducationEmploymentCardItems,
                        HouseholdIncomeCardItems,
                        ParentingCardItems
                    };

                    // The completion animation is started without awaiting it, so loading finishes
                    // without waiting for the animation.
                    Visual.AnimateLoadingCompleteAsync().SafeFireAndForget();

                    // Set last, so a failure at any earlier step leaves it false and the next
                    // appearance tries the whole load again.
                    _hasLoadedFragments = true;
                }
            });
        }

        public override void OnDisappearing()
        {
            ExecuteMethod(nameof(OnDisappearing), () =>
            {
                base.OnDisappearing();
                // Pairs with the registration in EditProfileAsync; after this, profile updates no
                // longer clear the load flag.
                Messaging.Unregister<ProfileUpdatedMessage>(this);
            });
        }

        /// <summary>
        /// Lets outside code force a full reload on the next appearance. Each call sets the flag to
        /// false rather than flipping it.
        /// </summary>
        public void ToggleAllowDataRefresh()
        {
            ExecuteMethod(nameof(ToggleAllowDataRefresh), () =>
            {
                _hasLoadedFragments = false;
            });
        }

        protected override List<I18NTokenSection> GetLanguageSections()
        {
            return ExecuteFunction(nameof(GetLanguageSections), () =>
            {
                // Only the profile section is returned, the same section every localized text
                // property above reads from.
                return new List<I18NTokenSection>() { I18NTokenSection.profile };
            });
        }
    }
}
