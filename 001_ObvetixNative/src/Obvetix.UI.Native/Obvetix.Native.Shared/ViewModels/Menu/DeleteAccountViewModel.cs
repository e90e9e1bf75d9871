/*
 * Drives the delete-account menu page and its confirmation popup. Initialize builds the header and
 * a menu of two text blocks and a button, and the button opens a DeleteAccountPopupModal that is
 * handed this instance. That gives the popup access to RequestDeleteCommand, CloseModalCommand and
 * the button state properties. A request moves DeleteButtonState through Loading and then Success
 * or NotLoading. After each change it pauses and waits for any task placed in
 * DeleteButtonAnimationTask, and only then closes the popup and either signs out or shows a
 * failure snackbar.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Threading.Tasks;
using CommunityToolkit.Mvvm.Input;
using Obvetix.Native.Core;
using Obvetix.Native.Core.Enums;
using Obvetix.Native.Core.Utilities;
using Obvetix.Native.Data.Models.UI;
using Obvetix.Native.Modals;
using Obvetix.Native.UITests.Data;
using Obvetix.Native.ViewModels.Fragments;
using Microsoft.Maui.ApplicationModel;
using Microsoft.Maui.Controls;

namespace Obvetix.Native.ViewModels.Menu
{
    /// <summary>
    /// Menu page view model whose header, menu items and commands are ready as soon as the
    /// constructor returns.
    /// </summary>
    public class DeleteAccountViewModel : MenuViewModel
    {
        #region Private Fields

        // Commands
        private IAsyncRelayCommand _showDeleteAccountModalCommand;
        private IAsyncRelayCommand _requestDeleteCommand;
        private IAsyncRelayCommand _closeModalCommand;

        // Private fields
        private Task _deleteButtonAnimationTask;
        /// <summary>
        /// Bound state of the popup's delete button; only RequestDeleteAccountAsync changes it in
        /// this class.
        /// </summary>
        private ButtonLoadingState _deleteButtonState;

        #endregion

        #region Constructors

        /// <summary>
        /// Passes its own class name as the first base argument, the slot
        /// DevicePermissionsMenuViewModel fills with its trackPrefix parameter, then builds the
        /// menu at once.
        /// </summary>
        public DeleteAccountViewModel(INavigation navigation, SettingsDashboardViewModel settingsDashboardViewModel)
        : base(nameof(DeleteAccountViewModel), navigation, settingsDashboardViewModel)
        {
            // Initialize
            Initialize();
        }

        #endregion

        #region Public properties

        /// <summary>
        /// Each text property calls Localize again on every read, passing a section, a token and an
        /// English default text.
        /// </summary>
        public string Text_Title
            => API.Language.Localize(I18NTokenSection.account, I18NToken.DeleteAccountPage_Header, "Delete Account");

        public string Text_Subtitle
            => API.Language.Localize(I18NTokenSection.account, I18NToken.DeleteAccountPage_SubHeader, "Submit a request to delete your account");

        public string Text_Explanation
            => API.Language.Localize(I18NTokenSection.account, I18NToken.DeleteAccountPage_Instructions, "We’re sorry to see you go! Please look out for an email from our support team to verify your account deletion request. Deleting your account is permanent and cannot be undone. We appreciate your time as a Obvetix® member. ");

        public string Text_Recommendation
            => API.Language.Localize(I18NTokenSection.account, I18NToken.DeleteAccountPage_Recommendation, "We recommend reading through our Privacy Policy and Terms of Service if you have questions about how Obvetix® collects, handles or processes your personal information.");

        public string Text_Delete_Button
            => API.Language.Localize(I18NTokenSection.account, I18NToken.DeleteAccountPage_Delete_Button, "Delete My Account");

        public string Text_Cancel_Button
            => API.Language.Localize(I18NTokenSection.general, I18NToken.Generic_Cancel, "Cancel");

        public string Text_Deletion_Disclaimer
            => API.Language.Localize(I18NTokenSection.account, I18NToken.DeleteAccountPage_Disclaimer, "Account will be deleted in up to 30 days of submitting this request. Once deleted, your account cannot be recovered.");

        public string Text_Modal_Title
            => API.Language.Localize(I18NTokenSection.account, I18NToken.DeleteAccountPage_Modal_Title, "Deleting Account");

        /// <summary>
        /// This title and the subtitle below are shown together in the snackbar when the deletion
        /// request does not succeed.
        /// </summary>
        public string Text_FailedRequest_Title
            => API.Language.Localize(I18NTokenSection.account, I18NToken.DeleteAccountPage_RequestFailed_Title, "Unable to submit your request");

        public string Text_FailedRequest_SubTitle
            => API.Language.Localize(I18NTokenSection.account, I18NToken.DeleteAccountPage_RequestFailed_Subtitle, "Please try again");

        #endregion

        #region Public Properites As 'Delayed Start Time Task'

        /// <summary>
        /// Filled in from outside this class; the request flow awaits it after each button state
        /// change, and a null value means there is nothing to wait for.
        /// </summary>
        public Task DeleteButtonAnimationTask
        {
            get => _deleteButtonAnimationTask;
            set => SetProperty(ref _deleteButtonAnimationTask, value);
        }

        #endregion

        #region Public State Properties

        /// <summary>
        /// SetProperty raises the change notification, so whatever is bound to this sees Loading,
        /// Success or NotLoading as soon as it is set.
        /// </summary>
        public ButtonLoadingState DeleteButtonState
        {
            get => _deleteButtonState;
            set => SetProperty(ref _deleteButtonState, value);
        }

        #endregion

        #region Public Asynchronous Commands

        public IAsyncRelayCommand ShowDeleteAccountModalCommand
        {
            // Created on first read and cached, so every later read returns the same command
            // instance.
            get => _showDeleteAccountModalCommand ?? (_showDeleteAccountModalCommand = new AsyncRelayCommand(ShowDeleteAccountModalAsync));
        }

        public Task ShowDeleteAccountModalAsync()
        {
            return ExecuteMethodAsync(nameof(ShowDeleteAccountModalAsync), async () =>
            {
                // The popup push is marshalled to the main thread, so the command works even if it
                // is started from another thread.
                await MainThread.InvokeOnMainThreadAsync(async () =>
                {
                    await API.PopupNavigation.PushAsync(new DeleteAccountPopupModal(this));
                });
            });
        }

        public IAsyncRelayCommand RequestDeleteCommand
        {
            get => _requestDeleteCommand ?? (_requestDeleteCommand = new AsyncRelayCommand(RequestDeleteAccountAsync));
        }

        private Task RequestDeleteAccountAsync()
        {
            return ExecuteMethodAsync(nameof(RequestDeleteAccountAsync), async () =>
            {
                // When offline, no request is sent and the button state is left unchanged.
                if (!HasConnectionError)
                {
                    DeleteButtonState = ButtonLoadingState.Loading;
                    // The 300 ms pause comes before DeleteButtonAnimationTask is read, so a task
                    // assigned in reaction to the Loading state within that window is awaited
                    // before the network call.
                    await Task.Delay(300);

                    if (DeleteButtonAnimationTask != null)
                        await DeleteButtonAnimationTask;

                    var success = await API.ExternalAPI.RequestAccountDeletionAsync();

                    // The == true test counts every other result as failure, including null if the
                    // result type is nullable.
                    if (success == true)
                    {
                        DeleteButtonState = ButtonLoadingState.Success;
                        await Task.Delay(300);

                        if (DeleteButtonAnimationTask != null)
                            await DeleteButtonAnimationTask;

                        // The popup is closed before SignOut, so it is not left open over whatever
                        // the sign-out shows.
                        await API.PopupNavigation.PopIfNecessaryAsync();

                        API.Application.SignOut();
                    }
                    else
                    {
                        // The button goes back to its idle state before the popup closes and the
                        // failure snackbar appears.
                        DeleteButtonState = ButtonLoadingState.NotLoading;

                        await Task.Delay(300);

                        if (DeleteButtonAnimationTask != null)
                            await DeleteButtonAnimationTask;

                        await API.PopupNavigation.PopIfNecessaryAsync();

                        await DisplaySnackbarAsync(Text_FailedRequest_Title, Text_FailedRequest_SubTitle);
                    }
                }
                else
                {
                    await DisplaySnackbarAsync(message: Text_Connection_Error_Snackbar);
                }
            });
        }

        public IAsyncRelayCommand CloseModalCommand
        {
            get => _closeModalCommand ?? (_closeModalCommand = new AsyncRelayCommand(CloseModalAsync));
        }

        /// <summary>
        /// Dismisses the confirmation popup without sending any request and without touching
        /// DeleteButtonState.
        /// </summary>
        private Task CloseModalAsync()
        {
            return ExecuteMethodAsync(nameof(CloseModalAsync), async () =>
            {
                await API.PopupNavigation.PopIfNecessaryAsync();
            });
        }

        #endregion

        #region Public Methods

        /// <summary>
        /// Public and run by the constructor; calling it again replaces MenuHead and assigns a new
        /// MenuItems collection rather than appending to the old one.
        /// </summary>
        public void Initialize()
        {
            ExecuteMethod(nameof(Initialize), () =>
            {
                MenuHead = new MenuHead
                {
                    PageTitle = Text_Title,
                    PageSubtitle = Text_Subtitle,
                    CloseIcon = CloseIconKind.arrow,
                    CloseColor = CloseIconColor.white,
                    BackCommand = BackCommand,
                    AutomationID = Automation.DeleteAccountFragment,
                };

                // Builds the two text blocks, with styles looked up by resource key and cast to
                // Style and font auto-scaling turned off, and then the button. The second block
                // gets a margin of 8 above and 16 below.
                var menuItems = new List<MenuItem>
                {
                    new MenuItem { Kind = MenuItemKind.MenuBlockDisplayItem, FormattedText = new FormattedString { Spans =  { new Span { Style = (Style) ResourcesUtility.GetStyleResource("BodyCopy"), LineHeight = 1.25, Text = Text_Explanation, FontAutoScalingEnabled = false } } } },

                    new MenuItem { Kind = MenuItemKind.MenuBlockDisplayItem, FormattedText = new FormattedString { Spans =  { new Span { Style = (Style) ResourcesUtility.GetStyleResource("BodyCopySmall"), LineHeight = 1.25, Text = Text_Recommendation, FontAutoScalingEnabled = false } } }, CustomMargin = new Thickness(0, 8, 0, 16) },

                    // Delete account
                    new MenuItem { Kind = MenuItemKind.MenuButtonItem, Title = Text_Delete_Button, OnTappedCommand = ShowDeleteAccountModalCommand }
                };

                MenuItems = new ObservableCollection<MenuItem>(menuItems);
            });
        }

        /// <summary>
        /// Only the account section is listed here.
        /// </summary>
        protected override List<I18NTokenSection> GetLanguageSections()
        {
            return ExecuteFunction(nameof(GetLanguageSections), () =>
            {
                return new List<I18NTokenSection> {
                    I18NTokenSection.account
                };
            });
        }

        #endregion
    }
}
