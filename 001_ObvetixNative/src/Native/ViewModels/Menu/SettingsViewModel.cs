/*
 * Builds the settings menu that the settings dashboard shows, and routes taps on its entries to
 * other dashboard fragments. Construction runs Initialize, which registers for two messages,
 * builds a header from the current user and fills MenuItems in display order. Most entries are
 * bound to a command created on first use. The command's handler builds a fragment and passes it
 * to SettingsDashboardViewModel.SetFragmentAsync, so moving between entries swaps the fragment
 * instead of pushing a page. The message handlers later patch the header in place or reinsert the
 * Profile entry. Sign-out clears the dashboard's current fragment before running the base
 * sign-out.
 */
using CommunityToolkit.Mvvm.Input;
using Obvetix.Native.Core;
using Obvetix.Native.Core.Enums;
using Obvetix.Native.Core.MessageData;
using Obvetix.Native.Data.Models.UI;
using Obvetix.Native.Pages.Fragments;
using Obvetix.Native.Pages.Fragments.Dashboard.Settings;
using Obvetix.Native.ViewModels.Fragments;
using Obvetix.Native.UITests.Data;
using Suzy.SDK.Models;
using Microsoft.Maui;
using Microsoft.Maui.Storage;

namespace Obvetix.Native.ViewModels.Menu
{
    /// <summary>
    /// Top-level menu view model. It relies on base-class members such as CurrentUser, Messaging,
    /// MenuHead, MenuItems, BackCommand, SignoutCommand and the ExecuteMethod/ExecuteFunction
    /// wrappers, which this file uses but does not define.
    /// </summary>
    public class SettingsViewModel : MenuViewModel
    {
        /// <summary>
        /// The base is given nameof(SettingsViewModel) and the dashboard view model. Initialize
        /// runs after the base constructor has finished, so the base members it reads are already
        /// set up. Message registration therefore happens once per instance.
        /// </summary>
        public SettingsViewModel(INavigation navigation, SettingsDashboardViewModel settingsDashboardViewModel) : base(nameof(SettingsViewModel), navigation, settingsDashboardViewModel)
        {
            Initialize();
        }

        #region Properties

        /// <summary>
        /// These label properties call Localize on every read, and the last argument is the
        /// fallback text. The header text ends with a space because it is joined directly to the
        /// first name: "Hi, " plus the first_name value gives the page title, and a null first_name
        /// gives just "Hi, ".
        /// </summary>
        public string MenuPage_HeaderText => API.Language.Localize(I18NTokenSection.menu, I18NToken.MenuPage_HeaderText, "Hi, ");
        public string AccountSettingsLabel => API.Language.Localize(I18NTokenSection.menu, I18NToken.MenuPage_MenuHead_Settings, "Settings");
        public string MyAccountLabel => API.Language.Localize(I18NTokenSection.menu, I18NToken.MenuPage_MenuSubhead_MyAccount, "Account");
        public string MyAccountSubtitleLabel => API.Language.Localize(I18NTokenSection.menu, I18NToken.MenuPage_MenuSubhead_MyAccountSubtitle, "View and manage your basic info");
        public string ProfileLabel => API.Language.Localize(I18NTokenSection.menu, I18NToken.MenuPage_MenuSubhead_Profile, "Profile");
        public string ProfileSubtitleLabel => API.Language.Localize(I18NTokenSection.menu, I18NToken.MenuPage_MenuSubhead_ProfileSubtitle, "Keep your info up-to-date");
        public string MoreLabel => API.Language.Localize(I18NTokenSection.menu, I18NToken.MenuPage_MenuHead_More, "More");
        public string SupportLabel => API.Language.Localize(I18NTokenSection.menu, I18NToken.MenuPage_MenuSubhead_Support, "Support");
        public string SupportSubtitleLabel => API.Language.Localize(I18NTokenSection.menu, I18NToken.MenuPage_MenuSubhead_SupportSubtitle, "Get help from our team");
        public string AboutLabel => API.Language.Localize(I18NTokenSection.menu, I18NToken.MenuPage_MenuSubhead_About, "About");
        public string AboutSubtitleLabel => API.Language.Localize(I18NTokenSection.menu, I18NToken.MenuPage_MenuSubhead_AboutSubtitle, "Legal, Terms, and Privacy Policy");
        public string SignoutLabel => API.Language.Localize(I18NTokenSection.menu, I18NToken.MenuPage_MenuSubhead_Signout, "Log out");
        public string RewardStatusLabel => API.Language.Localize(I18NTokenSection.menu, I18NToken.MenuPage_MenuHead_RewardStatus, "Reward status");
        public string RewardStatusSubTitleLabel => API.Language.Localize(I18NTokenSection.menu, I18NToken.MenuPage_MenuSubhead_RewardStatusSubtitle, "Keep track of your gift cards");
        public string ReferralsLabel => API.Language.Localize(I18NTokenSection.menu, I18NToken.MenuPage_MenuSubhead_Referrals, "Refer a friend");
        public string ReferralsSubTitleLabel => API.Language.Localize(I18NTokenSection.menu, I18NToken.MenuPage_MenuSubhead_ReferralsSubtitle, "Get 100 points!");

        public string Text_PermissionsTitle => API.Language.Localize(I18NTokenSection.menu, I18NToken.MenuPage_MenuSubhead_Permissions, "Permissions");
        public string Text_PermissionSubtitle => API.Language.Localize(I18NTokenSection.menu, I18NToken.MenuPage_MenuSubhead_Permissions_Subtitle, "Update your permissions here");

        public string Text_NotificationsTitle => API.Language.Localize(I18NTokenSection.menu, I18NToken.MenuPage_MenuSubhead_Notifications_Title, "Notifications");
        public string Text_NotificationsSubtitle => API.Language.Localize(I18NTokenSection.menu, I18NToken.MenuPage_MenuSubhead_Notifications_Subtitle, "Manage how we get in touch with you");

        public string Text_PrivacyChoicesTitle => API.Language.Localize(I18NTokenSection.menu, I18NToken.MenuPage_MenuSubhead_PrivacyChoices_Title, "Your Privacy Choices");
        public string Text_PrivacyChoicesSubtitle => API.Language.Localize(I18NTokenSection.menu, I18NToken.MenuPage_MenuSubhead_PrivacyChoices_Subtitle, "Manage or delete your personal information");

        /// <summary>
        /// These two labels are read from the account section, not from menu, which is the only
        /// section GetLanguageSections returns.
        /// </summary>
        public string Text_AccountManagementTitle => API.Language.Localize(I18NTokenSection.account, I18NToken.AccountManagementPage_Header, "Account Management");
        public string Text_AccountManagementSubtitle => API.Language.Localize(I18NTokenSection.account, I18NToken.AccountManagementPage_Item_SubHeader, "Manage or delete your personal information");

        #endregion

        #region Commands

        // ****************************** NavigateToReferralsCommand ******************************
        private IAsyncRelayCommand _navigateToReferralsCommand;
        /// <summary>
        /// The command is created on the first read and cached in the backing field, so later reads
        /// return the same instance. MenuItem.OnTappedCommand and any view bindings therefore share
        /// one object. All the command properties below follow this pattern.
        /// </summary>
        public IAsyncRelayCommand NavigateToReferralsCommand => _navigateToReferralsCommand ?? (_navigateToReferralsCommand = new AsyncRelayCommand(NavigateToReferralsAsync));
        /// <summary>
        /// A new fragment is built on every tap and handed the shared dashboard view model, which
        /// then shows it through SetFragmentAsync.
        /// </summary>
        private Task NavigateToReferralsAsync() => ExecuteMethodAsync(async () =>
        {
            var fragment = new SettingsFriendReferralsFragment(SettingsDashboardViewModel);
            await SettingsDashboardViewModel.SetFragmentAsync(fragment);
        });

        // ****************************** NavigateToPermissionsCommand ******************************
        private IAsyncRelayCommand _navigateToPermissionsCommand;
        public IAsyncRelayCommand NavigateToPermissionsCommand => _navigateToPermissionsCommand ?? (_navigateToPermissionsCommand = new AsyncRelayCommand(NavigateToPermissionsAsync));
        /// <summary>
        /// Declared protected, unlike its sibling handlers, so a derived view model can call it
        /// directly.
        /// </summary>
        protected Task NavigateToPermissionsAsync() => ExecuteMethodAsync(async () =>
        {
            // SettingsMenuFragment is one fragment type whose content is chosen by a
            // MenuViewModelKind. This file uses it for Permissions, About, Notifications and
            // AccountManagement.
            var fragment = new SettingsMenuFragment(MenuViewModelKind.Permissions, SettingsDashboardViewModel);
            await SettingsDashboardViewModel.SetFragmentAsync(fragment);
        });

        // ****************************** AccountCommand ******************************
        private IAsyncRelayCommand _accountCommand;
        public IAsyncRelayCommand AccountCommand => _accountCommand ?? (_accountCommand = new AsyncRelayCommand(NavigateToAccountMenuAsync));
        private Task NavigateToAccountMenuAsync() => ExecuteMethodAsync(async () =>
        {
            var fragment = new SettingsAccountFragment(SettingsDashboardViewModel);
            await SettingsDashboardViewModel.SetFragmentAsync(fragment);
        });

        // ****************************** RewardStatusCommand ******************************
        private IAsyncRelayCommand _rewardStatusCommand;
        public IAsyncRelayCommand RewardStatusCommand => _rewardStatusCommand ?? (_rewardStatusCommand = new AsyncRelayCommand(NavigateToRewardRedemptionListPageAsync));
        private Task NavigateToRewardRedemptionListPageAsync() => ExecuteMethodAsync(async () =>
        {
            var fragment = new SettingsRewardRedemptionListFragment(SettingsDashboardViewModel);
            await SettingsDashboardViewModel.SetFragmentAsync(fragment);
        });

        // ****************************** ProfileCommand ******************************
        private IAsyncRelayCommand _profileCommand;
        public IAsyncRelayCommand ProfileCommand => _profileCommand ?? (_profileCommand = new AsyncRelayCommand(NavigateToProfileMenuAsync));
        /// <summary>
        /// Public, so it can be called from outside as well as through ProfileCommand.
        /// </summary>
        public Task NavigateToProfileMenuAsync() => ExecuteMethodAsync(async () =>
        {
            // checks if user has actually completed profile
            var isProfileComplete = CurrentUser.profile.profile_state == ProfileState.Complete;
            // The destination depends on profile.profile_state. This is separate from
            // tutorial_status, which decides whether the Profile entry is listed at all. A user
            // with a Complete profile goes to the overview fragment, and any other state leads to
            // the intro fragment.
            if (isProfileComplete)
            {
                var overview_fragment = new SettingsProfileOverviewFragment(SettingsDashboardViewModel);
                await SettingsDashboardViewModel.SetFragmentAsync(overview_fragment);
            }
            else
            {
                var intro_fragment = new SettingsProfileIntroFragment(SettingsDashboardViewModel);
                await SettingsDashboardViewModel.SetFragmentAsync(intro_fragment);
            }
        });

        // ****************************** AboutCommand ******************************
        private IAsyncRelayCommand _aboutCommand;
        public IAsyncRelayCommand AboutCommand => _aboutCommand ?? (_aboutCommand = new AsyncRelayCommand(NavigateToAboutMenuAsync));
        private Task NavigateToAboutMenuAsync() => ExecuteMethodAsync(async () =>
        {
            var fragment = new SettingsMenuFragment(MenuViewModelKind.About, SettingsDashboardViewModel);
            await SettingsDashboardViewModel.SetFragmentAsync(fragment);
        });

        // ****************************** SupportCommand ******************************
        private IAsyncRelayCommand _supportCommand;
        public IAsyncRelayCommand SupportCommand => _supportCommand ?? (_supportCommand = new AsyncRelayCommand(NavigateToSupportAsync));
        private Task NavigateToSupportAsync() => ExecuteMethodAsync(async () =>
        {
            // Support opens a web fragment with its own header. The title reuses SupportLabel so
            // it matches the menu entry. An arrow close icon and the base BackCommand are used,
            // unlike the top-level menu's x icon.
            var fragment = new SettingsMenuWebFragment(new MenuHead
            {
                PageTitle = SupportLabel,
                CloseColor = CloseIconColor.white,
                CloseIcon = CloseIconKind.arrow,
                AnalyticsScreenName = "Support Page",
                AutomationID = Automation.SupportPage,
                BackCommand = BackCommand
            }, AppAssumptions.URL_SUPPORT_LANDING, SettingsDashboardViewModel);
            await SettingsDashboardViewModel.SetFragmentAsync(fragment);
        });

        // ****************************** PrivacyChoicesCommand ******************************
        private IAsyncRelayCommand _privacyChoicesCommand;
        public IAsyncRelayCommand PrivacyChoicesCommand => _privacyChoicesCommand ?? (_privacyChoicesCommand = new AsyncRelayCommand(NavigateToPrivacyChoicesAsync));
        private Task NavigateToPrivacyChoicesAsync() => ExecuteMethodAsync(async () =>
        {
            // Built the same way as Support, but loads the privacy request link and takes its
            // title from the privacy choices label.
            var fragment = new SettingsMenuWebFragment(new MenuHead
            {
                PageTitle = Text_PrivacyChoicesTitle,
                CloseColor = CloseIconColor.white,
                CloseIcon = CloseIconKind.arrow,
                AnalyticsScreenName = "Privacy Choices",
                AutomationID = Automation.PrivacyChoicesPage,
                BackCommand = BackCommand
            }, AppAssumptions.WEB_PRIVACY_REQUEST_LINK, SettingsDashboardViewModel);
            await SettingsDashboardViewModel.SetFragmentAsync(fragment);
        });

        // ****************************** NavigateToNotificationsCommand ******************************
        private IAsyncRelayCommand _navigateToNotificationsCommand;
        public IAsyncRelayCommand NavigateToNotificationsCommand => _navigateToNotificationsCommand ?? (_navigateToNotificationsCommand = new AsyncRelayCommand(NavigateToNotificationsAsync));
        private Task NavigateToNotificationsAsync() => ExecuteMethodAsync(async () =>
        {
            var fragment = new SettingsMenuFragment(MenuViewModelKind.Notifications, SettingsDashboardViewModel);
            await SettingsDashboardViewModel.SetFragmentAsync(fragment);
        });

        // ****************************** NavigateToAccountManagementCommand ******************************
        private IAsyncRelayCommand _navigateToAccountManagementCommand;
        public IAsyncRelayCommand NavigateToAccountManagementCommand => _navigateToAccountManagementCommand ?? (_navigateToAccountManagementCommand = new AsyncRelayCommand(NavigateToAccountManagementAsync));
        private Task NavigateToAccountManagementAsync() => ExecuteMethodAsync(async () =>
        {
            var fragment = new SettingsMenuFragment(MenuViewModelKind.AccountManagement, SettingsDashboardViewModel);
            await SettingsDashboardViewModel.SetFragmentAsync(fragment);
        });
        #endregion

        #region Private Methods

        /// <summary>
        /// Builds the header and the whole item list. The order of the Add calls is the display
        /// order. HandleUserTutorialStatusUpdatedMessage relies on that order when it inserts the
        /// Profile entry at index 1.
        /// </summary>
        void Initialize()
        {
            ExecuteMethod(() =>
            {
                // register for messages
                Messaging.Register<UserUpdatedMessage>(this, HandleUserUpdatedMessage);
                Messaging.Register<UserTutorialStatusUpdatedMessage>(this, HandleUserTutorialStatusUpdatedMessage);

                // Set to true regardless of whether a thumbnail exists. If ProfilePictureSource
                // ends up null, the header still carries ProfileDefaultSource separately.
                HasProfileImage = true;

                var user = CurrentUser;
                // GetThumbnail may return null, and then ProfilePictureSource below becomes null
                // through the ?. operator. Unlike HandleUserUpdatedMessage, this path does not
                // swap in the default source for a null or blank url.
                var profilePictureInfo = user.GetThumbnail();

                var firstName = user.first_name;
                // The title is built once here. Later name changes reach it only through
                // HandleUserUpdatedMessage.
                var pageTitle = MenuPage_HeaderText + firstName;
                MenuHead = new MenuHead
                {
                    PageTitle = pageTitle,
                    PageSubtitle = user.GetUserEmail(),
                    ProfileDefaultSource = AppAssumptions.PROFILE_DEFAULT_SOURCE,
                    ProfilePictureSource = profilePictureInfo?.url,
                    CloseColor = CloseIconColor.white,
                    CloseIcon = CloseIconKind.x,
                    AnalyticsScreenName = "Settings and More",
                    IsTopLevelMenu = true,
                    AutomationID = Automation.SettingsFragment
                };

                // setup MenuItems
                var newMenuItems = new List<MenuItem>();

                // A section header with no command; it stays at index 0 of the list.
                newMenuItems.Add(new MenuItem { Title = AccountSettingsLabel, Kind = MenuItemKind.MenuListHeadItem });

                // (IF USER HASN'T COMPLETED PROFILE INTRO) ProfileLabel menu item
                var tutorialStatus = user.tutorial_status ?? TutorialStatus.NotStarted;
                // A null tutorial_status counts as NotStarted above. So for any status other than
                // Complete, including null, the Profile entry is added directly after the header.
                var isProfileTutorialComplete = tutorialStatus == TutorialStatus.Complete;
                if (!isProfileTutorialComplete)
                {
                    newMenuItems.Add(new MenuItem
                    {
                        Title = ProfileLabel,
                        Subtext = ProfileSubtitleLabel,
                        Kind = MenuItemKind.MenuDisplayItem,
                        HasCaret = true,
                        OnTappedCommand = ProfileCommand,
                        CustomMargin = new Thickness(0, 0, 0, 20),
                        AutomationId = Automation.SettingsFragment_ProfileMenu
                    });
                }

                // Display entries get a 20-unit bottom margin to space them from the next entry.
                newMenuItems.Add(new MenuItem
                {
                    Title = MyAccountLabel,
                    Subtext = MyAccountSubtitleLabel,
                    Kind = MenuItemKind.MenuDisplayItem,
                    HasCaret = true,
                    OnTappedCommand = AccountCommand,
                    CustomMargin = new Thickness(0, 0, 0, 20),
                    AutomationId = Automation.SettingsFragment_AccountMenu
                });

                newMenuItems.Add(new MenuItem
                {
                    Title = Text_NotificationsTitle,
                    Subtext = Text_NotificationsSubtitle,
                    Kind = MenuItemKind.MenuDisplayItem,
                    HasCaret = true,
                    OnTappedCommand = NavigateToNotificationsCommand,
                    CustomMargin = new Thickness(0, 0, 0, 20),
                    AutomationId = Automation.SettingsFragment_NotificationsMenu
                });

                newMenuItems.Add(new MenuItem
                {
                    Title = RewardStatusLabel,
                    Subtext = RewardStatusSubTitleLabel,
                    Kind = MenuItemKind.MenuDisplayItem,
                    HasCaret = true,
                    OnTappedCommand = RewardStatusCommand,
                    CustomMargin = new Thickness(0, 0, 0, 20),
                    AutomationId = Automation.SettingsFragment_RewardStatusMenu
                });

                // This entry has no AutomationId, so it cannot be found by the AutomationId lookup
                // used in the tutorial handler.
                newMenuItems.Add(new MenuItem
                {
                    Title = ReferralsLabel,
                    Subtext = ReferralsSubTitleLabel,
                    Kind = MenuItemKind.MenuDisplayItem,
                    HasCaret = true,
                    OnTappedCommand = NavigateToReferralsCommand,
                    CustomMargin = new Thickness(0, 0, 0, 20)
                });

                // No CustomMargin here, because this entry is followed directly by a divider that
                // sets its own top spacing.
                newMenuItems.Add(new MenuItem
                {
                    Title = Text_PermissionsTitle,
                    Subtext = Text_PermissionSubtitle,
                    Kind = MenuItemKind.MenuDisplayItem,
                    HasCaret = true,
                    OnTappedCommand = NavigateToPermissionsCommand,
                    AutomationId = Automation.SettingsFragment_PermissionsMenu
                });

                // The divider ends the Settings section. Its top margin of 16 separates it from
                // the Permissions entry above.
                newMenuItems.Add(new MenuItem
                {
                    Kind = MenuItemKind.MenuDividerItem,
                    CustomMargin = new Thickness(0, 16, 0, 0)
                });

                newMenuItems.Add(new MenuItem { Title = MoreLabel, Kind = MenuItemKind.MenuListHeadItem });

                newMenuItems.Add(new MenuItem
                {
                    Title = SupportLabel,
                    Subtext = SupportSubtitleLabel,
                    Kind = MenuItemKind.MenuDisplayItem,
                    HasCaret = true,
                    OnTappedCommand = SupportCommand,
                    CustomMargin = new Thickness(0, 0, 0, 20),
                    AutomationId = Automation.SettingsFragment_SupportMenu
                });

                newMenuItems.Add(new MenuItem
                {
                    Title = AboutLabel,
                    Subtext = AboutSubtitleLabel,
                    Kind = MenuItemKind.MenuDisplayItem,
                    HasCaret = true,
                    OnTappedCommand = AboutCommand,
                    CustomMargin = new Thickness(0, 0, 0, 20),
                    AutomationId = Automation.SettingsFragment_AboutMenu
                });

                // The Account Management entry is listed only when IsIOS is true. On other
                // platforms its command is still created on first read but is never bound to an
                // entry.
                if (IsIOS)
                {
                    newMenuItems.Add(new MenuItem
                    {
                        Title = Text_AccountManagementTitle,
                        Subtext = Text_AccountManagementSubtitle,
                        Kind = MenuItemKind.MenuDisplayItem,
                        HasCaret = true,
                        OnTappedCommand = NavigateToAccountManagementCommand
                    });
                }

                newMenuItems.Add(new MenuItem
                {
                    Kind = MenuItemKind.MenuDividerItem,
                    CustomMargin = new Thickness(0, 16, 0, 0)
                });

                // Sign-out is a plain list item with no caret and a left margin of 15. Its
                // SignoutCommand comes from the base class.
                newMenuItems.Add(new MenuItem
                {
                    Title = SignoutLabel,
                    Kind = MenuItemKind.MenuListItem,
                    HasCaret = false,
                    OnTappedCommand = SignoutCommand,
                    CustomMargin = new Thickness(15, 16, 0, 10),
                    AutomationId= Automation.SettingsFragment_SignoutMenu
                });

                // Assigns a new collection built from the finished list, rather than adding items
                // one by one to the existing MenuItems.
                MenuItems = new(newMenuItems);
            });
        }

        #endregion

        #region Private Methods

        /// <summary>
        /// Runs when a UserUpdatedMessage arrives. It changes PageTitle and ProfilePictureSource on
        /// the existing MenuHead object instead of replacing it, so it depends on Initialize having
        /// set MenuHead first.
        /// </summary>
        void HandleUserUpdatedMessage(UserUpdatedMessage message)
        {
            ExecuteMethod(() =>
            {
                var user = CurrentUser;
                var firstName = user.first_name;
                var pageTitle = MenuPage_HeaderText + firstName;
                MenuHead.PageTitle = pageTitle;

                var profilePictureInfo = user.GetThumbnail();
                string profilePictureSource = AppAssumptions.PROFILE_DEFAULT_SOURCE;
                // A null thumbnail, a null url or a blank url all leave the default profile source
                // in place. Only a non-blank url replaces it.
                if (!String.IsNullOrWhiteSpace(profilePictureInfo?.url))
                {
                    profilePictureSource = profilePictureInfo.url;
                }
                MenuHead.ProfilePictureSource = profilePictureSource;
            });
        }

        /// <summary>
        /// Runs when a UserTutorialStatusUpdatedMessage arrives, and works on a copy of the current
        /// items. It only ever adds the Profile entry when the tutorial is not complete. It never
        /// removes the entry once the tutorial becomes Complete, so the entry stays until the menu
        /// is rebuilt.
        /// </summary>
        void HandleUserTutorialStatusUpdatedMessage(UserTutorialStatusUpdatedMessage message)
        {
            ExecuteMethod(() =>
            {
                var allMenuItems = MenuItems.ToList();
                var user = CurrentUser;
                // A null tutorial_status is not equal to Complete, so it passes this check. That
                // matches Initialize, which also treats null as not started.
                if (user != null && user.tutorial_status != TutorialStatus.Complete)
                {
                    // Looking the entry up by its AutomationId keeps repeated messages from
                    // inserting it twice.
                    var profileMenuItem = allMenuItems.FirstOrDefault(t => t.AutomationId == Automation.SettingsFragment_ProfileMenu);
                    if (profileMenuItem == null)
                    {
                        profileMenuItem = new MenuItem
                        {
                            Title = ProfileLabel,
                            Subtext = ProfileSubtitleLabel,
                            Kind = MenuItemKind.MenuDisplayItem,
                            HasCaret = true,
                            OnTappedCommand = ProfileCommand,
                            CustomMargin = new Thickness(0, 0, 0, 20),
                            AutomationId = Automation.SettingsFragment_ProfileMenu
                        };
                        // Index 1 is directly after the Settings header. For example, [Settings
                        // header, Account, Notifications, …] becomes [Settings header, Profile,
                        // Account, Notifications, …], the same position Initialize would have
                        // given it. MenuItems is reassigned only when an insertion actually
                        // happened.
                        allMenuItems.Insert(1, profileMenuItem);
                        MenuItems = new(allMenuItems);
                    }
                }
            });
        }

        /// <summary>
        /// Tells the base class which localization sections this view model uses. Only the menu
        /// section is listed.
        /// </summary>
        protected override List<I18NTokenSection> GetLanguageSections()
        {
            return ExecuteFunction(() =>
            {
                return new List<I18NTokenSection>
                {
                    I18NTokenSection.menu
                };
            });
        }

        /// <summary>
        /// The dashboard's current fragment is cleared first, so it no longer refers to the
        /// fragment that was showing when the base sign-out runs.
        /// </summary>
        protected override void Signout()
        {
            ExecuteMethod(() =>
            {
                SettingsDashboardViewModel.CurrentSettingsDashboardFragment = null;
                base.Signout();
            });
        }

        #endregion
    }
}
