using Microsoft.Maui;
using Obvetix.Native.Core;
using Suzy.SDK.Backend;
using Suzy.SDK.Models;

namespace Obvetix.Native.Tests.Jobs;

// The demo member completes or edits the profile from Settings → Profile, a section a step of the
// form shell; the save step uploads it (UploadUserProfileAsync) and the program started again shows what was saved.
public class ProfileJobTests
{
    static UserProfile Stored => SuzyBackend.For(AppAssumptions.API_URL).FindMember("demo@obvetix.example").User.profile;

    // The demo member at Settings → Profile.
    static TextDevice OpenProfile(Action<UserProfile>? profile = null)
    {
        var device = Host.LogInAsDemo(m => profile?.Invoke(m.User.profile));
        ToProfile(device);
        return device;
    }

    static void ToProfile(TextDevice device)
    {
        device.Tap("DashboardPage_SettingsTab");
        device.Tap("SettingsFragment_ProfileMenu");
        device.Wait(TimeSpan.FromSeconds(1));
    }

    // From the overview into the form shell at its first step, then on to the given step.
    static void Edit(TextDevice device, int step)
    {
        device.Tap("Edit Profile");
        device.Wait(TimeSpan.FromSeconds(1));
        Next(device, step - 1);
    }

    static void Next(TextDevice device, int steps = 1)
    {
        for (var i = 0; i < steps; i++)
        {
            device.Tap("ProfileShellPage_NextButton");
            device.Wait(TimeSpan.FromSeconds(0.2));
        }
    }

    // On to the save step; the member confirms, saves and goes on from "profile complete" to the overview.
    static void NextAndSave(TextDevice device, int steps)
    {
        Next(device, steps);
        Assert.Contains("Is this correct?", device.Screen());
        device.Tap("ProfileShellPage_CompleteCheckbox");
        device.Tap("ProfileShellPage_Save_SaveButton");
        device.Wait(TimeSpan.FromSeconds(2));
        Assert.Contains("Your profile is now complete.", device.Screen());
        device.Tap("ProfileCompletePage_CloseButton");
        device.Wait(TimeSpan.FromSeconds(1));
    }

    // The program stopped and started again on the same backend, back at Settings → Profile.
    static string Restarted(ref TextDevice device)
    {
        device = Host.Restart(device);
        device.Wait(TimeSpan.FromSeconds(1));
        ToProfile(device);
        return device.Screen();
    }

    static void AssertRequired(TextDevice device, string step)
    {
        Next(device);
        var screen = device.Screen();
        Assert.Contains("Please complete required fields", screen);
        device.Tap("OK");
        Assert.Contains(step, device.Screen());
    }

    [Fact]
    public void Job43_a_member_with_the_profile_left_after_registration_starts_completing_it()
    {
        var device = OpenProfile(p => { p.education_id = null; p.education_name = null; p.profile_state = ProfileState.EmploymentStatusEntered; });
        Assert.Contains("Complete your profile", device.Screen());

        device.Tap("ProfileIntroPage_StartButton");
        device.Wait(TimeSpan.FromSeconds(1));
        var screen = device.Screen();
        Assert.Contains("Basic information", screen);
        Assert.Contains("Step 1 of 8", screen);
        Next(device, 3);
        AssertRequired(device, "What is your education level?");
        device.Tap("Some college");
        NextAndSave(device, 4);

        Assert.Equal(ProfileState.Complete, Stored.profile_state);
        Assert.Equal("Some college", Stored.education_name);
        Assert.Contains("Some college", Restarted(ref device));
        Assert.Empty(device.Crashes);
        device.Dispose();
    }

    [Fact]
    public void Job44_basic_information_shows_the_stored_gender_and_birthdate_and_leads_to_support()
    {
        using var device = OpenProfile();
        Edit(device, 1);
        var screen = device.Screen();
        Assert.Contains("Female #ProfileShellPage_BasicInformation_GenderLabel", screen);
        Assert.Contains("June 1, 1999 #ProfileShellPage_BasicInformation_BirthdayLabel", screen);

        device.Tap("Customer Support");
        device.Wait(TimeSpan.FromSeconds(1));
        Assert.Contains("<web https://support.app.example/hc/en-us/requests/new>", device.Screen());
        Assert.Empty(device.Crashes);
    }

    [Fact]
    public void Job45_the_address_is_changed_saved_and_shown_after_a_restart()
    {
        var device = OpenProfile();
        Edit(device, 2);
        var screen = device.Screen();
        Assert.Contains("[Springfield]", screen);
        Assert.Contains("[South Carolina v]", screen);
        device.Type("Springfield", "");
        AssertRequired(device, "Address #ProfileShellPage_Address_HeaderTitleLabel");

        device.Type("City", "Shelbyville");
        device.Type("South Carolina", "Indiana");
        device.Type("00000", "46176");
        NextAndSave(device, 6);

        Assert.Equal(("Shelbyville", "IN", "46176"), (Stored.city, Stored.state_short, Stored.zip_code));
        screen = Restarted(ref device);
        Assert.Contains("Shelbyville", screen);
        Assert.Contains("IN - Indiana", screen);
        Assert.Contains("46176", screen);
        Assert.Empty(device.Crashes);
        device.Dispose();
    }

    [Fact]
    public void Job46_the_ethnicity_is_picked_from_the_backends_list_saved_and_shown_after_a_restart()
    {
        var device = OpenProfile();
        Edit(device, 3);
        var screen = device.Screen();
        Assert.Contains("American Indian / Alaska Native", screen);
        device.Tap("Asian");
        NextAndSave(device, 5);

        Assert.Equal("Asian", Stored.ethnicity_name);
        Assert.Contains("Asian", Restarted(ref device));
        Assert.Empty(device.Crashes);
        device.Dispose();
    }

    [Fact]
    public void Job47_the_education_level_is_changed_saved_and_shown_after_a_restart()
    {
        var device = OpenProfile();
        Edit(device, 4);
        Assert.Contains("Graduate or professional degree", device.Screen());
        device.Tap("Bachelor's Degree");
        NextAndSave(device, 4);

        Assert.Equal("Bachelor's Degree", Stored.education_name);
        Assert.Contains("Bachelor's Degree", Restarted(ref device));
        Assert.Empty(device.Crashes);
        device.Dispose();
    }

    [Fact]
    public void Job48_the_employment_status_is_changed_saved_and_shown_after_a_restart()
    {
        var device = OpenProfile();
        Edit(device, 5);
        Assert.Contains("Unable to work", device.Screen());
        device.Tap("Retired");
        NextAndSave(device, 3);

        Assert.Equal("Retired", Stored.employment_name);
        Assert.Contains("Retired", Restarted(ref device));
        Assert.Empty(device.Crashes);
        device.Dispose();
    }

    [Fact]
    public void Job49_income_relationship_and_household_are_changed_saved_and_shown_after_a_restart()
    {
        var device = OpenProfile();
        Edit(device, 6);
        var screen = device.Screen();
        Assert.Contains("[Married v]", screen);
        Assert.Contains("[$25,000 - $34,999 v]", screen);
        device.Type("Married", "Single, never married");
        device.Type("$25,000 - $34,999", "$60,000 - $74,999");
        device.Tap("2");
        NextAndSave(device, 2);

        Assert.Equal(("Single, never married", "$60,000 - $74,999", "2"), (Stored.relationship_name, Stored.income_level_name, Stored.household_name));
        screen = Restarted(ref device);
        Assert.Contains("Single, never married", screen);
        Assert.Contains("$60,000 - $74,999", screen);
        Assert.Empty(device.Crashes);
        device.Dispose();
    }

    [Fact]
    public void Job50_children_at_home_are_added_and_removed_and_the_parenting_saved()
    {
        var device = OpenProfile();
        Edit(device, 7);
        device.Tap("I have children at home");
        device.Tap("5+");
        device.Tap("Add Child");
        Assert.Contains("Child 6", device.Screen());
        device.Tap(ObveTixIcons.MinusCircle);
        Assert.DoesNotContain("Child 1 ", device.Screen());
        device.Tap("1");
        Assert.Single(device.Screen().Split('\n'), l => l.StartsWith("Child "));
        device.Tap("Female");
        device.Type("YYYY", "2099");
        Assert.Contains("Please enter a valid year", device.Screen());
        device.Type("2099", "2015");
        Assert.DoesNotContain("Please enter a valid year", device.Screen());
        NextAndSave(device, 1);

        Assert.Equal("I have children at home", Stored.parenting_name);
        Assert.Equal(2015, Assert.Single(Stored.children_details).birth_year_utc?.Year);
        Assert.Contains("I have children at home", Restarted(ref device));
        Assert.Empty(device.Crashes);
        device.Dispose();
    }

    [Fact]
    public void Job51_the_overview_shows_the_saved_answers_and_a_section_picked_at_the_save_step_is_edited()
    {
        using var device = OpenProfile();
        var screen = device.Screen();
        foreach (var saved in new[] { "Female", "06/01/1999", "White / Caucasian", "SC - South Carolina", "100 Sample Street", "Springfield", "High school graduate or equivalent", "Employed full-time", "$25,000 - $34,999", "Married", "I don't have any children" })
            Assert.Contains(saved, screen);

        Edit(device, 8);
        device.Tap("Education & Employment");
        Assert.Contains("What is your education level?", device.Screen());
        device.Tap("Some high school");
        NextAndSave(device, 4);

        Assert.Equal("Some high school", Stored.education_name);
        screen = device.Screen();
        Assert.Contains("Some high school", screen);
        Assert.Contains("You can edit again on", screen);
        device.Tap("ProfileOverviewPage_BackButton");
        Assert.Contains("#SettingsFragment_ProfileMenu", device.Screen());
        Assert.Empty(device.Crashes);
    }

    // Rules the sections rest on: each step's required answers, left empty, keep the member on the step with the app's message.
    [Fact]
    public void Every_steps_required_answers_left_empty_keep_the_member_on_the_step_with_the_apps_message()
    {
        using var device = OpenProfile(p =>
        {
            p.city = null;
            p.ethnicity_id = p.education_id = p.relationship_id = p.income_level_id = p.household_id = p.parenting_id = null;
            p.profile_state = ProfileState.EmploymentStatusEntered;
        });
        device.Tap("ProfileIntroPage_StartButton");
        device.Wait(TimeSpan.FromSeconds(1));
        Next(device);
        AssertRequired(device, "Address #ProfileShellPage_Address_HeaderTitleLabel");
        device.Type("City", "Shelbyville");
        Next(device);
        AssertRequired(device, "What is your ethnicity?");
        device.Tap("Asian");
        Next(device);
        AssertRequired(device, "What is your education level?");
        device.Tap("Some college");
        Next(device, 2);
        AssertRequired(device, "Income & Household #ProfileShellPage_Income_HeaderTitleLabel");
        device.Type("ProfileShellPage_Income_RelationshipStatusDropDown", "Married");
        AssertRequired(device, "Income & Household #ProfileShellPage_Income_HeaderTitleLabel");
        device.Type("ProfileShellPage_Income_HouseholdIncomeDropDown", "Under $25,000");
        AssertRequired(device, "Income & Household #ProfileShellPage_Income_HeaderTitleLabel");
        device.Tap("3");
        Next(device);
        AssertRequired(device, "Are you a parent?");
        device.Tap("I don't have any children");
        Next(device);

        Assert.Contains("Is this correct?", device.Screen());
        Assert.Null(Stored.ethnicity_id);
        Assert.Empty(device.Crashes);
    }

    // The form shell's steps: Next and the back arrow move one step, the step keeps what was entered, back from the first
    // step leaves the shell unsaved; saving needs the confirmation.
    [Fact]
    public void The_form_shell_moves_a_step_at_a_time_and_saves_only_when_confirmed()
    {
        using var device = OpenProfile();
        Edit(device, 2);
        Assert.Contains("Step 2 of 8", device.Screen());
        device.Type("Springfield", "Shelbyville");
        Next(device);
        Assert.Contains("Step 3 of 8", device.Screen());
        device.Tap(ObveTixIcons.ArrowLeft);
        device.Wait(TimeSpan.FromSeconds(0.5));
        Assert.Contains("[Shelbyville]", device.Screen());
        device.Tap(ObveTixIcons.ArrowLeft);
        device.Wait(TimeSpan.FromSeconds(0.5));
        Assert.Contains("Basic information", device.Screen());

        Next(device, 7);
        device.Tap("ProfileShellPage_Save_SaveButton");
        device.Wait(TimeSpan.FromSeconds(1));
        Assert.Contains("Please complete required fields", device.Screen());
        device.Tap("OK");
        Assert.Contains("Is this correct?", device.Screen());
        Assert.Equal("Springfield", Stored.city);

        device.Tap("Basic Info");
        device.Tap(ObveTixIcons.ArrowLeft);
        device.Wait(TimeSpan.FromSeconds(0.5));
        Assert.Contains("#ProfileOverviewPage_BackButton", device.Screen());
        Assert.Equal("Springfield", Stored.city);
        Assert.Empty(device.Crashes);
    }
}
