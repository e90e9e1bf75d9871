/*
 * Menu screen backed by a web page. The constructor stores the header and the URL as plain
 * properties for the view to bind to.
 */
using Obvetix.Native.Core.Enums;
using Obvetix.Native.Core.MessageData;
using Obvetix.Native.Data.Models.UI;
using Suzy.SDK;
using Obvetix.Native.ViewModels.Fragments;

namespace Obvetix.Native.ViewModels.Menu
{
    public class MenuWebViewModel : MenuViewModel
    {
        #region Constructors
        public MenuWebViewModel(INavigation navigation, SettingsDashboardViewModel settingsDashboardViewModel, MenuHead menuHead, string url) : base("MenuWebViewModel", navigation, settingsDashboardViewModel)
        {
            MenuHead = menuHead;
            URL = url;
        }
        #endregion

        #region Properties
        public string URL { get; set; }
        /// <summary>
        /// Reads MenuHead without a null check, so it expects the constructor to receive a non-null
        /// menuHead.
        /// </summary>
        protected override string AnalyticsPageName => MenuHead.AnalyticsScreenName;
        #endregion
    }
}
