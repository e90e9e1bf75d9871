using Android.Content;
using Android.Runtime;
using Microsoft.Maui;
using Microsoft.Maui.ApplicationModel;
using Microsoft.Maui.Hosting;
using Microsoft.Maui.Storage;
using Obvetix.Native.Core.AppPreferences;
using Suzy.SDK.Backend;

namespace Obvetix.Native.Tests.Jobs;

// Starts the app as the Android host does (the example's steps) on a fresh backend, preferences and database
// (the app's own sign-out recreates the database).
internal static class Host
{
    public static TextDevice Start() => Start(fresh: true);

    // The program stopped and started again on the same backend: the phone keeps the preferences and the database.
    public static TextDevice Restart(TextDevice running)
    {
        running.Dispose();
        return Start(fresh: false);
    }

    static TextDevice Start(bool fresh)
    {
        if (fresh) SuzyBackend.Reset();
        // a new process: the app's static queue of modals shown one after another starts empty,
        ((System.Collections.Generic.Queue<Mopups.Pages.PopupPage>)typeof(Core._NavigationExtensions)
            .GetField("_modalQueue", System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Static)!.GetValue(null)!).Clear();
        // and no view model of the program before listens to the app's messages
        CommunityToolkit.Mvvm.Messaging.WeakReferenceMessenger.Default.Reset();
        if (fresh)
        {
            Preferences.Clear();
            SecureStorage.RemoveAll();
        }
        var instrumentation = new Android.App.Instrumentation();
        instrumentation.CallApplicationOnCreate(new MainApplication(IntPtr.Zero, JniHandleOwnership.DoNotTransfer));
        if (fresh)
        {
            AppPreferencesUtility.DeleteAppPreferences();
            Core.API.Application.Data.Database.CreateDatabaseIfNecessary(true)?.Dispose();
        }

        var device = new TextDevice(MauiApp.Current!);
        SuzyBackend.MessageDelivered -= TextDevice.Print;
        SuzyBackend.MessageDelivered += TextDevice.Print;
        Suzy.SDK.Public.API.Dialogs.AlertShown -= ShowAlert;
        Suzy.SDK.Public.API.Dialogs.AlertShown += ShowAlert;
        var activity = new MainActivity { Intent = new Intent(Intent.ActionMain) };
        MainThread.InvokeOnMainThreadAsync(() => instrumentation.CallActivityOnCreate(activity, null)).Wait();
        device.WaitIdle();
        return device;
    }

    // the SDK's alerts are shown by the device, as on the phone
    static void ShowAlert(string message, string title) => TextDevice.ShowAlert(title, message, "OK");

    // The demo member logs in from the start and continues past the challenges' intro to the dashboard
    // (before: what the backend holds for the demo member differs from the seed).
    public static TextDevice LogInAsDemo(Action<Member>? before = null) => LogIn("demo@obvetix.example", "Demo1234!", before);

    // A seeded member logs in from the start and continues past the challenges' intro to the dashboard.
    public static TextDevice LogIn(string email, string password, Action<Member>? before = null)
    {
        var device = Start();
        before?.Invoke(SuzyBackend.For(Core.AppAssumptions.API_URL).FindMember(email));
        LogIn(device, email, password);
        return device;
    }

    // A seeded member logs in from the intro shown (a new install, or after a sign-out) and continues to the dashboard.
    public static void LogIn(TextDevice device, string email, string password)
    {
        device.Tap("OnboardingPage_SkipButton");
        device.Tap("WelcomePage_LoginButton");
        device.Type("Email", email);
        device.Type("LoginPage_PasswordEntryField", password);
        device.Tap("LoginPage_LoginButton");
        // the challenges' intro comes once the dashboard has fetched them (later on a busy machine)
        CloseChallengesIntro(device, comesWithin: 30);
    }

    // The +5 mission on the board (Quick check-in: "How are you feeling today?") answered "Great".
    public static void AnswerFeelingMission(TextDevice device)
    {
        device.Tap("+5");
        device.Wait(TimeSpan.FromSeconds(3));
        device.Tap("Great");
        device.Tap("MultipleChoiceQuestionPage_SubmitButton");
        device.Wait(TimeSpan.FromSeconds(3));
    }

    // The challenges' intro, queued with the other popups, is closed if it is on top (comesWithin: seconds to wait for it).
    public static void CloseChallengesIntro(TextDevice device, int comesWithin = 0)
    {
        for (var waited = 0; waited < comesWithin && !device.Screen().StartsWith("== ChallengesIntroPopup =="); waited++)
            device.Wait(TimeSpan.FromSeconds(1));
        if (!device.Screen().StartsWith("== ChallengesIntroPopup ==")) return;
        device.Tap("ChallengesIntroPopup_ContinueButton");
        device.Wait(TimeSpan.FromSeconds(1));
    }

    // Riley, whom the backend asks to get verified (seed), logs in and starts the verification the dashboard offers;
    // solveCaptcha: also taps the captcha and reaches its result page (before: the device differs from a new one).
    public static TextDevice GetVerifiedAsRiley(bool solveCaptcha = false, Action? before = null)
    {
        var device = Start();
        before?.Invoke();
        device.Tap("OnboardingPage_SkipButton");
        device.Tap("WelcomePage_LoginButton");
        device.Type("Email", "riley@obvetix.example");
        device.Type("LoginPage_PasswordEntryField", "Riley1234!");
        device.Tap("LoginPage_LoginButton");
        // the challenges' intro and the prompt to get verified come in either order (later on a busy machine)
        for (var waited = 0; waited < 10 && !device.Screen().StartsWith("== GetVerifiedPopup =="); waited++)
        {
            device.Wait(TimeSpan.FromSeconds(1));
            CloseChallengesIntro(device);
        }
        device.Tap("GetVerifiedModalPage_GetStartedButton");
        device.Wait(TimeSpan.FromSeconds(1));
        CloseChallengesIntro(device);
        if (!solveCaptcha) return device;
        // the app keeps the challenges it read for 5 seconds: else the result's board may show their intro again
        device.Wait(TimeSpan.FromSeconds(6));
        CloseChallengesIntro(device);
        device.Tap("I'm not a robot");
        device.Wait(TimeSpan.FromSeconds(2));
        CloseChallengesIntro(device);
        return device;
    }

    // A challenge's milestone popup after a mission is queued with the other popups (later on a busy machine):
    // once a popup is on top, milestones are closed while they come (a challenge's, then the streak's), until one
    // showing `until`.
    public static void CloseChallengesMilestone(TextDevice device, string? until = null)
    {
        for (var waited = 0; waited < 10 && !device.Screen().Split('\n')[0].EndsWith("Popup =="); waited++)
            device.Wait(TimeSpan.FromSeconds(1));
        while (device.Screen().StartsWith("== ChallengesMilestonePopup ==") && !(until != null && device.Screen().Contains(until)))
        {
            device.Tap("ChallengesMilestonePopup_ContinueButton");
            device.Wait(TimeSpan.FromSeconds(2));
        }
    }
}
