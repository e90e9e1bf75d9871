/*
 * Supplies the localized texts and commands for the popup shown when submitting a redemption order
 * fails. The texts are a title, a subtitle whose default ends with a trailing space, separate
 * support and period texts, a confirm button and a support page title. Two lazily created commands
 * are bound to the popup, and the close command pops it through API.PopupNavigation.
 */
using CommunityToolkit.Mvvm.Input;
using Obvetix.Native.Core.Enums;
using Obvetix.Native.Pages;
using System.Threading.Tasks;

namespace Obvetix.Native.ViewModels
{
    public class RedemptionErrorPopupViewModel : BaseViewModel
    {
        #region Properties

        #region Text

        public string Text_Title => API.Language.Localize(I18NTokenSection.redeem, I18NToken.Redeem_Error_Title, "Uh oh something went wrong...");
        public string Text_Subtitle => API.Language.Localize(I18NTokenSection.redeem, I18NToken.Redeem_Error_Subtitle, "We've encountered a problem while submitting your order. If the problem persists, please ");
        /// <summary>
        /// The non-breaking space keeps the two words of the default support text together on one
        /// line.
        /// </summary>
        public string Text_Support => API.Language.Localize(I18NTokenSection.redeem, I18NToken.Redeem_Error_Support, "contact\u00a0support");
        public string Text_Period => API.Language.Localize(I18NTokenSection.na, I18NToken.PeriodSymbol, ".");
        public string Text_Button => API.Language.Localize(I18NTokenSection.redeem, I18NToken.Redeem_Error_Confirm, "Got it");
        public string Text_Support_Page_Title => API.Language.Localize(I18NTokenSection.menu, I18NToken.MenuPage_Support, "Support");

        #endregion

        #region Tasks

        private IAsyncRelayCommand _navigateToSupportCommand;
        /// <summary>
        /// Both commands are created on first read and cached, so bindings always receive the same
        /// instance.
        /// </summary>
        public IAsyncRelayCommand NavigateToSupportCommand => _navigateToSupportCommand ?? (_navigateToSupportCommand = new AsyncRelayCommand(NavigateToSupportAsync));

        private IAsyncRelayCommand _closeModalCommand;
        public IAsyncRelayCommand CloseModalCommand => _closeModalCommand ?? (_closeModalCommand = new AsyncRelayCommand(CloseModalAsync));

        #endregion

        #endregion

        #region Methods

        #region Commands

        #region Command Function

        /// <summary>
        /// Navigates to the support page
        /// </summary>
        private Task NavigateToSupportAsync()
        {
            return ExecuteMethodAsync(nameof(NavigateToSupportAsync), async () =>
            {
                return;
            });
        }

        public Task CloseModalAsync()
        {
            return ExecuteMethodAsync(nameof(CloseModalAsync), () =>
            {
                // Pops the topmost popup with animation, and the returned task is passed through
                // ExecuteMethodAsync.
                return API.PopupNavigation.PopAsync(true);
            });
        }

        #endregion

        #endregion

        #endregion
    }
}
