/*
 * Drives a popup that asks the user to confirm removing a reward goal. OnInit takes the goal from
 * the parameter. OnAppearing then reads the user's total points, builds a "current/required"
 * points text and sends a view event. OnInit must come first, because OnAppearing dereferences the
 * goal. The remove command moves a button through loading, success or not-loading states around
 * the delete request. It closes the popup on success and shows a snackbar on failure. Outside code
 * can supply ButtonAnimationCompletionTask, which is awaited so that button state changes get time
 * to play out.
 */
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using CommunityToolkit.Mvvm.Input;
using Obvetix.Native.Core;
using Obvetix.Native.Core.Enums;
using Obvetix.Native.Core.Parameters;
using Obvetix.Native.Data.Models.UI;
using Obvetix.Native.Data.Models.UI.Rewards;
using Suzy.SDK;

namespace Obvetix.Native.ViewModels
{
    public class DeleteRewardGoalViewModel : BaseViewModel<DeleteRewardGoalParameters>
    {
        #region Fields

        private UserTrackRewardGoalEx _userTrackRewardGoal;
        private int _currentPoints;
        private string _rewardGoalPoints;
        private ButtonLoadingState _buttonLoadingState;

        #endregion

        #region Properties

        public string Text_Header => API.Language.Localize(I18NTokenSection.redeem, I18NToken.Redeem_RewardGoal_DeleteGoal_Header, "Are you sure you want to remove your gift card goal?");
        public string Text_Subheader => API.Language.Localize(I18NTokenSection.redeem, I18NToken.Redeem_RewardGoal_DeleteGoal_Subheader, "Your current points will not be affected.");
        public string Text_ButtonText => API.Language.Localize(I18NTokenSection.redeem, I18NToken.Redeem_RewardGoal_DeleteGoal_ButtonText, "Remove reward goal");

        public string Text_Reward_Goal_Goal_Points_Format => API.Language.Localize(I18NTokenSection.redeem, I18NToken.Reward_Goal_Goal_Points_Format, "{0}/{1} points");
        public string Text_Reward_Goal_Completed => API.Language.Localize(I18NTokenSection.redeem, I18NToken.Reward_Goal_Completed, "Redeem your points!");

        public UserTrackRewardGoalEx UserTrackRewardGoal
        {
            get => _userTrackRewardGoal;
            set => SetProperty(ref _userTrackRewardGoal, value);
        }

        /// <summary>
        /// Optional, and set from outside this class. When null, the remove command skips both
        /// waits. The same task may be awaited twice, and a task that has already completed returns
        /// at once.
        /// </summary>
        public Task ButtonAnimationCompletionTask { get; set; }

        public int CurrentPoints
        {
            get => _currentPoints;
            set => SetProperty(ref _currentPoints, value);
        }

        public string RewardGoalPoints
        {
            get => _rewardGoalPoints;
            set => SetProperty(ref _rewardGoalPoints, value);
        }

        public ButtonLoadingState ButtonLoadingState
        {
            get => _buttonLoadingState;
            set => SetProperty(ref _buttonLoadingState, value);
        }
        #endregion

        #region Events


        #endregion

        #region Methods

        public override void OnInit()
        {
            ExecuteMethod(nameof(OnInit), () =>
            {
                base.OnInit();

                UserTrackRewardGoal = Parameter.RewardGoal;
            });
        }

        public override void OnAppearing()
        {
            ExecuteMethod(nameof(OnAppearing), () =>
            {
                base.OnAppearing();

                // Points are read on each appearance rather than once in OnInit, so the text
                // reflects the user's current total.
                CurrentPoints = API.Application.UserProtocol.CurrentUser.total_points;
                // With the fallback format, 1200 current points and a goal requiring 5000 give
                // "1200/5000 points".
                RewardGoalPoints = string.Format(Text_Reward_Goal_Goal_Points_Format, CurrentPoints, UserTrackRewardGoal.points_required);

                API.SegmentAnalytics.TrackRewardGoalDeleteModalViewed(UserTrackRewardGoal, CurrentPoints);
            });
        }

        /// <summary>
        /// Only the redeem section is requested, which is the section every Text_ property here
        /// localizes from.
        /// </summary>
        protected override List<I18NTokenSection> GetLanguageSections()
        {
            return ExecuteFunction(nameof(GetLanguageSections), () =>
            {
                return new List<I18NTokenSection> { I18NTokenSection.redeem };
            });
        }
        #endregion

        #region Commands

        private IAsyncRelayCommand _removeRewardGoalCommand;
        public IAsyncRelayCommand RemoveRewardGoalCommand
        {
            get { return _removeRewardGoalCommand ??= new AsyncRelayCommand(RemoveRewardGoalAsync); }
        }

        protected async Task RemoveRewardGoalAsync()
        {
            await ExecuteMethodAsync(nameof(RemoveRewardGoalAsync), async () =>
            {
                // The loading state is set before anything is awaited, so the button changes as
                // soon as the command starts.
                ButtonLoadingState = ButtonLoadingState.Loading;
                if (ButtonAnimationCompletionTask != null)
                {
                    await ButtonAnimationCompletionTask;
                }

                // An analytics failure is logged and swallowed, so tracking problems never stop
                // the delete request below.
                try
                {
                    API.SegmentAnalytics.TrackRewardGoalDeleteTapped(UserTrackRewardGoal, CurrentPoints);
                }
                catch (Exception ex)
                {
                    API.Logger.LogError($"{TrackPrefix}.RemoveRewardGoalAsync", ex);
                }

                var userTrackRewardGoalId = UserTrackRewardGoal.user_track_reward_goal_id;
                var result = await API.Application.RewardProtocol.DeleteRewardGoalAsync(userTrackRewardGoalId);
                // On success the button shows Success, and the 300 ms delay plus the animation
                // wait let that state be seen before the popup closes.
                if (result.IsSuccessResult())
                {
                    ButtonLoadingState = ButtonLoadingState.Success;
                    await Task.Delay(300);
                    if(ButtonAnimationCompletionTask != null)
                    {
                        await ButtonAnimationCompletionTask;
                    }
                    await API.PopupNavigation.PopIfNecessaryAsync();
                }
                else
                {
                    // Returning to NotLoading re-enables the button so the user can retry after
                    // the error message.
                    ButtonLoadingState = ButtonLoadingState.NotLoading;

                    // When the result has an error code, the text comes from
                    // GetErrorTextFromResult. Otherwise the result's message is used, with "Error
                    // Processing Request" passed as the default.
                    if (result.error_code.HasValue)
                    {
                        var error = GetErrorTextFromResult(result, false);
                        await DisplaySnackbarAsync(error, null);
                    }
                    else
                    {
                        await DisplaySnackbarAsync(result.GetMessage("Error Processing Request"), null);
                    }
                }
            });
        }

        private IAsyncRelayCommand _closeCommand;
        public IAsyncRelayCommand CloseCommand
        {
            get { return _closeCommand ??= new AsyncRelayCommand(CloseAsync); }
        }

        /// <summary>
        /// Returns the wrapped task directly without async. It only closes the popup, with no
        /// analytics event and no deletion.
        /// </summary>
        protected Task CloseAsync()
        {
            return ExecuteMethodAsync(nameof(CloseAsync), () =>
            {
                return API.PopupNavigation.PopIfNecessaryAsync();
            });
        }
        #endregion
    }
}
