using System.Reflection;
using Obvetix.Native.Shared;

namespace Obvetix.Native.Tests;

// The feature flag service finds the AppFeature of a LaunchDarkly key through this attribute.
public class FeatureFlagKeyTests
{
    static AppFeatureLaunchDarklyAttribute FlagOf(AppFeature feature) =>
        typeof(AppFeature).GetField(feature.ToString())!.GetCustomAttribute<AppFeatureLaunchDarklyAttribute>()!;

    [Fact]
    public void A_key_matches_its_feature_whatever_its_case_and_by_either_name()
    {
        var summer = FlagOf(AppFeature.SummerTheme);
        Assert.True(summer.IsForKey("SM-1709-Summer-Theme"));
        Assert.True(summer.IsForKey("cwdt-1562-sm-1709-summer-theme"));
        Assert.False(summer.IsForKey("sm-1612-add-spring-theme"));
    }

    [Fact]
    public void A_feature_without_a_global_key_is_mobile_only()
    {
        Assert.True(FlagOf(AppFeature.EmailVerification).IsMobileOnly);
        Assert.False(FlagOf(AppFeature.SummerTheme).IsMobileOnly);
    }
}
