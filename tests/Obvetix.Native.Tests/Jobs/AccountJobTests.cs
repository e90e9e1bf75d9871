using System.Text.RegularExpressions;
using Microsoft.Maui;
using Obvetix.Native.Core;
using Suzy.SDK.Backend;

namespace Obvetix.Native.Tests.Jobs;

// Jobs 3, 4, 8 and 9: create an account, verify its e-mail by the link sent and the phone by the code sent;
// log in with e-mail and password (5: no Apple sign-in on Android; 6: the password reset page; 14: suspended).
public class AccountJobTests
{
    static void SignUp(TextDevice device, string email)
    {
        device.Tap("OnboardingPage_SkipButton");
        device.Tap("WelcomePage_SignupButton");
        device.Type("Email", email);
        device.Type("Password", "Secret123!");
        device.Type("Your first name", "Ana");
        device.Type("Your last name", "Lee");
        device.Tap("CreateAccountPage_AgeConsentCheckbox");
        device.Tap("CreateAccountPage_TermsAgreementCheckbox");
        device.Tap("CreateAccountPage_LoginButton");
        device.Wait(TimeSpan.FromSeconds(1));
    }

    [Fact]
    public void A_new_member_creates_an_account_and_verifies_the_email_by_its_link()
    {
        using var device = Host.Start();
        SignUp(device, "ana@obvetix.example");

        var backend = SuzyBackend.For(AppAssumptions.API_URL);
        Assert.NotNull(backend.FindMember("ana@obvetix.example"));
        Assert.Contains("== EmailVerificationStatusPage ==", device.Screen());
        var link = TextDevice.TakePrinted().Select(l => Regex.Match(l, @"^\[email\] to ana@obvetix\.example: .*?(http\S+verify\?token=\S+)")).Last(m => m.Success).Groups[1].Value;

        device.Open(link);
        device.Wait(TimeSpan.FromSeconds(3));

        Assert.NotNull(backend.FindMember("ana@obvetix.example").User.email_verified_utc);
        Assert.Contains("== SMSVerificationPage ==", device.Screen());
        Assert.Empty(device.Crashes);
    }

    [Fact]
    public void A_new_member_verifies_the_phone_by_the_code_sent()
    {
        using var device = Host.Start();
        SignUp(device, "ana@obvetix.example");
        var link = TextDevice.TakePrinted().Select(l => Regex.Match(l, @"(http\S+verify\?token=\S+)")).Last(m => m.Success).Value;
        device.Open(link);
        device.Wait(TimeSpan.FromSeconds(3));

        device.Type("SMSVerificationPage_PhoneNumberField", "2125550134");
        device.Tap("SMSVerificationPage_OfferCheckbox");
        device.Tap("SMSVerificationPage_GetCodeButton");
        device.Wait(TimeSpan.FromSeconds(1));
        var code = SuzyBackend.For(AppAssumptions.API_URL).LastCode;
        Assert.Contains($"[sms] to +12125550134: Your Obvetix verification code is {code}", TextDevice.TakePrinted());
        device.Type("SMSVerificationPage_CodeField", code == "000000" ? "111111" : "000000");
        device.Tap("SMSVerificationPage_NextButton");
        device.Wait(TimeSpan.FromSeconds(1));
        Assert.Contains("Invalid or expired token provided.", device.Screen());

        device.Type("SMSVerificationPage_CodeField", code);
        device.Tap("SMSVerificationPage_NextButton");
        device.Wait(TimeSpan.FromSeconds(2));

        Assert.NotNull(SuzyBackend.For(AppAssumptions.API_URL).FindMember("ana@obvetix.example").User.phone_verified_utc);
        Assert.Contains("== RegistrationPage ==", device.Screen());
        Assert.Empty(device.Crashes);
    }

    [Fact]
    public void An_email_already_taken_is_refused_with_the_backends_message()
    {
        using var device = Host.Start();
        SignUp(device, "demo@obvetix.example");

        Assert.Contains("already exists", device.Screen());
        Assert.Contains("== CreateAccountPage ==", device.Screen());
    }

    [Fact]
    public void The_demo_member_logs_in_to_the_dashboard_and_a_wrong_password_is_refused()
    {
        using var device = Host.Start();
        device.Tap("OnboardingPage_SkipButton");
        device.Tap("WelcomePage_LoginButton");
        device.Type("Email", "demo@obvetix.example");
        device.Type("Password", "wrong-pass");
        device.Tap("LoginPage_LoginButton");
        device.Wait(TimeSpan.FromSeconds(1));
        Assert.Contains("Invalid password/user combination", device.Screen());

        device.Type("LoginPage_PasswordEntryField", "Demo1234!");
        device.Tap("LoginPage_LoginButton");
        device.Wait(TimeSpan.FromSeconds(2));

        var screen = device.Screen();
        Assert.Contains("== DashboardPage ==", screen);
        Assert.Contains("2500", screen);
        Assert.Empty(device.Crashes);
    }

    [Fact]
    public void The_login_screen_hides_apple_sign_in_on_android_and_opens_the_password_reset_page()
    {
        using var device = Host.Start();
        device.Tap("OnboardingPage_SkipButton");
        device.Tap("WelcomePage_LoginButton");
        Assert.DoesNotContain("LoginPage_AppleLoginButton", device.Screen());

        TextDevice.TakePrinted();
        device.Tap("LoginPage_ForgotPasswordLink");
        Assert.Contains("[browser] https://app.example/auth/forgot-password", TextDevice.TakePrinted());
    }

    [Fact]
    public void A_suspended_member_who_logs_in_learns_it_and_reads_the_guidelines()
    {
        using var device = Host.Start();
        SuzyBackend.For(AppAssumptions.API_URL).FindMember("demo@obvetix.example").User.status = Suzy.SDK.Models.UserStatus.Suspended_TOS;
        device.Tap("OnboardingPage_SkipButton");
        device.Tap("WelcomePage_LoginButton");
        device.Type("Email", "demo@obvetix.example");
        device.Type("Password", "Demo1234!");
        device.Tap("LoginPage_LoginButton");
        device.Wait(TimeSpan.FromSeconds(1));
        Assert.Contains("Account suspended", device.Screen());

        device.Tap("Obvetix Guidelines");
        device.Wait(TimeSpan.FromSeconds(1));
        Assert.Contains("<web https://support.app.example/hc/en-us/articles/quality-guidelines>", device.Screen());
        Assert.Empty(device.Crashes);
    }
}
