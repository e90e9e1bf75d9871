/*
 * Shows the prompt that asks the user to get verified, with all four texts localized from the
 * verification section. Closing the prompt pops it and then runs an optional command supplied by
 * the caller.
 */
using CommunityToolkit.Mvvm.Input;
using Obvetix.Native.Core;
using Obvetix.Native.Core.Enums;
using Obvetix.Native.Core.Parameters;
using System.Collections.Generic;
using System.Threading.Tasks;

namespace Obvetix.Native.ViewModels
{
    public class GetVerifiedPopupViewModel : BaseViewModel<GetVerifiedParameters>
    {
        #region Fields

        private IAsyncRelayCommand _closeCommand;

        #endregion

        #region Properties

        public string Text_Title
        {
            get => API.Language.Localize(I18NTokenSection.verification, I18NToken.Get_Verified_Title, "It's time to get verified");
        }
        public string Text_Subtitle_Top
        {
            get => API.Language.Localize(I18NTokenSection.verification, I18NToken.Get_Verified_Subtitle_Top, "Unlock the full Obvetix® experience.");
        }
        public string Text_Subtitle_Bottom
        {
            get => API.Language.Localize(I18NTokenSection.verification, I18NToken.Get_Verified_Subtitle_Bottom, "Once you're verified, you can redeem your points for rewards.");
        }
        public string Text_GetStarted
        {
            get => API.Language.Localize(I18NTokenSection.verification, I18NToken.Get_Verified_Action_Button, "Get Started");
        }

        public IAsyncRelayCommand CloseCommand
        {
            get
            {
                // Created on first access and reused afterwards.
                return _closeCommand ??= new AsyncRelayCommand(CloseAsync);
            }
        }

        /// <summary>
        /// The caller's AfterClosedCommand runs only after the pop has completed and is given a
        /// null parameter. When no command is supplied, closing just pops the popup.
        /// </summary>
        protected Task CloseAsync()
        {
            return ExecuteMethodAsync(async () =>
            {
                await API.PopupNavigation.PopIfNecessaryAsync();
                Parameter.AfterClosedCommand?.Execute(null);
            });
        }

        /// <summary>
        /// Asks only for the verification section, which is the one section that all four Localize
        /// calls in this class read from.
        /// </summary>
        protected override List<I18NTokenSection> GetLanguageSections()
        {
            return ExecuteFunction(() =>
            {
                List<I18NTokenSection> sections = new List<I18NTokenSection>();

                sections.Add(I18NTokenSection.verification);

                return sections;
            });
        }

        #endregion
    }
}
