/*
 * Shows an announcement's caption and content, then records that the user has completed its opt-in
 * when the popup is closed. The steps run in a fixed order: mark complete, pop the popup, then run
 * an optional callback supplied by the caller.
 */
using CommunityToolkit.Mvvm.Input;
using Obvetix.Native.Core;
using Obvetix.Native.Core.Parameters;
using System;
using System.Threading.Tasks;

namespace Obvetix.Native.ViewModels
{
    public class InternalAppAnnouncementViewModel : BaseViewModel<AnnouncementParameters>
    {
        #region Fields

        private string _announcementTitle;
        private string _announcementBody;
        private IAsyncRelayCommand _closeAnnouncementCommand;

        #endregion

        #region Properties

        public string AnnouncementTitle
        {
            get
            {
                return _announcementTitle;
            }
            set
            {
                SetProperty(ref _announcementTitle, value);
            }
        }

        public string AnnouncementBody
        {
            get
            {
                return _announcementBody;
            }
            set
            {
                SetProperty(ref _announcementBody, value);
            }
        }

        #endregion

        #region Methods

        /// <summary>
        /// Copies the caption and content into bindable properties once, when the popup is
        /// initialized.
        /// </summary>
        public override void OnInit()
        {
            ExecuteMethod(() =>
            {
                base.OnInit();

                AnnouncementTitle = Parameter.Announcement.caption;
                AnnouncementBody = Parameter.Announcement.content;
            });
        }

        #endregion

        #region Commands

        public IAsyncRelayCommand CloseAnnouncementCommand
        {
            get
            {
                // Created on first access and reused afterwards.
                return _closeAnnouncementCommand ??= new AsyncRelayCommand(CloseAnnouncementAsync);
            }
        }

        /// <summary>
        /// Each step is awaited in turn. If marking the announcement complete throws, the popup is
        /// not popped here and the callback does not run.
        /// </summary>
        protected Task CloseAnnouncementAsync()
        {
            return ExecuteMethodAsync(async () =>
            {
                await API.Application.UserProtocol.MarkAnnouncementOptInCompleteAsync(Parameter.Announcement);
                await API.PopupNavigation.PopIfNecessaryAsync();

                // The callback is optional and runs only after the popup has been popped.
                if (Parameter.OnCompleteOptIn != null)
                {
                    await Parameter.OnCompleteOptIn();
                }
            });
        }

        #endregion
    }
}
