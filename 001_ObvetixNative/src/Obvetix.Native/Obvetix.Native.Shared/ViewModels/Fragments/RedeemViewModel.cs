/*
 * Drives the redeem tab by building one ordered list, AllItems, that can hold a title, a search
 * entry, an optional verification learn card, an optional reward goal card, one row of reward
 * cards per category and a disclaimer. Taps on these items open modals or pages. OnInit registers
 * message handlers, creates the collections and prepares the learn card. OnAppearInTabAsync does
 * the heavy load only on its first successful run: it rebuilds the learn card, then calls
 * LoadOtherCardsAsync, which adds the title and search items, the goal card and the reward rows in
 * that order. Points, goal and verification messages rebuild the goal or learn card in place.
 * Search results are built separately into SearchItems, grouped by category. GetAllRewardsAsync
 * and OnDisappearInTab share one cancellation token source, so leaving the tab cancels a reward
 * fetch that is still running.
 */
using CommunityToolkit.Mvvm.Input;
using Obvetix.Native.Core;
using Obvetix.Native.Core.AppPreferences;
using Obvetix.Native.Core.Enums;
using Obvetix.Native.Core.MessageData;
using Obvetix.Native.Core.Parameters;
using Obvetix.Native.Core.Utilities;
using Obvetix.Native.Data.Models.UI;
using Obvetix.Native.Data.Models.UI.Rewards;
using Obvetix.Native.Modals;
using Obvetix.Native.Modals.RewardGoal;
using Obvetix.Native.Pages;
using Obvetix.Native.Pages.Redeem;
using Obvetix.Native.Pages.Referrals;
using Obvetix.Native.Pages.Verify;
using Obvetix.Native.ViewModels.Interfaces;
using Microsoft.Extensions.DependencyInjection;
using Microsoft.Maui.Controls;
using Suzy.SDK;
using Suzy.SDK.Models;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Collections.Specialized;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;

namespace Obvetix.Native.ViewModels.Fragments;

public sealed class RedeemViewModel : BaseSearchViewModel<RedeemCardItemGroup>, IVerifyViewModel
{
    #region Variables

    /// <summary>
    /// Token source for the reward search in GetAllRewardsAsync. It is replaced on every fetch and
    /// cancelled by OnDisappearInTab, so only the most recent fetch carries a live token.
    /// </summary>
    private CancellationTokenSource _allRewardsTokenSource;
    /// <summary>
    /// Becomes true at the end of the first complete OnAppearInTabAsync run. After that, later
    /// appearances skip reloading, and OnVerificationRequired rebuilds the learn card only when
    /// this is true.
    /// </summary>
    private bool _hasLoadedData;

    #endregion

    /// <summary>
    /// OnInit runs at the end of construction, so the message registrations, the token source and
    /// the empty collections exist as soon as the instance does. The dashboard references are
    /// stored first because the verification and redeem flows pass DashboardViewModel on to the
    /// pages they open.
    /// </summary>
    public RedeemViewModel(INavigation navigation, IDashboardVisual dashboardVisual, DashboardViewModel dashboardViewModel)
        : base(navigation, "RedeemViewModel")
    {
        DashboardVisual = dashboardVisual;
        DashboardViewModel = dashboardViewModel;
        OnInit();
    }

    #region Private Properties

    private ObservableCollection<RedeemFragmentItem> _redeemItems;
    private ObservableCollection<RedeemCardItem> _giftCardItems;
    private ObservableCollection<RedeemCardItem> _subscriptionCardItems;
    private ObservableCollection<RedeemCardItem> _charityCardItems;
    /// <summary>
    /// Always assigned by LoadLearnCard, which OnInit calls, so code reading LearnCard after
    /// construction sees a non-null value even though the field is declared nullable.
    /// </summary>
    private LearnCardItem? _learnCard;
    /// <summary>
    /// Items are placed by index rather than sorted. The learn card is inserted at 0, the goal card
    /// at 0 or 1 depending on the learn card's visibility, and the title, search and reward rows
    /// are appended.
    /// </summary>
    private ObservableRangeCollection<RewardItem> _allItems;

    #endregion

    #region Public Properties

    /// <summary>
    /// Each text property calls Localize on every read, passing the section, the token and the
    /// English text used for that token. Later reads therefore go through Localize again rather
    /// than reusing an earlier result.
    /// </summary>
    public string Text_Redeem_Title
    {
        get => API.Language.Localize(I18NTokenSection.redeem, I18NToken.Redeem_Title, "Select a reward card");
    }

    public string Text_Redeem_Details
    {
        get => API.Language.Localize(I18NTokenSection.redeem, I18NToken.Redeem_Details, "Your redeemable points allow you to choose from the following rewards:");
    }

    public string Text_GiftCard_H1
    {
        get => API.Language.Localize(I18NTokenSection.redeem, I18NToken.Redeem_Giftcard_H1, "Gift Cards");
    }

    public string Text_Subscription_H1
    {
        get => API.Language.Localize(I18NTokenSection.redeem, I18NToken.Redeem_Subscription_H1, "Subscriptions");
    }

    public string Text_Charity_H1
    {
        get => API.Language.Localize(I18NTokenSection.redeem, I18NToken.Redeem_Charity_H1, "Charities");
    }

    public string Text_Redeem_SeeAll
    {
        get => API.Language.Localize(I18NTokenSection.redeem, I18NToken.Redeem_SeeAll, "SEE ALL");
    }

    public string Text_Reward_Status_Title
    {
        get => API.Language.Localize(I18NTokenSection.redeem, I18NToken.Redeem_Reward_Status_Title, "Reward Status");
    }

    public string Text_Reward_Status_Details
    {
        get => API.Language.Localize(I18NTokenSection.redeem, I18NToken.Redeem_Reward_Status_Details, "Now you can view and track your gift cards at obvetix.com");
    }

    public string Text_Merchant_Disclaimer_H1
    {
        get => API.Language.Localize(I18NTokenSection.redeem, I18NToken.Redeem_Merchant_Disclaimer_H1, "Merchant disclaimers");
    }

    public string Text_Merchant_Disclaimer_P1
    {
        get => API.Language.Localize(I18NTokenSection.redeem, I18NToken.Redeem_Merchant_Disclaimer_P1, "The merchants represented are not sponsors of the rewards or otherwise affiliated with this company.  The logos and other identifying marks attached are trademarks of and owned by each represented company and/or its affiliates.  Please visit each company’s website for additional terms and conditions.");
    }

    public string Text_Learn_Before_H1
    {
        get => API.Language.Localize(I18NTokenSection.redeem, I18NToken.Redeem_Learn_Before_You_Redeem_H1, "Before you can redeem...");
    }

    public string Text_Learn_Before_Body
    {
        get => API.Language.Localize(I18NTokenSection.redeem, I18NToken.Redeem_Learn_Before_You_Redeem_Body, "Your account needs to be verified before redeeming a reward");
    }

    public string Text_Learn_Before_Button
    {
        get => API.Language.Localize(I18NTokenSection.redeem, I18NToken.Redeem_Learn_Before_Button, "Get Verified");
    }

    public string Text_Learn_Verify_H1
    {
        get => API.Language.Localize(I18NTokenSection.redeem, I18NToken.Redeem_Learn_Verify_Account_H1, "It's time to get verified!");
    }

    public string Text_Learn_Verify_Body
    {
        get => API.Language.Localize(I18NTokenSection.redeem, I18NToken.Redeem_Learn_Verify_Account_Body, "Get more questions and unlock rewards when you verify your account.");
    }

    public string Text_Learn_Verify_Button
    {
        get => API.Language.Localize(I18NTokenSection.redeem, I18NToken.Redeem_Learn_Verify_Account_Button, "Get verified");
    }

    public string Text_Learn_In_Progress_H1
    {
        get => API.Language.Localize(I18NTokenSection.redeem, I18NToken.Redeem_Learn_In_Progress_H1, "Verification in progress");
    }

    public string Text_Learn_In_Progress_Body
    {
        get => API.Language.Localize(I18NTokenSection.redeem, I18NToken.Redeem_Learn_In_Progress_Body, "Your account is currently being verified. We'll let you know when it's complete!");
    }

    public string Text_Learn_In_Progress_Button
    {
        get => API.Language.Localize(I18NTokenSection.redeem, I18NToken.Redeem_Learn_In_Progress_Button, "LEARN MORE");
    }

    public string Text_Learn_Reverify_H1
    {
        get => API.Language.Localize(I18NTokenSection.redeem, I18NToken.Redeem_Learn_Reverify_H1, "We couldn't verify your account.");
    }

    public string Text_Learn_Reverify_Body
    {
        get => API.Language.Localize(I18NTokenSection.redeem, I18NToken.Redeem_Learn_Reverify_Body, "Your account was not verified on your first attempt. Please try again.");
    }

    public string Text_Learn_Reverify_Button
    {
        get => API.Language.Localize(I18NTokenSection.redeem, I18NToken.Redeem_Learn_Reverify_Button, "TRY AGAIN");
    }

    public string Text_Learn_Not_Verified_H1
    {
        get => API.Language.Localize(I18NTokenSection.redeem, I18NToken.Redeem_Learn_Not_Verified_H1, "Your account was not verified.");
    }

    public string Text_Learn_Not_Verified_Body
    {
        get => API.Language.Localize(I18NTokenSection.redeem, I18NToken.Redeem_Learn_Not_Verified_Body, "Please contact our team at support@obvetix.com for assistance.");
    }

    public string Text_Learn_Not_Verified_Button
    {
        get => API.Language.Localize(I18NTokenSection.redeem, I18NToken.Redeem_Learn_Not_Verified_Button, "CONTACT US");
    }

    public string Text_Redeem_Title_Error_Not_Available
    {
        get => API.Language.Localize(I18NTokenSection.redeem, I18NToken.Redeem_Title_Error_Not_Available, "This redemption option isn't available to you yet.");
    }

    public string Text_Redeem_Body_Error_Not_Available
    {
        get => API.Language.Localize(I18NTokenSection.redeem, I18NToken.Redeem_Body_Error_Not_Available, "Please keep answering questions to earn more points");
    }

    public string Text_Redeem_Title_Error_Waiting_On_Verify
    {
        get => API.Language.Localize(I18NTokenSection.redeem, I18NToken.Redeem_Title_Error_Waiting_On_Verify, "Your account needs to be verified first.");
    }

    public string Text_Redeem_Body_Error_Waiting_On_Verify
    {
        get => API.Language.Localize(I18NTokenSection.redeem, I18NToken.Redeem_Body_Error_Waiting_On_Verify, "Please wait for the verification process to conclude. After your account is verified, you can redeem eligible rewards.");
    }

    public string Text_Redeem_Title_Error_Get_Verified
    {
        get => API.Language.Localize(I18NTokenSection.redeem, I18NToken.Redeem_Title_Error_Get_Verified, "You need to verify your account first.");
    }

    public string Text_Redeem_Body_Error_Get_Verified
    {
        get => API.Language.Localize(I18NTokenSection.redeem, I18NToken.Redeem_Body_Error_Get_Verified, "Follow the prompt at the top of the Redeem page to verify your account. After your account is verified, you can redeem eligible rewards.");
    }

    public string Text_Redeem_Title_Error_Denied
    {
        get => API.Language.Localize(I18NTokenSection.redeem, I18NToken.Redeem_Title_Error_Denied, "You are not able to redeem this reward.");
    }

    public string Text_Redeem_Body_Error_Denied
    {
        get => API.Language.Localize(I18NTokenSection.redeem, I18NToken.Redeem_Body_Error_Denied, "Please contact support@obvetix.com for further assistance with your account.");
    }

    public string Text_Rewards_Gift_Card_Points_Until_Begin
    {
        get => API.Language.Localize(I18NTokenSection.rewards, I18NToken.Rewards_Gift_Card_Points_Until_Begin, "You're ");
    }

    public string Text_Rewards_Gift_Card_Points_Until_Points
    {
        // Contains a {0} placeholder, so the text needs string.Format with a value before it is
        // shown.
        get => API.Language.Localize(I18NTokenSection.rewards, I18NToken.Rewards_Gift_Card_Points_Until_Points, "{0} points");
    }

    public string Text_Rewards_Gift_Card_Points_Until_End
    {
        get => API.Language.Localize(I18NTokenSection.rewards, I18NToken.Rewards_Gift_Card_Points_Until_End, " away from redeeming a $5 gift card.");
    }

    public string Text_Rewards_Gift_Card_Points_Can_Redeem_Now
    {
        get => API.Language.Localize(I18NTokenSection.rewards, I18NToken.Rewards_Gift_Card_Points_Can_Redeem_Now, "You can redeem now");
    }

    public string Text_Rewards_Gift_Card_Title
    {
        get => API.Language.Localize(I18NTokenSection.rewards, I18NToken.Rewards_Gift_Card_Title, "Gift cards");
    }

    public string Text_Rewards_Gift_Card_Details
    {
        get => API.Language.Localize(I18NTokenSection.rewards, I18NToken.Rewards_Gift_Card_Details, "Your points allow you to redeem from the following gift cards:");
    }

    public string Text_Rewards_Refer_Friend_Title
    {
        get => API.Language.Localize(I18NTokenSection.rewards, I18NToken.Rewards_Refer_Friend_Title, "Invite friends to join");
    }

    public string Text_Rewards_Refer_Friend_Subtitle
    {
        get => API.Language.Localize(I18NTokenSection.rewards, I18NToken.Rewards_Refer_Friend_Subtitle, "Obvetix!");
    }

    public string Text_Rewards_Refer_Friend_Details
    {
        get => API.Language.Localize(I18NTokenSection.rewards, I18NToken.Rewards_Refer_Friend_Details, "They get 100 points when they sign up, and you get 100 points when they claim their first reward.");
    }

    public string Text_Rewards_Disclaimer
    {
        get => API.Language.Localize(I18NTokenSection.rewards, I18NToken.Rewards_Disclaimer, "Valid only towards the Netflix streaming service via Netflix Account (18+ to be a member), in countries where the service is offered in US dollars. Entire value credited to your Netflix account upon redemption. Nonrefundable or redeemable for cash, except where required by law. Does not expire. No resale. Netflix is not responsible for lost or stolen cards or unauthorized use. Full terms apply, visit www.netflix.com/cardterms. Cards issued by NGS Services LLC.");
    }

    public string Text_Rewards_Prize_Taps_Until_Begin
    {
        get => API.Language.Localize(I18NTokenSection.rewards, I18NToken.Rewards_Prize_Taps_Until_Begin, "You are ");
    }

    public string Text_Rewards_Prize_Taps_Until_Value
    {
        get => API.Language.Localize(I18NTokenSection.rewards, I18NToken.Rewards_Prize_Taps_Until_Value, "{0} Taps");
    }

    public string Text_Rewards_Prize_Taps_Until_End
    {
        get => API.Language.Localize(I18NTokenSection.rewards, I18NToken.Rewards_Prize_Taps_Until_End, " away from unlocking your next prize!");
    }

    public string Text_Rewards_Prize_Total_Taps_Needed
    {
        get => API.Language.Localize(I18NTokenSection.rewards, I18NToken.Rewards_Prize_Total_Taps_Needed, "{0} Taps");
    }

    public string Text_Rewards_Prize_Taps_Remaining
    {
        // Carries two placeholders, {0} and {1}, so it must be formatted with two values.
        get => API.Language.Localize(I18NTokenSection.rewards, I18NToken.Rewards_Prize_Taps_Remaining, "{0}/{1} Taps");
    }

    public string Text_Rewards_Prize_Complete
    {
        get => API.Language.Localize(I18NTokenSection.rewards, I18NToken.Rewards_Prize_Complete, "Complete");
    }

    public string Text_Rewards_Prize_Title
    {
        get => API.Language.Localize(I18NTokenSection.rewards, I18NToken.Rewards_Prize_Title, "Taps");
    }

    public string Text_Rewards_Prize_Details
    {
        get => API.Language.Localize(I18NTokenSection.rewards, I18NToken.Rewards_Prize_Details, "Unlock prizes by collecting Taps. To collect Taps, complete challenges.");
    }

    public string Text_Rewards_Badge_Taps_Until_Begin
    {
        get => API.Language.Localize(I18NTokenSection.rewards, I18NToken.Rewards_Badge_Taps_Until_Begin, "You are ");
    }

    public string Text_Rewards_Badge_Taps_Until_Value
    {
        get => API.Language.Localize(I18NTokenSection.rewards, I18NToken.Rewards_Badge_Taps_Until_Value, "{0} Taps");
    }

    public string Text_Rewards_Badge_Taps_Until_End
    {
        get => API.Language.Localize(I18NTokenSection.rewards, I18NToken.Rewards_Badge_Taps_Until_End, " away from unlocking your next badge!");
    }

    public string Text_Rewards_Badge_Total_Taps_Needed
    {
        get => API.Language.Localize(I18NTokenSection.rewards, I18NToken.Rewards_Badge_Total_Taps_Needed, "{0} Taps");
    }

    public string Text_Rewards_Badge_Taps_Remaining
    {
        get => API.Language.Localize(I18NTokenSection.rewards, I18NToken.Rewards_Badge_Taps_Remaining, "{0}/{1} Taps");
    }

    public string Text_Rewards_Badge_Complete
    {
        get => API.Language.Localize(I18NTokenSection.rewards, I18NToken.Rewards_Badge_Complete, "Complete");
    }

    public string Text_Rewards_Badge_Title
    {
        get => API.Language.Localize(I18NTokenSection.rewards, I18NToken.Rewards_Badge_Title, "Achievements");
    }

    public string Text_Rewards_Badge_Details
    {
        get => API.Language.Localize(I18NTokenSection.rewards, I18NToken.Rewards_Badge_Details, "Unlock badges by collecting Taps for completing challenges.");
    }

    public string Text_Rewards_Points_Available
    {
        get => API.Language.Localize(I18NTokenSection.rewards, I18NToken.Rewards_Points_Available, "Points available");
    }

    public string Text_Rewards_Current_Streak
    {
        get => API.Language.Localize(I18NTokenSection.rewards, I18NToken.Rewards_Current_Streak, "Current Streak");
    }

    public string Text_Rewards_Longest_Streak
    {
        get => API.Language.Localize(I18NTokenSection.rewards, I18NToken.Rewards_Longest_Streak, "Longest Streak");
    }

    public string Text_Rewards_Taps_Collected
    {
        get => API.Language.Localize(I18NTokenSection.rewards, I18NToken.Rewards_Taps_Collected, "Taps collected");
    }

    public string Text_Rewards_View_Details
    {
        get => API.Language.Localize(I18NTokenSection.rewards, I18NToken.Rewards_View_Details, "View details");
    }

    public string Text_Rewards_Refer_Friend
    {
        get => API.Language.Localize(I18NTokenSection.rewards, I18NToken.Rewards_Refer_Friend, "Refer a friend");
    }

    /// <summary>
    /// FormatPointsRange uses this when a group's minimum and maximum differ. For example, 500 and
    /// 2500 give "500-2500 points" with the English text.
    /// </summary>
    public string Text_Reward_Group_Points_Range_Format
    {
        get => API.Language.Localize(I18NTokenSection.redeem, I18NToken.Redeem_Reward_Group_Points_Range_Format, "{0}-{1} points");
    }

    /// <summary>
    /// FormatPointsRange uses this when a group's minimum equals its maximum. For example, 1000
    /// gives "1000 points".
    /// </summary>
    public string Text_Reward_Group_Points_Format
    {
        get => API.Language.Localize(I18NTokenSection.redeem, I18NToken.Redeem_Reward_Group_Points_Format, "{0} points");
    }

    /// <summary>
    /// GetAllRewardsAsync fills this with the full number of reward groups in a category, counted
    /// before the row is trimmed to the horizontal-scroll limit.
    /// </summary>
    public string Text_View_All_Format
    {
        get => API.Language.Localize(I18NTokenSection.redeem, I18NToken.Redeem_View_All_Format, "VIEW ALL ({0})");
    }

    public string Text_No_Rewards_Found_For_Brand
    {
        get => API.Language.Localize(I18NTokenSection.redeem, I18NToken.Redeem_No_Rewards_Found_For_Brand, "No rewards were found for this brand. Please choose another brand or contact support.");
    }

    public string Text_Redeem_Reward_Goal
    {
        get => API.Language.Localize(I18NTokenSection.redeem, I18NToken.Redeem_Reward_Goal, "Reward Goal");
    }

    public string Text_Redeem_Reward_Goal_Subtitle
    {
        get => API.Language.Localize(I18NTokenSection.redeem, I18NToken.Redeem_Reward_Goal_Subtitle, "You can change your goal at any time.");
    }

    public string Text_Redeem_Reward_Goal_Title
    {
        get => API.Language.Localize(I18NTokenSection.redeem, I18NToken.Redeem_Reward_Goal_Title, "Keep track of your progress");
    }

    public string Text_Redeem_Reward_Goal_Detail
    {
        get => API.Language.Localize(I18NTokenSection.redeem, I18NToken.Redeem_Reward_Goal_Detail, "Stay motivated by setting a reward goal.");
    }

    public string Text_Redeem_Reward_Button_Text
    {
        get => API.Language.Localize(I18NTokenSection.redeem, I18NToken.Redeem_Reward_Goal_Button_Text, "Set goal");
    }

    public string Text_Reward_Goal_Claim_Gift_Card
    {
        get => API.Language.Localize(I18NTokenSection.redeem, I18NToken.Reward_Goal_Claim_Gift_Card, "Claim gift card");
    }

    public string Text_Reward_Goal_Update_Gift_Card_Goal
    {
        get => API.Language.Localize(I18NTokenSection.redeem, I18NToken.Reward_Goal_Update_Gift_Card_Goal, "Update gift card goal");
    }

    /// <summary>
    /// Passed to the reward goal card as a raw format string, with its {0} still unfilled.
    /// </summary>
    public string Text_Reward_Goal_Reward_No_Longer_Available_Format
    {
        get => API.Language.Localize(I18NTokenSection.redeem, I18NToken.Reward_Goal_Reward_No_Longer_Available_Format, "{0} is no longer available");
    }

    public string Text_Reward_Goal_Edit
    {
        get => API.Language.Localize(I18NTokenSection.redeem, I18NToken.Reward_Goal_Edit, "Edit");
    }

    public string Text_Reward_Goal_Remove
    {
        get => API.Language.Localize(I18NTokenSection.redeem, I18NToken.Reward_Goal_Remove, "Remove");
    }

    public string Text_Reward_Goal_Completed
    {
        get => API.Language.Localize(I18NTokenSection.redeem, I18NToken.Reward_Goal_Completed, "Ready to redeem your reward!");
    }

    /// <summary>
    /// Passed to the reward goal card as a raw two-placeholder format string.
    /// </summary>
    public string Text_Reward_Goal_Goal_Points_Format
    {
        get => API.Language.Localize(I18NTokenSection.redeem, I18NToken.Reward_Goal_Goal_Points_Format, "{0}/{1} points");
    }

    /// <summary>
    /// This title and the button text below come from the general section, while the body comes
    /// from rewardstatus. All three are shown by ShowRewardNotFoundAlertAsync.
    /// </summary>
    public string Text_NotFound_Title
    {
        get => API.Language.Localize(I18NTokenSection.general, I18NToken.Generic_Error, "Error");
    }

    public string Text_NotFound_Body
    {
        get => API.Language.Localize(I18NTokenSection.rewardstatus, I18NToken.Redeem_RewardStatusDetail_CardNotFoundErrorBody, "Card cannot be found");
    }

    public string Text_NotFound_Button
    {
        get => API.Language.Localize(I18NTokenSection.general, I18NToken.Generic_Close, "Close");
    }

    protected override string AnalyticsPageName => "Redeem";

    /// <summary>
    /// Set by the view. Its only use here is scrolling to the top after the learn or goal card is
    /// inserted at the head of AllItems, and the null-conditional calls skip that when no view is
    /// attached.
    /// </summary>
    public IScrollVisual? ScrollVisual { get; set; }

    public IDashboardVisual DashboardVisual { get; set; }

    public DashboardViewModel DashboardViewModel { get; set; }

    /// <summary>
    /// Set by the view. GetAllRewardsAsync polls until this is non-null before it plays the
    /// loading-complete animation.
    /// </summary>
    public IRedeemVisual? RedeemVisual { get; set; }

    /// <summary>
    /// VerificationStatus, OnboardingStatus and VerificationAttempts read CurrentUser on every
    /// access. LoadLearnCard therefore sees whatever user data is current when it runs.
    /// </summary>
    public VerificationStatus VerificationStatus => CurrentUser.verification_status;

    public OnboardingStatus OnboardingStatus => CurrentUser.onboarding_status;

    /// <summary>
    /// Casts verification_attempts to a nullable int. LoadLearnCard compares it with 1 to choose
    /// between the try-again card and the denied card.
    /// </summary>
    public int? VerificationAttempts => (int?)CurrentUser.verification_attempts;

    public ObservableCollection<RedeemFragmentItem> RedeemItems
    {
        get => _redeemItems;
        set => SetProperty(ref _redeemItems, value);
    }

    public ObservableCollection<RedeemCardItem> GiftCardItems
    {
        get => _giftCardItems;
        set => SetProperty(ref _giftCardItems, value);
    }

    public ObservableCollection<RedeemCardItem> SubscriptionCardItems
    {
        get => _subscriptionCardItems;
        set => SetProperty(ref _subscriptionCardItems, value);
    }

    public ObservableCollection<RedeemCardItem> CharityCardItems
    {
        get => _charityCardItems;
        set => SetProperty(ref _charityCardItems, value);
    }

    public LearnCardItem LearnCard
    {
        get => _learnCard;
        set => SetProperty(ref _learnCard, value);
    }

    public ObservableRangeCollection<RewardItem> AllItems
    {
        get => _allItems;
        set => SetProperty(ref _allItems, value);
    }

    #endregion

    #region Commands

    private IAsyncRelayCommand? _learnAboutVerificationCommand = null;
    /// <summary>
    /// Each command is created on first read through ??= and then reused, so every binding gets the
    /// same instance.
    /// </summary>
    public IAsyncRelayCommand LearnAboutVerificationCommand
    {
        get
        {
            // Used as the tap command of the in-progress learn card.
            return _learnAboutVerificationCommand ??= new AsyncRelayCommand(NavigateToVerificationSupportAsync);
        }
    }

    private IAsyncRelayCommand _verifyYourAccountCommand;
    public IAsyncRelayCommand VerifyYourAccountCommand
    {
        get
        {
            return _verifyYourAccountCommand ??= new AsyncRelayCommand(VerifyAccountAsync);
        }
    }

    /// <summary>
    /// Opens the reCAPTCHA page with Origination set to Redeem. OnInstantVerificationCompleted
    /// checks that origination to decide whether to switch to the gameboard tab afterwards.
    /// </summary>
    public Task VerifyAccountAsync()
    {
        return ExecuteMethodAsync(
            nameof(VerifyAccountAsync),
            async () =>
            {
                ReCaptchaParameters parameters = new()
                {
                    DashboardViewModel = DashboardViewModel,
                    Origination = VerificationOrigination.Redeem
                };

                await Navigation.GoToAsync<ReCaptchaPage, ReCaptchaParameters>(parameters, true);
            });
    }

    private IAsyncRelayCommand _reverifyYourAccountCommand;
    public IAsyncRelayCommand ReverifyYourAccountCommand
    {
        get
        {
            return _reverifyYourAccountCommand ??= new AsyncRelayCommand(ReverifyAccountAsync);
        }
    }

    public Task ReverifyAccountAsync()
    {
        return ExecuteMethodAsync(
            nameof(ReverifyAccountAsync),
            async () =>
            {
                // An empty path is passed, so the page opens at whatever URL
                // GenerateMobileLoginUrlAsync builds without a path. OnRewardStatusTappedAsync
                // uses the same call with a path.
                string url = await GenerateMobileLoginUrlAsync(string.Empty);

                WebPageParameters parameters = new()
                {
                    URL = url
                };

                await Navigation.GoToAsync<WebViewPage, WebPageParameters>(parameters, true);
            });
    }

    private IAsyncRelayCommand _contactObvetixCommand;
    public IAsyncRelayCommand ContactObvetixCommand
    {
        get
        {
            return _contactObvetixCommand ??= new AsyncRelayCommand(ContactObvetixAsync);
        }
    }

    /// <summary>
    /// The denied learn card's command. It opens the same verification support destination as
    /// LearnAboutVerificationCommand.
    /// </summary>
    public Task ContactObvetixAsync()
    {
        return ExecuteMethodAsync(
            nameof(ContactObvetixAsync),
            async () =>
            {
                await NavigateToVerificationSupportAsync();
            });
    }

    private IAsyncRelayCommand _navigateToReferralsCommand;
    public IAsyncRelayCommand NavigateToReferralsCommand
    {
        get
        {
            return _navigateToReferralsCommand ??= new AsyncRelayCommand(NavigateToReferralsAsync);
        }
    }

    public Task NavigateToReferralsAsync()
    {
        return ExecuteMethodAsync(
            nameof(NavigateToReferralsAsync),
            async () =>
            {
                await Navigation.GoToAsync<FriendReferralsPage>(true);
            });
    }

    #endregion

    #region Overrides

    /// <summary>
    /// The steps run in order. Message handlers are registered first, then the token source and the
    /// collections are created, and LoadLearnCard runs last because AddLearnCardIfNecessary needs
    /// AllItems to exist before it can insert the card.
    /// </summary>
    public override void OnInit()
    {
        ExecuteMethod(nameof(OnInit), () =>
        {
            base.OnInit();
            
            // Subscribe to points and reward goal updates
            Messaging.Register<PointsChangedMessage>(this, OnPointsChanged);
            // Both handlers rebuild the goal card through LoadRewardGoalCardAsync.
            Messaging.Register<RewardGoalSetMessage>(this, OnRewardGoalSet);
            Messaging.Register<RewardGoalRedeemedMessage>(this, OnRewardGoalRedeemed);

            // Gives OnDisappearInTab a token source to cancel even before any reward fetch has
            // started.
            _allRewardsTokenSource = new CancellationTokenSource();

            GiftCardItems = new ObservableCollection<RedeemCardItem>();
            SubscriptionCardItems = new ObservableCollection<RedeemCardItem>();
            CharityCardItems = new ObservableCollection<RedeemCardItem>();
            // This must be assigned before LoadLearnCard. AllItems is accessed with ?. there, so a
            // null list would leave the learn card out of the list without raising an error.
            AllItems = new ObservableRangeCollection<RewardItem>();

            // AllItems is still empty here, so a visible learn card becomes its first item.
            LoadLearnCard();
        });
    }

    /// <summary>
    /// Lists the localization sections this view model needs: redeem, rewardstatus and rewards.
    /// </summary>
    protected override List<I18NTokenSection> GetLanguageSections()
    {
        return ExecuteFunction<List<I18NTokenSection>>(
            nameof(GetLanguageSections),
            () =>
            {
                return new List<I18NTokenSection>
            {
            I18NTokenSection.redeem,
            I18NTokenSection.rewardstatus,
            I18NTokenSection.rewards
            };
            });
    }

    /// <summary>
    /// Returns true only when the token was cancelled, and false when the results were shown. Empty
    /// and null results also clear the list and return the cancellation state.
    /// </summary>
    public override async Task<bool> SearchAsync(CancellationToken token)
    {
        return await ExecuteFunctionAsync<bool>(
            nameof(SearchAsync),
            async () =>
            {
                // The search call receives the caller's token. The check below runs after it
                // returns, so a cancellation during the call is caught there.
                var rewards = await API.Application.RewardProtocol.SearchRewardsAsync(SearchText, token);

                // Null, empty and cancelled results all reset the count to 0 and replace
                // SearchItems with an empty collection, so old results never stay on screen.
                if (rewards == null || rewards.Count == 0 || token.IsCancellationRequested)
                {
                    SetSearchResultsDisplay(0);
                    SearchItems = new ObservableCollection<RedeemCardItemGroup>();
                    return token.IsCancellationRequested;
                }

                List<RedeemCardItemGroup> redeemCardItemGroups = new();
                // GroupBy keeps categories in the order they first appear in the results, so the
                // group sections follow the server's ordering.
                var rewardGroups = rewards.GroupBy(t => t.RewardCategory);

                int itemCount = 0;
                foreach (var rewardGroup in rewardGroups)
                {
                    RedeemCardCategory cardCategory;
                    // Stays empty for the unknown category, which therefore gets a group with no
                    // heading.
                    string title = string.Empty;

                    switch (rewardGroup.Key)
                    {
                        case RewardCategory.charity:
                            cardCategory = RedeemCardCategory.charity;
                            title = Text_Charity_H1;
                            break;

                        case RewardCategory.subscription:
                            cardCategory = RedeemCardCategory.subscription;
                            title = Text_Subscription_H1;
                            break;

                        case RewardCategory.giftcard:
                            cardCategory = RedeemCardCategory.gift;
                            title = Text_GiftCard_H1;
                            break;

                        default:
                            cardCategory = RedeemCardCategory.unknown;
                            break;
                    }

                    var redeemCardItems = new List<RedeemCardItem>();

                    var innerRewardGroups = rewardGroup.ToList();

                    foreach (var innerRewardGroup in innerRewardGroups)
                    {
                        // Counts cards across every category. For example, 3 gift cards plus 2
                        // charities pass 5 to SetSearchResultsDisplay.
                        itemCount++;

                        // Search cards get Kind search_item and carry their category. This is
                        // unlike the row cards built in GetAllRewardsAsync.
                        redeemCardItems.Add(new()
                        {
                            RewardGroupId = innerRewardGroup.RewardGroupID,
                            Brand = innerRewardGroup.RewardGroupName,
                            PointsRangeText = FormatPointsRange(innerRewardGroup),
                            Rewards = innerRewardGroup.TrackRewards,
                            Photo = innerRewardGroup.Photo,
                            Category = rewardGroup.Key,
                            Kind = RewardItemKind.search_item,
                            OnRewardTapped = OnRewardTappedAsync,
                            RewardGroup = innerRewardGroup
                        });
                    }

                    // Now that all cards are added, order them by priority
                    redeemCardItems = redeemCardItems.OrderBy(t => t.Priority).ToList();

                    redeemCardItemGroups.Add(new(cardCategory, title, redeemCardItems));
                }

                SetSearchResultsDisplay(itemCount);
                SearchItems = new ObservableCollection<RedeemCardItemGroup>(redeemCardItemGroups);
                // False signals that the search was not cancelled and that its results were
                // displayed.
                return false;
            });
    }

    #endregion

    #region Methods

    /// <summary>
    /// base.OnAppearing runs on every appearance. Everything after the _hasLoadedData guard runs
    /// only until one full load has completed.
    /// </summary>
    public Task OnAppearInTabAsync()
    {
        return ExecuteMethodOnUIOrSkipAsync(
            nameof(OnAppearInTabAsync),
            async () =>
            {
                base.OnAppearing();

                if (_hasLoadedData)
                    return;

                // Clearing the search text makes GetAllRewardsAsync fetch the unfiltered list,
                // trim rows to the horizontal limit and fill in the "VIEW ALL" text, which is left
                // empty whenever SearchText has content.
                SearchText = string.Empty;

                // The user refresh is started without being awaited, so LoadLearnCard on the next
                // line reads whatever user data is present at that moment.
                if (API.Application.NetworkProtocol.IsConnectedToInternet())
                    API.Application.UserProtocol.RefreshUserIfRequiredAsync().SafeFireAndForget();

                LoadLearnCard();

                // Without a connection, the title, goal and reward rows are not loaded, and
                // _hasLoadedData is still set to true below.
                if (API.Application.NetworkProtocol.IsConnectedToInternet())
                    await LoadOtherCardsAsync();

                RedeemVisual?.OnAppearing();

                _hasLoadedData = true;
            });
    }

    /// <summary>
    /// Cancels any running reward fetch so that it stops after the tab is left. The search is
    /// cleared about 200 ms later, after this method has already returned.
    /// </summary>
    public void OnDisappearInTab()
    {
        ExecuteMethod(
            nameof(OnDisappearInTab),
            () =>
            {
                if (_allRewardsTokenSource != null && !_allRewardsTokenSource.IsCancellationRequested)
                {
                    _allRewardsTokenSource.Cancel();
                }
                // The delayed ClearSearch is discarded rather than awaited, so OnDisappearing on
                // the visual runs before the search is cleared.
                _ = Task.Delay(200).ContinueWith(_ => ClearSearch());

                RedeemVisual?.OnDisappearing();
            });
    }

    /// <summary>
    /// The order matters. Title and search items come first, then the goal card is inserted at
    /// index 0 or 1, and the reward rows and disclaimer are appended after everything else.
    /// </summary>
    public Task LoadOtherCardsAsync()
    {
        return ExecuteMethodAsync(
            nameof(LoadOtherCardsAsync),
            async () =>
            {
                LoadTitleAndSearchCards();
                await LoadRewardGoalCardAsync();
                await GetAllRewardsAsync();
            });
    }

    /// <summary>
    /// Creates and loads the initial title and search items into the AllItems collection.
    /// </summary>
    public void LoadTitleAndSearchCards()
    {
        ExecuteMethod(
            nameof(LoadTitleAndSearchCards),
            () =>
            {
                // Returns as soon as the list holds any item, so the title and search entry are
                // added only when AllItems is empty.
                if (AllItems?.Count > 0) return;

                var topItems = new List<RewardItem>
                {
                    new RewardItem()
                    {
                        Title = Text_Redeem_Title,
                        Details = Text_Redeem_Details,
                        Kind = RewardItemKind.reward_title
                    },

                    new SearchRewardItem()
                    {
                        Kind = RewardItemKind.search_entry,
                        RedeemViewModel = this
                    }
                };

                // Both top items are added in one AddRange call with the Add action.
                AllItems?.AddRange(topItems, NotifyCollectionChangedAction.Add);
            });
    }

    /// <summary>
    /// Removes the learn card from the list of all items if it's present.
    /// </summary>
    public void RemoveLearnCardIfNecessary()
    {
        ExecuteMethod(
            nameof(RemoveLearnCardIfNecessary),
            () =>
            {
                // Hiding the card first makes a later LoadRewardGoalCardAsync insert the goal card
                // at index 0 instead of 1. This line also requires LearnCard to be non-null.
                LearnCard.IsCardVisible = false;

                // Only the first learn-kind item is found and removed.
                var learnCard = AllItems?.FirstOrDefault(item => item.Kind == RewardItemKind.learn);

                if (learnCard != null)
                {
                    AllItems?.Remove(learnCard);
                }
            });
    }

    /// <summary>
    /// Removes only the first reward_goal item. LoadRewardGoalCardAsync calls this before every
    /// insert so that it does not add a second goal card.
    /// </summary>
    private void RemoveRewardGoalFromListIfNecessary()
    {
        ExecuteMethod(
            nameof(RemoveRewardGoalFromListIfNecessary),
            () =>
            {
                var rewardGoalItem = AllItems?.FirstOrDefault(fragItem =>
                    fragItem.Kind == RewardItemKind.reward_goal);

                if (rewardGoalItem != null)
                {
                    AllItems?.Remove(rewardGoalItem);
                }
            });
    }

    /// <summary>
    /// Chooses the single-value format when the minimum and maximum are equal. For example, min 500
    /// and max 500 give "500 points", while min 500 and max 2500 give "500-2500 points".
    /// </summary>
    public string FormatPointsRange(RewardGroupInfo rewardGroup)
    {
        return ExecuteFunction<string>(
            nameof(FormatPointsRange),
            () =>
            {
                return rewardGroup.MinPoints != rewardGroup.MaxPoints
                    ? string.Format(Text_Reward_Group_Points_Range_Format, rewardGroup.MinPoints, rewardGroup.MaxPoints)
                    : string.Format(Text_Reward_Group_Points_Format, rewardGroup.MaxPoints);
            });
    }

    /// <summary>
    /// Called when a single RedeemCardItem is tapped.
    /// Opens the RedeemDetailModal and passes the selected RedeemCardItem.
    /// </summary>
    /// <param name="redeemCardItem">The RedeemCardItem selected by the user.</param>
    public Task OnRewardTappedAsync(RedeemCardItem redeemCardItem)
    {
        return ExecuteMethodAsync(
            nameof(OnRewardTappedAsync),
            async () =>
            {
                // A card with no rewards shows the "no rewards for this brand" alert and opens no
                // modal.
                if (redeemCardItem.Rewards == null || redeemCardItem.Rewards.Count == 0)
                {
                    API.Dialogs.Alert(Text_No_Rewards_Found_For_Brand);
                    return;
                }

                // Passes this view model as the verify view model together with the dashboard.
                // ClaimRewardGoalAsync sets neither of these.
                RedeemRewardParameters parameters = new()
                {
                    CardItem = redeemCardItem,
                    VerifyViewModel = this,
                    DashboardViewModel = DashboardViewModel
                };

                await Navigation.ShowModalAsync<RedeemDetailModal, RedeemRewardParameters>(parameters, true, true);
            });
    }

    /// <summary>
    /// Loads the reward goal card and inserts it into the list of all items.
    /// </summary>
    /// <returns>A task with no result.</returns>
    public Task LoadRewardGoalCardAsync()
    {
        // Fetches the current goal and whether any goal rewards are available, then either updates
        // the existing goal card in place, removes it, or replaces it with a new one.
        return ExecuteMethodAsync(
            nameof(LoadRewardGoalCardAsync),
            async () =>
            {
                // These defaults stay in place when the matching request faults: no goal, and
                // options treated as available.
                UserTrackRewardGoalEx? rewardGoal = null;
                bool userHasAvailableRewardOptions = true;

                // The continuation swallows a faulted fetch by reading Result only when the task
                // did not fault, so the method still continues after an error.
                var getRewardGoalTask = API.Application.RewardProtocol.GetRewardGoalAsync(false)
                    .ContinueWith(task =>
                    {
                        if (!task.IsFaulted)
                        {
                            rewardGoal = task.Result;
                        }
                    });

                var userHasAvailableRewardOptionsTask = API.Application.RewardProtocol
                    .SearchRewardGoalRewardsAsync(string.Empty)
                    .ContinueWith(task =>
                    {
                        if (!task.IsFaulted)
                        {
                            // A null result counts as having no options, because null?.Count > 0
                            // is false.
                            userHasAvailableRewardOptions = (task.Result?.Count > 0);
                        }
                    });

                // Waits on the two continuation tasks, which complete even when the underlying
                // request faulted, so both requests run at the same time.
                await Task.WhenAll(getRewardGoalTask, userHasAvailableRewardOptionsTask);

                // Finds the existing card by its type rather than by its Kind.
                var existingRewardGoalItem = AllItems?.FirstOrDefault(t => t is RewardGoalFragmentItem) as RewardGoalFragmentItem;

                if (existingRewardGoalItem != null)
                {
                    if (existingRewardGoalItem.UserTrackRewardGoal == null)
                    {
                        // An existing set-goal prompt is removed entirely when the server has no
                        // active goal and no reward can be chosen, because then there is nothing
                        // to set.
                        if (rewardGoal == null || rewardGoal.user_reward_goal_status == UserRewardGoalStatus.complete)
                        {
                            if (!userHasAvailableRewardOptions)
                            {
                                RemoveRewardGoalFromListIfNecessary();
                                return;
                            }
                        }
                    }

                    // The same reward ID locally and on the server means the goal has not changed.
                    // In that case the card either updates in place or, when the goal is complete,
                    // is dropped so it can be rebuilt as a set-goal prompt.
                    if (rewardGoal != null && existingRewardGoalItem.UserTrackRewardGoal != null &&
                        existingRewardGoalItem.UserTrackRewardGoal.track_reward_id == rewardGoal.track_reward_id)
                    {
                        // User still has the same active reward goal so just update data in place.
                        if (rewardGoal.user_reward_goal_status != UserRewardGoalStatus.complete)
                        {
                            // Updating only the points and the edit flag avoids re-inserting the
                            // card, so the list keeps its position. For example, earning points
                            // changes the card from 300/1000 to 400/1000.
                            existingRewardGoalItem.CurrentPoints = CurrentUser.total_points;
                            existingRewardGoalItem.CanEditOrSetReward = userHasAvailableRewardOptions;
                            return;
                        }
                        else
                        {
                            RemoveRewardGoalFromListIfNecessary();
                            // Nulling this makes the code below build a fresh item instead of
                            // reusing the removed one.
                            existingRewardGoalItem = null;
                        }
                    }
                    else
                    {
                        // If target reward was deleted at the same time as local record
                        if (existingRewardGoalItem.UserTrackRewardGoal != null && rewardGoal == null)
                        {
                            // The local card shows a goal that the server no longer has, so it is
                            // removed and rebuilt below as a set-goal prompt.
                            RemoveRewardGoalFromListIfNecessary();
                            existingRewardGoalItem = null;
                        }
                    }
                }

                // At this point, one of 4 conditions will be met:
                // 1. The local existing reward item doesn't have a user track reward goal and server doesn't have a user track reward goal, good to go
                // 2. The local existing reward item has a valid user track reward goal and server has the same user track reward goal, good to go
                // 3. The local existing reward item has a valid user track reward goal and server has a different user track reward goal, need to redo the reward goal fragment item
                // 4. The local existing reward item has a valid user track reward goal and server doesn't have a user track reward goal, need to redo the reward goal fragment item

                // Since we need to create a new fragment item, remove the existing one if it exists.
                if (!userHasAvailableRewardOptions)
                {
                    // With no choosable rewards and no active goal there is nothing useful to
                    // show, so no goal card is inserted.
                    if (rewardGoal == null || rewardGoal.user_reward_goal_status == UserRewardGoalStatus.complete)
                    {
                        RemoveRewardGoalFromListIfNecessary();
                        return;
                    }
                }

                // Clears any remaining goal card before inserting the new one. This also covers
                // the case where the local card was a prompt and the server now has a goal.
                RemoveRewardGoalFromListIfNecessary();

                var index = 1;

                // Create a new (or maybe just an updated) fragment item
                existingRewardGoalItem = new RewardGoalFragmentItem
                {
                    Kind = RewardItemKind.reward_goal,
                    Title = Text_Redeem_Reward_Goal,
                    Details = Text_Redeem_Reward_Goal_Subtitle,
                    Text_Claim_Reward_Button_Text = Text_Reward_Goal_Claim_Gift_Card,
                    Text_Update_Gift_Card_Goal = Text_Reward_Goal_Update_Gift_Card_Goal,
                    Text_Reward_No_Longer_Available = Text_Reward_Goal_Reward_No_Longer_Available_Format,
                    Text_Edit = Text_Reward_Goal_Edit,
                    Text_Remove = Text_Reward_Goal_Remove,
                    Text_Completed = Text_Reward_Goal_Completed,
                    Text_Goal_Points_Format = Text_Reward_Goal_Goal_Points_Format
                };

                // No goal, or a completed goal, produces the set-goal prompt. Otherwise the card
                // shows progress of total points against points_required, with edit, remove and
                // claim actions.
                if (rewardGoal == null || rewardGoal.user_reward_goal_status == UserRewardGoalStatus.complete)
                {
                    existingRewardGoalItem.SetGoalTapped = SetRewardGoalAsync;
                    existingRewardGoalItem.SetGoalTitle = Text_Redeem_Reward_Goal_Title;
                    existingRewardGoalItem.SetGoalDetail = Text_Redeem_Reward_Goal_Detail;
                    existingRewardGoalItem.ButtonText = Text_Redeem_Reward_Button_Text;
                }
                else
                {
                    // rewardGoal is non-null in this branch because the condition above sent null
                    // to the prompt branch.
                    existingRewardGoalItem.UserTrackRewardGoal = rewardGoal;
                    existingRewardGoalItem.GoalPoints = rewardGoal.points_required;
                    existingRewardGoalItem.CurrentPoints = CurrentUser.total_points;
                    existingRewardGoalItem.EditTapped = EditRewardGoalAsync;
                    existingRewardGoalItem.RemoveTapped = DeleteRewardGoalAsync;
                    existingRewardGoalItem.ClaimRewardTapped = ClaimRewardGoalAsync;
                    existingRewardGoalItem.CanEditOrSetReward = userHasAvailableRewardOptions;
                }

                if (index != -1)
                {
                    var indexToAddTo = 0;

                    // Places the goal card directly under a visible learn card. For example, a
                    // visible learn card puts the goal at index 1, otherwise it goes to index 0.
                    if (LearnCard.IsCardVisible)
                    {
                        indexToAddTo = 1;
                    }

                    AllItems?.Insert(indexToAddTo, existingRewardGoalItem);

                    ScrollVisual?.EnsureScrolledToTop();
                }
            });
    }

    /// <summary>
    /// Opens the modal to set a reward goal.
    /// </summary>
    /// <returns>An empty task object.</returns>
    private Task SetRewardGoalAsync()
    {
        // Analytics runs in its own try/catch, so a tracking failure is logged and the modal still
        // opens.
        return ExecuteMethodAsync(
            nameof(SetRewardGoalAsync),
            async () =>
            {
                try
                {
                    var totalPoints = CurrentUser.total_points;
                    API.SegmentAnalytics.TrackSetRewardGoalTapped("rewards", totalPoints);
                }
                catch (Exception e)
                {
                    API.Logger.LogError($"{TrackPrefix}.SetRewardGoalAsync", e);
                }

                await Navigation.ShowModalAsync<ChooseRewardGoalModal>(true, true);
            });
    }

    /// <summary>
    /// Opens the modal to edit an existing reward goal.
    /// </summary>
    /// <param name="rewardGoal">The reward goal object that will be edited.</param>
    /// <returns>An empty task object.</returns>
    private Task EditRewardGoalAsync(UserTrackRewardGoal rewardGoal)
    {
        return ExecuteMethodAsync(
            nameof(EditRewardGoalAsync),
            async () =>
            {
                try
                {
                    var totalPoints = CurrentUser.total_points;
                    
                    // Analytics reads the goal from the goal card currently in AllItems, and the
                    // event is tracked only when such a card exists.
                    var rewardGoalItem = AllItems?.FirstOrDefault(fragItem =>
                        fragItem.Kind == RewardItemKind.reward_goal) as RewardGoalFragmentItem;
                    
                    if (rewardGoalItem != null)
                    {
                        API.SegmentAnalytics.TrackRewardGoalEditTapped(
                            rewardGoalItem.UserTrackRewardGoal, "rewards", totalPoints);
                    }
                }
                catch (Exception e)
                {
                    API.Logger.LogError($"{TrackPrefix}.EditRewardGoalAsync", e);
                }

                await Navigation.ShowModalAsync<ChooseRewardGoalModal>(true, true);
            });
    }

    /// <summary>
    /// Opens the modal to delete an existing reward goal.
    /// </summary>
    /// <param name="rewardGoal">The reward goal object that will be deleted.</param>
    /// <returns>An empty task object.</returns>
    private Task DeleteRewardGoalAsync(UserTrackRewardGoalEx rewardGoal)
    {
        // The removal handler is registered before the modal opens, with shouldAutoUnregister set,
        // so that a removal message rebuilds the goal card.
        return ExecuteMethodAsync(
            nameof(DeleteRewardGoalAsync),
            () =>
            {
                Messaging.Register<RewardGoalRemovedMessage>(
                    this,
                    async (_) => { await LoadRewardGoalCardAsync(); },
                    shouldAutoUnregister: true);

                DeleteRewardGoalParameters parameters = new() { RewardGoal = rewardGoal };
                // Returns the modal task directly because this lambda is not async.
                return Navigation.ShowModalAsync<DeleteRewardGoalModal, DeleteRewardGoalParameters>(parameters);
            });
    }

    /// <summary>
    /// Opens the redeem details modal to claim the reward goal that is present.
    /// </summary>
    /// <param name="rewardGoal">The reward goal object that will be claimed.</param>
    /// <returns>An empty task object.</returns>
    private Task ClaimRewardGoalAsync(UserTrackRewardGoalEx rewardGoal)
    {
        // Builds a card from the goal's own fields and then requires that both its reward group
        // and its exact reward are found in the locally stored groups. If either is missing, the
        // alert is shown and no modal opens.
        return ExecuteMethodAsync(
            nameof(ClaimRewardGoalAsync),
            async () =>
            {
                RedeemCardItem cardItem = new()
                {
                    Photo = rewardGoal.RewardPhoto,
                    Brand = rewardGoal.reward_name,
                    RewardId = rewardGoal.track_reward_id,
                    PointsRequired = rewardGoal.points_required,
                    RewardValue = rewardGoal.reward_value,
                };

                // Searches only locally stored groups and takes the first group whose rewards
                // contain the goal's reward ID. A reward that has not been loaded locally is
                // therefore treated as not found.
                var rewardGroup = API.Application.RewardProtocol.GetAllRewardGroupsFromLocal()
                    .FirstOrDefault(group => group.TrackRewards.Any(reward => reward.TrackRewardID == cardItem.RewardId));

                if (rewardGroup != null)
                {
                    cardItem.RewardGroup = rewardGroup;

                    var trackReward = rewardGroup.TrackRewards.FirstOrDefault(reward => reward.TrackRewardID == cardItem.RewardId);

                    if (trackReward != null)
                    {
                        cardItem.TrackReward = trackReward;
                    }
                }

                if (cardItem.RewardGroup == null || cardItem.TrackReward == null)
                {
                    API.Dialogs.Alert(Text_No_Rewards_Found_For_Brand);
                    return;
                }

                // IsClaimingRewardGoal marks the modal as a goal claim. Unlike
                // OnRewardTappedAsync, no verify view model or dashboard is passed.
                var parameters = new RedeemRewardParameters
                {
                    CardItem = cardItem,
                    IsClaimingRewardGoal = true
                };

                await Navigation.ShowModalAsync<RedeemDetailModal, RedeemRewardParameters>(parameters, true, true);
            });
    }

    /// <summary>
    /// Opens the RedeemDetailModal and passes the selected RedeemCardItem.
    /// </summary>
    /// <param name="rewardGroupId">The Reward Group ID selected by the user.</param>
    public Task GoToRewardGroupAsync(Guid rewardGroupId)
    {
        // Fetches the group by ID. A missing group, or one without rewards, shows the generic
        // "card not found" popup rather than the brand alert used by OnRewardTappedAsync.
        return ExecuteMethodAsync(
            nameof(GoToRewardGroupAsync),
            async () =>
            {
                var group = await API.Application.RewardProtocol.GetRewardGroupAsync(rewardGroupId);

                if (group == null || group.TrackRewards.Count == 0)
                {
                    await ShowRewardNotFoundAlertAsync();
                    return;
                }

                // Has the same shape as a search card, except that OnRewardTapped and Category are
                // not set.
                var cardItem = new RedeemCardItem()
                {
                    RewardGroupId = group.RewardGroupID,
                    Brand = group.RewardGroupName,
                    PointsRangeText = FormatPointsRange(group),
                    Rewards = group.TrackRewards,
                    Photo = group.Photo,
                    Kind = RewardItemKind.search_item,
                    RewardGroup = group
                };

                RedeemRewardParameters parameters = new()
                {
                    CardItem = cardItem,
                    VerifyViewModel = this,
                    DashboardViewModel = DashboardViewModel
                };

                await Navigation.ShowModalAsync<RedeemDetailModal, RedeemRewardParameters>(parameters, true, true);
            });
    }

    /// <summary>
    /// Called when a user taps the See All button.
    /// </summary>
    /// <param name="rewardCategory">The reward category that represents the see all item.</param>
    public Task OnSeeAllTappedAsync(RewardCategory rewardCategory)
    {
        return ExecuteMethodAsync(
            nameof(OnSeeAllTappedAsync),
            async () =>
            {
                // Opens the see-all page for one category and passes the dashboard along.
                RedeemSeeAllParameters parameters = new()
                {
                    RewardCategory = rewardCategory,
                    DashboardViewModel = DashboardViewModel,
                };

                await Navigation.GoToAsync<RedeemSeeAllPage, RedeemSeeAllParameters>(parameters, true);
            });
    }

    /// <summary>
    /// Called when the Reward Status is tapped on the page.
    /// </summary>
    /// <param name="item">The item representing Reward Status.</param>
    public Task OnRewardStatusTappedAsync(RedeemFragmentItem item)
    {
        return ExecuteMethodAsync(
            nameof(OnRewardStatusTappedAsync),
            async () =>
            {
                // The reward status page opens inside the web view at a login URL built from the
                // reward-status path.
                var url = await GenerateMobileLoginUrlAsync(AppAssumptions.URL_REWARD_STATUS);

                WebPageParameters parameters = new()
                {
                    URL = url
                };

                await Navigation.GoToAsync<WebViewPage, WebPageParameters>(parameters, true);
            });
    }

    /// <summary>
    /// Prepares the learn card and inserts it into the list of all items.
    /// </summary>
    public void LoadLearnCard()
    {
        // Each call creates a new LearnCardItem. AddLearnCardIfNecessary compares by reference, so
        // a learn item already in the list is always swapped for the new instance.
        ExecuteMethod(
            nameof(LoadLearnCard),
            () =>
            {
                LearnCard = new LearnCardItem();

                // If user is onboarded, don't do anything.
                if (OnboardingStatus == OnboardingStatus.accepted)
                    return;

                // If user is not onboarded or declined to onboard, then check the validation status at this point.
                if (OnboardingStatus == OnboardingStatus.new_user || OnboardingStatus == OnboardingStatus.declined)
                {
                    switch (VerificationStatus)
                    {
                        // An accepted verification hides the card, and AddLearnCardIfNecessary
                        // then removes the old list item without inserting a new one.
                        case VerificationStatus.accepted:
                            LearnCard.IsCardVisible = false;
                            break;

                        case VerificationStatus.nonrequired:
                            // Both nonrequired and required_for_redemption show the "get verified"
                            // prompt.
                            ApplyNeedsVerificationCard();
                            break;

                        case VerificationStatus.required:
                        // required, required_renew and requested all show the in-progress card.
                        case VerificationStatus.required_renew:
                            ApplyRequestedVerificationCard();
                            break;

                        case VerificationStatus.requested:
                            ApplyRequestedVerificationCard();
                            break;

                        case VerificationStatus.denied:
                            ApplyDeniedVerificationCard();
                            break;

                        case VerificationStatus.required_for_redemption:
                            ApplyNeedsVerificationCard();
                            break;

                        case VerificationStatus.denied_excessive_gcs:
                        default:
                            // Exactly one recorded attempt offers a retry, while null or any other
                            // count shows the denied card. For example, 1 attempt gives "TRY
                            // AGAIN", and 2 attempts give "CONTACT US".
                            if (VerificationAttempts.HasValue && VerificationAttempts.Value == 1)
                            {
                                ApplyTryAgainVerificationCard();
                            }
                            else
                            {
                                ApplyDeniedVerificationCard();
                            }
                            break;
                    }

                    AddLearnCardIfNecessary();
                }
            });
    }

    /// <summary>
    /// Replaces a stale learn item with the current LearnCard and inserts it at the top only when
    /// the card is visible. It also registers for verification completion each time it inserts a
    /// card.
    /// </summary>
    private void AddLearnCardIfNecessary()
    {
        ExecuteMethod(
            nameof(AddLearnCardIfNecessary),
            () =>
            {
                var learnCard = AllItems?.FirstOrDefault(item => item.Kind == RewardItemKind.learn);

                // Only items of type RewardLearnCardItem that wrap a different LearnCardItem are
                // removed. For example, when the status changes from requested to accepted, the
                // old item is removed and, because the new card is hidden, nothing is inserted.
                if (learnCard is RewardLearnCardItem existingLearnCard && existingLearnCard.LearnCardItem != LearnCard)
                {
                    AllItems?.Remove(learnCard);
                    learnCard = null;
                }

                if (LearnCard.IsCardVisible && learnCard == null)
                {
                    learnCard = new RewardLearnCardItem
                    {
                        Kind = RewardItemKind.learn,
                        LearnCardItem = LearnCard
                    };

                    AllItems?.Insert(0, learnCard);

                    ScrollVisual?.EnsureScrolledToTop();

                    // Registered with shouldAutoUnregister set, so OnInstantVerificationCompleted
                    // can remove the card once verification finishes.
                    Messaging.Register<VerificationCompletedMessage>(this, OnInstantVerificationCompleted, shouldAutoUnregister: true);
                }
            });
    }

    /// <summary>
    /// Uses the "get verified" title and button with the body text from the "before you can redeem"
    /// set. The hex value is the fallback if the ColorBlue resource is not found.
    /// </summary>
    private void ApplyNeedsVerificationCard()
    {
        ExecuteMethod(
            nameof(ApplyNeedsVerificationCard),
            () =>
            {
                LearnCard.LearnH1 = Text_Learn_Verify_H1;
                LearnCard.LearnBody = Text_Learn_Before_Body;
                LearnCard.LearnButton = Text_Learn_Verify_Button;
                LearnCard.BackgroundColor = ResourcesUtility.GetColorResource("ColorBlue", Microsoft.Maui.Graphics.Color.FromArgb("#3589F9"));
                LearnCard.TapCommand = VerifyYourAccountCommand;
                LearnCard.IsCardVisible = true;
                LearnCard.EmblemKind = LearnCardEmblemKind.shield;
            });
    }

    /// <summary>
    /// The in-progress card opens verification support rather than starting another verification.
    /// </summary>
    private void ApplyRequestedVerificationCard()
    {
        ExecuteMethod(
            nameof(ApplyRequestedVerificationCard),
            () =>
            {
                LearnCard.LearnH1 = Text_Learn_In_Progress_H1;
                LearnCard.LearnBody = Text_Learn_In_Progress_Body;
                LearnCard.LearnButton = Text_Learn_Before_Button;
                LearnCard.BackgroundColor = ResourcesUtility.GetColorResource("ColorBlue", Microsoft.Maui.Graphics.Color.FromArgb("#3589F9"));
                LearnCard.TapCommand = LearnAboutVerificationCommand;
                LearnCard.EmblemKind = LearnCardEmblemKind.clock;
                LearnCard.IsCardVisible = true;
            });
    }

    /// <summary>
    /// The try-again card starts reverification through the web view with a login URL.
    /// </summary>
    private void ApplyTryAgainVerificationCard()
    {
        ExecuteMethod(
            nameof(ApplyTryAgainVerificationCard),
            () =>
            {
                LearnCard.LearnH1 = Text_Learn_Reverify_H1;
                LearnCard.LearnBody = Text_Learn_Reverify_Body;
                LearnCard.LearnButton = Text_Learn_Reverify_Button;
                LearnCard.BackgroundColor = ResourcesUtility.GetColorResource("Red", Microsoft.Maui.Graphics.Color.FromArgb("#E53E68"));
                LearnCard.TapCommand = ReverifyYourAccountCommand;
                LearnCard.IsCardVisible = true;
                LearnCard.EmblemKind = LearnCardEmblemKind.caution;
            });
    }

    /// <summary>
    /// The denied card's tap leads to the contact command.
    /// </summary>
    private void ApplyDeniedVerificationCard()
    {
        ExecuteMethod(
            nameof(ApplyDeniedVerificationCard),
            () =>
            {
                LearnCard.LearnH1 = Text_Learn_Not_Verified_H1;
                LearnCard.LearnBody = Text_Learn_Not_Verified_Body;
                LearnCard.LearnButton = Text_Learn_Not_Verified_Button;
                LearnCard.BackgroundColor = ResourcesUtility.GetColorResource("Red", Microsoft.Maui.Graphics.Color.FromArgb("#E53E68"));
                LearnCard.TapCommand = ContactObvetixCommand;
                LearnCard.IsCardVisible = true;
                LearnCard.EmblemKind = LearnCardEmblemKind.caution;
            });
    }

    /// <summary>
    /// Shows a generic popup using the not-found title, body and close text.
    /// </summary>
    public Task ShowRewardNotFoundAlertAsync()
    {
        return ExecuteMethodAsync(
            nameof(ShowRewardNotFoundAlertAsync),
            async () =>
            {
                GenericAlertParameters parameters = new()
                {
                    Title = Text_NotFound_Title,
                    Body = Text_NotFound_Body,
                    ButtonText = Text_NotFound_Button
                };
                await Navigation.ShowModalAsync<GenericAlertPopup, GenericAlertParameters>(parameters);
            });
    }

    /// <summary>
    /// Cancels any earlier fetch and starts a new token, searches rewards, and then either keeps
    /// the existing rows or builds one row per category plus a disclaimer and appends them to
    /// AllItems.
    /// </summary>
    public Task GetAllRewardsAsync()
    {
        return ExecuteMethodAsync(
            nameof(GetAllRewardsAsync),
            async () =>
            {
                if (_allRewardsTokenSource != null && !_allRewardsTokenSource.IsCancellationRequested)
                {
                    _allRewardsTokenSource.Cancel();
                }

                _allRewardsTokenSource = new CancellationTokenSource();

                var date = AppPreferencesUtility.GetLastRedeemRewardsRefreshDate();

                // Without a stored refresh date, the age is int.MaxValue, so the cache never
                // counts as recent.
                var cacheDaysAgo = int.MaxValue;

                if (date.HasValue)
                {
                    // The cast truncates the age to whole days. For example, a refresh 2.7 days
                    // ago gives 2.
                    cacheDaysAgo = (int)(DateTime.UtcNow - date.Value).TotalDays;
                }

                // The search is sent before the freshness check below, so it runs on every call.
                var rewards = await API.Application.RewardProtocol.SearchRewardsAsync(SearchText, _allRewardsTokenSource.Token);

                // Counts only reward rows and the disclaimer, leaving out the goal, search entry,
                // learn and title items. This count tells whether rows are already shown.
                var existingItems = AllItems?.Where(item => item.Kind != RewardItemKind.reward_goal &&
                    item.Kind != RewardItemKind.search_entry && item.Kind != RewardItemKind.learn && item.Kind != RewardItemKind.reward_title).ToList();

                // Because && binds tighter than ||, this returns when no rewards came back, or
                // when the cache is newer than REDEEM_REWARDS_CACHE_DAYS and rows already exist. A
                // stale cache or an empty list of rows goes on to build.
                if (rewards == null || rewards.Count == 0 || cacheDaysAgo < AppAssumptions.REDEEM_REWARDS_CACHE_DAYS && existingItems?.Count > 0)
                {
                    return;
                }

                // Resets the view's loading placeholders before new rows are added.
                RedeemVisual?.ResetLoadingViews();

                List<RedeemFragmentItem> allRedeemItems = new();

                var rewardGroups = rewards.GroupBy(t => t.RewardCategory);

                foreach (var rewardGroup in rewardGroups)
                {
                    // Known categories keep card_item with a heading. Any other category becomes
                    // an unknown-kind row with an empty title.
                    var cardItemKind = RewardItemKind.card_item;

                    var title = string.Empty;

                    switch (rewardGroup.Key)
                    {
                        case RewardCategory.charity:
                            title = Text_Charity_H1;
                            break;

                        case RewardCategory.subscription:
                            title = Text_Subscription_H1;
                            break;

                        case RewardCategory.giftcard:
                            title = Text_GiftCard_H1;
                            break;

                        default:
                            cardItemKind = RewardItemKind.unknown;
                            break;
                    }

                    var redeemCardItems = new List<RedeemCardItem>();

                    var innerRewardGroups = rewardGroup.ToList();

                    var innerRewardGroupCount = innerRewardGroups.Count;
                    
                    // Outside search mode, a row is capped at
                    // MAX_REDEEM_REWARD_CARDS_HORIZONTAL_SCROLL cards. For example, with a cap of
                    // 8 and 12 groups, 8 cards are built while "VIEW ALL (12)" still reports all
                    // 12.
                    if (!IsShowingSearchResults)
                        innerRewardGroupCount = Math.Min(AppAssumptions.MAX_REDEEM_REWARD_CARDS_HORIZONTAL_SCROLL, innerRewardGroupCount);
                    
                    for (int i = 0; i < innerRewardGroupCount; i++)
                    {
                        var innerRewardGroup = innerRewardGroups[i];

                        redeemCardItems.Add(new()
                        {
                            RewardGroupId = innerRewardGroup.RewardGroupID,
                            Brand = innerRewardGroup.RewardGroupName,
                            PointsRangeText = FormatPointsRange(innerRewardGroup),
                            Rewards = innerRewardGroup.TrackRewards.ToList(),
                            Photo = innerRewardGroup.Photo,
                            OnRewardTapped = OnRewardTappedAsync,
                            RewardGroup = innerRewardGroup
                        });
                    }

                    allRedeemItems.Add(new()
                    {
                        Category = rewardGroup.Key,
                        Kind = cardItemKind,
                        Title = title,
                        RedeemCardItems = new ObservableCollection<RedeemCardItem>(redeemCardItems),
                        SeeAll = string.IsNullOrWhiteSpace(SearchText) ? string.Format(Text_View_All_Format, innerRewardGroups.Count) : string.Empty,
                        RedeemViewModel = this,
                        OnRewardStatusTapped = OnRewardStatusTappedAsync,
                        OnSeeAllTapped = OnSeeAllTappedAsync,
                    });
                }

                // The disclaimer is added after every category row, so it ends up below the rows
                // it is appended with.
                allRedeemItems.Add(new()
                {
                    Kind = RewardItemKind.disclaimer,
                    MerchantDisclaimerH1 = Text_Merchant_Disclaimer_H1,
                    MerchantDisclaimerP1 = Text_Merchant_Disclaimer_P1,
                    Disclaimers = new List<string>
                    {
                        Text_Rewards_Disclaimer
                    }
                });

                AllItems?.AddRange(allRedeemItems, NotifyCollectionChangedAction.Add);

                // Polls every 50 ms until the view attaches its visual, so the loading-complete
                // animation has a target.
                while (RedeemVisual == null)
                {
                    await Task.Delay(50);
                }

                if (RedeemVisual != null)
                {
                    await RedeemVisual.AnimateLoadingCompleteAsync();
                }
            });
    }

    /// <summary>
    /// Rebuilds the learn card only after the first full load. Before then, OnAppearInTabAsync
    /// builds it anyway.
    /// </summary>
    public void OnVerificationRequired()
    {
        ExecuteMethod(
            nameof(OnVerificationRequired),
            () =>
            {
                if (!_hasLoadedData)
                    return;

                LoadLearnCard();
            });
    }

    /// <summary>
    /// Rebuilds the goal card in the background so that a newly set goal replaces the set-goal
    /// prompt.
    /// </summary>
    public void OnRewardGoalSet(RewardGoalSetMessage message)
    {
        _ = ExecuteMethodAsync(
            nameof(OnRewardGoalSet),
            LoadRewardGoalCardAsync);
    }

    /// <summary>
    /// A change in points refreshes the goal card. When the goal is unchanged, only its current
    /// points and edit flag change in place.
    /// </summary>
    public void OnPointsChanged(PointsChangedMessage message)
    {
        _ = ExecuteMethodAsync(
            nameof(OnPointsChanged),
            LoadRewardGoalCardAsync);
    }

    public void OnRewardGoalRedeemed(RewardGoalRedeemedMessage message)
    {
        ExecuteMethod(
            nameof(OnRewardGoalRedeemed),
            () =>
            {
            });
    }

    /// <summary>
    /// Removes the learn card once verification completes. When the flow began on the redeem tab,
    /// it switches the dashboard to the gameboard and processes any deferred deep link.
    /// </summary>
    public void OnInstantVerificationCompleted(VerificationCompletedMessage message)
    {
        _ = ExecuteMethodAsync(
            nameof(OnInstantVerificationCompleted),
            async () =>
            {
                RemoveLearnCardIfNecessary();

                if (message.Origination == VerificationOrigination.Redeem)
                {
                    DashboardViewModel.SwitchTab(DashboardItemKind.Gameboard);
                    await API.DeepLinkManager.ProcessDeferredDeeplinkResultIfNecessaryAsync();
                }
            });
    }

    #endregion
}
