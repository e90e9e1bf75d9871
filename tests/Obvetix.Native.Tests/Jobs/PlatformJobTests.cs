using Microsoft.Maui;
using Microsoft.Maui.ApplicationModel;
using Obvetix.Native.Core;
using Suzy.SDK.Backend;

namespace Obvetix.Native.Tests.Jobs;

// An outdated app, deep links, push notifications, Verisoul, offline, the
// background refresh and the API environment switch; 67: the UI-test mode on mock data that the backdoor sets; 10 and
// 11: the push and SMS prompts on the reCAPTCHA result page (10 also on the empty board).
public class PlatformJobTests
{
    const string FavoriteDrinkMission = "mission_id=59fae142-52f5-582b-88b7-898144ac1ede&brand_id=336f27e0-c917-52de-926b-7f96447bd5a4";
    const string VisaRewardGroup = "6252718d-4958-468f-b674-aa5d698d4630";

    [Fact]
    public void Obvetix_links_take_the_member_to_the_tab_they_name()
    {
        using var device = Host.LogInAsDemo();

        device.Open("obvetix://rewards");
        Assert.Contains("Visa Gift Card", device.Screen());
        device.Open("obvetix://profile");
        Assert.Contains("#SettingsFragment_AccountMenu", device.Screen());
        device.Open("obvetix://inprogress");
        Assert.Contains("Come back to finish paused surveys", device.Screen());
        device.Open("obvetix://dashboard");
        Assert.Contains("#PointsOnTile_Label", device.Screen());
        Assert.Empty(device.Crashes);
    }

    [Fact]
    public void App_links_open_the_mission_and_the_reward_group_they_carry()
    {
        using var device = Host.LogInAsDemo();

        device.Open("https://links.rewards-app.example/fpii?deep_link_value=mission&" + FavoriteDrinkMission);
        device.Wait(TimeSpan.FromSeconds(2));
        Assert.Contains("Which of these do you drink most often?", device.Screen());

        device.Open($"https://links.rewards-app.example/fpii?deep_link_value=rewardgroup&reward_group_id={VisaRewardGroup}");
        device.Wait(TimeSpan.FromSeconds(2));
        Assert.Contains("== RedeemDetailModal ==\nX #RedeemDetailModal_CloseButton\n<https://media.example/seed/virtual-visa.png>\nVisa Gift Card", device.Screen());
        Assert.Empty(device.Crashes);
    }

    [Fact]
    public void A_promotion_link_opened_before_sign_up_leads_to_the_sign_up_with_its_token()
    {
        using var device = Host.Start();

        device.Open("https://links.rewards-app.example/fpii?deep_link_value=promotion&promotion_token=SPRING25");
        device.Wait(TimeSpan.FromSeconds(1));

        Assert.Contains("Create your account", device.Screen());
        Assert.Equal("SPRING25", Core.AppPreferences.AppPreferencesUtility.GetPromotionToken());
        Assert.Empty(device.Crashes);
    }

    [Fact]
    public void Tapping_a_push_or_its_action_button_goes_where_the_push_says()
    {
        using var device = Host.LogInAsDemo();

        device.Push(null, new Dictionary<string, string> { ["uri"] = "obvetix://rewards", ["nid"] = "7" });
        Assert.Contains("Visa Gift Card", device.Screen());

        device.Push("com.braze.action.BRAZE_ACTION_CLICKED", new Dictionary<string, string>
        {
            ["uri"] = "obvetix://rewards", ["nid"] = "8", ["braze_action_index"] = "0", ["braze_action_uri"] = "obvetix://profile"
        });
        Assert.Contains("#SettingsFragment_AccountMenu", device.Screen());
        Assert.Contains(8, Com.Braze.Push.BrazeNotificationUtils.CancelledNotifications);
        Assert.Empty(device.Crashes);
    }

    [Fact]
    public void A_push_whose_key_value_pairs_name_a_reward_group_or_a_mission_opens_it()
    {
        using var device = Host.LogInAsDemo();

        device.Push(null, new Dictionary<string, string> { ["rewardgroup"] = VisaRewardGroup });
        device.Wait(TimeSpan.FromSeconds(2));
        Assert.Contains("== RedeemDetailModal ==\nX #RedeemDetailModal_CloseButton\n<https://media.example/seed/virtual-visa.png>\nVisa Gift Card", device.Screen());

        device.Tap("RedeemDetailModal_CloseButton");
        device.Push(null, new Dictionary<string, string>
        {
            ["mission"] = "1", ["mission_id"] = "59fae142-52f5-582b-88b7-898144ac1ede", ["brand_id"] = "336f27e0-c917-52de-926b-7f96447bd5a4"
        });
        device.Wait(TimeSpan.FromSeconds(2));
        Assert.Contains("Which of these do you drink most often?", device.Screen());
        Assert.Empty(device.Crashes);
    }

    [Fact]
    public void An_outdated_app_is_offered_an_update_and_a_required_update_keeps_asking()
    {
        // the installed version, as the setting OBVETIX_APP_VERSION gives it: below the backend's recommended 1.0
        Environment.SetEnvironmentVariable("OBVETIX_APP_VERSION", "0.9");
        try
        {
            var device = Host.Start();
            device.Resume();
            device.Wait(TimeSpan.FromSeconds(11)); // the app config, with the interval of the version check, comes in
            device.Resume();
            Assert.Contains("Update available", device.Screen());
            device.Tap("Update");
            Assert.DoesNotContain("Update available", device.Screen());
            Assert.Empty(device.Crashes);

            // an install below the minimum 0.1 (the program started again): the start's check requires the update
            Environment.SetEnvironmentVariable("OBVETIX_APP_VERSION", "0.0.5");
            using var old = Host.Restart(device);
            old.Wait(TimeSpan.FromSeconds(8));
            Assert.Contains("Update required", old.Screen());
            TextDevice.TakePrinted();
            old.Tap("Update");
            Assert.Contains("[browser] https://play.google.com/store/apps/details?id=com.obvetix.native", TextDevice.TakePrinted());
            Assert.Contains("Update required", old.Screen());
            Assert.Empty(old.Crashes);
        }
        finally
        {
            Environment.SetEnvironmentVariable("OBVETIX_APP_VERSION", null);
        }
    }

    [Fact]
    public void Offline_the_dashboard_shows_the_connection_error_and_recovers_back_online()
    {
        using var device = Host.LogInAsDemo();

        device.Network(false);
        device.Wait(TimeSpan.FromSeconds(1));
        Assert.Contains("Connection error", device.Screen());

        device.Network(true);
        device.Wait(TimeSpan.FromSeconds(2));
        var screen = device.Screen();
        Assert.DoesNotContain("Connection error", screen);
        Assert.Contains("#PointsOnTile_Label", screen);
        Assert.Empty(device.Crashes);
    }

    [Fact]
    public void On_start_and_resume_the_app_refreshes_its_texts_config_and_lists_from_the_backend()
    {
        using var device = Host.Start();
        var backend = SuzyBackend.For(AppAssumptions.API_URL);
        backend.Seed.app_config.feedback_url = "https://obvetix.example/feedback-new";
        device.Resume();
        device.Wait(TimeSpan.FromSeconds(11));

        Assert.Equal("https://obvetix.example/feedback-new", Core.API.Current.Application.AppConfig.feedback_url);
        var texts = Directory.GetFiles(Path.Combine(Microsoft.Maui.Storage.FileSystem.AppDataDirectory, AppAssumptions.LOCALIZATION_FOLDER_NAME));
        Assert.Contains(texts, f => File.ReadAllText(f).Contains("\"App_SessionExpired_Title\":\"Session Expired\""));
        var cached = Core.API.Current.Application.Data.Cache.FetchEthnicitiesAsync(true).Result; // what the start fetched
        Assert.Equal(backend.Seed.ethnicities.Select(e => e.ethnicity_name).Order(), cached.Select(e => e.ethnicity_name).Order());
        Assert.Empty(device.Crashes);
    }

    [Fact]
    public void Back_from_the_background_the_app_has_the_backends_privacy_policy_and_a_verisoul_session()
    {
        using var device = Host.LogInAsDemo();
        device.Sleep();
        device.Resume();
        device.Wait(TimeSpan.FromSeconds(12)); // the app config comes in

        device.Tap("Profile");
        device.Wait(TimeSpan.FromSeconds(1));
        device.Tap("SettingsFragment_AboutMenu");
        device.Wait(TimeSpan.FromSeconds(1));
        device.Tap("Privacy Policy");
        device.Wait(TimeSpan.FromSeconds(1));

        Assert.Contains("<web https://obvetix.example/privacy>", device.Screen());
        // Verisoul's page (at the config's address) made a session, which the next call (the rewards) carries
        device.Tap("Rewards");
        device.Wait(TimeSpan.FromSeconds(1));
        Assert.Equal("verisoul:" + Android.Webkit.VerisoulService.Sessions.Last(), SuzyBackend.For(AppAssumptions.API_URL).DeviceSessionId);
        Assert.Empty(device.Crashes);
    }

    [Fact]
    public void Seven_taps_on_the_login_header_switch_the_next_calls_to_the_staging_backend()
    {
        using var device = Host.Start();
        try
        {
            device.Tap("OnboardingPage_SkipButton");
            device.Tap("WelcomePage_LoginButton");
            for (int i = 0; i < 7; i++)
                device.Tap("LoginPage_EnvironmentSelectorButton");
            Assert.Contains("API environment", device.Screen());
            device.Tap("Staging");

            var staging = SuzyBackend.For(AppAssumptions.STAGING_API_URL);
            staging.FindMember("demo@obvetix.example").User.status = Suzy.SDK.Models.UserStatus.Suspended_TOS;
            device.Type("Email", "demo@obvetix.example");
            device.Type("Password", "Demo1234!");
            device.Tap("LoginPage_LoginButton");
            device.Wait(TimeSpan.FromSeconds(1));

            Assert.Contains("Account suspended", device.Screen());
            Assert.False(Core.AppPreferences.AppPreferencesUtility.IsProductionEnvironment());
            Assert.Empty(device.Crashes);
        }
        finally
        {
            AppAssumptions.IsProduction = true;
        }
    }

    [Fact]
    public void In_ui_test_mode_the_member_logs_in_and_answers_the_mock_missions_that_the_backdoor_sets()
    {
        var port = new System.Net.Sockets.TcpListener(System.Net.IPAddress.Loopback, 0);
        port.Start();
        int free = ((System.Net.IPEndPoint)port.LocalEndpoint).Port;
        port.Stop();
        using var broker = new MQTTnet.Server.MqttServerFactory().CreateMqttServer(
            new MQTTnet.Server.MqttServerOptionsBuilder().WithDefaultEndpoint().WithDefaultEndpointPort(free).Build());
        broker.StartAsync().Wait();
        AppAssumptions.IsUITestMode = true;
        AppAssumptions.BACKDOOR_MQTT_SERVER = $"localhost:{free}";
        try
        {
            using var device = Host.Start();
            // the UI tests' side (BackdoorServiceHelper), connected to the broker on this machine
            UITests.Data.BackdoorServiceHelper.MqttClient = new MQTTnet.MqttClientFactory().CreateMqttClient();
            UITests.Data.BackdoorServiceHelper.MqttClient.ConnectAsync(new MQTTnet.MqttClientOptionsBuilder().WithTcpServer("localhost", free).Build()).Wait();
            UITests.Data.BackdoorServiceHelper.SendMessageAsync(UITests.Data.BackdoorMethodNames.SetUserPoints, "4321").Wait();
            UITests.Data.BackdoorServiceHelper.SendMessageAsync(UITests.Data.BackdoorMethodNames.EnableFeature, "\"ShowPointsOnTiles\"").Wait();
            UITests.Data.BackdoorServiceHelper.SendMessageAsync(UITests.Data.BackdoorMethodNames.EnableFeature, "\"ReskinActions\"").Wait();
            UITests.Data.BackdoorServiceHelper.SendMessageAsync(UITests.Data.BackdoorMethodNames.SetMockMissionDataType, "\"SingleChoice\"").Wait();
            device.Wait(TimeSpan.FromSeconds(1));

            device.Tap("OnboardingPage_SkipButton");
            device.Tap("WelcomePage_LoginButton");
            device.Type("Email", "success@testmail.example");
            device.Type("Password", "anything1");
            device.Tap("LoginPage_LoginButton");
            device.Wait(TimeSpan.FromSeconds(2));

            Assert.Contains("4321", device.Screen());

            // the mock board offers the mission of the type the backdoor set: a single choice, then an open-ended one
            device.Tap("PointsOnTile_Label");
            device.Wait(TimeSpan.FromSeconds(2));
            Assert.Contains("Which of these do you drink most often?", device.Screen());
            device.Tap("Coffee");
            device.Tap("MultipleChoiceQuestionPage_SubmitButton");
            device.Wait(TimeSpan.FromSeconds(2));
            Assert.Contains("You've cleared the board!", device.Screen());

            UITests.Data.BackdoorServiceHelper.SendMessageAsync(UITests.Data.BackdoorMethodNames.SetMockMissionDataType, "\"OpenEnded\"").Wait();
            device.Wait(TimeSpan.FromSeconds(1));
            device.Tap("DashboardPage_EmptyStateButton");
            // the refilled board asks for push notifications first (later on a busy machine)
            for (var waited = 0; waited < 10 && !device.Screen().StartsWith("== PushNotificationPermissionPopup =="); waited++)
                device.Wait(TimeSpan.FromSeconds(1));
            device.Tap("PushNotificationPermissionPopup_CancelButton");
            device.Tap("PointsOnTile_Label");
            device.Wait(TimeSpan.FromSeconds(2));
            Assert.Contains("What did you do last weekend?", device.Screen());
            device.Type("OpenEndedFragment_Editor", "A long walk by the lake");
            device.Tap("Submit");
            device.Wait(TimeSpan.FromSeconds(2));

            Assert.Contains("You've cleared the board!", device.Screen());
            Assert.Contains("4341", device.Screen());
            Assert.Null(SuzyBackend.For(AppAssumptions.API_URL).FindMember("success@testmail.example"));
            Assert.Empty(device.Crashes);
        }
        finally
        {
            AppAssumptions.IsUITestMode = false;
            UITests.Data.BackdoorServiceHelper.DisconnectClientAsync().Wait();
            broker.StopAsync(new MQTTnet.Server.MqttServerStopOptions()).Wait();
        }
    }

    static readonly Guid SmsOptInLegal = Guid.Parse("1248700b-3e07-48df-9427-1885e1fe8213");

    [Fact]
    public void On_the_verification_result_the_member_opts_in_to_sms_in_the_backend()
    {
        using var device = Host.GetVerifiedAsRiley(solveCaptcha: true);
        Assert.StartsWith("== SMSNotificationPromptPopup ==", device.Screen());

        device.Tap("SMSNotificationPermissionPopup_ConfirmButton");
        device.Wait(TimeSpan.FromSeconds(2));

        Assert.Contains(SmsOptInLegal, SuzyBackend.For(AppAssumptions.API_URL).FindMember("riley@obvetix.example").OptedInLegal);
        Assert.DoesNotContain("SMSNotificationPromptPopup", device.Screen());
        Assert.True(Core.AppPreferences.AppPreferencesUtility.GetSMSNotificationPromptData().HasPromptedForVerification);
        Assert.Empty(device.Crashes);
    }

    [Fact]
    public void On_the_verification_result_a_member_not_asked_for_push_turns_it_on_and_the_device_allows_it()
    {
        using var device = Host.GetVerifiedAsRiley(solveCaptcha: true,
            before: () => Permissions.SetStatus<Permissions.PostNotifications>(PermissionStatus.Unknown));
        Assert.StartsWith("== PushNotificationPromptPopup ==", device.Screen());

        device.Tap("PushNotificationPermissionPopup_ConfirmButton");
        Assert.Contains("Allow", device.Screen());
        device.Tap("Allow");
        device.Wait(TimeSpan.FromSeconds(1));

        Assert.Equal(PermissionStatus.Granted, Permissions.CheckStatusAsync<Permissions.PostNotifications>().Result);
        Assert.DoesNotContain("PushNotificationPromptPopup", device.Screen());
        var promptData = Core.AppPreferences.AppPreferencesUtility.GetPushNotificationPromptData();
        Assert.True(promptData.HasPromptedForVerification);
        Assert.NotNull(promptData.LastPromptDate);
        Assert.Empty(device.Crashes);
    }

    static readonly Guid QuickCheckIn = Guid.Parse("ad1127b0-da32-5d3a-b360-455c0139fa6a");

    // Push notifications on the board: with no new missions the refilled board is empty, and its empty state asks for push
    [Fact]
    public void An_empty_board_asks_a_member_not_asked_for_push_to_turn_it_on_and_then_offers_the_rewards()
    {
        using var device = Host.LogInAsDemo(member =>
        {
            Permissions.SetStatus<Permissions.PostNotifications>(PermissionStatus.Unknown);
            foreach (var mission in SuzyBackend.For(AppAssumptions.API_URL).Seed.missions.Where(m => m.mission_id != QuickCheckIn))
                member.SkippedMissions.Add(mission.mission_id);
        });
        Host.AnswerFeelingMission(device);
        Host.CloseChallengesMilestone(device); // the instant redemption challenge's first milestone (1/3)
        device.Tap("Keep going");
        device.Wait(TimeSpan.FromSeconds(3));
        Assert.DoesNotContain("#PointsOnTile_Label", device.Screen());
        Assert.Contains("Don't miss out!", device.Screen());

        device.Tap("DashboardEmptyStateView_Button");
        device.Tap("Allow");
        device.Wait(TimeSpan.FromSeconds(2));

        Assert.Equal(PermissionStatus.Granted, Permissions.CheckStatusAsync<Permissions.PostNotifications>().Result);
        Assert.Contains("[Explore rewards] #DashboardEmptyStateView_Button", device.Screen());
        Assert.DoesNotContain("Don't miss out!", device.Screen());
        Assert.Empty(device.Crashes);
    }
}
