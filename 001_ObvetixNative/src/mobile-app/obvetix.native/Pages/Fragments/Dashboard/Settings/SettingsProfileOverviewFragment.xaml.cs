/*
 * Declares, for a partial MAUI page fragment, static Binding properties whose paths come from
 * ProfileOverviewViewModel member names via nameof. Each binding sets only a path and no source,
 * so it resolves against the BindingContext of whatever element it is applied to.
 */
using Microsoft.Maui.Controls;
using Obvetix.Native.ViewModels.Interfaces;
using Obvetix.Native.ViewModels.Profile;

namespace Obvetix.Native.Pages.Fragments.Dashboard.Settings;

/// <summary>
/// Profile Overview Fragment. Will show the User Profile Basic Information.
/// </summary>
public partial class SettingsProfileOverviewFragment : SettingsDashboardFragment, IProfileOverviewVisual, ILoadingVisual
{
#region Bindings

    /// <summary>
    /// Each property uses =&gt;, so every read builds a fresh Binding rather than returning one
    /// shared instance. nameof turns a renamed view-model member into a compile error instead of a
    /// silently broken path.
    /// </summary>
    private static Binding NavigateBackCommandBinding =>
        new(nameof(ProfileOverviewViewModel.NavigateBackCommand));

    private static Binding TitleTextBinding => new(nameof(ProfileOverviewViewModel.Title_Text));

    private static Binding SubtitleTextBinding => new(nameof(ProfileOverviewViewModel.Subtitle_Text));

    private static Binding ProfileLockStatusBinding => new(nameof(ProfileOverviewViewModel.ProfileLockStatus));

    private static Binding LockCardButtonUnlockedTextBinding => new(nameof(ProfileOverviewViewModel.LockCardButtonUnlocked_Text));

    private static Binding LockCardFirstLabelBinding => new(nameof(ProfileOverviewViewModel.LockCardFirstLabel));

    private static Binding LockCardSecondLabelLockedTextBinding => new(nameof(ProfileOverviewViewModel.LockCardSecondLabelLocked_Text));

    private static Binding LockCardThirdLabelBinding => new(nameof(ProfileOverviewViewModel.LockCardThirdLabel));

    private static Binding EditProfileCommandBinding => new(nameof(ProfileOverviewViewModel.EditProfileCommand));

    private static Binding HasLockableCardDisplayBinding => new(nameof(ProfileOverviewViewModel.HasLockableCardDisplay));

    private static Binding BonusPointsIntroTitleBinding => new(nameof(ProfileOverviewViewModel.BonusPointsIntroTitle));

    private static Binding BonusPointsCoinDisplayBinding => new(nameof(ProfileOverviewViewModel.BonusPointsCoinDisplay));

    private static Binding TextBonusPointsBodyBinding => new(nameof(ProfileOverviewViewModel.Text_Bonus_Points_Body));

    private static Binding TextUpdateProfileBinding => new(nameof(ProfileOverviewViewModel.Text_Update_Profile));

    /// <summary>
    /// Points at the same EditProfileCommand as EditProfileCommandBinding, so two controls can each
    /// take their own binding to one command.
    /// </summary>
    private static Binding UpdateProfileButtonCommandBinding => new(nameof(ProfileOverviewViewModel.EditProfileCommand));

    /// <summary>
    /// Carries only the path; the InfoCards value is read from the view model when the binding is
    /// applied.
    /// </summary>
    private static Binding InfoCardsBinding => new(nameof(ProfileOverviewViewModel.InfoCards));
#endregion


}
