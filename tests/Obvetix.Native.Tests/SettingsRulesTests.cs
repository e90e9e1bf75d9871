using Microsoft.Maui;
using Obvetix.Native.Core;
using Obvetix.Native.Tests.Jobs;
using Suzy.SDK.Backend;

namespace Obvetix.Native.Tests;

// The rules the settings jobs rest on: an account name is required; a permission already granted is not asked
// again, its popup offers the phone's settings or "Not now".
public class SettingsRulesTests
{
    static TextDevice OpenSettings(string menu)
    {
        var device = Host.LogInAsDemo();
        device.Tap("Profile");
        device.Wait(TimeSpan.FromSeconds(1));
        device.Tap(menu);
        device.Wait(TimeSpan.FromSeconds(1));
        return device;
    }

    [Fact]
    public void An_account_name_left_empty_is_not_saved()
    {
        using var device = OpenSettings("SettingsFragment_AccountMenu");
        device.Type("AccountFragment_FirstNameEntryField", "");
        device.Tap("AccountFragment_SaveButton");
        device.Wait(TimeSpan.FromSeconds(1));

        Assert.Equal("Demo", SuzyBackend.For(AppAssumptions.API_URL).FindMember("demo@obvetix.example").User.first_name);
        Assert.Contains("AccountFragment_SaveButton", device.Screen());
    }

    [Fact]
    public void A_granted_permission_is_not_asked_again_and_its_popup_goes_to_the_settings_or_not()
    {
        using var device = OpenSettings("SettingsFragment_PermissionsMenu");
        TextDevice.TakePrinted();
        device.Tap("Storage Permissions");
        device.Wait(TimeSpan.FromSeconds(1));
        Assert.Contains("Go to your phone Settings to change file storage access on Obvetix.", device.Screen());
        device.Tap("Not now");
        device.Wait(TimeSpan.FromSeconds(1));
        Assert.DoesNotContain("== GenericErrorPopup ==", device.Screen());
        Assert.DoesNotContain("[settings] app settings", TextDevice.TakePrinted());

        device.Tap(ObveTixIcons.ArrowLeft);
        device.Tap("SettingsFragment_NotificationsMenu");
        device.Wait(TimeSpan.FromSeconds(1));
        device.Tap("NotificationsFragment_PushNotificationCheckbox");
        device.Wait(TimeSpan.FromSeconds(1));
        Assert.Contains("Go to your phone Settings to change notification preferences on Obvetix.", device.Screen());
        device.Tap("Go to Settings");
        Assert.Contains("[settings] app settings", TextDevice.TakePrinted());
        Assert.Empty(device.Crashes);
    }
}
