using Microsoft.Extensions.DependencyInjection;
using Microsoft.Maui.Storage;
using Obvetix.Native.Core;
using Obvetix.Native.Core.AppPreferences;
using Obvetix.Native.Core.Interfaces;
using Obvetix.Native.Data.Models.DeepLinkRoutes;
using Obvetix.Native.Shared;

namespace Obvetix.Native.Tests;

// What the app remembers between runs (the member's pending e-mail verification, a deep link kept until
// login) lives in its preferences file; a file it cannot read must not stop the app.
[Collection("preferences")]
public class AppPreferencesTests
{
    public AppPreferencesTests()
    {
        ServiceHelper.Current = new ServiceCollection().AddSingleton<ILogger, Logger>().BuildServiceProvider();
        AppPreferencesUtility.DeleteAppPreferences();
    }

    [Fact]
    public void A_stored_member_comes_back_until_it_is_reset()
    {
        AppPreferencesUtility.SetEmailVerificationData(new EmailVerification { Email = "member@obvetix.example", VerificationStatus = EmailVerificationStatus.Unverified });

        Assert.Equal("member@obvetix.example", AppPreferencesUtility.GetEmailVerificationData()?.Email);

        AppPreferencesUtility.ResetEmailVerificationData();
        Assert.Null(AppPreferencesUtility.GetEmailVerificationData());
    }

    [Fact]
    public void A_deep_link_kept_until_login_comes_back_as_its_route()
    {
        AppPreferencesUtility.SetDeepLinkRouteData(new PromotionDeepLinkRoute { IsLoggedInRequired = true, HasDeferredProcessing = true });

        var route = Assert.IsType<PromotionDeepLinkRoute>(AppPreferencesUtility.GetDeepLinkRouteData());
        Assert.True(route.IsLoggedInRequired && route.HasDeferredProcessing);
    }

    [Fact]
    public void An_unreadable_file_gives_fresh_preferences()
    {
        AppPreferencesUtility.SetUserWantReviewPrompt(false);
        File.WriteAllText(Path.Combine(FileSystem.AppDataDirectory, AppAssumptions.APP_PREFERENCES_FILENAME), "{ not json");

        Assert.True(AppPreferencesUtility.DoesUserWantReviewPrompt());
    }
}
