using Microsoft.Maui;
using Microsoft.Maui.ApplicationModel;
using Obvetix.Native.Core;
using Suzy.SDK.Backend;

namespace Obvetix.Native.Tests.Jobs;

// From the demo member's Settings tab ("Profile"): the account name, notifications, device permissions,
// privacy choices, about (privacy policy, terms, credits), support and sign out.
public class SettingsJobTests
{
    static readonly Guid SmsOptInLegal = Guid.Parse("1248700b-3e07-48df-9427-1885e1fe8213");

    static TextDevice OpenSettings()
    {
        var device = Host.LogInAsDemo();
        device.Tap("Profile");
        device.Wait(TimeSpan.FromSeconds(1));
        return device;
    }

    // The state of the check box shown after the line that reads (or carries the id) what.
    static string Box(string screen, string what)
    {
        var lines = screen.Split('\n').Select(l => l.Trim()).ToList();
        var at = lines.FindIndex(l => l == what || l == "#" + what);
        return lines.Skip(at + 1).First(l => l is "[x]" or "[ ]");
    }

    [Fact]
    public void The_member_edits_the_account_name_which_is_saved_and_shown_and_cancel_keeps_it()
    {
        using var device = OpenSettings();
        device.Tap("SettingsFragment_AccountMenu");
        device.Wait(TimeSpan.FromSeconds(1));
        var member = SuzyBackend.For(AppAssumptions.API_URL).FindMember("demo@obvetix.example");
        // an emptied first name is refused with the editor's message
        device.Type("AccountFragment_FirstNameEntryField", "");
        device.Tap("AccountFragment_SaveButton");
        device.Wait(TimeSpan.FromSeconds(2));
        Assert.Contains("First Name is required", device.Screen());
        Assert.Equal("Demo", member.User.first_name);
        device.Type("AccountFragment_FirstNameEntryField", "Dana");
        Assert.DoesNotContain("First Name is required", device.Screen());
        device.Tap("AccountFragment_SaveButton");
        device.Wait(TimeSpan.FromSeconds(2));

        Assert.Equal("Dana", member.User.first_name);
        Assert.Contains("Hi, Dana", device.Screen());

        device.Tap("SettingsFragment_AccountMenu");
        device.Wait(TimeSpan.FromSeconds(1));
        Assert.Contains("[Dana]", device.Screen());
        device.Type("AccountFragment_LastNameEntryField", "Zed");
        device.Tap("AccountFragment_CancelButton");
        device.Wait(TimeSpan.FromSeconds(1));
        device.Tap("SettingsFragment_AccountMenu");
        device.Wait(TimeSpan.FromSeconds(1));

        Assert.Equal("Member", member.User.last_name);
        Assert.Contains("[Member]", device.Screen());
        Assert.Empty(device.Crashes);
    }

    [Fact]
    public void Notifications_opt_in_and_out_of_sms_in_the_backend_and_ask_the_device_for_push()
    {
        using var device = OpenSettings();
        Permissions.SetStatus<Permissions.PostNotifications>(PermissionStatus.Unknown);
        device.Tap("SettingsFragment_NotificationsMenu");
        device.Wait(TimeSpan.FromSeconds(1));
        Assert.Equal("[ ]", Box(device.Screen(), "NotificationsFragment_SmsNotificationCheckbox"));
        Assert.Equal("[ ]", Box(device.Screen(), "NotificationsFragment_PushNotificationCheckbox"));

        device.Tap("NotificationsFragment_SmsNotificationCheckbox");
        device.Wait(TimeSpan.FromSeconds(1));
        var member = SuzyBackend.For(AppAssumptions.API_URL).FindMember("demo@obvetix.example");
        Assert.Contains(SmsOptInLegal, member.OptedInLegal);

        device.Tap("NotificationsFragment_PushNotificationCheckbox");
        Assert.Contains("Allow", device.Screen());
        device.Tap("Allow");
        device.Wait(TimeSpan.FromSeconds(1));
        Assert.Equal("[x]", Box(device.Screen(), "NotificationsFragment_PushNotificationCheckbox"));

        // shown again: the stored states
        device.Tap(ObveTixIcons.ArrowLeft);
        device.Tap("SettingsFragment_NotificationsMenu");
        device.Wait(TimeSpan.FromSeconds(1));
        Assert.Equal("[x]", Box(device.Screen(), "NotificationsFragment_SmsNotificationCheckbox"));
        Assert.Equal("[x]", Box(device.Screen(), "NotificationsFragment_PushNotificationCheckbox"));

        device.Tap("NotificationsFragment_SmsNotificationCheckbox");
        device.Wait(TimeSpan.FromSeconds(1));
        Assert.DoesNotContain(SmsOptInLegal, member.OptedInLegal);
        Assert.Equal("[ ]", Box(device.Screen(), "NotificationsFragment_SmsNotificationCheckbox"));
        Assert.Empty(device.Crashes);
    }

    [Fact]
    public void A_permission_is_asked_of_the_device_and_once_denied_the_popup_goes_to_the_settings()
    {
        using var device = OpenSettings();
        Permissions.SetStatus<Permissions.Camera>(PermissionStatus.Unknown);
        Permissions.SetStatus<Permissions.Microphone>(PermissionStatus.Unknown);
        device.Tap("SettingsFragment_PermissionsMenu");
        device.Wait(TimeSpan.FromSeconds(1));
        Assert.Equal("[ ]", Box(device.Screen(), "Camera Permissions"));
        Assert.Equal("[x]", Box(device.Screen(), "Storage Permissions"));

        device.Tap("Microphone Permissions");
        device.Tap("Allow");
        device.Wait(TimeSpan.FromSeconds(1));
        Assert.Equal("[x]", Box(device.Screen(), "Microphone Permissions"));

        device.Tap("Camera Permissions");
        device.Tap("Don't allow");
        device.Wait(TimeSpan.FromSeconds(1));
        Assert.Equal("[ ]", Box(device.Screen(), "Camera Permissions"));

        device.Tap("Camera Permissions");
        device.Wait(TimeSpan.FromSeconds(1));
        Assert.Contains("Go to your phone Settings to change camera permission on Obvetix.", device.Screen());
        TextDevice.TakePrinted();
        device.Tap("Go to Settings");
        device.Wait(TimeSpan.FromSeconds(1));

        Assert.Contains("[settings] app settings", TextDevice.TakePrinted());
        Assert.DoesNotContain("== GenericErrorPopup ==", device.Screen());
        Assert.Empty(device.Crashes);
    }

    [Fact]
    public void The_privacy_choices_page_opens_from_the_account_page()
    {
        using var device = OpenSettings();
        device.Tap("SettingsFragment_AccountMenu");
        device.Wait(TimeSpan.FromSeconds(1));
        device.Tap("Click here");
        device.Wait(TimeSpan.FromSeconds(1));

        var screen = device.Screen();
        Assert.Contains("Your Privacy Choices", screen);
        Assert.Contains($"<web {AppAssumptions.WEB_PRIVACY_REQUEST_LINK}>", screen);
        Assert.Empty(device.Crashes);
    }

    [Fact]
    public void About_shows_the_version_and_opens_the_privacy_policy_the_terms_and_the_credits()
    {
        using var device = OpenSettings();
        device.Tap("SettingsFragment_AboutMenu");
        device.Wait(TimeSpan.FromSeconds(1));
        Assert.Contains("Version", device.Screen());
        Assert.Contains("1.0.0", device.Screen());

        device.Tap("Privacy Policy");
        device.Wait(TimeSpan.FromSeconds(1));
        Assert.Contains($"<web {Core.API.Application.AppConfig.privacy_url}>", device.Screen());
        device.Tap(ObveTixIcons.ArrowLeft);
        device.Tap("Terms Of Service");
        device.Wait(TimeSpan.FromSeconds(1));
        Assert.Contains($"<web {Core.API.Application.AppConfig.terms_url}>", device.Screen());
        device.Tap(ObveTixIcons.ArrowLeft);
        device.Tap("Credits");
        device.Wait(TimeSpan.FromSeconds(1));

        Assert.Contains("Credits #MenuHeader_TitleLabel", device.Screen());
        Assert.Contains("Obvetix Native is a .NET MAUI app written in C#.", device.Screen());
        Assert.Empty(device.Crashes);
    }

    [Fact]
    public void Support_opens_the_support_site()
    {
        using var device = OpenSettings();
        device.Tap("SettingsFragment_SupportMenu");
        device.Wait(TimeSpan.FromSeconds(1));

        Assert.Contains($"<web {AppAssumptions.URL_SUPPORT_LANDING}>", device.Screen());
        Assert.Empty(device.Crashes);
    }

    [Fact]
    public void Signing_out_clears_the_stored_member_and_shows_onboarding_also_at_the_next_start()
    {
        var device = OpenSettings();
        device.Tap("SettingsFragment_SignoutMenu");
        device.Wait(TimeSpan.FromSeconds(2));

        Assert.Contains("== OnboardingPage ==", device.Screen());
        Assert.Null(Core.API.Application.Data.Database.GetUser());
        Assert.Empty(device.Crashes);

        using var again = Host.Restart(device);
        Assert.Contains("== OnboardingPage ==", again.Screen());
        Assert.Empty(again.Crashes);
    }
}
