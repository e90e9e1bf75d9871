/*
 * Drives the screen shown after a profile is saved. OnInit picks thank-you text for either a plain
 * update or one that earned bonus points, and the proceed command returns to the profile overview.
 * The constructor flag records whether the profile was incomplete before the save, which decides
 * between going back to an existing overview and opening a new one. Navigation and fragment
 * handling come from the settings dashboard passed in.
 */
using CommunityToolkit.Mvvm.Input;
using Obvetix.Native.Core.Enums;
using Obvetix.Native.Pages.Fragments.Dashboard.Settings;
using Obvetix.Native.ViewModels.Fragments;

namespace Obvetix.Native.ViewModels.Profile;

public class ProfileCompleteViewModel : BaseProfileMenuViewModel
{
    #region PRIVATE VARIABLES
    /// <summary>
    /// True when the profile was incomplete before this save; only ProceedToOverviewAsync reads it.
    /// </summary>
    private readonly bool _wasProfileIncomplete;
    #endregion

    #region CONSTRUCTOR
    public ProfileCompleteViewModel(bool wasProfileIncomplete, SettingsDashboardViewModel settingsDashboardViewModel) : base(nameof(ProfileCompleteViewModel), settingsDashboardViewModel.Navigation, settingsDashboardViewModel)
    {
        _wasProfileIncomplete = wasProfileIncomplete;
    }
    #endregion

    #region METHODS
    #region Properties
    public string Text_TitleThanks => Language.Localize(I18NTokenSection.profile, I18NToken.Profile_Complete_Header, "Thanks!");
    public string Text_TitleThanksBonusPoints => Language.Localize(I18NTokenSection.profile, I18NToken.Profile_Complete_Header_Bonus_Points, "Profile updated!");
    public string Text_BodyOne => Language.Localize(I18NTokenSection.profile, I18NToken.Profile_Complete_Body_One, "Your profile is now complete.");
    public string Text_BodyOneBonusPoints => Language.Localize(I18NTokenSection.profile, I18NToken.Profile_Complete_Body_One_Bonus_Points, "Thanks for updating your profile!");
    public string Text_BodyTwo => Language.Localize(I18NTokenSection.profile, I18NToken.Profile_Complete_Body_Two, "If anything changes, you can update your profile after three months.");
    public string Text_BodyTwoBonusPointsFormat => Language.Localize(I18NTokenSection.profile, I18NToken.Profile_Complete_Body_Two_Bonus_Points_Format, "{0} points have been added to your account.");
    public string Text_GotItButtonText => Language.Localize(I18NTokenSection.profile, I18NToken.Profile_Complete_Button_Text, "Got it");
    protected override string AnalyticsPageName => "Profile: Updated";
    #endregion

    #region Overridden Methods
    /// <summary>
    /// Base initialization runs first, then AreBonusPointsAvailable picks the text set. With bonus
    /// points, BonusPoints fills the {0} slot: a value of 50 gives "50 points have been added to
    /// your account." with the English literal.
    /// </summary>
    public override void OnInit() => ExecuteMethod(() =>
    {
        base.OnInit();

        if (!AreBonusPointsAvailable)
        {
            Title = Text_TitleThanks;
            BodyOne = Text_BodyOne;
            BodyTwo = Text_BodyTwo;
        }
        else
        {
            Title = Text_TitleThanksBonusPoints;
            BodyOne = Text_BodyOneBonusPoints;
            BodyTwo = string.Format(Text_BodyTwoBonusPointsFormat, BonusPoints);
        }
    });

    protected override List<I18NTokenSection> GetLanguageSections() => ExecuteFunction(() => new()
    {
        I18NTokenSection.profile,
    });
    #endregion
    #endregion

    #region PROPERTIES
    #region Text
    /// <summary>
    /// Title, BodyOne and BodyTwo are assigned in OnInit from one of the two text sets.
    /// </summary>
    private string _title;
    public string Title { get => _title; set => SetProperty(ref _title, value); }

    private string _bodyOne;
    public string BodyOne { get => _bodyOne; set => SetProperty(ref _bodyOne, value); }

    private string _bodyTwo;
    public string BodyTwo { get => _bodyTwo; set => SetProperty(ref _bodyTwo, value); }
    #endregion

    #region Commands
    #region Proceed To Overview Command
    private IAsyncRelayCommand _proceedToOverviewCommand;
    public IAsyncRelayCommand ProceedToOverviewCommand => _proceedToOverviewCommand ??= new AsyncRelayCommand(ProceedToOverviewAsync);

    /// <summary>
    /// When the profile was already complete, the method looks for an overview fragment on the back
    /// stack and calls ToggleAllowDataRefresh on it before BackAsync, so the change is in place
    /// when that fragment shows again; if none is found, it just goes back. When the profile was
    /// incomplete, a new overview fragment replaces this one with addCurrentToBackStack false, so
    /// going back does not return to this screen.
    /// </summary>
    private Task ProceedToOverviewAsync() => ExecuteFunction(async () =>
    {
        if (!_wasProfileIncomplete)
        {
            SettingsProfileOverviewFragment? lastOverviewInstance = SettingsDashboardViewModel.GetFragmentFromBackStack<SettingsProfileOverviewFragment>();
            if (lastOverviewInstance is not null)
            {
                lastOverviewInstance.ViewModel.ToggleAllowDataRefresh();
            }

            await BackAsync();

            return;
        }

        SettingsProfileOverviewFragment settingsProfileOverviewFragment = new(SettingsDashboardViewModel);
        await SettingsDashboardViewModel.SetFragmentAsync(settingsProfileOverviewFragment, addCurrentToBackStack: false);
    });
    #endregion
    #endregion
    #endregion
}
