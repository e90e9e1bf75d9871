/*
 * Abstract base for menu screens. It holds a header, a list of menu items and a profile-image
 * flag, each raising change notifications through SetProperty for bindings. Back navigation is
 * handed to the settings dashboard view model given at construction. The analytics page name comes
 * from the header's screen name and is null while no header is set. Subclasses fill MenuHead and
 * MenuItems or override the page name, as FriendReferralsViewModel does.
 */
using System.Collections.ObjectModel;
using CommunityToolkit.Mvvm.Input;
using Obvetix.Native.Core.Enums;
using Obvetix.Native.Data.Models.UI;
using Obvetix.Native.ViewModels.Fragments;
using Suzy.SDK;
using static Obvetix.Native.Core.AppAssumptions;
using MenuItem = Obvetix.Native.Data.Models.UI.MenuItem;

namespace Obvetix.Native.ViewModels.Menu
{
    public abstract class MenuViewModel : BaseViewModel
    {
        #region Fields

        private MenuHead _menuHead;
        private ObservableCollection<MenuItem> _menuItems;
        private bool _hasProfileImage;
        private IAsyncRelayCommand _backCommand;

        #endregion


        #region Constructors

        protected MenuViewModel(string trackPrefix, INavigation navigation, SettingsDashboardViewModel settingsDashboardViewModel) : base(trackPrefix, navigation, true)
        {
            SettingsDashboardViewModel = settingsDashboardViewModel;
        }

        #endregion

        #region Properties

        protected override string AnalyticsPageName => MenuHead?.AnalyticsScreenName;
        /// <summary>
        /// Set only by the constructor. The one-argument FriendReferralsViewModel constructor
        /// passes null here.
        /// </summary>
        protected SettingsDashboardViewModel SettingsDashboardViewModel { get; private set; }
        public MenuHead MenuHead
        {
            get => _menuHead;
            set => SetProperty(ref _menuHead, value);
        }
        public ObservableCollection<MenuItem> MenuItems
        {
            get => _menuItems;
            set => SetProperty(ref _menuItems, value);
        }
        public bool HasProfileImage
        {
            get => _hasProfileImage;
            set => SetProperty(ref _hasProfileImage, value);
        }
        /// <summary>
        /// Created on first read and then cached, so every binding gets the same command instance.
        /// </summary>
        public IAsyncRelayCommand BackCommand => _backCommand ??= new AsyncRelayCommand(BackAsync);

        #endregion

        #region Commands

        protected Task BackAsync() => ExecuteMethodAsync(nameof(BackAsync), async () =>
        {
            await SettingsDashboardViewModel.BackAsync();
        });

        #endregion
    }
}
