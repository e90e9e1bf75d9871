/*
 * Runs the popup where a user flags a mission and picks one or more reasons from a fixed checkbox
 * list. OnInit decides whether skipping is allowed and builds the four localized options.
 * CheckboxSelectionCommand keeps a separate list of the chosen reasons and updates the error and
 * hint flags. The return and submit commands each refuse to act until at least one reason is
 * chosen. When a reason has been chosen, each command sends the joined reason texts to analytics,
 * pops the popup and then broadcasts a MissionFlaggedMessage. Return reports None, and Submit
 * reports Skip or Close depending on AllowSkip and the mission.
 */
using CommunityToolkit.Mvvm.Input;
using Obvetix.Native.Core;
using Obvetix.Native.Core.Enums;
using Obvetix.Native.Core.MessageData;
using Obvetix.Native.Core.Parameters;
using Obvetix.Native.Data.Models.UI;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;

namespace Obvetix.Native.ViewModels
{
    public class FlagMissionPopupViewModel : BaseViewModel<FlagMissionPopupParameters>
    {
        #region Fields

        /// <summary>
        /// Holds the chosen options in the order they were tapped, and this order is kept in the
        /// analytics string. The list is created once in the constructor and holds the same
        /// instances as Options.
        /// </summary>
        private readonly List<CheckboxOption> _selectedReasons;

        private bool _hasSelectionError = false;
        private bool _showSelectionMessage = false;
        /// <summary>
        /// Set only in OnInit, and read both when submitting and when deciding whether to show the
        /// selection hint.
        /// </summary>
        private bool _allowSkip = false;
        private List<CheckboxOption> _options;

        private IAsyncRelayCommand _closeCommand;
        private IAsyncRelayCommand _returnToSurveyCommand;
        private IAsyncRelayCommand _submitCommand;
        private IRelayCommand<CheckboxOption> _checkboxSelectionCommand;

        #endregion

        #region Constructors

        public FlagMissionPopupViewModel() : base()
        {          
            _selectedReasons = new List<CheckboxOption>();
        }

        #endregion

        #region Properties

        public string Text_NotRelevantToMe
        {
            get => API.Language.Localize(I18NTokenSection.mission, I18NToken.Mission_FlagReason_NotRelevant, "Not relevant to me");
        }

        public string Text_TopicNotInteresting
        {
            get => API.Language.Localize(I18NTokenSection.mission, I18NToken.Mission_FlagReason_TopicNotInteresting, "Topic isn't interesting");
        }

        public string Text_SetupIncorrect
        {
            get => API.Language.Localize(I18NTokenSection.mission, I18NToken.Mission_FlagReason_SetupIncorrect, "Setup seems incorrect");
        }

        public string Text_TooLong
        {
            get => API.Language.Localize(I18NTokenSection.mission, I18NToken.Mission_FlagReason_TooLong, "Survey is too long");
        }

        public string Text_ReturnToSurvey
        {
            get => API.Language.Localize(I18NTokenSection.mission, I18NToken.Mission_Flag_ReturnToSurvey, "Return To Survey");
        }

        public string Text_Submit
        {
            get => API.Language.Localize(I18NTokenSection.mission, I18NToken.Mission_Flag_Submit, "Submit");
        }

        public string Text_ShareYourFeedback
        {
            get => API.Language.Localize(I18NTokenSection.mission, I18NToken.Mission_Flag_ShareYourFeedback, "Share your feedback");
        }

        public string Text_SelectionErrorMessage
        {
            get => API.Language.Localize(I18NTokenSection.mission, I18NToken.Mission_Flag_SelectionErrorMessage, "Please make a selection before proceeding.");
        }

        public string Text_SelectionMessage
        {
            get => API.Language.Localize(I18NTokenSection.mission, I18NToken.Mission_Flag_SelectionMessage, "Submitting feedback will end the survey, but returning will let you continue and earn points.");
        }

        protected override string AnalyticsPageName => "Mission: Flag Mission";

        public bool HasSelectionError
        {
            get
            {
                return _hasSelectionError;
            }
            set
            {
                SetProperty(ref _hasSelectionError, value);
            }
        }

        public bool ShowSelectionMessage
        {
            get
            {
                return _showSelectionMessage;
            }
            set
            {
                SetProperty(ref _showSelectionMessage, value);
            }
        }

        public bool AllowSkip
        {
            get
            {
                return _allowSkip;
            }
            set
            {
                SetProperty(ref _allowSkip, value);
            }
        }

        public List<CheckboxOption> Options
        {
            get
            {
                return _options;
            }
            set
            {
                SetProperty(ref _options, value);
            }
        }

        public IAsyncRelayCommand CloseCommand
        {
            get
            {
                // The command is created on first access and the same instance is reused
                // afterwards. The other command properties in this class use the same pattern.
                return _closeCommand ??= new AsyncRelayCommand(CloseAsync);
            }
        }

        protected Task CloseAsync()
        {
            return ExecuteMethodAsync(async () =>
            {
                await API.PopupNavigation.PopIfNecessaryAsync();
            });
        }

        public IAsyncRelayCommand ReturnToSurveyCommand
        {
            get
            {
                return _returnToSurveyCommand ??= new AsyncRelayCommand(ReturnToSurveyAsync);
            }
        }

        /// <summary>
        /// Return needs a selection just as Submit does. With no reason chosen, it only raises
        /// HasSelectionError and leaves the popup open.
        /// </summary>
        protected Task ReturnToSurveyAsync()
        {
            return ExecuteMethodAsync(async () =>
            {
                if (_selectedReasons.Count == 0)
                {
                    HasSelectionError = true;
                    return;
                }

                // Joins the reason texts with ", " in the order they were tapped. For example,
                // tapping TooLong and then NotRelevant gives "Survey is too long, Not relevant to
                // me" when the default texts are in use.
                API.SegmentAnalytics.TrackMissionFlagged(Parameter.Mission, Parameter.Tile, string.Join(", ", _selectedReasons.Select(t => t.Text)));

                await API.PopupNavigation.PopIfNecessaryAsync();

                // The message is sent only after the pop has completed, and None tells the
                // receiver the flag ended with a return rather than a skip or a close.
                Messaging.Send(new MissionFlaggedMessage()
                {
                    FlaggedResponseType = FlaggedResponseType.None
                });
            });
        }

        public IAsyncRelayCommand SubmitCommand
        {
            get
            {
                return _submitCommand ??= new AsyncRelayCommand(SubmitAsync);
            }
        }

        protected Task SubmitAsync()
        {
            return ExecuteMethodAsync(async () =>
            {
                if (_selectedReasons.Count == 0)
                {
                    HasSelectionError = true;
                    return;
                }

                API.SegmentAnalytics.TrackMissionFlagged(Parameter.Mission, Parameter.Tile, string.Join(", ", _selectedReasons.Select(t => t.Text)));

                await API.PopupNavigation.PopIfNecessaryAsync();

                // A first action with step_priority equal to 1 is treated as having a skip link.
                bool hasSkipLink = Parameter.Mission.first_action.step_priority == 1;
                bool isSurvey = Parameter.Mission.mission_kind == Suzy.SDK.Models.MissionKind.Survey;

                // Close is the fallback, so a skip is reported only when every condition below
                // holds.
                FlaggedResponseType responseType = FlaggedResponseType.Close;

                // If skip is allowed and the mission has a skip link or is a survey, send back a skip, otherwise just send back a close
                if (AllowSkip && (hasSkipLink || isSurvey))
                {
                    // Worked cases: AllowSkip true on a survey gives Skip, and AllowSkip true on a
                    // non-survey whose first step_priority is 2 gives Close. AllowSkip false
                    // always gives Close.
                    responseType = FlaggedResponseType.Skip;
                }

                Messaging.Send(new MissionFlaggedMessage()
                {
                    FlaggedResponseType = responseType
                });
            });
        }

        public IRelayCommand<CheckboxOption> CheckboxSelectionCommand
        {
            get
            {
                return _checkboxSelectionCommand ??= new RelayCommand<CheckboxOption>(CheckboxSelection);
            }
        }

        /// <summary>
        /// Toggles the tapped option's membership in _selectedReasons and flips its IsChecked in
        /// the same step. The two stay in step only while IsChecked is not changed anywhere else.
        /// </summary>
        protected void CheckboxSelection(CheckboxOption selection)
        {
            ExecuteMethod(() =>
            {
                if (_selectedReasons.Contains(selection))
                {
                    _selectedReasons.Remove(selection);
                }
                else
                {
                    _selectedReasons.Add(selection);
                }

                selection.IsChecked = !selection.IsChecked;

                // The error is cleared only once a reason is chosen. Unchecking the last reason
                // does not bring the error back; only pressing Return or Submit again does that.
                if (HasSelectionError && _selectedReasons.Count > 0)
                {
                    HasSelectionError = false;
                }

                // Resetting first means the hint stays hidden whenever skipping is not allowed.
                // When skipping is allowed, the hint shows while at least one reason is chosen.
                ShowSelectionMessage = false;

                if (AllowSkip)
                {
                    ShowSelectionMessage = _selectedReasons.Count > 0;
                }
            });
        }

        #endregion

        #region Methods

        /// <summary>
        /// Works out AllowSkip from the mission and the current user, then replaces Options with
        /// four new unchecked options.
        /// </summary>
        public override void OnInit()
        {
            ExecuteMethod(() =>
            {
                base.OnInit();

                MissionSlimEx mission = Parameter.Mission;
                Suzy.SDK.Models.UserSlim user = API.Application.UserProtocol.CurrentUser;

                bool hasAllowSkip = !mission.first_action.prevent_skip;
                // A user counts as onboarding if the mission has any tutorial map kind other than
                // none, or if the user's onboarding status is none or start.
                bool isOnboardingUser = mission.tutorial_map_kind != Suzy.SDK.Models.TutorialMapKind.none || user.onboarding_status == Suzy.SDK.Models.OnboardingStatus.none || user.onboarding_status == Suzy.SDK.Models.OnboardingStatus.start;
                // A survey can force skipping on only when the mission itself does not set
                // prevent_skip. That flag on the mission is separate from the one on first_action.
                bool isSurvey = !mission.prevent_skip && mission.mission_kind == Suzy.SDK.Models.MissionKind.Survey;

                // Example: first_action.prevent_skip true, an onboarding user and a non-survey
                // mission give false || false || false, which is false. Changing any single one of
                // these conditions makes the result true.
                AllowSkip = (hasAllowSkip || !isOnboardingUser) || isSurvey;

                // These localized texts are the values that end up in the analytics reason string.
                Options = new List<CheckboxOption>
                {
                    new CheckboxOption { Text = Text_NotRelevantToMe },
                    new CheckboxOption { Text = Text_TopicNotInteresting },
                    new CheckboxOption { Text = Text_SetupIncorrect },
                    new CheckboxOption { Text = Text_TooLong },
                };
            });
        }

        #endregion
    }
}
