/*
 * Drives the employment-status step of the profile form. It loads the employment options once,
 * sorted by priority, and keeps the chosen option in step with NewUserProfile: picking an option
 * writes its id and name there, and clearing it blanks both. The shell starts InitializeAsync
 * without awaiting it, so the list and any preselection can arrive after the page is built. The
 * shell also calls ValidateForm before it moves past this step, and OnFragmentAppear whenever the
 * carousel settles here.
 */
using Obvetix.Native.Core;
using Obvetix.Native.Core.Enums;
using Obvetix.Native.Data.Models;
using Obvetix.Native.Data.Models.UI;
using Obvetix.Native.ViewModels.Interfaces;
using Suzy.SDK.Models;
using Employment = Obvetix.Native.Data.Models.UI.Employment;

namespace Obvetix.Native.ViewModels.Profile
{
    /// <summary>
    /// The shell passed in is the one that creates this page in its Initialize and later calls
    /// ValidateForm and OnFragmentAppear on it.
    /// </summary>
    public class ProfileEmploymentViewModel(ProfileFormShellViewModel shellViewModel) : BaseProfileViewModel(shellViewModel, "ProfileEmploymentViewModel"), IProfileContentViewModel
    {
        #region Properties
        #region Text
        /// <summary>
        /// The third argument to Localize is the literal default text for the token.
        /// </summary>
        public string Title
        {
            get
            {
                return Language.Localize(I18NTokenSection.profile, I18NToken.Profile_Employment_Title, "What is your employment status?");
            }
        }

        public string PickerLabel
        {
            get
            {
                return Language.Localize(I18NTokenSection.profile, I18NToken.Profile_Employment_Picker_Label, "Pick your current status:");
            }
        }
        #endregion

        /// <summary>
        /// Set only at the end of a completed InitializeAsync, so later calls return early. A run
        /// whose fetch throws never reaches the assignment and leaves it false.
        /// </summary>
        public bool HasInitialized { get; private set; }

        #region Analytics
        protected override string AnalyticsPageName
        {
            get
            {
                return "Profile: Employment";
            }
        }
        #endregion
        #region Properties
        private List<Employment> _employmentStatusList;

        /// <summary>
        /// Options in ascending priority order. Stays null until InitializeAsync finishes its
        /// fetch.
        /// </summary>
        public List<Employment> EmploymentStatusList
        {
            get
            {
                return _employmentStatusList;
            }

            set
            {
                SetProperty(ref _employmentStatusList, value);
            }
        }

        private Employment _selectedEmploymentStatus;

        /// <summary>
        /// Only when SetProperty returns true is the choice copied into NewUserProfile and then
        /// validated. Assigning the current value again does neither.
        /// </summary>
        public Employment SelectedEmploymentStatus
        {
            get
            {
                return _selectedEmploymentStatus;
            }

            set
            {
                if (SetProperty(ref _selectedEmploymentStatus, value))
                {
                    ApplyEducationLevelOnUserProfile();
                    ValidateEmploymentSelection();
                }
            }
        }

        private bool _hasEmploymentError;

        public bool HasEmploymentError
        {
            get
            {
                return _hasEmploymentError;
            }
            set
            {
                SetProperty(ref _hasEmploymentError, value);
            }
        }
        #endregion
        #endregion

        #region Methods
        #region ValidateData
        /// <summary>
        /// Flags an error when nothing is selected or when the option's id is null, empty or
        /// whitespace. For example, an option with id " " counts as missing.
        /// </summary>
        public void ValidateEmploymentSelection()
        {
            ExecuteMethod(nameof(ValidateEmploymentSelection), () =>
            {
                HasEmploymentError = string.IsNullOrWhiteSpace(SelectedEmploymentStatus?.employment_id);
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
                // The selection below is searched in this unsorted result. It holds the same
                // option instances as the sorted list, so the picker can still show the match.
                List<Employment> employmentData = await ProfileProtocol.FetchEmploymentsAsync(true);
                EmploymentStatusList = employmentData.OrderBy(e => e.priority).ToList();
                if (NewUserProfile is not null)
                {
                    if (NewUserProfile.employment_id.HasValue)
                    {
                        // The Guid is compared as its default lowercase hyphenated text using
                        // ordinal string equality, so an option id in another casing or format
                        // finds nothing and no option is preselected. A match goes through the
                        // setter, which writes the id and name back and clears the error flag.
                        SelectedEmploymentStatus = employmentData.FirstOrDefault(t => t.employment_id == NewUserProfile.employment_id.ToString());
                    }
                }
                HasInitialized = true;
            });
        }

        #endregion
        #region Methods
        /// <summary>
        /// Copies the selection into NewUserProfile. The string id goes through Guid.Parse, which
        /// throws on non-GUID text before the name is written. A null selection clears both fields,
        /// and without a profile nothing happens.
        /// </summary>
        private void ApplyEducationLevelOnUserProfile()
        {
            ExecuteMethod(nameof(ApplyEducationLevelOnUserProfile), () =>
            {
                if (NewUserProfile is not null)
                {
                    if (SelectedEmploymentStatus is not null)
                    {
                        NewUserProfile.employment_id = Guid.Parse(SelectedEmploymentStatus.employment_id);
                        NewUserProfile.employment_name = SelectedEmploymentStatus.employment_name;
                    }
                    else
                    {
                        NewUserProfile.employment_id = null;
                        NewUserProfile.employment_name = null;
                    }
                }
            });
        }
        #endregion
        #region Validation

        /// <summary>
        /// Recomputes the error instead of trusting the stored flag, so an untouched page still
        /// fails. On failure it shows the base class's form-error alert and returns false, which
        /// keeps the shell on this step.
        /// </summary>
        public bool ValidateForm()
        {
            return ExecuteFunction<bool>(nameof(ValidateForm), () =>
            {
                ValidateEmploymentSelection();
                if (HasEmploymentError)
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
        /// Forwards to the base OnAppearing. The shell reaches it through IProfileContentViewModel
        /// when the carousel lands on this page.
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
        /// Requests only the profile token section, which is where every text token on this page
        /// comes from.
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
