/*
 * Backs the education step of the profile form. It loads the education levels sorted by priority,
 * preselects the one already stored in NewUserProfile, and writes each new selection straight back
 * into that profile. The SelectedEducation setter drives both the write-back and
 * HasEducationError, so the profile and the error flag change together. ValidateForm reruns the
 * selection check and shows an alert when no valid level is chosen.
 */
using Obvetix.Native.Core.Enums;
using Obvetix.Native.Data.Models.UI;
using Obvetix.Native.ViewModels.Interfaces;
using Suzy.SDK.Models;
using System.Collections;
using Education = Obvetix.Native.Data.Models.UI.Education;

namespace Obvetix.Native.ViewModels.Profile
{
    public class ProfileEducationViewModel : BaseProfileViewModel, IProfileContentViewModel
    {
        public ProfileEducationViewModel(ProfileFormShellViewModel shellViewModel) : base(shellViewModel, nameof(ProfileEducationViewModel))
        {
        }

        #region Methods
        #region Visibility
        public string Text_Title => Language.Localize(I18NTokenSection.profile, I18NToken.Profile_Education_Title, "What is your education level?");
        public string Text_Directions => Language.Localize(I18NTokenSection.profile, I18NToken.Profile_Education_Directions, "Pick one:");
        protected override string AnalyticsPageName => "Profile: Education";
        #endregion

        #region Validation

        /// <summary>
        /// Determines if there is an error with the education selection
        /// </summary>
        public void ValidateSelectedEducation() => ExecuteMethod(() =>
        {
            if (SelectedEducation is null || SelectedEducation.education_id == string.Empty)
            {
                HasEducationError = true;
            }
            else
            {
                HasEducationError = false;
            }
        });

        #endregion

        #region Life Cycle Methods
        /// <summary>
        /// Runs once, because HasInitialized is set only after the list is loaded and the stored
        /// level is applied. Levels are sorted ascending by priority, so a lower priority value
        /// appears earlier in the list.
        /// </summary>
        public async Task InitializeAsync() => await ExecuteFunction(async () =>
        {
            if (HasInitialized)
            {
                return;
            }

            List<Education> fetchedSource = (await ProfileProtocol.FetchEducationLevelsAsync(true)).OrderBy(t => t.priority).ToList();
            EducationItemsSource = fetchedSource;

            // Assigning SelectedEducation goes through its setter, so a match also writes the same
            // id and name back into NewUserProfile and reruns validation. With no match,
            // FirstOrDefault yields null and no level is selected.
            if (NewUserProfile?.education_id is not null)
            {
                SelectedEducation = fetchedSource.FirstOrDefault(t => t.education_id == NewUserProfile.education_id.ToString());
            }

            HasInitialized = true;
        });
        #endregion

        #region Processing On Form Submission
        /// <summary>
        /// Copies the selection into NewUserProfile. A selected row sets education_name and an
        /// education_id parsed with Guid.Parse, so its id must be GUID text; a null selection
        /// clears both. Nothing happens while NewUserProfile is null.
        /// </summary>
        private void ApplyEducationLevelOnUserProfile() => ExecuteMethod(() =>
        {
            if (NewUserProfile is not null)
            {
                if (SelectedEducation is not null)
                {
                    NewUserProfile.education_id = Guid.Parse(SelectedEducation.education_id);
                    NewUserProfile.education_name = SelectedEducation.education_name;
                }
                else
                {
                    NewUserProfile.education_id = null;
                    NewUserProfile.education_name = null;
                }
            }
        });
        #endregion

        #region Form Control
        /// <summary>
        /// Reruns the selection check so an untouched field also reports its error, then shows the
        /// shared error alert and returns false when the check fails.
        /// </summary>
        public bool ValidateForm() => ExecuteFunction(() =>
        {
            ValidateSelectedEducation();
            if (HasEducationError)
            {
                Suzy.SDK.Public.API.Dialogs.Alert(Text_Form_Error_Body, Text_Form_Error_Title);
                return false;
            }
            return true;
        });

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

        #region Properties
        #region UI Management
        /// <summary>
        /// Filled in InitializeAsync with the sorted Education list and exposed as a non-generic
        /// IList.
        /// </summary>
        private IList _educationItemsSource;
        public IList EducationItemsSource { get => _educationItemsSource; set => SetProperty(ref _educationItemsSource, value); }
        #endregion

        #region Validation
        /// <summary>
        /// The locally selected education level
        /// </summary>
        private Education _selectedEducation;
        public Education SelectedEducation
        {
            get => _selectedEducation;
            set
            {
                // Only a real change triggers the follow-up. The profile is updated before
                // validation, so NewUserProfile follows every change whether or not it passes the
                // check.
                if (SetProperty(ref _selectedEducation, value))
                {
                    ApplyEducationLevelOnUserProfile();
                    ValidateSelectedEducation();
                }
            }
        }

        private bool _hasEducationError;
        public bool HasEducationError { get => _hasEducationError; set => SetProperty(ref _hasEducationError, value); }

        /// <summary>
        /// Denotes if the ViewModel has been initialized
        /// </summary>
        public bool HasInitialized { get; private set; }
        #endregion
        #endregion
    }
}
