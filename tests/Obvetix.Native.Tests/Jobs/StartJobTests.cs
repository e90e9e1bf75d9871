namespace Obvetix.Native.Tests.Jobs;

// A new member swipes through the intro and chooses to sign up or log in.
public class StartJobTests
{
    [Fact]
    public void A_new_member_swipes_through_the_intro_to_the_welcome_screen()
    {
        using var device = Host.Start();
        Assert.Contains("Easy to play", device.Screen());

        device.Tap("OnboardingPage_NextButton");
        Assert.Contains("Easy to answer", device.Screen());
        device.Tap("OnboardingPage_PreviousButton");
        Assert.Contains("Easy to play", device.Screen());

        device.Tap("OnboardingPage_NextButton");
        device.Tap("OnboardingPage_NextButton");
        Assert.Contains("Easy to earn", device.Screen());
        device.Tap("OnboardingPage_NextButton");

        Assert.Contains("== WelcomePage ==", device.Screen());
        Assert.Empty(device.Crashes);
    }

    [Fact]
    public void The_welcome_screen_leads_to_sign_up_and_to_log_in()
    {
        using var device = Host.Start();
        device.Tap("OnboardingPage_SkipButton");

        device.Tap("WelcomePage_SignupButton");
        Assert.Contains("Create your account", device.Screen());
        device.Back();

        device.Tap("WelcomePage_LoginButton");
        Assert.Contains("== LoginPage ==", device.Screen());
        Assert.Empty(device.Crashes);
    }
}
