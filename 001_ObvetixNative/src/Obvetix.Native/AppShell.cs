using System.Reflection;
using Obvetix.Native.Modals;
using Obvetix.Native.Pages;
using Obvetix.Native.Pages.Fragments.SMSVerification;
using Obvetix.Native.Pages.Onboarding;

namespace Obvetix.Native;

/// <summary>
/// The app's shell: one route per page.
/// </summary>
public class AppShell : Shell
{
    private static readonly Type[] RootPages =
    {
        typeof(OnboardingPage), typeof(DashboardPage), typeof(EmailVerificationStatusPage), typeof(RegistrationPage), typeof(SMSVerificationPage)
    };

    public AppShell()
    {
        FlyoutBehavior = FlyoutBehavior.Disabled;
        foreach (var page in RootPages)
        {
            Items.Add(new ShellContent { Route = page.Name, ContentTemplate = new DataTemplate(page) });
        }

        foreach (var page in Assembly.GetExecutingAssembly().GetTypes()
                     .Where(t => typeof(Page).IsAssignableFrom(t) && !t.IsAbstract && t.Name.EndsWith("Page") && !RootPages.Contains(t)))
        {
            Routing.RegisterRoute(page.Name, page);
        }
    }
}
