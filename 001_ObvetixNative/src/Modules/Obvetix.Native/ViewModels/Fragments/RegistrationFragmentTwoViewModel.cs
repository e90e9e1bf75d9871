/*
 * Backs the second registration step, where the user gives a birthday, race, gender and education
 * level, and checks those answers before the flow moves on. InitializeDataAsync must run first: it
 * sets the allowed birthday range and loads the race and education lists from ProfileProtocol,
 * putting a blank placeholder race at index 0. Setting Birthday recomputes whether the age-consent
 * checkbox is required, and changes to Ethnicity or Education refresh their error flags through
 * OnPropertyChanged. ValidateData checks race and birthday, then consent, then education, and on
 * the first failure shows one alert and recomputes every error flag through ApplyErrorVisuals.
 */
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using Obvetix.Native.Core;
using Obvetix.Native.Core.Enums;
using Obvetix.Native.Core.Interfaces;
using Obvetix.Native.Data.Models.UI;
using Obvetix.Native.Modals;
using Obvetix.Native.ViewModels.Interfaces;
using Microsoft.Maui.Controls;
using CommunityToolkit.Mvvm.Input;

namespace Obvetix.Native.ViewModels.Fragments;

public class RegistrationFragmentTwoViewModel : BaseViewModel, IRegistrationValidationViewModel {
    /// <summary>
    /// Each Text_ property asks API.Language for a string by section and token, passing the English
    /// text as the third argument, and is re-read on every get.
    /// </summary>
    public string Text_Title_Fragment_Two => API.Language.Localize(I18NTokenSection.register, I18NToken.Registration_Page_Two_H1, "Tell us about yourself");

    public string Text_Body_Fragment_Two => API.Language.Localize(I18NTokenSection.register, I18NToken.Registration_Page_Two_Body, "Your birthday and gender will help us personalize your experience. You must be at least 13 years old to use Obvetix.");

    public string Text_Registration_Birthday_Placeholder => API.Language.Localize(I18NTokenSection.register, I18NToken.Registration_Birthday_Placeholder, "Your birthday");

    public string Text_Registration_Ethnicity_Label => API.Language.Localize(I18NTokenSection.register, I18NToken.Registration_Ethnicity_Label, "Your race");

    public string Text_Ethnicity_ErrorMessage => API.Language.Localize(I18NTokenSection.register, I18NToken.Registration_Ethnicity_ErrorMessage, "Please make a selection");

    public string Text_Registration_Birthday_MinAge_ErrorMessage => API.Language.Localize(I18NTokenSection.register, I18NToken.Registration_Birthday_MinAge_Error, "You must be at least 13 to register");

    public string Text_Registration_Gender_Label => API.Language.Localize(I18NTokenSection.register, I18NToken.Registration_Gender_Label, "Your gender");

    public string Text_Registration_Gender_Placeholder => API.Language.Localize(I18NTokenSection.register, I18NToken.Registration_Gender_Placeholder, "Your gender preference (optional)");

    public string Text_Registration_LearnWhy_Gender_Text => API.Language.Localize(I18NTokenSection.register, I18NToken.Registration_LearnWhy_Gender_Text, "Learn why we only have two options for gender");

    // Gender modal
    public string Text_Registration_Gender_Popup_Title_Text => API.Language.Localize(I18NTokenSection.register, I18NToken.Registration_Gender_Popup_Title_Text, "Why do we only have two gender options?");

    public string Text_Registration_Gender_Popup_Body_Text => API.Language.Localize(I18NTokenSection.register, I18NToken.Registration_Gender_Popup_Body_Text, "We require this field based on the relationships we have with our clients and how our systems are maintained. If your gender is not represented in the available selection, you are more than welcome to skip this question.");

    public string Text_Registration_Gender_Popup_Button_Text => API.Language.Localize(I18NTokenSection.general, I18NToken.Generic_Okay, "Okay");

    // Gender dropdown options
    public string Text_Registration_Gender_Select_Gender_Preference_Option => API.Language.Localize(I18NTokenSection.register, I18NToken.Registration_Gender_Dropdown_Selection_Text, "- Select Gender Preference -");

    public string Text_Registration_Gender_Male_Preference_Option => API.Language.Localize(I18NTokenSection.register, I18NToken.Registration_Gender_Male_Text, "Male");

    public string Text_Registration_Gender_Female_Preference_Option => API.Language.Localize(I18NTokenSection.register, I18NToken.Registration_Gender_Female_Text, "Female");

    public string Text_Registration_Gender_ErrorMessage => API.Language.Localize(I18NTokenSection.register, I18NToken.Registration_Gender_ErrorMessage, "Please select your gender");

    public string Text_Registration_Education_Title => API.Language.Localize(I18NTokenSection.register, I18NToken.Registration_Education_Title, "Education");

    public string Text_Dropdown_Placeholder => API.Language.Localize(I18NTokenSection.register, I18NToken.Registration_Dropdown_Placeholder, "Select one");

    public string Text_Dropdown_Error => API.Language.Localize(I18NTokenSection.register, I18NToken.Registration_Dropdown_Error_Text, "Please make a selection");

    public string Text_Registration_Age_Consent_Text => API.Language.Localize(I18NTokenSection.register, I18NToken.Registration_Age_Consent_Text, "I have consent from my parent or legal guardian to create an account on Obvetix.");

    public string Text_Registration_Age_Consent_Error_Text => API.Language.Localize(I18NTokenSection.register, I18NToken.Registration_Age_Consent_Error, "You must agree to continue");

    /// <summary>
    /// Makes InitializeDataAsync build the ranges and lists only once per instance; nothing here
    /// resets it.
    /// </summary>
    private bool _initialized;

    /// <summary>
    /// Always false here, since the property has no setter.
    /// </summary>
    public bool IsFinalValidation { get; } = false;

    public IProfileProtocol ProfileProtocol => API.Application.ProfileProtocol;

    // BIRTHDAY
    private DateTime? _birthday;
    /// <summary>
    /// Every set also reruns HandleBirthdayChangeForAgeConsent, whether or not SetProperty saw a
    /// change, so RequiresAgeConsent always follows the current Birthday.
    /// </summary>
    public DateTime? Birthday
    {
        get => _birthday;
        set
        {
            SetProperty(ref _birthday, value);
            HandleBirthdayChangeForAgeConsent();
        }
    }

    /// <summary>
    /// Earliest allowed birthday, MAX_YEARS_FOR_BIRTHDAY years before now; ValidateData rejects any
    /// earlier Birthday.
    /// </summary>
    private DateTime _birthdayMin;
    public DateTime BirthdayMin { get => _birthdayMin; set => SetProperty(ref _birthdayMin, value); }

    private bool _isBirthdayValid;
    /// <summary>
    /// This class only reads it: ValidateData fails while it is false, whatever Birthday holds.
    /// </summary>
    public bool IsBirthdayValid { get => _isBirthdayValid; set => SetProperty(ref _isBirthdayValid, value); }

    private bool _hasBirthdayMinError;
    public bool HasBirthdayMinError { get => _hasBirthdayMinError; set => SetProperty(ref _hasBirthdayMinError, value); }

    /// <summary>
    /// Latest allowed birthday; a Birthday after it means the user is too young, which
    /// ApplyCustomErrorsForBirthday shows as HasBirthdayMinError.
    /// </summary>
    private DateTime _birthdayMax;
    public DateTime BirthdayMax { get => _birthdayMax; set => SetProperty(ref _birthdayMax, value); }

    // ETHNICITY
    private Ethnicity _ethnicity;
    public Ethnicity Ethnicity { get => _ethnicity; set => SetProperty(ref _ethnicity, value); }

    private BindingBase _ethnicityDisplayItem;
    public BindingBase EthnicityDisplayItem { get => _ethnicityDisplayItem; set => SetProperty(ref _ethnicityDisplayItem, value); }

    private List<Ethnicity> _ethnicityItemSource;
    public List<Ethnicity> EthnicityItemSource { get => _ethnicityItemSource; set => SetProperty(ref _ethnicityItemSource, value); }

    private bool _hasEthnicityError;
    public bool HasEthnicityError { get => _hasEthnicityError; set => SetProperty(ref _hasEthnicityError, value); }

    /// <summary>
    /// Plain property with no change notification; ApplyCustomErrorsForEthnicity shows the custom
    /// race error while it is false.
    /// </summary>
    public bool IsEthnicitySelected { get; set; }

    // GENDER
    private string _gender;
    /// <summary>
    /// ValidateData does not check this, so a null Gender or the placeholder entry still passes.
    /// </summary>
    public string Gender { get => _gender; set => SetProperty(ref _gender, value); }

    private List<string> _genderItemSource;
    public List<string> GenderItemSource { get => _genderItemSource; set => SetProperty(ref _genderItemSource, value); }

    // EDUCATION
    private List<Education> _educationItemsSource;
    public List<Education> EducationItemsSource { get => _educationItemsSource; set => SetProperty(ref _educationItemsSource, value); }

    private Education _education;
    public Education Education { get => _education; set => SetProperty(ref _education, value); }

    private BindingBase _educationDisplayItem;
    public BindingBase EducationDisplayItem { get => _educationDisplayItem; set => SetProperty(ref _educationDisplayItem, value); }

    private bool _hasEducationError;
    public bool HasEducationError { get => _hasEducationError; set => SetProperty(ref _hasEducationError, value); }

    private bool _isEducationSelected;
    public bool IsEducationSelected { get => _isEducationSelected; set => SetProperty(ref _isEducationSelected, value); }

    // AGE CONSENT
    private bool _hasAcceptedAgeConsent;
    public bool HasAcceptedAgeConsent { get => _hasAcceptedAgeConsent; set => SetProperty(ref _hasAcceptedAgeConsent, value); }

    private CheckBoxState _ageConsentCheckboxState;
    public CheckBoxState AgeConsentCheckboxState { get => _ageConsentCheckboxState; set => SetProperty(ref _ageConsentCheckboxState, value); }

    private bool _hasAgeConsentError;
    public bool HasAgeConsentError { get => _hasAgeConsentError; set => SetProperty(ref _hasAgeConsentError, value); }

    private bool _requiresAgeConsent;
    public bool RequiresAgeConsent { get => _requiresAgeConsent; set => SetProperty(ref _requiresAgeConsent, value); }

    // COMMANDS
    private AsyncRelayCommand _learnWhyGenderCommand;
    /// <summary>
    /// Created on first access and then reused.
    /// </summary>
    public AsyncRelayCommand LearnWhyGenderCommand => _learnWhyGenderCommand ??= new AsyncRelayCommand(LearnWhyGenderAsync);

    protected Task LearnWhyGenderAsync() => ExecuteMethodAsync(nameof(LearnWhyGenderAsync), async () =>
    {
        var popup = new InformationPopup(Text_Registration_Gender_Popup_Title_Text, Text_Registration_Gender_Popup_Body_Text, Text_Registration_Gender_Popup_Button_Text);
        await Navigation.ShowModalAsync(popup);
    });

    private Command _onAgeConsentAcceptedTappedCommand;
    public Command OnAgeConsentAcceptedTappedCommand => _onAgeConsentAcceptedTappedCommand ??= new Command(OnAgeConsentAcceptedTapped);

    protected void OnAgeConsentAcceptedTapped() => ExecuteMethod(nameof(OnAgeConsentAcceptedTapped), () =>
    {
        // Each tap flips acceptance and moves the checkbox between on_enabled and off_enabled;
        // accepting clears a consent error, while unticking leaves the error off until the next
        // failed validation.
        HasAcceptedAgeConsent = !HasAcceptedAgeConsent;
        if (HasAcceptedAgeConsent) 
        { 
            AgeConsentCheckboxState = CheckBoxState.on_enabled; 
            HasAgeConsentError = false; 
        }
        else 
        { 
            AgeConsentCheckboxState = CheckBoxState.off_enabled; 
        }
    });

    // METHODS
    public bool ValidateData() => ExecuteFunction(nameof(ValidateData), () =>
    {
        // Ethnicity and Birthday have to be valid regardless of requirements
        if (Ethnicity == null || string.IsNullOrWhiteSpace(Ethnicity.ethnicity_id) || !IsBirthdayValid || Birthday > BirthdayMax || Birthday < BirthdayMin)
        {
            // Fails for a null race, the placeholder race with its empty id, IsBirthdayValid
            // false, or a birthday outside BirthdayMin to BirthdayMax. A null Birthday makes both
            // range comparisons false, so only IsBirthdayValid can reject it.
            ApplyErrorVisuals();
            return false;
        }

        // Check age consent requirement
        if (RequiresAgeConsent && !HasAcceptedAgeConsent)
        {
            // RequiresAgeConsent is only true when the birthday put the user in the consent age
            // band.
            ApplyErrorVisuals();
            return false;
        }

        // Education
        if (Education == null || string.IsNullOrWhiteSpace(Education.education_id))
        {
            ApplyErrorVisuals();
            return false;
        }

        // Success clears only the race flag; the other error flags keep whatever they held.
        HasEthnicityError = false;

        return true;
    });

    protected void ApplyErrorVisuals() => ExecuteMethod(nameof(ApplyErrorVisuals), () =>
    {
        // One alert covers the whole form; the calls after it recompute each field's flag, so
        // fields that are fine end up with their errors cleared, not only the failing one set.
        API.Dialogs.Alert(Text_Form_Error_Body, Text_Form_Error_Title);
        ApplyCustomErrorsForBirthday(true);
        ApplyCustomErrorsForEthnicity(true);
        ApplyCustomErrorsForEducation();

        // Apply age consent error if required but not accepted
        if (RequiresAgeConsent && !HasAcceptedAgeConsent)
        {
            // The consent error is raised only here; OnAgeConsentAcceptedTapped clears it when the
            // box is ticked.
            AgeConsentCheckboxState = CheckBoxState.error;
            HasAgeConsentError = true;
        }
    });

    protected void ApplyCustomErrorsForEducation() => ExecuteMethod(nameof(ApplyCustomErrorsForEducation), () =>
    {
        // True for a null Education or an entry with a blank education_id.
        HasEducationError = Education == null || string.IsNullOrWhiteSpace(Education.education_id);
    });

    protected void ApplyCustomErrorsForBirthday(bool force) => ExecuteMethod(nameof(ApplyCustomErrorsForBirthday), () =>
    {
        // With force false the age error is hidden; with force true it shows only for a birthday
        // after BirthdayMax. A birthday one day past BirthdayMax turns it on, while a null
        // Birthday compares false and leaves it off, and a birthday before BirthdayMin sets
        // nothing here.
        if (force)
        {
            // They were too young. Show age error.
            HasBirthdayMinError = Birthday > BirthdayMax;
        }
        else
        {
            HasBirthdayMinError = false;
        }
    });

    protected void ApplyCustomErrorsForEthnicity(bool force) => ExecuteMethod(nameof(ApplyCustomErrorsForEthnicity), () =>
    {
        // Called with false whenever Ethnicity changes, so any new pick hides the error, and with
        // true from ApplyErrorVisuals.
        if (force)
        {
            // Displaying the custom error is only intended to show
            // if they didn't touch the dropdown at all 
            // because the dropdown's default visuals are an error by default
            HasEthnicityError = !IsEthnicitySelected || string.IsNullOrWhiteSpace(Ethnicity.ethnicity_id);
        }
        else
        {
            HasEthnicityError = false;
        }
    });

    // INIT
    public Task InitializeDataAsync() => ExecuteMethodAsync(nameof(InitializeDataAsync), async () =>
    {
        // The whole block is skipped after the first successful run, so the lists and ranges are
        // not refetched when the step is shown again.
        if (!_initialized)
        {
            // Populate local data
            BirthdayMin = DateTime.Now.AddYears(-AppAssumptions.MAX_YEARS_FOR_BIRTHDAY);
            // Taken from today's date at midnight, so a birthday exactly MIN_YEARS_FOR_BIRTHDAY
            // years back is not later than BirthdayMax and passes.
            BirthdayMax = DateTime.Now.Date.AddYears(-AppAssumptions.MIN_YEARS_FOR_BIRTHDAY);
            // The race dropdown shows each Ethnicity's ethnicity_name.
            EthnicityDisplayItem = new Binding("ethnicity_name");

            // Count below 2 treats a list holding only the placeholder as not loaded and fetches
            // again.
            if (EthnicityItemSource == null || EthnicityItemSource.Count < 2)
            {
                var ethnicityList = await ProfileProtocol.FetchEthnicitiesAsync(true);
                // If the fetch returns null, EthnicityItemSource keeps its previous value.
                if (ethnicityList != null)
                {
                    var emptyEthnicity = new Ethnicity()
                    {
                        ethnicity_name = Text_Dropdown_Placeholder,
                        ethnicity_id = string.Empty,
                    };
                    // The placeholder goes first with an empty id, which ValidateData and
                    // ApplyCustomErrorsForEthnicity treat as no choice made.
                    ethnicityList.Insert(0, emptyEthnicity);

                    EthnicityItemSource = ethnicityList;
                }
            }

            EducationDisplayItem = new Binding("education_name");
            // Education gets no placeholder row and is fetched only when the list is null or
            // empty.
            if (EducationItemsSource == null || EducationItemsSource.Count == 0)
            {
                EducationItemsSource = await ProfileProtocol.FetchEducationLevelsAsync(true);
            }

            // No need to fetch anything since its local.
            GenderItemSource = new List<string>()
            {
                Text_Registration_Gender_Select_Gender_Preference_Option,
                Text_Registration_Gender_Male_Preference_Option,
                Text_Registration_Gender_Female_Preference_Option
            };

            // Set last, so if any step above throws, the flag stays false and a later call runs
            // the whole setup again.
            _initialized = true;
        }
    });

    // OVERRIDES
    protected override void OnPropertyChanged(string propertyName = "") => ExecuteMethod(nameof(OnPropertyChanged), () =>
    {
        // The base notification goes out first; after it, any race change clears the race error
        // and any Education change recomputes the education error at once.
        base.OnPropertyChanged(propertyName);

        if (propertyName == nameof(Ethnicity))
        {
            ApplyCustomErrorsForEthnicity(false);
        }

        if (propertyName == nameof(Education))
        {
            ApplyCustomErrorsForEducation();
        }
    });

    protected override List<I18NTokenSection> GetLanguageSections() => ExecuteFunction(nameof(GetLanguageSections), () =>
    {
        return new List<I18NTokenSection>()
            {
                I18NTokenSection.register,
            };
    });

    protected void HandleBirthdayChangeForAgeConsent() => ExecuteMethod(nameof(HandleBirthdayChangeForAgeConsent), () =>
    {
        // Clearing the birthday resets the whole consent block, including any acceptance already
        // given.
        if (Birthday == null)
        {
            RequiresAgeConsent = false;
            AgeConsentCheckboxState = CheckBoxState.off_enabled;
            HasAgeConsentError = false;
            HasAcceptedAgeConsent = false;
            return;
        }

        var now = DateTime.Now;
        var birthday = Birthday.Value;
        // Age is the calendar-year difference, lowered by one if this year's birthday is still
        // ahead. Example: born in month 10, today in month 6, year difference 14 gives age 13.
        var age = DateTime.Now.Year - birthday.Year;
        
        // Adjust if birthday hasn't occurred yet this year
        if (now.Month < birthday.Month || (now.Month == birthday.Month && now.Day < birthday.Day))
        {
            age--;
        }

        // The band is inclusive at both ends; leaving it sets this to false but does not clear
        // HasAcceptedAgeConsent or the checkbox state.
        RequiresAgeConsent = age >= AppAssumptions.AGE_CONSENT_MIN_AGE && age <= AppAssumptions.AGE_CONSENT_MAX_AGE;
    });
}
