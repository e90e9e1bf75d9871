using Suzy.SDK.Models.Requests;
using CommunityToolkit.Mvvm.Input;
using Obvetix.Native.Core;
using Obvetix.Native.Core.Enums;
using Obvetix.Native.Modals;
using Obvetix.Native.ViewModels.Interfaces;

namespace Obvetix.Native.ViewModels.Fragments;

/// <summary>
/// Manages the view model for the first registration fragment view, handling user input for personal information
/// </summary>
public class RegistrationFragmentOneViewModel : BaseViewModel, IRegistrationValidationViewModel
{
    #region Members
    /// <summary>
    /// Registration view model to which this view model is bound
    /// </summary>
    private readonly RegistrationViewModel _registrationViewModel;

    /// <summary>
    /// Boolean value to check if view model initialized
    /// </summary>
    private bool _initialized;

    private string _firstName;
    private string _lastName;
    private bool _isFirstNameErrorVisible;
    private bool _hasFirstNameBeenTouched;
    private bool _isFirstNameValid;
    private bool _isLastNameErrorVisible;
    private bool _hasLastNameBeenTouched;
    private bool _isLastNameValid;
    private string _email;
    private bool _isEmailValid;
    private bool _isEmailErrorVisible;
    private bool _isEmailVisible;

    /// <summary>
    /// The command executed when the email editor returns the focus
    /// </summary>
    private AsyncRelayCommand _emailEditorReturnCommand;
    #endregion

    #region Constructor
    /// <summary>
    /// Creates the view model bound to the given registration view model
    /// </summary>
    /// <param name="registrationViewModel">Registration view model to which this view model is bound</param>
    public RegistrationFragmentOneViewModel(RegistrationViewModel registrationViewModel)
    {
        // The email is prefilled from the registration input, so it can start null or empty.
        _registrationViewModel = registrationViewModel;
        Email = registrationViewModel.Parameter.RegisterInput.email;
        // The email section is shown only when the registration did not come from Apple sign-in.
        IsEmailVisible = registrationViewModel.Parameter.RegisterInput.apple_sign_in == null;
    }
    #endregion

    #region Texts
    /// <summary>
    /// Texts that will be displayed on the view
    /// </summary>
    public string Text_FragmentOne_Title => Language.Localize(I18NTokenSection.register, I18NToken.Registration_Page_One_H1,
        "Hi! Let's get to know you.");
    public string Text_FragmentOne_Subtitle
    {
        get
        {
            // For Apple sign-in the subtitle leaves out the sentence about gift cards being sent
            // to the email address below.
            if (_registrationViewModel.Parameter.RegisterInput.apple_sign_in != null)
            {
                return Language.Localize(I18NTokenSection.register, I18NToken.Registration_Page_One_Body_Apple,
                    "Please make sure this info is correct.");
            }

            return Language.Localize(I18NTokenSection.register, I18NToken.Registration_Page_One_Body,
                "Please make sure this info is correct. When you earn rewards, we will send gift cards to the email address below.");
        }
    }
    public string Text_FirstName_Editor_Title => Language.Localize(I18NTokenSection.register, I18NToken.Register_FirstName_Title,
        "First Name");
    public string Text_FirstName_Editor_Placeholder => Language.Localize(I18NTokenSection.register, I18NToken.Registration_FirstName_Placeholder,
        "Your first name");
    public string Text_FirstName_ErrorMessage => Language.Localize(I18NTokenSection.register, I18NToken.Registration_FirstName_ErrorMessage,
        "Please enter your first name");
    public string Text_LastName_Editor_Title => Language.Localize(I18NTokenSection.register, I18NToken.Register_LastName_Title,
        "Last Name");
    public string Text_LastName_Editor_Placeholder => Language.Localize(I18NTokenSection.register, I18NToken.Registration_LastName_Placeholder,
        "Your last name");
    public string Text_LastName_ErrorMessage => Language.Localize(I18NTokenSection.register, I18NToken.Registration_LastName_ErrorMessage,
        "Please enter your last name");
    public string Text_Registration_Email => Language.Localize(I18NTokenSection.register, I18NToken.Registration_Email,
        "Email");
    public string Text_Registration_Email_Placeholder => Language.Localize(I18NTokenSection.register, I18NToken.Registration_Email_Placeholder,
        "Your email");
    public string Text_Email_ErrorMessage => Language.Localize(I18NTokenSection.register, I18NToken.Registration_Email_ErrorMessage,
        "Please enter your email");
    public string Text_Apple_Login_Title => Language.Localize(I18NTokenSection.register, I18NToken.Registration_Apple_Login_ActionRequired,
        "Action Required");
    public string Text_Apple_Login_Message => Language.Localize(I18NTokenSection.register, I18NToken.Registration_Apple_Login_Message,
        "We noticed you're using your Apple ID to sign up. In order to provide the best experience, we will need your active email address.");
    /// <summary>
    /// This button text comes from the profile section rather than register, which is why
    /// GetLanguageSections loads both.
    /// </summary>
    public string Text_Apple_Login_Message_Button_Text => Language.Localize(I18NTokenSection.profile, I18NToken.Profile_Complete_Button_Text,
        "Got it");
    #endregion

    #region Properties
    /// <inheritdoc/>
    public bool IsFinalValidation => false;
    /// <summary>
    /// First name of the user
    /// </summary>
    public string FirstName
    {
        get => _firstName;
        set => SetProperty(ref _firstName, value, nameof(FirstName));
    }

    /// <summary>
    /// Last name of the user
    /// </summary>
    public string LastName
    {
        get => _lastName;
        set => SetProperty(ref _lastName, value, nameof(LastName));
    }

    /// <summary>
    /// Boolean value to check if first name error visible
    /// </summary>
    public bool IsFirstNameErrorVisible
    {
        get => _isFirstNameErrorVisible;
        set => SetProperty(ref _isFirstNameErrorVisible, value, nameof(IsFirstNameErrorVisible));
    }

    /// <summary>
    /// Boolean value to check if first name touched
    /// </summary>
    public bool HasFirstNameBeenTouched
    {
        get => _hasFirstNameBeenTouched;
        set => SetProperty(ref _hasFirstNameBeenTouched, value, nameof(HasFirstNameBeenTouched));
    }

    /// <summary>
    /// Boolean value to check if first name valid
    /// </summary>
    public bool IsFirstNameValid
    {
        get => _isFirstNameValid;
        set => SetProperty(ref _isFirstNameValid, value, nameof(IsFirstNameValid));
    }

    /// <summary>
    /// Boolean value to check if last name error visible
    /// </summary>
    public bool IsLastNameErrorVisible
    {
        get => _isLastNameErrorVisible;
        set => SetProperty(ref _isLastNameErrorVisible, value, nameof(IsLastNameErrorVisible));
    }

    /// <summary>
    /// Boolean value to check if last name touched
    /// </summary>
    public bool HasLastNameBeenTouched
    {
        get => _hasLastNameBeenTouched;
        set => SetProperty(ref _hasLastNameBeenTouched, value, nameof(HasLastNameBeenTouched));
    }

    /// <summary>
    /// Boolean value to check if last name valid
    /// </summary>
    public bool IsLastNameValid
    {
        get => _isLastNameValid;
        set => SetProperty(ref _isLastNameValid, value, nameof(IsLastNameValid));
    }

    /// <summary>
    /// Email of the user
    /// </summary>
    public string Email
    {
        get => _email;
        set => SetProperty(ref _email, value, nameof(Email));
    }

    /// <summary>
    /// Boolean value to check if email valid
    /// </summary>
    public bool IsEmailValid
    {
        get => _isEmailValid;
        set => SetProperty(ref _isEmailValid, value, nameof(IsEmailValid));
    }

    /// <summary>
    /// Boolean value to check if email error visible
    /// </summary>
    public bool IsEmailErrorVisible
    {
        get => _isEmailErrorVisible;
        set => SetProperty(ref _isEmailErrorVisible, value, nameof(IsEmailErrorVisible));
    }

    /// <summary>
    /// Boolean value to check if email section is visible
    /// </summary>
    public bool IsEmailVisible
    {
        get => _isEmailVisible;
        set => SetProperty(ref _isEmailVisible, value, nameof(IsEmailVisible));
    }

    /// <summary>
    /// Using this input to pass values to the backend
    /// </summary>
    public RegisterInput RegisterInput { get; set; }

    
    /// <summary>
    /// The <see cref="AsyncRelayCommand"/> for editor return of email editor
    /// </summary>
    public AsyncRelayCommand EmailEditorReturnCommand => _emailEditorReturnCommand ??= new (EmailEditorReturnAsync);
    #endregion

    #region Methods
    /// <summary>
    /// Executed when email editor returned the screen focus
    /// </summary>
    private Task EmailEditorReturnAsync() => ExecuteMethodAsync(nameof(EmailEditorReturnAsync), async () =>
    {
        // Pressing return on the email editor hands off to the parent view model to advance,
        // without running ValidateData here.
        await _registrationViewModel.NavigateNextAsync();
    });

    /// <inheritdoc/>
    public Task InitializeDataAsync() => ExecuteMethodAsync(nameof(InitializeDataAsync), async () =>
    {
        //Check if user join by using apple sign in
        if (_registrationViewModel.Parameter.RegisterInput.apple_sign_in != null && string.IsNullOrWhiteSpace(Email) && !_initialized)
        {
            //Show information pop up
            await Navigation.ShowModalAsync(new InformationPopup(Text_Apple_Login_Title,
                Text_Apple_Login_Message, Text_Apple_Login_Message_Button_Text));
        
            // The flag is set only after the popup call returns, so the popup shows at most once
            // per instance. While the conditions fail (not Apple sign-in, or an email is present),
            // the flag stays false and the check runs again on the next initialization.
            _initialized = true;
        }
    });

    /// <inheritdoc/>
    public bool ValidateData() => ExecuteFunction(nameof(ValidateData), () =>
    {
        // The checks stop at the first failing field, but ApplyPageOneErrors flags all three
        // fields. The user sees every blank field at once, and the alert is raised only once per
        // validation.
        if (string.IsNullOrWhiteSpace(FirstName) || !IsFirstNameValid)
        {
            ApplyPageOneErrors();
            return false;
        }

        if (string.IsNullOrWhiteSpace(LastName) || !IsLastNameValid)
        {
            ApplyPageOneErrors();
            return false;
        }

        if (string.IsNullOrWhiteSpace(Email) || !IsEmailValid)
        {
            ApplyPageOneErrors();
            return false;
        }

        return true;
    });

    /// <summary>
    /// Applies errors for Page 1 (First name, last name, email)
    /// </summary>
    private void ApplyPageOneErrors() => ExecuteMethod(nameof(ApplyPageOneErrors), () =>
    {
        //Show error pop up
        Dialogs.Alert(Text_Form_Error_Body, Text_Form_Error_Title);
        //Apply errors
        ApplyCustomErrorsForFirstName(force: true);
        // The order of these three calls is free because each touches only its own error flag.
        ApplyCustomErrorsForLastName(force: true);
        ApplyCustomErrorsForEmail(force: true);
    });

    /// <summary>
    /// Applies shared validation logic for the First Name editor (optionally forcing validation to run, even if no focus change occurred on)
    /// </summary>
    /// <param name="force">Whether to force the validation to run</param>
    protected void ApplyCustomErrorsForFirstName(bool force) => ExecuteMethod(nameof(ApplyCustomErrorsForFirstName), () =>
    {
        // With force false the error is always cleared, whatever the text. With force true it is
        // shown only for null, empty or whitespace text. For example, "  " shows the error and
        // "Ann" hides it.
        if (force)
        {
            if (string.IsNullOrWhiteSpace(FirstName))
            {
                IsFirstNameErrorVisible = true;
            }
            else
            {
                IsFirstNameErrorVisible = false;
            }
        }
        else
        {
            IsFirstNameErrorVisible = false;
        }
    });

    /// <summary>
    /// Applies shared validation logic for the Last Name editor (optionally forcing validation to run, even if no focus change occurred on)
    /// </summary>
    /// <param name="force">Whether to force the validation to run</param>
    protected void ApplyCustomErrorsForLastName(bool force) => ExecuteMethod(nameof(ApplyCustomErrorsForLastName), () =>
    {
        if (force)
        {
            if (string.IsNullOrWhiteSpace(LastName))
            {
                IsLastNameErrorVisible = true;
            }
            else
            {
                IsLastNameErrorVisible = false;
            }
        }
        else
        {
            IsLastNameErrorVisible = false;
        }
    });

    /// <summary>
    /// Applies shared validation logic for the email editor (optionally forcing validation to run, even if no focus change occurred on)
    /// </summary>
    /// <param name="force">Whether to force the validation to run</param>
    protected void ApplyCustomErrorsForEmail(bool force) => ExecuteMethod(nameof(ApplyCustomErrorsForEmail), () =>
    {
        if (force)
        {
            // This uses the same rule as the name editors, written as one expression: true only
            // for null, empty or whitespace.
            IsEmailErrorVisible = string.IsNullOrWhiteSpace(Email);
        }
        else
        {
            IsEmailErrorVisible = false;
        }
    });

    /// <inheritdoc/>
    protected override List<I18NTokenSection> GetLanguageSections() => ExecuteFunction(nameof(GetLanguageSections), () =>
    {
        // Profile is required alongside register for the popup button text.
        return new() {I18NTokenSection.register, I18NTokenSection.profile};
    });
    #endregion
}
