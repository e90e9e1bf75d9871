/*
 * Drives the settings tab of the dashboard as a back stack of fragments: SetFragmentAsync pushes
 * the current fragment before showing a new one, and BackAsync pops the last one and shows it
 * again. OnInit creates the stack and opens the settings menu fragment, so it has to run before
 * any other call here uses the stack.
 */
using System.Linq;
using System.Threading.Tasks;
using Obvetix.Native.Core;
using Obvetix.Native.Core.Enums;
using Obvetix.Native.Pages.Fragments.Dashboard.Settings;
using Microsoft.Maui.Controls;

namespace Obvetix.Native.ViewModels.Fragments;

public class SettingsDashboardViewModel : BaseViewModel
{
    /// <summary>
    /// Earlier fragments, newest on top; created in OnInit.
    /// </summary>
    private ListStack<SettingsDashboardFragment> _previousDashboardFragments;
    private SettingsDashboardFragment _currentSettingsDashboardFragment;

    public SettingsDashboardViewModel(INavigation navigation, DashboardViewModel dashboardViewModel) : base(
        nameof(SettingsDashboardViewModel),
        navigation,
        true)
    {
        this.DashboardViewModel = dashboardViewModel;
    }

    public DashboardViewModel DashboardViewModel { get; private set; }

    public SettingsDashboardFragment CurrentSettingsDashboardFragment
    {
        get => _currentSettingsDashboardFragment;
        set => SetProperty(ref _currentSettingsDashboardFragment, value);
    }

    public override void OnInit() => ExecuteMethod(nameof(OnInit), () =>
    {
        base.OnInit();
        _previousDashboardFragments = new ListStack<SettingsDashboardFragment>();

        var menuFragment = new SettingsMenuFragment(MenuViewModelKind.Settings, this);
        // Started without awaiting, so OnInit returns before the menu's OnAppearingAsync finishes.
        SetFragmentAsync(menuFragment).SafeFireAndForget();
    });

    public void OnAppearInTab() => ExecuteMethod(nameof(OnAppearInTab), () =>
    {
    });

    public Task SetFragmentAsync(SettingsDashboardFragment fragment, bool addCurrentToBackStack = true) =>
        ExecuteMethodAsync(nameof(SetFragmentAsync), async () =>
        {
            // Passing false for addCurrentToBackStack replaces the current fragment with no way
            // back to it. The outgoing fragment gets no OnDisappearingAsync call here, unlike in
            // BackAsync.
            if (addCurrentToBackStack && CurrentSettingsDashboardFragment != null)
            {
                _previousDashboardFragments.Push(CurrentSettingsDashboardFragment);
            }

            CurrentSettingsDashboardFragment = fragment;

            await CurrentSettingsDashboardFragment.OnAppearingAsync();
        });

    public Task BackAsync() => ExecuteMethodAsync(nameof(BackAsync), async () =>
    {
        // Popped before the current fragment's OnDisappearingAsync runs; the popped fragment then
        // becomes current and gets OnAppearingAsync again.
        var previousFragment = _previousDashboardFragments.Pop();

        await CurrentSettingsDashboardFragment.OnDisappearingAsync();
        CurrentSettingsDashboardFragment = previousFragment;

        await CurrentSettingsDashboardFragment.OnAppearingAsync();
    });

    /// <summary>
    /// Get a fragment from the backstack, per type
    /// </summary>
    /// <typeparam name="TFragment">The fragment type</typeparam>
    /// <returns>The first fragment in the backstack whose track prefix matches, otherwise null.</returns>
    public TFragment GetFragmentFromBackStack<TFragment>() where TFragment : SettingsDashboardFragment => ExecuteFunction(
        nameof(GetFragmentFromBackStack),
        () =>
        {
            // Matches on TrackPrefix equal to the type's simple name rather than on runtime type;
            // if the first match is some other type, the as cast gives null.
            var existingFragment = _previousDashboardFragments.FirstOrDefault(f => f != null && f.TrackPrefix == typeof(TFragment).Name) as TFragment;

            if (existingFragment != null)
            {
                return existingFragment;
            }

            return default;
        });
}
