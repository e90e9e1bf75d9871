/*
 * Holds the header of a menu page: title, subtitle, profile images, whether the menu is top level,
 * close icon settings, analytics and automation names, and a back command. Only PageTitle,
 * ProfilePictureSource, IsTopLevelMenu and BackCommand go through SetProperty.
 */
using System.Windows.Input;
using Obvetix.Native.Core;
using Obvetix.Native.Core.Enums;

namespace Obvetix.Native.Data.Models.UI
{
    public class MenuHead : PropertyClass
    {
        #region - Private Properties and Fields -
        string _pageTitle;
        string _profilePictureSource;
        bool _isTopLevelMenu;
        ICommand _backCommand;
        #endregion
        #region - Public Properties -
        public string PageTitle
        {
            get => _pageTitle;
            set => SetProperty (ref _pageTitle, value);
        }

        /// <summary>
        /// This and the other plain auto-properties skip SetProperty, so set them before the header
        /// is used instead of changing them later.
        /// </summary>
        public string PageSubtitle { get; set; }

        /// <summary>
        /// Held beside ProfilePictureSource. This class does not fall back from one to the other.
        /// </summary>
        public string ProfileDefaultSource { get; set; }

        public string ProfilePictureSource
        {
            get => _profilePictureSource;
            set => SetProperty(ref _profilePictureSource, value);
        }

        public bool IsTopLevelMenu
        {
            get => _isTopLevelMenu;
            set => SetProperty (ref _isTopLevelMenu, value);
        }

        public string AnalyticsScreenName { get; set; }

        public CloseIconColor CloseColor { get; set; }

        public CloseIconKind CloseIcon { get; set; }

        public CloseNavigationType CloseNavigation { get; set; }

        public string AutomationID { get; set; }

        public ICommand BackCommand
        {
            get => _backCommand;
            set => SetProperty (ref _backCommand, value);
        }
        #endregion
    }
}
