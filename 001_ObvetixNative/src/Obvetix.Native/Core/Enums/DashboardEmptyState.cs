/*
 * Dashboard empty-state kinds with lowercase snake_case names; not_set is the zero default.
 */
namespace Obvetix.Native.Core.Enums
{
    public enum DashboardEmptyState
    {
        not_set,
        push_notifications,
        verify,
        profile,
        referrals,
        rewards,
        generic,
        inprogress_missions
    }
}
