/*
 * Drives the address step of the profile form: it loads a state list for a picker, fills the text
 * fields from NewUserProfile, tracks whether a real state is chosen, and writes the entered values
 * back into NewUserProfile when ValidateForm passes. InitializeAsync has to assign StateSource
 * before SetAddress runs, because SetAddress looks the saved state up in that list. The
 * SelectedState setter keeps IsStateSelected and HasStateError in step on each change.
 * NewUserProfile comes from the base class and is both where the shown values come from and where
 * the edits go.
 */
using Obvetix.Native.Core.Enums;
using Obvetix.Native.Data.Models.UI;
using Obvetix.Native.ViewModels.Interfaces;
using Suzy.SDK.Models;

namespace Obvetix.Native.ViewModels.Profile
{
    public class ProfileAddressViewModel : BaseProfileViewModel, IProfileContentViewModel
    {
        public ProfileAddressViewModel(ProfileFormShellViewModel shellViewModel) : base(shellViewModel, nameof(ProfileAddressViewModel))
        {
        }
        #region METHODS
        #region Visibility
        /// <summary>
        /// Each caption is resolved through Language.Localize from the profile section, with an
        /// English literal passed next to the token. GetLanguageSections names the same section.
        /// </summary>
        public string Title => Language.Localize(I18NTokenSection.profile, I18NToken.Profile_Address_Header, "Address");
        public string BodyOne => Language.Localize(I18NTokenSection.profile, I18NToken.Profile_Address_Body_One, "This is the minimum info we need to send you actions. Please make sure it’s correct.");
        public string Text_AddressLine1Label => Language.Localize(I18NTokenSection.profile, I18NToken.Profile_Address_Line1_Label, "Address Line 1");
        public string Text_AddressLine1Placeholder => Language.Localize(I18NTokenSection.profile, I18NToken.Profile_Address_Line1_Placeholder, "House #, Street");
        public string Text_AddressLine2Label => Language.Localize(I18NTokenSection.profile, I18NToken.Profile_Address_Line2_Label, "Address Line 2");
        public string Text_AddressLine2Placeholder => Language.Localize(I18NTokenSection.profile, I18NToken.Profile_Address_Line2_Placeholder, "Apt # (optional)");
        public string Text_CityLabel => Language.Localize(I18NTokenSection.profile, I18NToken.Profile_Address_City_Label, "City*");
        public string Text_CityPlaceholder => Language.Localize(I18NTokenSection.profile, I18NToken.Profile_Address_City_Placeholder, "City");
        public string Text_StateLabel => Language.Localize(I18NTokenSection.profile, I18NToken.Profile_Address_State_Label, "State*");
        public string Text_StatePlaceholder => Language.Localize(I18NTokenSection.profile, I18NToken.Profile_Address_State_Placeholder, "State");
        public string Text_StateError => Language.Localize(I18NTokenSection.profile, I18NToken.Profile_Address_State_Error, "State* cannot be empty.");
        public string Text_ZipLabel => Language.Localize(I18NTokenSection.profile, I18NToken.Profile_Address_Zip_Label, "Zip Code*");
        public string Text_ZipPlaceholder => Language.Localize(I18NTokenSection.profile, I18NToken.Profile_Address_Zip_Placeholder, "Zip Code");
        public string Text_Select_State => Language.Localize(I18NTokenSection.profile, I18NToken.Profile_Address_Select_State, "- Select State -");
        protected override string AnalyticsPageName => "Profile: Address";
        #endregion

        #region Life Cycle Methods
        /// <summary>
        /// Runs once per instance: HasInitialized is set only after the states are loaded and the
        /// address is applied, so later calls return at once. If anything before that last step
        /// throws, the flag stays false and a later call starts over.
        /// </summary>
        public async Task InitializeAsync() => await ExecuteMethodAsync(async () =>
        {
            if (HasInitialized)
            {
                return;
            }

            // Fetch states from service
            List<StateProvience> states = new List<StateProvience>()
            {
                new()
                {
                    state_long = Text_Select_State,
                    state_id = string.Empty,
                },
            };

            // Fetched states are appended after the placeholder, so the placeholder sits at index
            // 0.
            List<StateProvience> fetchedStates = await API.Application.ProfileProtocol.FetchStatesAsync(true);

            states.AddRange(fetchedStates);

            StateSource = states;
            // The picker shows each row's state_long, so the placeholder row displays the
            // localized "- Select State -" text.
            StateDisplayItem = new Microsoft.Maui.Controls.Binding(nameof(StateProvience.state_long));

            // Set the address from existing profile
            SetAddress();

            // The flag is set last, after SetAddress has run against the newly assigned
            // StateSource.
            HasInitialized = true;
        });

        /// <summary>
        /// Copies the saved address into the bound fields and does nothing while NewUserProfile is
        /// null. The state is found by comparing each row's state_id text with
        /// NewUserProfile.state_id.ToString(). When nothing matches, FirstOrDefault yields null and
        /// no state is selected.
        /// </summary>
        public void SetAddress() => ExecuteMethod(() =>
        {
            if (NewUserProfile is not null)
            {
                AddressLine1Text = NewUserProfile.address1;
                AddressLine2Text = NewUserProfile.address2;
                CityText = NewUserProfile.city;
                ZipText = NewUserProfile.zip_code;

                // Find and select the state from the state source
                SelectedState = StateSource.FirstOrDefault(s => s.state_id == NewUserProfile.state_id.ToString());
            }
        });

        /// <summary>
        /// HasStateError is the negation of IsStateSelected. Both the SelectedState setter and
        /// ValidateForm call this, so the error flag turns on as soon as the placeholder is picked,
        /// not only on submit.
        /// </summary>
        public void ValidateStateSelection() => ExecuteMethod(() =>
        {
            HasStateError = !IsStateSelected;
        });

        /// <summary>
        /// Writes the form values into NewUserProfile. Only a row with a non-blank state_id changes
        /// state_id and state_short; with the placeholder selected, the profile keeps its earlier
        /// state. The state_id must be GUID text, because Guid.Parse throws on anything else.
        /// ValidateForm calls this only when IsStateSelected is true, which the SelectedState
        /// setter sets only for a non-null row with a non-blank id.
        /// </summary>
        public void ApplyAddressToUserProfile() => ExecuteMethod(() =>
        {
            // Set address fields
            NewUserProfile.address1 = AddressLine1Text;
            NewUserProfile.address2 = AddressLine2Text;
            NewUserProfile.city = CityText;

            // Set state
            if (!string.IsNullOrWhiteSpace(SelectedState.state_id))
            {
                NewUserProfile.state_id = Guid.Parse(SelectedState.state_id);
                NewUserProfile.state_short = SelectedState.state_short;
            }
            // Set zip
            NewUserProfile.zip_code = ZipText;
        });

        /// <summary>
        /// Marks city and zip as touched and refreshes the state error, so every required field
        /// reports its status, then passes only when city, state and zip are all valid. Nothing in
        /// this class computes IsCityValid or IsZipValid; they hold whatever was last assigned
        /// through their setters. The address lines have no check. A failing form shows the shared
        /// error alert and leaves NewUserProfile as it was; a passing one applies the address
        /// before returning true.
        /// </summary>
        public bool ValidateForm() => ExecuteFunction(() =>
        {
            bool isValid = true;

            // Check all required fields
            WasCityTouched = true;
            ValidateStateSelection();
            WasZipTouched = true;

            // Validate required fields
            if (!IsCityValid || !IsStateSelected || !IsZipValid)
            {
                isValid = false;
            }

            if (!isValid)
            {
                Suzy.SDK.Public.API.Dialogs.Alert(Text_Form_Error_Body, Text_Form_Error_Title);
            }
            else
            {
                // Apply address to the user profile
                ApplyAddressToUserProfile();
            }

            return isValid;
        });

        /// <summary>
        /// Passes the fragment's appearance on to the base OnAppearing inside the ExecuteMethod
        /// wrapper.
        /// </summary>
        public void OnFragmentAppear() => ExecuteMethod(() =>
        {
            base.OnAppearing();
        });
        #endregion

        #region Overridden Methods
        protected override List<I18NTokenSection> GetLanguageSections() => ExecuteFunction(() => new()
        {
            I18NTokenSection.profile,
        });
        #endregion
        #endregion

        #region PROPERTIES
        #region UI Management
        /// <summary>
        /// Binding item to use for the display label of each row in the state picker
        /// </summary>
        private Microsoft.Maui.Controls.BindingBase _stateDisplayItem;
        /// <summary>
        /// Binding object handed to the picker as its display member; InitializeAsync sets it once.
        /// </summary>
        public Microsoft.Maui.Controls.BindingBase StateDisplayItem { get => _stateDisplayItem; set => SetProperty(ref _stateDisplayItem, value); }

        /// <summary>
        /// All of the states used by the state picker
        /// </summary>
        private List<StateProvience> _stateSource;
        /// <summary>
        /// Holds the placeholder first, then the fetched states in the order the service returned
        /// them.
        /// </summary>
        public List<StateProvience> StateSource { get => _stateSource; set => SetProperty(ref _stateSource, value); }
        #endregion

        #region Validation
        /// <summary>
        /// Address Line 1 text
        /// </summary>
        private string _addressLine1Text;
        public string AddressLine1Text { get => _addressLine1Text; set => SetProperty(ref _addressLine1Text, value); }
        /// <summary>
        /// Address Line 2 text
        /// </summary>
        private string _addressLine2Text;
        public string AddressLine2Text { get => _addressLine2Text; set => SetProperty(ref _addressLine2Text, value); }

        /// <summary>
        /// City text
        /// </summary>
        private string _cityText;
        public string CityText { get => _cityText; set => SetProperty(ref _cityText, value); }
        /// <summary>
        /// Nothing in this class assigns this flag; ValidateForm reads it as one of the
        /// required-field gates.
        /// </summary>
        private bool _isCityValid;
        public bool IsCityValid { get => _isCityValid; set => SetProperty(ref _isCityValid, value); }
        /// <summary>
        /// ValidateForm forces this true so the city field counts as visited on submit.
        /// </summary>
        private bool _wasCityTouched;
        public bool WasCityTouched { get => _wasCityTouched; set => SetProperty(ref _wasCityTouched, value); }

        /// <summary>
        /// Selected state
        /// </summary>
        private StateProvience _selectedState;
        public StateProvience SelectedState
        {
            get => _selectedState;
            set
            {
                // The follow-up runs only when SetProperty reports a change, so assigning the same
                // row again does nothing. IsStateSelected must be updated before
                // ValidateStateSelection, which reads it; swapping the two would leave
                // HasStateError one step behind. Example: picking the placeholder (empty id) gives
                // IsStateSelected false and HasStateError true, and picking a fetched state with
                // an id flips both.
                if (SetProperty(ref _selectedState, value))
                {
                    IsStateSelected = !string.IsNullOrWhiteSpace(SelectedState?.state_id);
                    ValidateStateSelection();
                }
            }
        }
        private bool _isStateSelected;
        public bool IsStateSelected { get => _isStateSelected; set => SetProperty(ref _isStateSelected, value); }

        private bool _hasStateError;
        public bool HasStateError { get => _hasStateError; set => SetProperty(ref _hasStateError, value); }

        /// <summary>
        /// Zip text
        /// </summary>
        private string _zipText;
        public string ZipText { get => _zipText; set => SetProperty(ref _zipText, value); }
        /// <summary>
        /// Like IsCityValid, this is assigned only from outside this class, and ValidateForm
        /// requires it.
        /// </summary>
        private bool _isZipValid;
        public bool IsZipValid { get => _isZipValid; set => SetProperty(ref _isZipValid, value); }
        /// <summary>
        /// ValidateForm forces this true on submit.
        /// </summary>
        private bool _wasZipTouched;
        public bool WasZipTouched { get => _wasZipTouched; set => SetProperty(ref _wasZipTouched, value); }

        /// <summary>
        /// Denotes if the ViewModel has been initialized
        /// </summary>
        public bool HasInitialized { get; private set; }
        #endregion
        #endregion
    }
}
