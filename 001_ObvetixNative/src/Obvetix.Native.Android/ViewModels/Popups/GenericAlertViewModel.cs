/*
 * Shows a general alert whose title, body, button text and icon and image flags are all copied
 * from GenericAlertParameters in OnInit. The single button either runs a callback supplied by the
 * caller or dismisses the popups.
 */
using CommunityToolkit.Mvvm.Input;
using Obvetix.Native.Core;
using Obvetix.Native.Core.Parameters;
using Microsoft.Maui.Graphics;
using System;
using System.Threading.Tasks;

namespace Obvetix.Native.ViewModels
{
    public class GenericAlertViewModel : BaseViewModel<GenericAlertParameters>
    {
        #region Fields

        private string _textTitle;
        private string _textBody;
        private string _textButton;

        private Color _iconColor;
        private bool _hasIcon = false;
        private string _icon;

        private bool _hasImage;
        private string _image;

        private IAsyncRelayCommand _buttonCommand;

        #endregion

        #region Properties

        public string Text_Title
        {
            get => _textTitle;
            set => SetProperty(ref _textTitle, value);
        }

        public string Text_Body
        {
            get => _textBody;
            set => SetProperty(ref _textBody, value);
        }

        public string Text_Button
        {
            get => _textButton;
            set => SetProperty(ref _textButton, value);
        }

        public virtual Color IconColor
        {
            get => _iconColor;
            set => SetProperty(ref _iconColor, value);
        }

        public bool HasIcon
        {
            get => _hasIcon;
            set => SetProperty(ref _hasIcon, value);
        }

        public string Icon
        {
            get => _icon;
            set => SetProperty(ref _icon, value);
        }

        public bool HasImage
        {
            get => _hasImage;
            set => SetProperty(ref _hasImage, value);
        }

        public string Image
        {
            get => _image;
            set => SetProperty(ref _image, value);
        }

        #endregion

        #region Methods

        /// <summary>
        /// Copies the values once when the popup opens, so later changes to the parameter object
        /// are not picked up.
        /// </summary>
        public override void OnInit()
        {
            ExecuteMethod(() =>
            {
                base.OnInit();

                Text_Title = Parameter.Title;
                Text_Body = Parameter.Body;
                Text_Button = Parameter.ButtonText;

                HasIcon = Parameter.HasIcon;

                Image = Parameter.Image;
                HasImage = Parameter.HasImage;
            });
        }

        #endregion

        #region Commands

        public IAsyncRelayCommand ButtonCommand
        {
            get
            {
                // Created lazily on first access and then reused.
                return _buttonCommand ?? (_buttonCommand = new AsyncRelayCommand(CloseAsync));
            }
        }

        /// <summary>
        /// A ButtonFunc supplied by the caller replaces the default behaviour completely. In that
        /// case nothing is popped here, so the callback decides what happens to the alert.
        /// </summary>
        protected Task CloseAsync()
        {
            return ExecuteMethodAsync(async () =>
            {
                if (Parameter.ButtonFunc != null)
                {
                    await Parameter.ButtonFunc();
                }
                else
                {
                    // With no callback, this calls PopAllIfNecessaryAsync, unlike the single pop
                    // used by the other popups in this namespace.
                    await API.PopupNavigation.PopAllIfNecessaryAsync();
                }
            });
        }

        #endregion
    }
}
