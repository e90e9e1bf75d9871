/*
 * Holds two flags describing how the user arrived at the dashboard.
 */
using CommunityToolkit.Mvvm.Input;

namespace Obvetix.Native.Core.Parameters;

public class DashboardPageParameters
{
    public bool IsNewUserFromRegistration { get; set; }
    public bool IsAlreadyLoggedIn { get; set; }
}
