/*
 * Drives a multi-step registration page. It builds an ordered list of three or four fragment view
 * models, tracks the visible step in CurrentPosition, and keeps the progress label, the
 * progress-bar clip and the Next/Finish button text in step with it. Moving forward asks the
 * current fragment to validate. A fragment flagged for final validation triggers
 * AttemptRegisterUserAsync, which gathers every fragment's answers into a RegisterInput. That
 * method either registers a new account and uploads extra profile data, or, when the first page
 * was skipped, updates the current user's profile instead. Changes to CurrentPosition,
 * ProgressMaxWidth and ProgressHeight are handled centrally in OnPropertyChanged, so other code
 * only needs to assign those properties.
 */
using Obvetix.Native.ViewModels.Interfaces;
using Suzy.SDK;
using Suzy.SDK.Models;
using Suzy.SDK.Models.Requests;
using System.Collections.ObjectModel;
using Microsoft.Maui.Controls.Shapes;
using Obvetix.Native.Data.Models.UI;
using Obvetix.Native.ViewModels.Fragments;
using Obvetix.Native.Core;
using Obvetix.Native.Core.Enums;
using Obvetix.Native.Core.AppPreferences;
using CommunityToolkit.Mvvm.Input;
using Obvetix.Native.Core.Parameters;
using Suzy.SDK.Exceptions;
using Obvetix.Native.Core.Utilities;
using Obvetix.Native.Pages;

namespace Obvetix.Native.ViewModels;

/// <summary>
/// The page parameter supplies HasIncompleteProfile, which helps decide whether the first page is
/// shown, and the RegisterInput that AttemptRegisterUserAsync fills in and sends.
/// </summary>
public class RegistrationViewModel : BaseViewModel<RegistrationPageParameters>
{
    /// <summary>
    /// Stays null when OnInit skips the first page, so reads of it are either null-checked or
    /// reached only on the full four-page flow.
    /// </summary>
    private RegistrationFragmentOneViewModel _fragmentOneViewModel;
    private RegistrationFragmentTwoViewModel _fragmentTwoViewModel;
    private RegistrationFragmentThreeViewModel _fragmentThreeViewModel;
    private RegistrationFragmentFourViewModel _fragmentFourViewModel;

    /// <summary>
    /// Assigned from Parameter.RegisterInput at the start of each registration attempt; the error
    /// handlers read its apple_sign_in to pick the auth method reported to analytics.
    /// </summary>
    private RegisterInput _registerInput;

    // Next Button
    public string Text_Next_Button => API.Language.Localize(I18NTokenSection.register, I18NToken.Registration_Next_Button, "Next");
    /// <summary>
    /// Shown instead of the Next text when CurrentPosition is the last index; see
    /// OnPropertyChanged.
    /// </summary>
    public string Text_Finish_Button => API.Language.Localize(I18NTokenSection.register, I18NToken.Registration_Finish_Button, "Finish");

    // Progress
    public string Text_Registration_Progress_Format => API.Language.Localize(I18NTokenSection.register, I18NToken.Registration_ProgressFormat, "Step {0} of {1}");

    #region Properties

    /// <summary>
    /// Starts true in OnInit and becomes false when the first page is skipped. Every Next press
    /// sets it true, and with SMS-before-profile enabled, Back recomputes it as CurrentPosition
    /// &gt; 0.
    /// </summary>
    private bool _isBackAllowed;
    public bool IsBackAllowed
    {
        get => _isBackAllowed;
        set => SetProperty(ref _isBackAllowed, value);
    }

    private int _currentPosition;
    /// <summary>
    /// Zero-based index into FragmentInfos of the visible step; assigning a new value runs
    /// OnPropertyChanged, which refreshes button text, progress visuals and screen analytics.
    /// </summary>
    public int CurrentPosition
    {
        get => _currentPosition;
        set => SetProperty(ref _currentPosition, value);
    }

    private ObservableCollection<RegistrationFragmentInfo> _fragmentInfos;
    /// <summary>
    /// Ordered steps built once in OnInit; its Count is the total used for the progress label, the
    /// bar width and the last-step check.
    /// </summary>
    public ObservableCollection<RegistrationFragmentInfo> FragmentInfos
    {
        get => _fragmentInfos;
        set => SetProperty(ref _fragmentInfos, value);
    }

    private RoundRectangleGeometry _currentProgress;
    /// <summary>
    /// Clip geometry for the progress-bar fill, rebuilt by UpdateProgressClipDimensions whenever
    /// the step or the bar size changes.
    /// </summary>
    public RoundRectangleGeometry CurrentProgress
    {
        get => _currentProgress;
        set => SetProperty(ref _currentProgress, value);
    }

    private double _progressHeight;
    public double ProgressHeight {
        get => _progressHeight;
        set => SetProperty(ref _progressHeight, value);
    }

    public double _progressMaxWidth;
    /// <summary>
    /// Together with ProgressHeight this is the full size of the bar; OnPropertyChanged rebuilds
    /// the clip from a size change only once both are above zero.
    /// </summary>
    public double ProgressMaxWidth {
        get => _progressMaxWidth;
        set => SetProperty(ref _progressMaxWidth, value);
    }

    private string _progressLabelText;
    public string ProgressLabelText
    {
        get => _progressLabelText;
        set => SetProperty(ref _progressLabelText, value);
    }

    private string _nextButtonText;
    public string NextButtonText
    {
        get => _nextButtonText;
        set => SetProperty(ref _nextButtonText, value);
    }

    private int _nextButtonTimer;
    /// <summary>
    /// 3000 on the last step and 300 on every other step, as set by ApplyProgressVisuals.
    /// </summary>
    public int NextButtonTimer
    {
        get => _nextButtonTimer;
        set => SetProperty(ref _nextButtonTimer, value);
    }

    private ButtonLoadingState _buttonLoadingState;
    /// <summary>
    /// AttemptRegisterUserAsync moves this to Loading, then Success or NotLoading, and its finally
    /// block always returns it to NotLoading.
    /// </summary>
    public ButtonLoadingState ButtonLoadingState
    {
        get => _buttonLoadingState;
        set => SetProperty(ref _buttonLoadingState, value);
    }

    private Task _buttonAnimationCompletionTask;
    /// <summary>
    /// Only read in this class: when non-null it is awaited after each loading-state change, so the
    /// button animation finishes before the flow continues.
    /// </summary>
    public Task ButtonAnimationCompletionTask
    {
        get => _buttonAnimationCompletionTask;
        set => SetProperty(ref _buttonAnimationCompletionTask, value);
    }

    #endregion

    #region Commands

    private AsyncRelayCommand _navigateBackCommand;
    public AsyncRelayCommand NavigateBackCommand => _navigateBackCommand ??= new(NavigateBackAsync);

    /// <summary>
    /// On the first step Back leaves the page; on any later step it moves one step back, which also
    /// runs OnPropertyChanged for the new position.
    /// </summary>
    private Task NavigateBackAsync()
    {
        return ExecuteMethodAsync(nameof(NavigateBackAsync), async () =>
        {
            if (CurrentPosition == 0)
            {
                await Navigation.PopAsync();
            }
            else
            {
                CurrentPosition -= 1;
            }

            // With SMS verification before the profile, back is hidden on the first step and shown
            // on later ones.
            if (IsSmsPriorToProfileEnabled)
            {
                IsBackAllowed = CurrentPosition > 0;
            }

            ApplyProgressVisuals();
        });
    }

    private AsyncRelayCommand _navigateNextCommand;
    public AsyncRelayCommand NavigateNextCommand => _navigateNextCommand ??= new(NavigateNextAsync);

    /// <summary>
    /// Advances only when the current fragment view model implements
    /// IRegistrationValidationViewModel and ValidateData returns true; failed validation leaves the
    /// step unchanged. A fragment whose IsFinalValidation is true does not advance; registration is
    /// attempted instead.
    /// </summary>
    public Task NavigateNextAsync()
    {
        return ExecuteMethodAsync(nameof(NavigateNextAsync), async () =>
        {
            // Set before validation, so Back becomes available even when validation fails and the
            // step does not change.
            IsBackAllowed = true;

            if (FragmentInfos[CurrentPosition].ViewModel is IRegistrationValidationViewModel viewModel)
            {
                bool isValid = viewModel.ValidateData();
                if (isValid
                    && !viewModel.IsFinalValidation)
                {
                    CurrentPosition++;
                }
                else if (isValid && viewModel.IsFinalValidation)
                {
                    // Send user data to endpoint
                    await AttemptRegisterUserAsync();
                }
            }
        });
    }

    #endregion

    #region Lifecycle
    
    /// <summary>
    /// Builds the step list. With neither SMS-before-profile nor an incomplete profile there are
    /// four steps, PageOne to PageFour; otherwise PageOne is left out and the flow has three steps,
    /// starting at PageTwo.
    /// </summary>
    public override void OnInit()
    {
        ExecuteMethod(nameof(OnInit), () =>
        {
            base.OnInit();

            IsBackAllowed = true;

            // If user already has a profile, skip the first page
            if (IsSmsPriorToProfileEnabled || Parameter.HasIncompleteProfile)
            {
                // Only the shortened flow records in preferences that registration has started,
                // and it starts with back disabled.
                AppPreferencesUtility.SetHasStartedRegistration(true);
                IsBackAllowed = false;
            }

            // Create and add fragments
            List<RegistrationFragmentInfo> tempFragmentInfoList = [];
            
            if (!IsSmsPriorToProfileEnabled && !Parameter.HasIncompleteProfile)
            {
                // Only the first fragment receives this view model in its constructor.
                _fragmentOneViewModel = new(this);
            
                tempFragmentInfoList.Add(new()
                {
                    FragmentKind = RegistrationFragmentKind.PageOne,
                    ViewModel = _fragmentOneViewModel
                });
            }

            _fragmentTwoViewModel = new();
            tempFragmentInfoList.Add(new()
            {
                FragmentKind = RegistrationFragmentKind.PageTwo,
                ViewModel = _fragmentTwoViewModel,
            });

            _fragmentThreeViewModel = new();
            tempFragmentInfoList.Add(new()
            {
                FragmentKind = RegistrationFragmentKind.PageThree,
                ViewModel = _fragmentThreeViewModel,
            });

            _fragmentFourViewModel = new();
            tempFragmentInfoList.Add(new()
            {
                FragmentKind = RegistrationFragmentKind.PageFour,
                ViewModel = _fragmentFourViewModel,
            });
            
            // Built in a temporary list and assigned once, so FragmentInfos raises one property
            // change with all steps already in place.
            FragmentInfos = [.. tempFragmentInfoList];

            // ApplyProgressVisuals here sets the initial label, for example "Step 1 of 4" or "Step
            // 1 of 3", before any change to CurrentPosition.
            NextButtonText = Text_Next_Button;
            ApplyProgressVisuals();
        });
    }

    public override void OnAppearing()
    {
        // The returned task is discarded, so OnAppearing returns before the loads below finish.
        _ = ExecuteMethodAsync(nameof(OnAppearing), async () =>
        {
            base.OnAppearing();
            KeyboardUtility.HideKeyboard();

            // Data that requires a network call (all in parallel now)
            _fragmentThreeViewModel?.InitializeDataAsync().SafeFireAndForget();
            _fragmentFourViewModel?.InitializeDataAsync().SafeFireAndForget();

            if (!IsSmsPriorToProfileEnabled)
            {
                _fragmentTwoViewModel?.InitializeDataAsync().SafeFireAndForget();
                if (_fragmentOneViewModel != null)
                {
                    await _fragmentOneViewModel.InitializeDataAsync();
                }
            }
            else
            {
                // Not null-checked because OnInit always creates fragment two.
                await _fragmentTwoViewModel.InitializeDataAsync();
            }
        });
    }
    
    #endregion

    /// <summary>
    /// Central reaction to property changes. A step change updates the Next/Finish text, the
    /// progress visuals and screen analytics, and a bar-size change rebuilds the clip.
    /// </summary>
    protected override void OnPropertyChanged(string propertyName = "")
    {
        ExecuteMethod(nameof(OnPropertyChanged), () =>
        {
            base.OnPropertyChanged(propertyName);

            if (propertyName == nameof(CurrentPosition))
            {
                KeyboardUtility.HideKeyboard();

                // Example: with four steps, position 3 shows Finish and positions 0 to 2 show
                // Next.
                NextButtonText = CurrentPosition == FragmentInfos.Count - 1
                    ? Text_Finish_Button
                    : Text_Next_Button;

                ApplyProgressVisuals();

                // Positions 0, 1 and 3 each send a screen view; any other position sends none.
                if (CurrentPosition == 0)
                {
                    API.SegmentAnalytics.ScreenView("Registration Step 1", null);
                }
                else if (CurrentPosition == 1)
                {
                    API.SegmentAnalytics.ScreenView("Registration Step 2", null);
                }
                else if (CurrentPosition == 3)
                {
                    API.SegmentAnalytics.ScreenView("Registration Step 3", null);
                }
            }

            // This property changes as soon as the page is shown.
            if (propertyName == nameof(ProgressMaxWidth) ||
                propertyName == nameof(ProgressHeight)
            )
            {
                // Careful, it takes a while for these values to be set, so we need to make sure we're not setting a clip
                // with a width of 0, because it will break the progress bar
                if (ProgressMaxWidth > 0
                    && ProgressHeight > 0)
                {
                    UpdateProgressClipDimensions();
                }
            }
        });
    }

    /// <summary>
    /// Requests only the register section, the one used by this class's own Localize calls.
    /// </summary>
    protected override List<I18NTokenSection> GetLanguageSections()
    {
        return ExecuteFunction(nameof(GetLanguageSections), () =>
        {
            return
            [
                I18NTokenSection.register,
            ];
        });
    }

    #region Methods

    /// <summary>
    /// The fill width grows with the step and uses the full ProgressHeight with corner radius 6.
    /// Example: a ProgressMaxWidth of 300 at index 1 of 4 gives 300 × (2 / 4) = 150, half the bar;
    /// the last index always gives the full width.
    /// </summary>
    protected void UpdateProgressClipDimensions()
    {
        ExecuteMethod(nameof(UpdateProgressClipDimensions), () =>
        {
            // The +1 means the first step already shows a partial fill; for example, index 0 of 3
            // at width 300 gives 100.
            double progress = ProgressMaxWidth * (((double)(CurrentPosition + 1)) / FragmentInfos.Count);
            RoundRectangleGeometry progressClip = new(new(6.00), new(0, 0, progress, ProgressHeight));
            CurrentProgress = progressClip;
        });
    }

    /// <summary>
    /// Recomputes the button timer, the step label and the bar clip from CurrentPosition and
    /// FragmentInfos.Count, so it depends on OnInit having built FragmentInfos.
    /// </summary>
    protected void ApplyProgressVisuals()
    {
        ExecuteMethod(nameof(ApplyProgressVisuals), () =>
        {
            // Handle next button animation state
            NextButtonTimer = CurrentPosition == FragmentInfos.Count - 1
                ? 3000
                : 300;

            // Example: position 2 with three steps formats "Step {0} of {1}" into "Step 3 of 3".
            ProgressLabelText = string.Format(Text_Registration_Progress_Format, CurrentPosition + 1, FragmentInfos.Count);
            UpdateProgressClipDimensions();
        });
    }

    #endregion

    #region Registering User

    /// <summary>
    /// Runs after the final fragment validates. It copies the fragment answers into the
    /// RegisterInput, then takes one of two paths. The full flow calls RegisterAsync, starts a
    /// session and opens SMS verification. The shortened flow writes the answers onto the current
    /// user's profile and goes to push-notification permission on iOS, or home elsewhere. Failures
    /// are reported to analytics and shown as an alert or a snackbar.
    /// </summary>
    private Task AttemptRegisterUserAsync()
    {
        return ExecuteMethodOrSkipAsync(nameof(AttemptRegisterUserAsync), async () =>
        {
            // Without a connection only the snackbar is shown; the input is not built and the
            // button state is not touched.
            if (!API.Application.NetworkProtocol.IsConnectedToInternet())
            {
                await DisplaySnackbarAsync(Text_Connection_Error_Snackbar);
                return;
            }

            // Initial data
            _registerInput = Parameter.RegisterInput;
            // A missing birthday becomes the default DateTime rather than null.
            _registerInput.birthdate = _fragmentTwoViewModel.Birthday.GetValueOrDefault();

            // Name, email, consent and tokens are set only on the full flow; on the shortened flow
            // they keep whatever Parameter.RegisterInput already holds.
            if (!IsSmsPriorToProfileEnabled
                && !Parameter.HasIncompleteProfile)
            {
                _registerInput.first_name = _fragmentOneViewModel.FirstName;
                _registerInput.last_name = _fragmentOneViewModel.LastName;
                _registerInput.email = _fragmentOneViewModel.Email;
                _registerInput.password = Parameter.RegisterInput.password;
                _registerInput.age_consent_given = true;

                // backup the referral token, just in case something happens in the middle of signing up
                string referralToken = AppPreferencesUtility.GetReferralToken();
                // Stored tokens are copied into the input here but cleared from preferences only
                // after a successful registration, so a failed attempt keeps them for the next
                // try.
                if (!string.IsNullOrWhiteSpace(referralToken))
                {
                    _registerInput.referral_token = referralToken;
                }

                // backup the promotion token, just in case something happens in the middle of signing up
                string promotionToken = AppPreferencesUtility.GetPromotionToken();
                if (!string.IsNullOrWhiteSpace(promotionToken))
                {
                    _registerInput.promotion_token = promotionToken;
                }
            }

            // Gender is matched by comparing the selected text with the fragment's localized
            // option labels; any other selection maps to Unspecified and also marks the tutorial
            // as completed.
            if (_fragmentTwoViewModel.Gender == _fragmentTwoViewModel.Text_Registration_Gender_Male_Preference_Option)
            {
                _registerInput.gender = Gender.Male;
            }
            else if (_fragmentTwoViewModel.Gender == _fragmentTwoViewModel.Text_Registration_Gender_Female_Preference_Option)
            {
                _registerInput.gender = Gender.Female;
            }
            else
            {
                _registerInput.gender = Gender.Unspecified;
                _registerInput.tutorial_status = TutorialStatus.Completed;
            }
            
            // When ethnicity_id is not a valid GUID, TryParse leaves Guid.Empty in the out
            // variable, and that is the value sent.
            _ = Guid.TryParse(_fragmentTwoViewModel.Ethnicity.ethnicity_id, out Guid ethnicity_id);
            _registerInput.ethnicity_id = ethnicity_id;

            _registerInput.city = _fragmentFourViewModel.City;
            // Unlike ethnicity, the state id uses Guid.Parse, which throws on a string that is not
            // a GUID.
            _registerInput.state_id = Guid.Parse(_fragmentFourViewModel.StateSelectedItem.state_id);
            _registerInput.zip_code = _fragmentFourViewModel.Zipcode;

            try
            {
                // Loading is shown before any network call; the delay and animation wait below let
                // that change reach the screen first.
                ButtonLoadingState = ButtonLoadingState.Loading;

                // This 300ms is here to prevent a race condition where the switch to Loading didn't have a chance to show
                await Task.Delay(300);
                // When no completion task has been supplied, only the 300 ms delay is waited.
                if (ButtonAnimationCompletionTask != null)
                {
                    await ButtonAnimationCompletionTask;
                }
                ApplyProgressVisuals();

                // Uses the same condition as OnInit's first-page check: only the full flow creates
                // an account, and the shortened flow updates CurrentUser's profile.
                if (!IsSmsPriorToProfileEnabled
                    && !Parameter.HasIncompleteProfile)
                {
                    // Registration
                    ItemResult<UserSlim, UINotificationMessage, InteractionResultDetail> registerResult = await API.Application.UserProtocol.RegisterAsync(_registerInput);
                    if (registerResult.IsSuccessResult())
                    {
                        // The session is started with the returned user before the traits and the
                        // profile upload below.
                        API.Application.StartSession(registerResult.item);
                        string userId = registerResult.item.user_id.ToString();

                        API.SegmentAnalytics.TrackSignedUp(userId);

                        // Name traits come from the server's result, the rest from the submitted
                        // input, and birthdate is converted to UTC.
                        Dictionary<string, object> userTraits = new()
                        {
                            { "first_name", registerResult.item.first_name },
                            { "last_name", registerResult.item.last_name },
                            { "email", _registerInput.email },
                            { "city", _registerInput.city },
                            { "state", _fragmentFourViewModel.StateSelectedItem.state_long },
                            { "postal_code", _registerInput.zip_code },
                            { "gender", _registerInput.gender.ToString() },
                            { "birthdate", _registerInput.birthdate.Value.ToUniversalTime() },
                        };
                        API.SegmentAnalytics.Identify(userId, userTraits, true);

                        // Only update profile info if gender is not unspecified
                        if (_registerInput.gender != Gender.Unspecified)
                        {
                            // Profile (additional data)
                            registerResult.item.profile.employment_id = Guid.Parse(_fragmentThreeViewModel.Employment.employment_id);
                            registerResult.item.profile.employment_name = _fragmentThreeViewModel.Employment.employment_name;

                            registerResult.item.profile.household_id = Guid.Parse(_fragmentThreeViewModel.Household.household_id);
                            registerResult.item.profile.household_name = _fragmentThreeViewModel.Household.household_name;

                            registerResult.item.profile.relationship_id = Guid.Parse(_fragmentThreeViewModel.Relationship.relationship_id);
                            registerResult.item.profile.relationship_name = _fragmentThreeViewModel.Relationship.relationship_name;

                            registerResult.item.profile.parenting_id = Guid.Parse(_fragmentThreeViewModel.Parenting.parenting_id);
                            registerResult.item.profile.parenting_name = _fragmentThreeViewModel.Parenting.parenting_name;

                            // Education comes from fragment two and income level from fragment
                            // four; employment, household, relationship and parenting come from
                            // fragment three.
                            registerResult.item.profile.education_id = Guid.Parse(_fragmentTwoViewModel.Education.education_id);
                            registerResult.item.profile.education_name = _fragmentTwoViewModel.Education.education_name;

                            registerResult.item.profile.income_level_name = _fragmentFourViewModel.IncomeLevel.income_level_name;
                            registerResult.item.profile.income_level_id = Guid.Parse(_fragmentFourViewModel.IncomeLevel.income_level_id);

                            await API.Application.ProfileProtocol.UploadUserProfileAsync(registerResult.item.profile);
                        }

                        // Success is shown and, after the wait, the page navigates; the finally
                        // block later sets NotLoading again.
                        ButtonLoadingState = ButtonLoadingState.Success;

                        // This 300ms is here to prevent a race condition where the switch to Success didn't have a chance to show
                        await Task.Delay(300);
                        if (ButtonAnimationCompletionTask != null)
                        {
                            await ButtonAnimationCompletionTask;
                        }

                        SMSVerificationPageParameters smsVerificationPageParameters = new();

                        // SMS verification happens next actually
                        //   We'll navigate to a different workflow page after the SMS verification is complete
                        await Navigation.GoToAsync<SMSVerificationPage, SMSVerificationPageParameters>(
                            smsVerificationPageParameters, 
                            animated: true, 
                            // clear the parents to prevent being able to navigate back in the UI
                            clearParents: true
                        );

                        // Cleared only after the navigation call returns, so any earlier failure
                        // leaves the tokens in preferences.
                        AppPreferencesUtility.ClearReferralToken();
                        AppPreferencesUtility.ClearPromotionToken();
                    }
                    else
                    {
                        ButtonLoadingState = ButtonLoadingState.NotLoading;
                        string messageLoc;
                        // Field errors are joined as "key: value" with two spaces between them;
                        // for example, errors {email: taken, zip_code: bad} become "email: taken
                        // zip_code: bad". With no errors, the result's GetMessage is used with the
                        // generic error text as its argument.
                        if (registerResult.errors != null && registerResult.errors.Count > 0)
                        {
                            messageLoc = string.Join("  ", registerResult.errors.Select(x => $"{x.Key}: {x.Value}"));
                        }
                        else
                        {
                            messageLoc = registerResult.GetMessage(Text_Generic_Error);
                        }

                        Dictionary<string, object> properties = new()
                        {
                            { "error_source", ErrorSource.backend.ToString() },
                            { "error_message", messageLoc },
                            { "error_ui_message", messageLoc },
                            { "method", AuthProvider.email.ToString() }
                        };
                        // The reported method is email unless the input carries an Apple sign-in.
                        if (_registerInput.apple_sign_in != null)
                            properties["method"] = AuthProvider.apple.ToString();

                        API.SegmentAnalytics.TrackEvent("Sign Up Error", properties);

                        // Without an error code the message appears in an alert; with a code,
                        // GetErrorTextFromResult builds the snackbar text instead.
                        if (!registerResult.error_code.HasValue)
                        {
                            API.Dialogs.Alert(messageLoc, Text_Generic_Error, Text_Generic_OK);
                        }
                        else
                        {
                            string errorMessage = GetErrorTextFromResult(registerResult, false);
                            await DisplaySnackbarAsync(errorMessage);
                        }
                    }
                }
                else
                {
                    // Update profile
                    UserSlim loggedInUser = CurrentUser;

                    // Track signing as an event for segment profile and analytics
                    Dictionary<string, object> userTraits = new()
                    {
                        { "first_name", _registerInput.first_name },
                        { "last_name", _registerInput.last_name },
                        { "email", _registerInput.email },
                        { "city", _registerInput.city },
                        { "state", _fragmentFourViewModel.StateSelectedItem.state_long },
                        { "postal_code", _registerInput.zip_code },
                        { "gender", _registerInput.gender.ToString() },
                        { "birthdate", _registerInput.birthdate.Value.ToUniversalTime() },
                    };

                    // This won't update the UserSlim result
                    API.SegmentAnalytics.Identify(CurrentUser.user_id.ToString(), userTraits, false);

                    // This updates the profile for the endpoint
                    loggedInUser.profile.city = _registerInput.city;
                    // These values come from the RegisterInput built above, so the Guid.Empty
                    // ethnicity fallback applies here as well.
                    loggedInUser.profile.state_id = _registerInput.state_id;
                    loggedInUser.profile.zip_code = _registerInput.zip_code;
                    loggedInUser.profile.ethnicity_id = _registerInput.ethnicity_id;
                    loggedInUser.profile.birthdate = _registerInput.birthdate;
                    // Value is always present here, because every gender branch above assigns it.
                    loggedInUser.profile.gender = _registerInput.gender.Value;

                    // Profile (additional data)
                    loggedInUser.profile.employment_id = Guid.Parse(_fragmentThreeViewModel.Employment.employment_id);
                    loggedInUser.profile.employment_name = _fragmentThreeViewModel.Employment.employment_name;

                    loggedInUser.profile.household_id = Guid.Parse(_fragmentThreeViewModel.Household.household_id);
                    loggedInUser.profile.household_name = _fragmentThreeViewModel.Household.household_name;

                    loggedInUser.profile.relationship_id = Guid.Parse(_fragmentThreeViewModel.Relationship.relationship_id);
                    loggedInUser.profile.relationship_name = _fragmentThreeViewModel.Relationship.relationship_name;

                    loggedInUser.profile.parenting_id = Guid.Parse(_fragmentThreeViewModel.Parenting.parenting_id);
                    loggedInUser.profile.parenting_name = _fragmentThreeViewModel.Parenting.parenting_name;

                    loggedInUser.profile.education_id = Guid.Parse(_fragmentTwoViewModel.Education.education_id);
                    loggedInUser.profile.education_name = _fragmentTwoViewModel.Education.education_name;

                    loggedInUser.profile.income_level_name = _fragmentFourViewModel.IncomeLevel.income_level_name;
                    loggedInUser.profile.income_level_id = Guid.Parse(_fragmentFourViewModel.IncomeLevel.income_level_id);

                    var profileUpdateResult = await API.Application.ProfileProtocol.UploadUserProfileAsync(loggedInUser.profile);
                    // Only a successful upload refreshes the user, shows Success and leaves the
                    // page; a failure keeps the user on the last step with the error shown.
                    if (profileUpdateResult.IsSuccessResult())
                    {
                        await API.Application.UserProtocol.RefreshUserIfRequiredAsync(true);

                        ButtonLoadingState = ButtonLoadingState.Success;

                        // This 300ms is here to prevent a race condition where the switch to Success didn't have a chance to show
                        await Task.Delay(300);
                        if (ButtonAnimationCompletionTask != null)
                        {
                            await ButtonAnimationCompletionTask;
                        }

                        // iOS goes to the push-notification permission page next; other platforms
                        // go straight home, flagged as a new user from registration. Neither
                        // clears the navigation parents.
                        if (IsIOS)
                        {
                            await Navigation.GoToAsync<PushNotificationPermissionPage>(animated: true, clearParents: false);
                        }
                        else
                        {
                            await (Microsoft.Maui.Controls.Application.Current as MainApp).NavigateToHomeAsync(animated: true, clearParents: false, isNewUserFromRegistration: true);
                        }
                        
                        // Registration preferences are reset only after the navigation call has
                        // returned.
                        AppPreferencesUtility.ResetRegistrationData();
                    }
                    else
                    {
                        ButtonLoadingState = ButtonLoadingState.NotLoading;
                        string message;
                        if (profileUpdateResult.errors != null && profileUpdateResult.errors.Count > 0)
                        {
                            message = string.Join("  ", profileUpdateResult.errors.Select(x => $"{x.Key}: {x.Value}"));
                        }
                        else
                        {
                            message = profileUpdateResult.GetMessage(Text_Generic_Error);
                        }

                        var method = AuthProvider.email;
                        if (_registerInput.apple_sign_in != null)
                            method = AuthProvider.apple;
                        
                        // Both branches report the same backend error to analytics. They differ in
                        // the UI: the raw message in an alert, or GetErrorTextFromResult's text in
                        // a snackbar.
                        if (!profileUpdateResult.error_code.HasValue)
                        {
                            API.Dialogs.Alert(message, Text_Generic_Error, Text_Generic_OK);

                            API.SegmentAnalytics.TrackSignUpError(
                                method: method,
                                errorSource: ErrorSource.backend,
                                errorMessage: message,
                                errorUIMessage: message
                            );
                        }
                        else
                        {
                            string errorMessage = GetErrorTextFromResult(profileUpdateResult, false);
                            
                            API.SegmentAnalytics.TrackSignUpError(
                                method: method,
                                errorSource: ErrorSource.backend,
                                errorMessage: message,
                                errorUIMessage: errorMessage
                            );

                            await DisplaySnackbarAsync(errorMessage);
                        }
                    }
                }
            }
            catch (EndpointException ex)
            {
                // Wraps the exception's status code and message in an ActionResult so
                // GetErrorTextFromResult can describe them; that description goes only to
                // analytics, while the user sees the generic error.
                ActionResult errorResult = new()
                {
                    error_code = (int)ex.StatusCode,
                    message = ex.Message
                };

                string defaultMessage = Text_Generic_Error;
                string statusDescription = GetErrorTextFromResult(errorResult, true);

                // The snackbar is not awaited, so the analytics event below is tracked without
                // waiting for it.
                DisplaySnackbarAsync(defaultMessage).SafeFireAndForget();

                var method = AuthProvider.email;
                if (_registerInput.apple_sign_in != null)
                    method = AuthProvider.apple;
                API.SegmentAnalytics.TrackSignUpError(
                    method: method,
                    errorSource: ErrorSource.backend,
                    errorMessage: ex.Message + " :: " + statusDescription,
                    errorUIMessage: defaultMessage
                );
            }
            catch (Exception ex)
            {
                // Unwraps aggregate or wrapped exceptions, so logging, the outdated check and
                // analytics all see the underlying error.
                ex = ex.FirstNonAggregateOrInnerException();
                LogError(ex, nameof(AttemptRegisterUserAsync));

                (bool outdated, string message) = ex.IsOutdated();
                // An outdated-app error is passed to API.Application.Outdated, and the generic
                // snackbar is still shown afterwards.
                if (outdated)
                {
                    API.Application.Outdated(string.Empty);
                }

                var method = AuthProvider.email;
                if (_registerInput.apple_sign_in != null)
                    method = AuthProvider.apple;
                string messageLoc = Text_Generic_Error;
                API.SegmentAnalytics.TrackSignUpError(
                    method: method,
                    errorSource: ErrorSource.backend,
                    errorMessage: "Exception :: " + ex.Message,
                    errorUIMessage: messageLoc
                );

                DisplaySnackbarAsync(messageLoc).SafeFireAndForget();
            }
            finally
            {
                // Runs after every outcome, including a success that has already navigated, so the
                // button returns to NotLoading and the progress visuals are refreshed.
                ButtonLoadingState = ButtonLoadingState.NotLoading;
                ApplyProgressVisuals();
            }
        });
    }

    #endregion
}
