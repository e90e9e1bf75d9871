/*
 * Drives the account settings screen. On construction it copies the current user's names, email
 * and phone into bindable properties, formats the phone, and builds a two-span text whose first
 * span opens the privacy-choices web page. Save checks connectivity and the two name validity
 * flags, then sends the form names with the cached user's id and email to the update API. On
 * success it tracks and identifies the user in analytics, replaces the cached user, broadcasts
 * UserUpdatedMessage and navigates back. On failure it resets the button and shows a snackbar or
 * an alert. Each button state change is followed by a short delay and an optional animation task,
 * so the view can finish animating before the next step runs.
 */
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using CommunityToolkit.Mvvm.Input;
using CommunityToolkit.Mvvm.Messaging;
using Obvetix.Native.Core;
using Obvetix.Native.Core.Enums;
using Obvetix.Native.Core.Interfaces;
using Obvetix.Native.Core.MessageData;
using Obvetix.Native.Core.Utilities;
using Obvetix.Native.Data.Models.UI;
using Obvetix.Native.Pages.Fragments.Dashboard.Settings;
using Obvetix.Native.ViewModels.Fragments;
using Suzy.SDK.Models;
using Suzy.SDK.Models.Requests;
using API = Obvetix.Native.Core.API;
using Color = Microsoft.Maui.Graphics.Color;
using Regex = System.Text.RegularExpressions.Regex;

namespace Obvetix.Native.ViewModels.Menu;

public class AccountViewModel : DevicePermissionsMenuViewModel
{
    #region Private Fields

    private bool _hasFirstNameBeenTouched;
    /// <summary>
    /// Both validity flags start false, so CanSubmit refuses to save until something sets them
    /// true.
    /// </summary>
    private bool _isFirstNameValid = false;
    private bool _isLastNameValid = false;
    private bool _hasLastNameBeenTouched;
    private string? _firstName;
    private string? _lastName;
    private string? _emailAddress;
    private string? _mobileNumber;
    private FormattedString? _pauseOrDeleteText;
    private ButtonLoadingState _buttonLoadingState;
    /// <summary>
    /// Each command is created on first access of its property and then reused. The fields are
    /// protected, so derived classes can see them.
    /// </summary>
    protected IAsyncRelayCommand? _saveCommand;
    protected IAsyncRelayCommand? _cancelCommand;
    protected IAsyncRelayCommand? _pauseOrDeleteCommand;

    #endregion


    #region Constructors

    /// <summary>
    /// Initialize runs inside the constructor, so CurrentUser must already be usable when this view
    /// model is built.
    /// </summary>
    public AccountViewModel(INavigation navigation, SettingsDashboardViewModel settingsDashboardViewModel) : base("AccountViewModel", navigation, settingsDashboardViewModel)
    {
        Initialize();
    }

    #endregion


    #region Public Properties

    #region I18N Text Properties

    public string Text_Title => API.Language.Localize(I18NTokenSection.account, I18NToken.AccountPage_HeaderText, "Account");
    public string Text_Basic_Information_Title => API.Language.Localize(I18NTokenSection.account, I18NToken.AccountPage_Basic_Information_Title, "Basic Information");
    public string Text_Basic_Information_Subtitle => API.Language.Localize(I18NTokenSection.account, I18NToken.AccountPage_Basic_Information_Subtitle, "View and manage your basic info");
    public string Text_First_Name => API.Language.Localize(I18NTokenSection.account, I18NToken.AccountPage_FirstName, "First Name");
    public string Text_Last_Name => API.Language.Localize(I18NTokenSection.account, I18NToken.AccountPage_LastName, "Last Name");
    public string Text_Email_Address => API.Language.Localize(I18NTokenSection.account, I18NToken.AccountPage_Email, "Email Address");
    public string Text_Mobile_Number => API.Language.Localize(I18NTokenSection.account, I18NToken.AccountPage_Mobile_Number, "Mobile number");
    public string Text_Accurate_Information_Before_Saving => API.Language.Localize(I18NTokenSection.account, I18NToken.AccountPage_Information_Before_Saving, "Please make sure your information is accurate before saving.");
    public string Text_Delete_Account_Click_Here => API.Language.Localize(I18NTokenSection.account, I18NToken.AccountPage_Delete_Account_Click_Here, "Click here");
    public string Text_Delete_Account_End => API.Language.Localize(I18NTokenSection.account, I18NToken.AccountPage_Delete_Account_End, " to pause or delete your account.");

    public string Text_Save => API.Language.Localize(I18NTokenSection.general, I18NToken.Generic_Save, "Save");
    public string Text_Cancel => API.Language.Localize(I18NTokenSection.account, I18NToken.Generic_Cancel, "Cancel");
    public string Text_Generic_ErrorBody => API.Language.Localize(I18NTokenSection.general, I18NToken.Generic_Error_Body, "Something went wrong. Please try again.");

    public string Text_PrivacyChoicesTitle => API.Language.Localize(I18NTokenSection.menu, I18NToken.MenuPage_MenuSubhead_PrivacyChoices_Title, "Your Privacy Choices");

    #endregion

    protected override string AnalyticsPageName => "Account";

    public bool HasFirstNameBeenTouched
    {
        get => _hasFirstNameBeenTouched;
        set => SetProperty(ref _hasFirstNameBeenTouched, value);
    }

    public bool IsFirstNameValid
    {
        get => _isFirstNameValid;
        set => SetProperty(ref _isFirstNameValid, value);
    }

    public bool IsLastNameValid
    {
        get => _isLastNameValid;
        set => SetProperty(ref _isLastNameValid, value);
    }

    public bool HasLastNameBeenTouched
    {
        get => _hasLastNameBeenTouched;
        set => SetProperty(ref _hasLastNameBeenTouched, value);
    }

    public string? FirstName
    {
        get => _firstName;
        set => SetProperty(ref _firstName, value);
    }

    public string? LastName
    {
        get => _lastName;
        set => SetProperty(ref _lastName, value);
    }

    public string? EmailAddress
    {
        get => _emailAddress;
        set => SetProperty(ref _emailAddress, value);
    }

    public string? MobileNumber
    {
        get => _mobileNumber;
        set => SetProperty(ref _mobileNumber, value);
    }

    public FormattedString? PauseOrDeleteText
    {
        get => _pauseOrDeleteText;
        set => SetProperty(ref _pauseOrDeleteText, value);
    }

    public ButtonLoadingState ButtonLoadingState
    {
        get => _buttonLoadingState;
        set => SetProperty(ref _buttonLoadingState, value);
    }

    /// <summary>
    /// Task the view can supply so that Save waits for the button animation after each state
    /// change. When it is null, only the fixed 300 ms delay applies.
    /// </summary>
    public Task? ButtonAnimationCompletionTask { get; set; }

    #region Commands

    public IAsyncRelayCommand SaveCommand => _saveCommand ??= new AsyncRelayCommand(SaveAsync);

    public Task SaveAsync()
    {
        return ExecuteMethodAsync(nameof(SaveAsync), async () =>
        {
            // The offline check comes first, so no loading state is shown and no request is made
            // without a connection.
            if (!API.Application.NetworkProtocol.IsConnectedToInternet())
            {
                await DisplaySnackbarAsync(Text_Connection_Error_Snackbar);
                return;
            }

            // Invalid names end the save without any message. Both returns here happen before the
            // try block, so the popup cleanup in finally does not run for them.
            if (!CanSubmit())
            {
                return;
            }

            // Only the names come from the form. The user id and email are taken from CurrentUser,
            // so the displayed EmailAddress, which may be email_preferred, is never sent.
            var input = new UserUpdateInput()
            {
                user_id = CurrentUser.user_id,
                email = CurrentUser.email,
                first_name = FirstName,
                last_name = LastName
            };

            try
            {
                // Showing Loading, waiting 300 ms and then awaiting any animation task gives the
                // button time to show its spinner before the network call starts.
                ButtonLoadingState = ButtonLoadingState.Loading;
                await Task.Delay(300);

                if (ButtonAnimationCompletionTask is not null)
                {
                    await ButtonAnimationCompletionTask;
                }

                var result = await API.Application.UserProtocol.UpdateUserAsync(input);

                if (result.IsSuccessResult())
                {
                    // The traits use the names returned by the server rather than the form values.
                    // The ! operators only silence nullable warnings and do not check for null.
                    var traits = new Dictionary<string, object>
                    {
                        { "first_name", result.item.first_name! },
                        { "last_name", result.item.last_name! }
                    };

                    API.SegmentAnalytics.TrackEvent("Account Updated");
                    API.SegmentAnalytics.Identify(result.item.user_id.ToString(), traits);
                    // The cached user is replaced before the message goes out, so the cache
                    // already holds the new names when UserUpdatedMessage is received.
                    API.Application.UserProtocol.ReplaceUser(result.item);

                    Messaging.Send<UserUpdatedMessage>();

                    // The success state gets the same 300 ms delay and animation wait before the
                    // screen closes.
                    ButtonLoadingState = ButtonLoadingState.Success;
                    await Task.Delay(300);

                    if (ButtonAnimationCompletionTask is not null)
                    {
                        await ButtonAnimationCompletionTask;
                    }

                    await NavigateBackAsync();
                }
                else
                {
                    // The button returns to NotLoading before any message is shown, so the user
                    // can press Save again. An error code selects a snackbar with text mapped from
                    // the result. Otherwise the server message is shown in an alert, or the
                    // generic processing text when that message is blank.
                    ButtonLoadingState = ButtonLoadingState.NotLoading;
                    if (result.error_code is not null)
                    {
                        var error = GetErrorTextFromResult(result);
                        await DisplaySnackbarAsync(error);
                    }
                    else
                    {
                        if (string.IsNullOrWhiteSpace(result.message))
                        {
                            result.message = Text_Generic_ErrorProcessing;
                        }

                        await API.Dialogs.AlertAsync(result.message);
                    }
                }
            }
            finally
            {
                // This runs after success, after failure and after an exception thrown inside the
                // try, so popup cleanup happens on every path that reached the request.
                await API.PopupNavigation.PopAllIfNecessaryAsync();
            }
        });
    }

    public IAsyncRelayCommand CancelCommand => _cancelCommand ??= new AsyncRelayCommand(CancelAsync);

    public Task CancelAsync()
    {
        return ExecuteMethodAsync(nameof(CancelAsync), async () =>
        {
            await NavigateBackAsync();
        });
    }

    /// <summary>
    /// This command is bound to the tap gesture on the "Click here" span that Initialize builds.
    /// </summary>
    public IAsyncRelayCommand PauseOrDeleteCommand => _pauseOrDeleteCommand ??= new AsyncRelayCommand(NavigateToPauseOrDeleteAccountAsync);

    public Task NavigateToPauseOrDeleteAccountAsync()
    {
        return ExecuteMethodAsync(nameof(NavigateToPauseOrDeleteAccountAsync), async () =>
        {
            // The request is tracked before navigating. The web fragment loads the privacy request
            // link, reuses this view model's BackCommand, and is handed to the settings dashboard
            // to display.
            API.SegmentAnalytics.TrackEvent("Account Disable Requested");
            var fragment = new SettingsMenuWebFragment(
                new MenuHead
                {
                    PageTitle = Text_PrivacyChoicesTitle,
                    CloseColor = CloseIconColor.white,
                    CloseIcon = CloseIconKind.arrow,
                    AnalyticsScreenName = "Privacy Choices",
                    BackCommand = BackCommand
                },
                AppAssumptions.WEB_PRIVACY_REQUEST_LINK,
                SettingsDashboardViewModel);

            await SettingsDashboardViewModel.SetFragmentAsync(fragment);
        });
    }

    #endregion Commands

    #endregion


    #region Methods

    private void Initialize()
    {
        ExecuteMethod(nameof(Initialize), () =>
        {
            // Build the menu head
            MenuHead = new MenuHead
            {
                PageTitle = Text_Title,
                CloseColor = CloseIconColor.white,
                CloseIcon = CloseIconKind.arrow
            };

            // email_preferred is used when set. A null or empty value falls back to the account
            // email.
            var user = CurrentUser;
            FirstName = user.first_name;
            LastName = user.last_name;
            EmailAddress = user.email_preferred;

            if(string.IsNullOrEmpty(EmailAddress))
            {
                EmailAddress = user.email;
            }

            if (!string.IsNullOrWhiteSpace(user.mobile_phone))
            {
                // Every non-digit is stripped, the digits are parsed as a number, and the result
                // is formatted with a custom pattern that fills placeholders from the right. For
                // example, "555-123-4567" becomes 5551234567 and then "(555) 123-4567". With 11
                // digits, such as 15551234567, the extra digit joins the leftmost group and gives
                // "(1555) 123-4567".
                var number = Regex.Replace(user.mobile_phone, "\\D", "");
                MobileNumber = double.Parse(number).ToString("(###) ###-####");
            }
            else
            {
                // Without a phone, the field shows the localized "Mobile number" label instead of
                // a value.
                MobileNumber = Text_Mobile_Number;
            }

            // The first span is the tappable link, coloured from the AccountCancelBlue resource
            // with a fixed fallback colour. The second span is plain white trailing text. Both
            // spans use the same font at size 16 with auto-scaling turned off.
            var pauseOrDeleteText = new FormattedString();

            pauseOrDeleteText.Spans.Add(new Span
            {
                FontFamily = "QuicksandMedium",
                FontSize = 16,
                TextColor = ResourcesUtility.GetColorResource("AccountCancelBlue", Color.FromArgb("#3589F9")),
                Text = Text_Delete_Account_Click_Here,
                GestureRecognizers = { new TapGestureRecognizer { Command = PauseOrDeleteCommand } },
                FontAutoScalingEnabled = false
            });

            pauseOrDeleteText.Spans.Add(new Span
            {
                FontFamily = "QuicksandMedium",
                FontSize = 16,
                TextColor = Microsoft.Maui.Graphics.Colors.White,
                Text = Text_Delete_Account_End,
                FontAutoScalingEnabled = false
            });

            PauseOrDeleteText = pauseOrDeleteText;
        });
    }

    /// <summary>
    /// Determines whether or not this model can submit its data to the backend.
    /// </summary>
    protected bool CanSubmit()
    {
        return ExecuteFunction(nameof(CanSubmit), () =>
        {
            // Only the two validity flags decide the result. The touched flags play no part here.
            return IsFirstNameValid && IsLastNameValid;
        });
    }

    /// <summary>
    /// Both Save, after success, and Cancel leave the screen through this method.
    /// </summary>
    public Task NavigateBackAsync()
    {
        return ExecuteMethodAsync(nameof(NavigateBackAsync), async () =>
        {
            await BackAsync();
        });
    }

    #region Overrides

    protected override List<I18NTokenSection> GetLanguageSections()
    {
        return ExecuteFunction(nameof(GetLanguageSections), () =>
        {
            // These are the language sections this screen asks for. They include permissions and
            // image_picker in addition to account and menu.
            return [I18NTokenSection.account, I18NTokenSection.permissions, I18NTokenSection.image_picker, I18NTokenSection.menu];
        });
    }

    #endregion Overrides

    #endregion Methods
}
