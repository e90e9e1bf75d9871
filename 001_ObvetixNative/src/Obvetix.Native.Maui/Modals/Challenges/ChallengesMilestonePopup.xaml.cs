/*
 * Popup page that lists challenges, each paired with a boolean flag, with the title bar's back
 * button hidden and its command bound to BackButton_Clicked. One constructor hands setup to
 * InitializePopup; another stores the fields itself and then calls PopulateChallenges.
 * ScreenCleanup later drops the stored view model and callbacks.
 */
using Obvetix.Native.Core.Elements;
using Obvetix.Native.Data.Models.UI.Interfaces;
using Obvetix.Native.ViewModels;
using IDispatcherTimer = Obvetix.Native.Core.Services.IDispatcherTimer;

namespace Obvetix.Native.Modals.Challenges;

public partial class ChallengesMilestonePopup : BasePopupPage<ChallengeMilestonePopupViewModel>
{
    public ChallengesMilestonePopup(ChallengesChecklistCard challengesChecklistCard, IEnumerable<IChallenge> challenges, Func<string, Action<bool?>, Task> interactWithChallenge, Func<Task> onClose) : base(true)
    {
        // Every challenge passed here is paired with false.
        InitializePopup(challengesChecklistCard, challenges.Select(static a => (a, false)), interactWithChallenge, onClose);
        NavigationTitleBar.HidesBackButton = true;
        NavigationTitleBar.BackButtonClickedCommand = new AsyncCommand(BackButton_Clicked);
        
    }

    /// <summary>
    /// Builds only the UI; no challenges or callbacks are stored.
    /// </summary>
    public ChallengesMilestonePopup(INavigationService navigationService) : base(navigationService, true)
    {
        InitializeComponent();
        NavigationTitleBar.HidesBackButton = true;
        NavigationTitleBar.BackButtonClickedCommand = new AsyncCommand(BackButton_Clicked);
    }

    public ChallengesMilestonePopup(ChallengesChecklistCard challengesChecklistCard,
        IEnumerable<IChallenge> rookieChallenges,
        IEnumerable<IChallenge> newChallenges,
        Func<string, Action<bool?>, Task> interactWithRookieChallenge,
        Func<string, Action<bool?>, Task> interactWithNewChallenge,
        Func<Task> onClose,
        IContentPage parent) : base(true)
    {
        InitializeComponent();

        _challengesChecklistCard = challengesChecklistCard;
        // Rookie challenges are tagged true and new ones false before the merged sequence is
        // sorted, so each item keeps its origin through sorting.
        _challenges = SortChallenges(rookieChallenges.Select(static c => (c, true)).Concat(newChallenges.Select(static c => (c, false))));
        // A null id is passed on as an empty string.
        _interactWithChallenge = (id, callback) => interactWithRookieChallenge(id ?? "", callback);
        _onClose = onClose;
        _isReminder = true;

        PopulateChallenges();

        NavigationTitleBar.HidesBackButton = true;
        NavigationTitleBar.BackButtonClickedCommand = new AsyncCommand(BackButton_Clicked);
    }

    protected override void ScreenCleanup()
    {
        base.ScreenCleanup();
        // Nulling these releases the delegates captured from the caller.
        _challengeMilestonePopupViewModel = null;
        _interactWithChallenge = null;
        _onClose = null;
    }

    #region Commands

    #endregion
}
