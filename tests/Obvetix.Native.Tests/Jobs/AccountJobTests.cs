using System.Text.RegularExpressions;
using Microsoft.Maui;
using Microsoft.Maui.ApplicationModel;
using Obvetix.Native.Core;
using Suzy.SDK.Backend;

namespace Obvetix.Native.Tests.Jobs;

// Create an account, verify its e-mail by the link sent and the phone by the code sent;
// log in with e-mail and password (5: no Apple sign-in on Android; 6: the password reset page; 14: suspended).
// The registration wizard saves the profile (the new member is welcomed once); reCAPTCHA verification.
public class AccountJobTests
{
    internal static void SignUp(TextDevice device, string email, string password = "Secret123!")
    {
        device.Tap("OnboardingPage_SkipButton");
        device.Tap("WelcomePage_SignupButton");
        device.Type("Email", email);
        device.Type("Password", password);
        device.Type("Your first name", "Ana");
        device.Type("Your last name", "Lee");
        device.Tap("CreateAccountPage_AgeConsentCheckbox");
        device.Tap("CreateAccountPage_TermsAgreementCheckbox");
        device.Tap("CreateAccountPage_LoginButton");
        device.Wait(TimeSpan.FromSeconds(1));
    }

    // The tutorial board's two missions answered: the zip code, then the birthday.
    internal static void AnswerTutorialMissions(TextDevice device)
    {
        device.Tap("+5");
        device.Wait(TimeSpan.FromSeconds(2));
        device.Type("OpenEndedFragment_Editor", "97201");
        device.Tap("Submit");
        device.Wait(TimeSpan.FromSeconds(3));
        device.Tap("+5");
        device.Wait(TimeSpan.FromSeconds(2));
        device.Type("MM", "05");
        device.Type("DD", "17");
        device.Type("YYYY", "1990");
        device.Tap("MultipleChoiceQuestionPage_SubmitButton");
        device.Wait(TimeSpan.FromSeconds(3));
    }

    // The new member's e-mail link opened and phone code entered: the app goes on to the registration wizard.
    static void VerifyEmailAndPhone(TextDevice device)
    {
        device.Open(TextDevice.TakePrinted().Select(l => Regex.Match(l, @"(http\S+verify\?token=\S+)")).Last(m => m.Success).Value);
        device.Wait(TimeSpan.FromSeconds(3));
        device.Type("SMSVerificationPage_PhoneNumberField", "2125550134");
        device.Tap("SMSVerificationPage_GetCodeButton");
        device.Wait(TimeSpan.FromSeconds(1));
        device.Type("SMSVerificationPage_CodeField", SuzyBackend.For(AppAssumptions.API_URL).LastCode);
        device.Tap("SMSVerificationPage_NextButton");
        device.Wait(TimeSpan.FromSeconds(2));
    }

    [Fact]
    public void A_new_member_creates_an_account_and_verifies_the_email_by_its_link()
    {
        using var device = Host.Start();
        SignUp(device, "ana@obvetix.example", "abcdefgh");

        var backend = SuzyBackend.For(AppAssumptions.API_URL);
        Assert.Contains("Password must contain an uppercase letter", device.Screen());
        Assert.Null(backend.FindMember("ana@obvetix.example"));
        device.Tap("Ok");
        device.Type("CreateAccountPage_PasswordEntryField", "Secret123!");
        device.Tap("CreateAccountPage_LoginButton");
        device.Wait(TimeSpan.FromSeconds(1));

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
        // casey is suspended in the seed
        using var device = Host.Start();
        device.Tap("OnboardingPage_SkipButton");
        device.Tap("WelcomePage_LoginButton");
        device.Type("Email", "casey@obvetix.example");
        device.Type("Password", "Casey1234!");
        device.Tap("LoginPage_LoginButton");
        device.Wait(TimeSpan.FromSeconds(1));
        Assert.StartsWith("== AccountSuspensionModal ==", device.Screen());
        Assert.Contains("Account suspended", device.Screen());
        Assert.Null(SuzyBackend.For(AppAssumptions.API_URL).FindMember("casey@obvetix.example").User.last_login_utc);

        device.Tap("Obvetix Guidelines");
        device.Wait(TimeSpan.FromSeconds(1));
        Assert.Contains("<web https://support.app.example/hc/en-us/articles/quality-guidelines>", device.Screen());
        Assert.Empty(device.Crashes);
    }

    [Fact]
    public void A_new_member_fills_the_registration_wizard_and_the_profile_is_saved()
    {
        var device = Host.Start();
        SignUp(device, "ana@obvetix.example");
        VerifyEmailAndPhone(device);
        Assert.Contains("Step 1 of 3", device.Screen());

        device.Type("MM", "05");
        device.Type("DD", "17");
        device.Type("YYYY", "1990");
        device.Type("Your gender preference (optional)", "Female");
        device.Type("Select one", "Asian");
        device.Type("Select one", "Some college");
        device.Tap("RegistrationPage_NextButton");
        device.Type("RegistrationPage_EmploymentDropdown", "Self-employed");
        device.Type("RegistrationPage_RelationshipDropdown", "Married");
        device.Type("RegistrationPage_HouseholdDropdown", "3");
        device.Type("RegistrationPage_ParentingDropdown", "I have children at home");
        device.Tap("RegistrationPage_NextButton");
        device.Type("RegistrationPage_IncomeLevelDropdown", "$60,000 - $74,999");
        device.Type("RegistrationPage_CityTextField", "Portland");
        device.Type("RegistrationPage_StateDropdown", "Oregon");
        device.Type("RegistrationPage_ZipTextField", "97201");
        device.Tap("Finish");
        device.Wait(TimeSpan.FromSeconds(5));

        var profile = SuzyBackend.For(AppAssumptions.API_URL).FindMember("ana@obvetix.example").User.profile;
        Assert.Equal(new DateTime(1990, 5, 17), profile.birthdate?.Date);
        Assert.Equal(Suzy.SDK.Models.Gender.Female, profile.gender);
        Assert.Equal(("Asian", "Some college", "Self-employed", "Married", "3", "I have children at home"),
            (profile.ethnicity_name, profile.education_name, profile.employment_name, profile.relationship_name, profile.household_name, profile.parenting_name));
        Assert.Equal(("$60,000 - $74,999", "Portland", "OR", "97201"), (profile.income_level_name, profile.city, profile.state_short, profile.zip_code));
        // the new member is welcomed once, before or after the challenges' intro
        Host.CloseChallengesIntro(device);
        Assert.StartsWith("== WelcomePopup ==\nWelcome to Obvetix", device.Screen());
        device.Tap("SKIP");
        Host.CloseChallengesIntro(device);
        Assert.StartsWith("== DashboardPage ==", device.Screen());
        // the tutorial board's two missions (5 points each) answered: the cleared board shows the 10 points earned
        AnswerTutorialMissions(device);
        Assert.Contains("Points earned this board: 10", device.Screen());
        device = Host.Restart(device);
        device.Wait(TimeSpan.FromSeconds(2));
        Assert.DoesNotContain("WelcomePopup", device.Screen());
        Assert.Contains("== DashboardPage ==", device.Screen());
        Assert.Empty(device.Crashes);
        device.Dispose();
    }

    [Fact]
    public void A_member_asked_to_get_verified_solves_the_captcha_and_the_backends_answer_is_shown()
    {
        using var device = Host.GetVerifiedAsRiley();
        Assert.Contains("<web https://app.example [ ] I'm not a robot>", device.Screen());

        device.Tap("I'm not a robot");
        device.Wait(TimeSpan.FromSeconds(2));

        Assert.Equal(Suzy.SDK.Models.VerificationStatus.verified, SuzyBackend.For(AppAssumptions.API_URL).FindMember("riley@obvetix.example").User.verification_status);
        Assert.Contains("== ReCaptchaCompletePage ==", device.Screen());
        Assert.Contains("Full experience unlocked!", device.Screen());
        Assert.Empty(device.Crashes);
    }

    [Fact]
    public void A_captcha_token_the_widget_did_not_hand_out_is_refused_with_the_backends_message()
    {
        using var device = Host.GetVerifiedAsRiley();
        // a page script hands the bridge a token of its own
        var captcha = (Microsoft.Maui.Controls.WebView)Microsoft.Maui.Controls.Shell.Current.CurrentPage.FindByName("hybridWebView");
        MainThread.InvokeOnMainThreadAsync(() => ((Android.Webkit.WebView)captcha.Handler!.PlatformView!).EvaluateJavascript("invokeCSharpAction('forged-token')", null)).Wait();
        device.Wait(TimeSpan.FromSeconds(2));

        Assert.Equal(Suzy.SDK.Models.VerificationStatus.RECAPTCHA_FAIL, SuzyBackend.For(AppAssumptions.API_URL).FindMember("riley@obvetix.example").User.verification_status);
        Assert.Contains("The reCAPTCHA check failed.", device.Screen());
        Assert.Contains("== ReCaptchaPage ==", device.Screen());
    }

    // The wizard's first step refuses a member under 13, one of 13 to 17 without a guardian's consent, and
    // missing answers; the next step refuses empty choices too.
    [Fact]
    public void The_wizard_goes_on_only_with_an_allowed_age_the_consent_a_minor_needs_and_every_required_answer()
    {
        using var device = Host.Start();
        SignUp(device, "ana@obvetix.example");
        VerifyEmailAndPhone(device);
        device.Type("Select one", "Asian");
        device.Type("Select one", "Some college");

        device.Type("MM", "01");
        device.Type("DD", "01");
        device.Type("YYYY", (DateTime.Today.Year - 12).ToString());
        device.Tap("RegistrationPage_NextButton");
        Assert.Contains("Please complete required fields", device.Screen());
        device.Tap("Ok");
        Assert.Contains("Step 1 of 3", device.Screen());

        device.Type((DateTime.Today.Year - 12).ToString(), (DateTime.Today.Year - 15).ToString());
        Assert.Contains("I have consent from my parent or legal guardian", device.Screen());
        device.Tap("RegistrationPage_NextButton");
        device.Tap("Ok");
        Assert.Contains("You must agree to continue", device.Screen());
        Assert.Contains("Step 1 of 3", device.Screen());

        // the consent check box has no id and its label takes no tap: its command runs as the box's tap does
        MainThread.InvokeOnMainThreadAsync(() =>
            ((Obvetix.Native.ViewModels.Fragments.RegistrationFragmentTwoViewModel)((Obvetix.Native.Pages.RegistrationPage)Microsoft.Maui.Controls.Shell.Current.CurrentPage)
                .ViewModel.FragmentInfos[0].ViewModel).OnAgeConsentAcceptedTappedCommand.Execute(null)).Wait();
        device.Tap("RegistrationPage_NextButton");
        Assert.Contains("Step 2 of 3", device.Screen());

        device.Type("RegistrationPage_EmploymentDropdown", "Student");
        device.Tap("RegistrationPage_NextButton");
        Assert.Contains("Please complete required fields", device.Screen());
        device.Tap("Ok");
        Assert.Contains("Step 2 of 3", device.Screen());
        Assert.Empty(device.Crashes);
    }
}
