/*
 * Base class for settings dashboard fragments that hold a shared view model and compare by track
 * prefix alone. Both lifecycle hooks default to already-completed tasks run through
 * ExecuteMethodAsync, so subclasses override only the ones they need.
 */
using Obvetix.Native.Core.Elements;
using Obvetix.Native.ViewModels.Fragments;
using System;
using System.Threading.Tasks;

namespace Obvetix.Native.Pages.Fragments.Dashboard.Settings;

public abstract class SettingsDashboardFragment : BaseContentView, IEquatable<SettingsDashboardFragment>
{
    protected SettingsDashboardFragment(SettingsDashboardViewModel settingsDashboardViewModel, string trackPrefix)
        : base(trackPrefix)
    {
        SettingsDashboardViewModel = settingsDashboardViewModel;
    }

    public SettingsDashboardViewModel SettingsDashboardViewModel { get; }

    public virtual Task OnAppearingAsync() => ExecuteMethodAsync(() => Task.CompletedTask);

    public virtual Task OnDisappearingAsync() => ExecuteMethodAsync(() => Task.CompletedTask);

    /// <summary>
    /// The hash uses only TrackPrefix to stay consistent with Equals, so fragments with the same
    /// prefix count as equal; changing one means changing the other.
    /// </summary>
    public override int GetHashCode() => ExecuteFunction(() => TrackPrefix.GetHashCode());

    public bool Equals(SettingsDashboardFragment other) => ExecuteFunction(() => other != null && other.TrackPrefix == TrackPrefix);

    public override bool Equals(object obj) => ExecuteFunction(() => obj is SettingsDashboardFragment other && Equals(other));
}
