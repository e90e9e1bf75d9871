namespace Obvetix.Native.Pages.Fragments.Dashboard.Settings;

[XamlCompilation(XamlCompilationOptions.Compile)]
public partial class SettingsFriendReferralsFragment : SettingsDashboardFragment
{
    #region Constructors

#pragma warning disable IL2120

    /// <summary>
    /// Constructs a new instance of this <see cref="SettingsFriendReferralsFragment"/>.
    /// </summary>
    public SettingsFriendReferralsFragment()
    {
        // Builds the page from its compiled XAML; named elements stay null until this runs.
        InitializeComponent();
    }

#pragma warning restore IL2120

    #endregion
}
