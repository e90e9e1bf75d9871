/*
 * Backs the basic-information step of the profile form. It shows the user's gender as a two-item
 * segment list, shows the birthdate as formatted text, and offers a command that opens the support
 * web page. InitializeAsync reads CurrentUser.profile, copies the birthdate into NewUserProfile
 * and fills the bound properties once. ValidateForm checks nothing and accepts every time.
 */
using CommunityToolkit.Mvvm.Input;
using Obvetix.Native.Core.Enums;
using Obvetix.Native.ViewModels.Interfaces;
using Suzy.SDK.Models;
using Suzy.SDK.Public;

namespace Obvetix.Native.ViewModels.Profile
{
    public class ProfileBasicInformationViewModel : BaseProfileViewModel, IProfileContentViewModel
    {
        public ProfileBasicInformationViewModel(ProfileFormShellViewModel shellViewModel) : base(shellViewModel, nameof(ProfileBasicInformationViewModel))
        {
        }
        #region METHODS
        #region Language
        public string TitleLabel => Language.Localize(I18NTokenSection.profile, I18NToken.Profile_Basic_Header, "Basic information");
        public string BodyLabel => Language.Localize(I18NTokenSection.profile, I18NToken.Profile_Basic_Body, "This is the minimum info we need to send you actions. To change this info, please contact ");
        public string SupportLabel => Language.Localize(I18NTokenSection.profile, I18NToken.Profile_Basic_Body_Support, "Customer Support");
        public string PeriodLabel => Language.Localize(I18NTokenSection.general, I18NToken.PeriodSymbol, ".");
        public string GenderLabel => Language.Localize(I18NTokenSection.profile, I18NToken.Profile_Basic_Gender_Label, "Gender: ");
        public string FemaleLabel => Language.Localize(I18NTokenSection.profile, I18NToken.Profile_Basic_Gender_Female, "Female");
        public string MaleLabel => Language.Localize(I18NTokenSection.profile, I18NToken.Profile_Basic_Gender_Male, "Male");
        public string BirthdayLabel => Language.Localize(I18NTokenSection.profile, I18NToken.Profile_Basic_Birthday_Label, "Birthdate: ");
        public string SupportPageTitleLabel => Language.Localize(I18NTokenSection.profile, I18NToken.Profile_Basic_Contact_Support, "Support");

        protected override string AnalyticsPageName => "Profile: Basic Information";
        #endregion

        #region Life Cycle Methods
        /// <summary>
        /// Completes synchronously, returning Task.CompletedTask on both paths. The HasInitialized
        /// guard turns repeat calls into no-ops.
        /// </summary>
        public Task InitializeAsync() => ExecuteMethodAsync(() =>
        {
            if (HasInitialized)
            {
                return Task.CompletedTask;
            }

            // The segment entries are the localized labels themselves, and SelectedGender is set
            // below to one of these same string values.
            GenderSegmentList =
            [
                FemaleLabel,
                MaleLabel,
            ];

            // Set existing gender
            if (CurrentUser.profile.gender is Suzy.SDK.Models.Gender.female)
            {
                SelectedGender = FemaleLabel;
            }
            else if (CurrentUser.profile.gender is Suzy.SDK.Models.Gender.male)
            {
                SelectedGender = MaleLabel;
            }
            else
            {
                // Set to null for any other gender value
                SelectedGender = null;
            }

            // Copying the birthdate into NewUserProfile keeps it in the profile the form builds,
            // even though this step does not edit it.
            Birthday = CurrentUser.profile.birthdate;
            NewUserProfile.birthdate = Birthday;

            // Format birthday
            if (Birthday.HasValue)
            {
                FormattedBirthday = Birthday.Value.ToString("MMMM d, yyyy");
            }

            HasInitialized = true;

            return Task.CompletedTask;
        });

        /// <summary>
        /// Always returns true, so this step adds no condition to submitting the form.
        /// </summary>
        public bool ValidateForm() => ExecuteFunction(() =>
        {
            bool isValid = true;
            return isValid;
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

        #region PROPERTIES
        #region UI Management
        private IList<string> _genderSegmentList;
        public IList<string> GenderSegmentList { get => _genderSegmentList; set => SetProperty(ref _genderSegmentList, value); }

        private string _selectedGender;
        public string SelectedGender { get => _selectedGender; set => SetProperty(ref _selectedGender, value); }
        #endregion

        #region Form Validation
        /// <summary>
        /// Denotes if the ViewModel has been initialized
        /// </summary>
        public bool HasInitialized { get; private set; }

        private string _formattedBirthday;
        public string FormattedBirthday { get => _formattedBirthday; set => SetProperty(ref _formattedBirthday, value); }
        #endregion

        #region Commands
        #region Support Command
        private IAsyncRelayCommand _supportCommand;
        /// <summary>
        /// Created on first read and reused after that.
        /// </summary>
        public IAsyncRelayCommand SupportCommand => _supportCommand ??= new AsyncRelayCommand(NavigateToSupportAsync);

        /// <summary>
        /// Opens the configured feedback URL through NavigateToWebAsync with the fixed title
        /// "Support Page".
        /// </summary>
        private Task NavigateToSupportAsync() => ExecuteMethodAsync(async () =>
        {
            await NavigateToWebAsync(API.Application.AppConfig.feedback_url!, "Support Page", null, false);
        });
        #endregion
        #endregion

        /// <summary>
        /// Plain auto-property with no change notification; in this class, only InitializeAsync
        /// writes it.
        /// </summary>
        public DateTime? Birthday { get; set; }
        #endregion
    }
}
