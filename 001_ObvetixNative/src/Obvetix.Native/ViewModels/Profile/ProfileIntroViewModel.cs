/*
 * Drives the introduction screen shown before the profile form inside the settings dashboard.
 * OnInit chooses either the plain texts or the bonus-points texts, formatting the points into the
 * title and first paragraph. OnAppearing shows a loading popup while nine profile option lists are
 * requested together; these are the same Fetch calls the form steps make. It closes popups
 * afterwards even on failure. CompleteProfileCommand replaces the dashboard's current fragment
 * with the profile form shell.
 */
using CommunityToolkit.Mvvm.Input;
using Obvetix.Native.Core;
using Obvetix.Native.Core.Enums;
using Obvetix.Native.Core.Interfaces;
using Obvetix.Native.Modals;
using Obvetix.Native.Pages.Fragments.Dashboard;
using Obvetix.Native.Pages.Fragments.Dashboard.Settings;
using Microsoft.Maui.Controls;
using System.Threading.Tasks;
using System.Collections.Generic;
using Obvetix.Native.ViewModels.Fragments;

namespace Obvetix.Native.ViewModels.Profile;

public class ProfileIntroViewModel : BaseProfileMenuViewModel
{
    #region Constructors

    /// <summary>
    /// The single-argument form passes null for the dashboard view model. CompleteProfileAsync
    /// later uses that view model to switch fragments.
    /// </summary>
    public ProfileIntroViewModel(INavigation navigation) : this (navigation, null) { }
    public ProfileIntroViewModel(INavigation navigation, SettingsDashboardViewModel settingsDashboardViewModel) : base(nameof(ProfileIntroViewModel), navigation, settingsDashboardViewModel)
    {

    }
    #endregion

    #region Properties - Text

    public string Text_IntroTitle => API.Language.Localize(I18NTokenSection.profile, I18NToken.Profile_Intro_Title, "Complete your profile");
    public string Text_IntroBodyOne => API.Language.Localize(I18NTokenSection.profile, I18NToken.Profile_Intro_Body_One, "Make the most out of Obvetix and get up to 4X MORE QUESTIONS when you fill out your demographic details. It takes less than five minutes.");
    public string Text_IntroBodyOneBonusPointsFormat => API.Language.Localize(I18NTokenSection.profile, I18NToken.Profile_Intro_Body_One_Bonus_Points_Format, "To personalize your questions and earn {0} points, complete your profile. You will be able to update your profile every 3 months.");
    public string Text_IntroBodyTwo => API.Language.Localize(I18NTokenSection.profile, I18NToken.Profile_Intro_Body_Two, "This information is only used to match your profile with questions that are relevant to you.");
    public string Text_IntroBodyTwoBonusPoints => API.Language.Localize(I18NTokenSection.profile, I18NToken.Profile_Intro_Body_Two_Bonus_Points, "This information is used to match your account with questions that are relevant to you.");
    public string Text_IntroBodyThree => API.Language.Localize(I18NTokenSection.profile, I18NToken.Profile_Intro_Body_Three, "You will only need to do this once.");
    public string Text_IntroBodyThreeBonusPoints => API.Language.Localize(I18NTokenSection.profile, I18NToken.Profile_Intro_Body_Three_Bonus_Points, "This will take less than 5 minutes.");
    public string Text_ButtonText => API.Language.Localize(I18NTokenSection.profile, I18NToken.Profile_Intro_Button_Text, "Start");

    #endregion

    #region Properties

    protected override string AnalyticsPageName => "Profile: Start";
    /// <summary>
    /// Read from API.Application on each access, not stored.
    /// </summary>
    public IProfileProtocol ProfileProtocol => API.Application.ProfileProtocol;

    #endregion

    #region Properties - Observable

    /// <summary>
    /// OnInit fills the four intro properties for the view to bind to. They stay null until OnInit
    /// runs.
    /// </summary>
    private string _introTitle;
    public string IntroTitle
    {
        get { return _introTitle; }
        set { SetProperty(ref _introTitle, value); }
    }

    private string _introBodyOne;
    public string IntroBodyOne
    {
        get { return _introBodyOne; }
        set { SetProperty(ref _introBodyOne, value); }
    }

    private string _introBodyTwo;
    public string IntroBodyTwo
    {
        get { return _introBodyTwo; }
        set { SetProperty(ref _introBodyTwo, value); }
    }

    private string _introBodyThree;
    public string IntroBodyThree
    {
        get { return _introBodyThree; }
        set { SetProperty(ref _introBodyThree, value); }
    }

    #endregion

    #region Commands

    /// <summary>
    /// Created on first read and reused afterwards, so every binding sees the same command
    /// instance.
    /// </summary>
    public IAsyncRelayCommand CompleteProfileCommand => _completeProfileCommand ??= new AsyncRelayCommand(CompleteProfileAsync);
    private IAsyncRelayCommand _completeProfileCommand;

    public Task CompleteProfileAsync()
    {
        return ExecuteFunction(nameof(CompleteProfileAsync), async () =>
        {
            // Builds a new form shell fragment on each run and hands it the same dashboard view
            // model that performs the switch.
            var completeProfileFragment = new SettingsProfileFormShellFragment(SettingsDashboardViewModel);
            await SettingsDashboardViewModel.SetFragmentAsync(completeProfileFragment, false);
        });
    }

    #endregion

    #region View Events

    public override void OnInit()
    {
        ExecuteMethod(nameof(OnInit), () =>
        {
            base.OnInit();

            // AreBonusPointsAvailable and BonusPoints are inherited. With BonusPoints at 500, the
            // default first paragraph becomes "To personalize your questions and earn 500 points,
            // complete your profile..." through string.Format filling {0}.
            if(!AreBonusPointsAvailable)
            {
                IntroTitle = Text_IntroTitle;
                IntroBodyOne = Text_IntroBodyOne;
                IntroBodyTwo = Text_IntroBodyTwo;
                IntroBodyThree = Text_IntroBodyThree;
            }
            else
            {
                IntroTitle = string.Format(Text_IntroTitleBonusPointsFormat, BonusPoints);
                IntroBodyOne = string.Format(Text_IntroBodyOneBonusPointsFormat, BonusPoints);
                IntroBodyTwo = Text_IntroBodyTwoBonusPoints;
                IntroBodyThree = Text_IntroBodyThreeBonusPoints;
            }
        });
    }

    public override void OnAppearing()
    {
        // OnAppearing returns void, so the async body is handed to ExecuteMethodAsync and not
        // awaited here. The caller carries on before the lists arrive.
        ExecuteMethodAsync(nameof(OnAppearing), async () =>
        {
            try
            {
                base.OnAppearing();

                var popup = new LoadingPopup("");
                await Navigation.ShowModalAsync(popup, true, false);

                // All nine requests are in flight together, so the wait is roughly that of the
                // slowest one. If any request faults, the exception surfaces only after all have
                // finished, and the finally block still runs.
                await Task.WhenAll(new List<Task>
                {
                    ProfileProtocol.FetchEthnicitiesAsync(true),
                    ProfileProtocol.FetchEmploymentsAsync(true),
                    ProfileProtocol.FetchRelationshipsAsync(true),
                    ProfileProtocol.FetchHouseholdsAsync(true),
                    ProfileProtocol.FetchEducationLevelsAsync(true),
                    ProfileProtocol.FetchIncomeLevelsAsync(true),
                    ProfileProtocol.FetchStatesAsync(true),
                    ProfileProtocol.FetchCountriesAsync(true),
                    ProfileProtocol.FetchParentingAsync(true)
                });
            }
            finally
            {
                // Closes the loading popup on both success and failure, so the screen is not left
                // covered.
                await API.PopupNavigation.PopAllIfNecessaryAsync();
            }
        });
    }

    #endregion

    #region Language Overriden Methods
    /// <summary>
    /// This screen needs only the profile section's strings.
    /// </summary>
    protected override List<I18NTokenSection> GetLanguageSections()
    {
        return ExecuteFunction(nameof(GetLanguageSections), () =>
        {
            return [I18NTokenSection.profile];
        });
    } 
    #endregion
}
