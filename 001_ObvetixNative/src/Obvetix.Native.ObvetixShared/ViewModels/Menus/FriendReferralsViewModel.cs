using System.Collections.ObjectModel;

using Obvetix.Native.Core;
using Obvetix.Native.Core.Enums;
using Obvetix.Native.Core.MessageData;
using Obvetix.Native.Core.Parameters;
using Obvetix.Native.Data.Models.UI;
using Obvetix.Native.Modals;
using Obvetix.Native.ViewModels.Fragments;

using Suzy.SDK;

using CommunityToolkit.Mvvm.Input;
using Microsoft.Maui.ApplicationModel.DataTransfer;
using static Obvetix.Native.Core.AppAssumptions;

namespace Obvetix.Native.ViewModels.Menu
{
    public class FriendReferralsViewModel : MenuViewModel
    {
        #region Fields
        private string _referralToken;
        private string _profilePictureSource;
        private string _totalPoints;
        private ObservableCollection<MemberReferralInfo> _referralInfoList;
        private bool _isTableVisible;
        private bool _isEmptyStateVisible;
        private bool _isReferralEnabled;
        private string _referralUnavailableMessage;
        private bool _isLoading;
        private IAsyncRelayCommand _inviteFriendsCommand;
        private IAsyncRelayCommand _referralsLearnMoreCommand;
        #endregion

        #region Constructors
        public FriendReferralsViewModel(INavigation navigation)
            : this(navigation, null)
        {
        }
        public FriendReferralsViewModel(INavigation navigation, SettingsDashboardViewModel settingsDashboardViewModel)
            : base("FriendReferralsViewModel", navigation, settingsDashboardViewModel)
        {
            IsLoading = true;
        }
        #endregion

        #region Text

        public string PageTitle => API.Language.Localize(I18NTokenSection.referral, I18NToken.Referrals_Page_Title, "Refer a friend");
        public string Text_InviteFriends => API.Language.Localize(I18NTokenSection.referral, I18NToken.Referrals_InviteFriendsFrame_ButtonText, "Invite friends");
        public string Text_FrameP1 => API.Language.Localize(I18NTokenSection.referral, I18NToken.Referrals_InviteFriendsFrame_P1, "Get rewards for inviting friends & family to join Obvetix!");
        public string Text_FrameP2 => API.Language.Localize(I18NTokenSection.referral, I18NToken.Referrals_InviteFriendsFrame_P2, "They get 100 points when they sign up and you get 100 points when they claim their first reward!");
        public string Text_FrameRules => API.Language.Localize(I18NTokenSection.referral, I18NToken.Referrals_InviteFriendsFrame_RulesText, "For details on this program, please see our ");
        public string Text_Rules => API.Language.Localize(I18NTokenSection.referral, I18NToken.Referrals_InviteFriendsFrame_Rules, "rules");
        public string Text_Referrals_Track_Title => API.Language.Localize(I18NTokenSection.referral, I18NToken.Referrals_Track_Title, "Track your referrals");
        public string Text_Referrals_Track_Body1 => API.Language.Localize(I18NTokenSection.referral, I18NToken.Referrals_Track_Body1, "Points awarded from completed referrals will appear in your points activity within 7 days.");
        public string Text_Referrals_Track_LearnMore => API.Language.Localize(I18NTokenSection.referral, I18NToken.Referrals_Track_LearnMore_Text, "Learn more");
        public string Text_Referrals_Track_TotalPoints_Body2 => API.Language.Localize(I18NTokenSection.referral, I18NToken.Referrals_Track_TotalPoints_Body2, "Total points gained from your referrals");
        public string Joined => API.Language.Localize(I18NTokenSection.referral, I18NToken.Referrals_TrackTable_Joined, "Joined");
        public string TableColumn1 => API.Language.Localize(I18NTokenSection.referral, I18NToken.Referrals_TrackTable_Name_Text, "Name");
        public string TableColumn2 => API.Language.Localize(I18NTokenSection.referral, I18NToken.Referrals_TrackTable_Status_Text, "Status");
        public string TableColumn3 => API.Language.Localize(I18NTokenSection.referral, I18NToken.Referrals_TrackTable_Points, "Points");
        public string ShareError => API.Language.Localize(I18NTokenSection.referral, I18NToken.Referrals_Share_Error, "Sharing was unsuccessful. please check your network connection or try again later.");
        public string Text_NoReferrals => API.Language.Localize(I18NTokenSection.referral, I18NToken.Referrals_No_Referrals, "You have no referrals yet.");
        public string Text_PeriodSymbol => API.Language.Localize(I18NTokenSection.referral, I18NToken.PeriodSymbol, ".");
        public string Text_Referrals_Share_Title => API.Language.Localize(I18NTokenSection.referral, I18NToken.Referrals_Share_Title, "You're gonna like this! Sign up for Obvetix for bonus points!");
        public string Text_Referrals_Share_Text => API.Language.Localize(I18NTokenSection.referral, I18NToken.Referrals_Share_Text, "Hi! I think you’ll like Obvetix. Earn rewards for taking surveys. Use this link for extra points! 💰");
        public string Text_Referrals_TrackTable_JoinedDateFormat => API.Language.Localize(I18NTokenSection.referral, I18NToken.Referrals_TrackTable_JoinedDateFormat, "{0:MM/dd/yyyy}");
        public string Text_Referrals_ApprovalStatus_Waiting => API.Language.Localize(I18NTokenSection.referral, I18NToken.Referrals_ApprovalStatus_Waiting, "Waiting");
        public string Text_Referrals_ApprovalStatus_PendingApproval => API.Language.Localize(I18NTokenSection.referral, I18NToken.Referrals_ApprovalStatus_PendingApproval, "Pending Approval");
        public string Text_Referrals_ApprovalStatus_Hold => API.Language.Localize(I18NTokenSection.referral, I18NToken.Referrals_ApprovalStatus_Hold, "Hold");
        public string Text_Referrals_ApprovalStatus_Approved => API.Language.Localize(I18NTokenSection.referral, I18NToken.Referrals_ApprovalStatus_Approved, "Approved");
        public string Text_Referrals_ApprovalStatus_Rejected => API.Language.Localize(I18NTokenSection.referral, I18NToken.Referrals_ApprovalStatus_Rejected, "Rejected");
        public string Text_Referrals_Unavailable => API.Language.Localize(I18NTokenSection.referral, I18NToken.Referrals_Unavailable, "Refer a friend is currently unavailable.\nPlease check back later.");
        public string Text_Generic_Title => API.Language.Localize(I18NTokenSection.general, I18NToken.Generic_Error, "Error");
        public string Text_Generic_Body => API.Language.Localize(I18NTokenSection.general, I18NToken.Generic_Error_Body, "Something went wrong. Please try again.");
        public string Text_Generic_Button => API.Language.Localize(I18NTokenSection.general, I18NToken.Generic_Close, "Close");

        #endregion

        #region Properties
        protected override string AnalyticsPageName => "Refer a Friend";

        public string ProfilePictureSource
        {
            get => _profilePictureSource;
            set => SetProperty(ref _profilePictureSource, value);
        }
        public string TotalPoints
        {
            get => _totalPoints;
            set => SetProperty(ref _totalPoints, value);
        }
        public ObservableCollection<MemberReferralInfo> ReferralInfoList
        {
            get => _referralInfoList;
            set => SetProperty(ref _referralInfoList, value);
        }
        public bool IsTableVisible
        {
            get => _isTableVisible;
            set => SetProperty(ref _isTableVisible, value);
        }
        public bool IsEmptyStateVisible
        {
            get => _isEmptyStateVisible;
            set => SetProperty(ref _isEmptyStateVisible, value);
        }
        public bool IsReferralEnabled
        {
            get => _isReferralEnabled;
            set => SetProperty(ref _isReferralEnabled, value);
        }
        public string ReferralUnavailableMessage
        {
            get => _referralUnavailableMessage;
            set => SetProperty(ref _referralUnavailableMessage, value);
        }
        public bool IsLoading
        {
            get => _isLoading;
            set => SetProperty(ref _isLoading, value);
        }
        public IAsyncRelayCommand InviteFriendsCommand => _inviteFriendsCommand ??= new AsyncRelayCommand(InviteFriendsAsync);
        public IAsyncRelayCommand ReferralsLearnMoreCommand => _referralsLearnMoreCommand ??= new AsyncRelayCommand(ReferralsLearnMoreAsync);
        #endregion

        #region Commands
        private Task InviteFriendsAsync() => ExecuteMethodAsync(nameof(InviteFriendsAsync), async () =>
        {
            API.SegmentAnalytics.TrackEvent("Referral Button Tapped");

            try
            {
                if (!API.Application.NetworkProtocol.IsConnectedToInternet())
                {
                    await DisplaySnackbarAsync(Text_Connection_Error_Snackbar);
                    return;
                }
                await Navigation.ShowModalAsync(new LoadingPopup(""));

                if (string.IsNullOrWhiteSpace(_referralToken))
                {
                    _referralToken = await GetReferralTokenAsync();
                }
#if ANDROID
                Platforms.Android.Core.ReferralLinkListener.GenerateLink(_referralToken);
#endif

                await API.PopupNavigation.PopIfNecessaryAsync();
            }
            catch (Exception ex)
            {
                await API.PopupNavigation.PopIfNecessaryAsync();
                await ShowErrorMessageAsync();
                LogError(ex, nameof(InviteFriendsAsync));
            }
        });

        private Task ReferralsLearnMoreAsync() => ExecuteMethodAsync(nameof(ReferralsLearnMoreAsync), async () => await Browser.OpenAsync(URL_SUPPORT_REFERRALS));
        #endregion

        #region Events
        public override void OnAppearing() => ExecuteMethodAsync(nameof(OnAppearing), async () =>
        {
            base.OnAppearing();
            Messaging.Register<FriendReferralMessage>(this, ProcessGenerationResultAsync);

            try
            {
                _referralToken = await GetReferralTokenAsync();
                IsReferralEnabled = !string.IsNullOrWhiteSpace(_referralToken);
                IsEmptyStateVisible = false;

                var memberReferralResult = await API.Application.UserProtocol.GetMemberReferralsAsync(50);
                var memberReferralInfos = new List<MemberReferralInfo>();

                if (memberReferralResult.IsSuccessResult())
                {
                    foreach (var item in memberReferralResult.items)
                    {
                        var memberReferralInfo = new MemberReferralInfo
                        {
                            MemberReferralId = item.member_referral_id,
                            IncentiveProgramUserId = item.incentive_program_user_id,
                            IncentiveProgramInvitationId = item.incentive_program_invitation_id,
                            UserIdReferee = item.user_id_referee,
                            FirstName = item.first_name,
                            LastName = item.last_name,
                            Email = item.email,
                            UserId = item.user_id,
                        };
                        memberReferralInfos.Add(memberReferralInfo);
                    }
                }
                else
                {
                    if (memberReferralResult.error_code.HasValue)
                    {
                        var errorMessage = GetErrorTextFromResult(memberReferralResult);
                        DisplaySnackbarAsync(errorMessage).SafeFireAndForget();
                    }
                }

                ReferralInfoList = new ObservableCollection<MemberReferralInfo>(memberReferralInfos);

                await GetReferralDetailsParallelAsync(memberReferralInfos);
                
            }
            finally
            {
                IsTableVisible = ReferralInfoList?.Count > 0;
                IsEmptyStateVisible = !IsTableVisible;
                IsLoading = false;
                Messaging.Send<ReferralDataRetrievedMessage>();
            }

        });


        public override void OnDisappearing() => ExecuteMethod(nameof(OnDisappearing), () =>
        {
            base.OnDisappearing();
            Messaging.Unregister<FriendReferralMessage>(this);
        });

        #endregion


        #region Methods

        protected override List<I18NTokenSection> GetLanguageSections() => ExecuteFunction(nameof(GetLanguageSections), () =>
        {
            return new List<I18NTokenSection> {
                I18NTokenSection.referral,
            };
        });

        private Task ShowErrorMessageAsync() => ExecuteMethodAsync(nameof(ShowErrorMessageAsync), async () =>
        {
            var genericAlertParameters = new GenericAlertParameters
            {
                Title = Text_Generic_Title,
                Body = Text_Generic_Body,
                ButtonText = Text_Generic_Button
            };
            await Navigation.ShowModalAsync<GenericAlertPopup, GenericAlertParameters>(genericAlertParameters);
        });

        public Task ProcessGenerationResultAsync(FriendReferralMessage message) => ExecuteMethodOnUIAsync(nameof(ProcessGenerationResultAsync), async () =>
        {
            if (message.IsSuccess)
            {
                await ProcessLinkGenerationSuccessAsync(message.Url);
            }
            else
            {
                await ProcessLinkGenerationFailureAsync();
            }
        });

        public Task ProcessLinkGenerationSuccessAsync(string url) => ExecuteMethodAsync(nameof(ProcessLinkGenerationSuccessAsync), async () =>
        {
            await API.PopupNavigation.PopIfNecessaryAsync();

            var request = new ShareTextRequest
            {
                Uri = url,
                Title = Text_Referrals_Share_Title,
                Text = Text_Referrals_Share_Text,
                Subject = Text_Referrals_Share_Title
            };

            await Share.RequestAsync(request);
        });

        public Task ProcessLinkGenerationFailureAsync() => ExecuteMethodAsync(nameof(ProcessLinkGenerationFailureAsync), async () =>
        {
            await API.PopupNavigation.PopIfNecessaryAsync();
            await ShowErrorMessageAsync();
        });

        protected Task<string> GetReferralTokenAsync() => ExecuteFunctionAsync(nameof(GetReferralTokenAsync), async () =>
        {
            var programsReult = await API.Application.UserProtocol.GetIncentiveProgramsAsync();
            if (programsReult.IsSuccessResult())
            {
                var program = programsReult.items.FirstOrDefault(x => REFER_A_FRIEND_INCENTIVE_PROGRAM_IDS.Contains(x.incentive_program_id));

                if (program != null && program.enabled && program.can_invite)
                {
                    return program.program_user.code;
                }
                else
                {
                    ReferralUnavailableMessage = Text_Referrals_Unavailable;
                    return string.Empty;
                }
            }

            await API.PopupNavigation.PopIfNecessaryAsync();
            if (programsReult.error_code.HasValue)
            {
                var errorMessage = GetErrorTextFromResult(programsReult);
                DisplaySnackbarAsync(errorMessage).SafeFireAndForget();
            }

            ReferralUnavailableMessage = Text_Referrals_Unavailable;

            return string.Empty;
        });

        private Task GetReferralDetailsParallelAsync(List<MemberReferralInfo> inputReferralInfos) => ExecuteMethodAsync(nameof(GetReferralDetailsParallelAsync), async () =>
        {

            var retrievalTasks = inputReferralInfos.Select(async (referral) =>
            {
                var memberReferralPointsResult = await API.Application.UserProtocol.GetMemberReferralDetailsAsync(referral.MemberReferralId);
                if (memberReferralPointsResult.IsSuccessResult())
                {
                    var pointInfo = memberReferralPointsResult.items.FirstOrDefault();
                    var detailInfo = new MemberReferralPointInfo
                    {
                        Points = pointInfo.points,
                        RewardedDate = pointInfo.rewarded_utc,
                        FormattedRewardedDate = string.Format(Text_Referrals_TrackTable_JoinedDateFormat, pointInfo.rewarded_utc),
                        ReferralApprovalStatus = pointInfo.referral_approval_status
                    };

                    switch (detailInfo.ReferralApprovalStatus)
                    {
                        case Suzy.SDK.Models.ReferralApprovalStatus.AwaitingApproval:
                            detailInfo.ApprovalStatusText = Text_Referrals_ApprovalStatus_Waiting;
                            break;
                        case Suzy.SDK.Models.ReferralApprovalStatus.PendingApproval:
                            detailInfo.ApprovalStatusText = Text_Referrals_ApprovalStatus_PendingApproval;
                            break;
                        case Suzy.SDK.Models.ReferralApprovalStatus.OnHold:
                            detailInfo.ApprovalStatusText = Text_Referrals_ApprovalStatus_Hold;
                            break;
                        case Suzy.SDK.Models.ReferralApprovalStatus.Approved:
                            detailInfo.ApprovalStatusText = Text_Referrals_ApprovalStatus_Approved;
                            break;
                        case Suzy.SDK.Models.ReferralApprovalStatus.Rejected:
                            detailInfo.ApprovalStatusText = Text_Referrals_ApprovalStatus_Rejected;
                            break;
                    }

                    MemberReferralInfo referralInfo = ReferralInfoList.FirstOrDefault(x => x.MemberReferralId == referral.MemberReferralId);
                    if (referralInfo != null)
                    {
                        referralInfo.DetailInfo = detailInfo;
                    }
                }
            }).ToList();

            var totalPointsTask = API.Application.UserProtocol.GetMemberReferralPointsAsync();
            retrievalTasks.Add(totalPointsTask);
            await Task.WhenAll(retrievalTasks);
            // Calculate total points

            if (totalPointsTask.Result.IsSuccessResult())
            {
                var pointsResult = totalPointsTask.Result.item;
                if (pointsResult > 1000)
                {
                    decimal pointsValue = (decimal)pointsResult / 1000;
                    pointsValue = Math.Round(pointsValue, 2, MidpointRounding.ToEven);
                    TotalPoints = pointsValue + "K";
                }
                else
                {
                    TotalPoints = pointsResult.ToString();
                }
            }
            else
            {
                TotalPoints = "0";
            }
        });

        #endregion
    }
}
