/*
 * Runs the ethnicity step of the profile form. It makes a one-time fetch of the options ordered by
 * priority and mirrors the selected item into NewUserProfile. An error flag is recomputed on each
 * change and again by ValidateForm. A change is validated before it is written to the profile, and
 * preselection searches the same sorted list the picker is bound to.
 */
using Obvetix.Native.Core;
using Obvetix.Native.Core.Enums;
using Obvetix.Native.Data.Models.UI;
using Obvetix.Native.ViewModels.Interfaces;
using Suzy.SDK.Models;
using Ethnicity = Obvetix.Native.Data.Models.UI.Ethnicity;

namespace Obvetix.Native.ViewModels.Profile
{
    /// <summary>
    /// The shell creates this page in its Initialize and starts InitializeAsync without awaiting
    /// it, so EthnicityItemsSource can still be null when the page is first drawn.
    /// </summary>
    public class ProfileEthnicityViewModel(ProfileFormShellViewModel shellViewModel) : BaseProfileViewModel(shellViewModel, "ProfileEthnicityViewModel"), IProfileContentViewModel
    {
        #region Properties
        #region Text
        public string Text_Title
        {
            get
            {
                return Language.Localize(I18NTokenSection.profile, I18NToken.Profile_Ethnicity_Title, "What is your ethnicity?");
            }
        }

        public string Text_Directions
        {
            get
            {
                return Language.Localize(I18NTokenSection.profile, I18NToken.Profile_Ethnicity_Directions, "Pick one that applies best:");
            }
        }
        #endregion

        /// <summary>
        /// Guards InitializeAsync against a second fetch. It is set only after the fetch and any
        /// preselection have completed.
        /// </summary>
        public bool HasInitialized { get; private set; }

        #region Analytics
        protected override string AnalyticsPageName
        {
            get
            {
                return "Profile: Ethnicity";
            }
        }
        #endregion

        private List<Ethnicity> _ethnicityItemsSource;

        /// <summary>
        /// Bound list of options, sorted ascending by priority. It is replaced as a whole, never
        /// edited in place.
        /// </summary>
        public List<Ethnicity> EthnicityItemsSource
        {
            get
            {
                return _ethnicityItemsSource;
            }

            set
            {
                SetProperty(ref _ethnicityItemsSource, value);
            }
        }

        private Ethnicity _selectedEthnicity;

        /// <summary>
        /// A changed value is validated first and then copied into the profile. The error flag
        /// therefore reflects the new choice even when there is no profile to write to.
        /// </summary>
        public Ethnicity SelectedEthnicity
        {
            get
            {
                return _selectedEthnicity;
            }

            set
            {
                if (SetProperty(ref _selectedEthnicity, value))
                {
                    ValidateEthnicitySelection();
                    ApplyEthnicityOnUserProfile();
                }
            }
        }

        private bool _hasEthnicityError;

        public bool HasEthnicityError
        {
            get
            {
                return _hasEthnicityError;
            }
            set
            {
                SetProperty(ref _hasEthnicityError, value);
            }
        }
        #endregion

        #region Methods
        #region ValidateData
        /// <summary>
        /// Any non-blank id passes this check. Whether the id is a valid GUID is only tested later,
        /// by Guid.Parse in ApplyEthnicityOnUserProfile.
        /// </summary>
        public void ValidateEthnicitySelection()
        {
            ExecuteMethod(nameof(ValidateEthnicitySelection), () =>
            {
                HasEthnicityError = string.IsNullOrWhiteSpace(SelectedEthnicity?.ethnicity_id);
            });
        }
        #endregion
        #region InitializeView

        public async Task InitializeAsync()
        {
            await ExecuteMethodAsync(nameof(InitializeAsync), async () =>
            {
                if (HasInitialized)
                {
                    return;
                }
                // Sorting happens before the list is stored, so the list shown and the list
                // searched for the current value hold the same items.
                List<Ethnicity> ethnicitiesData = (await ProfileProtocol.FetchEthnicitiesAsync(true)).OrderBy(t => t.priority).ToList();
                EthnicityItemsSource = ethnicitiesData;
                // The null-conditional covers both a missing profile and a profile without an
                // ethnicity id. Either way nothing is preselected, and the error flag keeps its
                // default of false until ValidateForm runs.
                if (NewUserProfile?.ethnicity_id is not null)
                {
                    // Compares the option's id string with the Guid's default lowercase hyphenated
                    // text using ordinal equality. For example, an option id in upper case matches
                    // nothing and leaves the selection null.
                    SelectedEthnicity = ethnicitiesData.FirstOrDefault(t => t.ethnicity_id == NewUserProfile.ethnicity_id.ToString());
                }
                HasInitialized = true;
            });
        }

        #endregion
        #region Methods
        /// <summary>
        /// When a profile exists, a selection writes the parsed GUID and the display name, and a
        /// null selection clears both. An id that is not a GUID makes Guid.Parse throw before the
        /// name is set.
        /// </summary>
        private void ApplyEthnicityOnUserProfile()
        {
            ExecuteMethod(nameof(ApplyEthnicityOnUserProfile), () =>
            {
                if (NewUserProfile is not null)
                {
                    if (SelectedEthnicity is not null)
                    {
                        NewUserProfile.ethnicity_id = Guid.Parse(SelectedEthnicity.ethnicity_id);
                        NewUserProfile.ethnicity_name = SelectedEthnicity.ethnicity_name;
                    }
                    else
                    {
                        NewUserProfile.ethnicity_id = null;
                        NewUserProfile.ethnicity_name = null;
                    }
                }
            });
        }
        #endregion
        #region Validation

        /// <summary>
        /// Checks the current selection afresh. If it is missing, it raises the base class's
        /// form-error alert and returns false, so the shell does not advance.
        /// </summary>
        public bool ValidateForm()
        {
            return ExecuteFunction<bool>(nameof(ValidateForm), () =>
            {
                ValidateEthnicitySelection();
                if (HasEthnicityError)
                {
                    Dialogs.Alert(Text_Form_Error_Body, Text_Form_Error_Title);
                    return false;
                }
                return true;
            });
        }
        #endregion
        #region Binding Methods
        /// <summary>
        /// The shell calls this through IProfileContentViewModel when this page becomes current. It
        /// only runs the base OnAppearing.
        /// </summary>
        public void OnFragmentAppear()
        {
            ExecuteMethod(nameof(OnFragmentAppear), () =>
            {
                OnAppearing();
            });
        }
        #endregion

        #region Translation
        /// <summary>
        /// Requests only the profile section, the one that Text_Title and Text_Directions draw
        /// their tokens from.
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
        #endregion
    }
}
