/*
 * Backs a confirmation popup shown before leaving a page. It supplies localized title, body and
 * button texts with English fallbacks, and takes a confirm and a deny callback from its parameter
 * during OnInit. Each of its two commands closes the popup first and then runs the matching
 * callback, if one was given. OnInit must run before either command is used. Otherwise both
 * callbacks are still null and the commands only close the popup.
 */
using System;
using System.Threading.Tasks;
using Obvetix.Native.Core.Enums;
using Obvetix.Native.Core.Parameters;
using Obvetix.Native.Core;
using Obvetix.Native.ViewModels.Interfaces;
using CommunityToolkit.Mvvm.Input;

namespace Obvetix.Native.ViewModels
{
    public class DeepLinkLeavePageConfirmationPopupViewModel : BaseViewModel<DeepLinkLeavePopupParameters>, IConfirmationPopupViewModel
    {
        #region Fields

        /// <summary>
        /// Set only from the popup parameter in OnInit. A null value makes the matching command
        /// only close the popup.
        /// </summary>
        private Func<Task> _confirmFunc;
        private Func<Task> _denyFunc;

        #endregion

        #region Properties

        /// <summary>
        /// Each Text_ property asks the localizer on every read for its token in the general
        /// section, with the English string as fallback.
        /// </summary>
        public string Text_Title => API.Language.Localize(I18NTokenSection.general, I18NToken.App_DeepLink_LeavePage_Title, "Leaving this page?");

        public string Text_Body => API.Language.Localize(I18NTokenSection.general, I18NToken.App_DeepLink_LeavePage_Body, "If you leave this page, your progress could be lost.");

        public string Text_ConfirmButtonText => API.Language.Localize(I18NTokenSection.general, I18NToken.App_DeepLink_LeavePage_ConfirmButtonText, "Let's go");

        public string Text_DenyButtonText => API.Language.Localize(I18NTokenSection.general, I18NToken.App_DeepLink_LeavePage_DenyButtonText, "Not now");

        public Func<Task> ConfirmFunc
        {
            get => _confirmFunc;
            private set => SetProperty(ref _confirmFunc, value);
        }

        public Func<Task> DenyFunc
        {
            get => _denyFunc;
            private set => SetProperty(ref _denyFunc, value);
        }
        #endregion

        #region Events


        #endregion

        #region Methods

        public override void OnInit()
        {
            ExecuteMethod(nameof(OnInit), () =>
            {
                base.OnInit();
                // The callbacks are read from Parameter only here, so the commands know nothing
                // about them until OnInit has run.
                ConfirmFunc = Parameter.ConfirmFunc;
                DenyFunc = Parameter.DenyFunc;
            });
        }

        #endregion
        #region IConfirmationPopupViewModel

        private IAsyncRelayCommand _confirmCommand;
        public IAsyncRelayCommand ConfirmCommand
        {
            // Built on first read and reused afterwards, so a bound view always sees the same
            // command instance.
            get { return _confirmCommand ??= new AsyncRelayCommand(ConfirmAsync); }
        }
        protected async Task ConfirmAsync()
        {
            await ExecuteMethodAsync(nameof(ConfirmAsync), async () =>
            {
                // The popup is closed before the callback is awaited, so any navigation the
                // callback does starts after this popup is gone.
                await API.PopupNavigation.PopIfNecessaryAsync();
                if (ConfirmFunc != null)
                {
                    await ConfirmFunc();
                }
            });
        }

        private IAsyncRelayCommand _denyCommand;
        public IAsyncRelayCommand DenyCommand
        {
            get { return _denyCommand ??= new AsyncRelayCommand(DenyAsync); }
        }
        protected async Task DenyAsync()
        {
            await ExecuteMethodAsync(nameof(DenyAsync), async () =>
            {
                // Same order as confirm: close first, then run the deny callback only when one was
                // supplied.
                await API.PopupNavigation.PopIfNecessaryAsync();
                if (DenyFunc != null)
                {
                    await DenyFunc();
                }
            });
        }

        #endregion
    }
}
