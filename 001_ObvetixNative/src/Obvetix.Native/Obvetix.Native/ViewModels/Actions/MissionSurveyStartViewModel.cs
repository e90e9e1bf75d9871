/*
 * Backs the cover page shown before a mission survey starts. On init it copies the mission's
 * caption and description from the route and, when the show-time setting is on and the mission has
 * a positive answer time, formats an average duration in minutes. The start command simply hands
 * control to the route's continue action. The skip option is hidden once the user has accepted
 * onboarding or completed the tutorial.
 */
using System;
using CommunityToolkit.Mvvm.Input;
using Obvetix.Native.Core;
using Obvetix.Native.Core.Enums;
using Obvetix.Native.Core.Parameters;

namespace Obvetix.Native.ViewModels.Actions
{
    public class MissionSurveyStartViewModel : ActionViewModel<ActionRouteInfo>
    {

        #region Fields

        string _surveyTitle;
        string _surveyInstructions;
        string _averageSurveyTime;
        bool _hasSurveyTime;
        IAsyncRelayCommand _startSurveyCommand;

        #endregion

        #region Text Translations

        public string Text_Start_Survey_Button =>
            API.Language.Localize(I18NTokenSection.mission, I18NToken.Mission_Survey_Start_Button, "Start survey");

        public string Text_Average_Survey_Time_Minutes_Format =>
            API.Language.Localize(I18NTokenSection.mission, I18NToken.Mission_Survey_Average_Time_Minutes_Format, "Average survey time: {0} minutes");

        #endregion

        #region Properties

        protected override string AnalyticsPageName => "Mission: Cover";

        public override bool HasStartedAnswering => false;

        public string SurveyTitle
        {
            get => _surveyTitle;
            set => SetProperty(ref _surveyTitle, value);
        }

        public string SurveyInstructions
        {
            get => _surveyInstructions;
            set => SetProperty(ref _surveyInstructions, value);
        }

        /// <summary>
        /// Skip is hidden if onboarding is accepted or the tutorial is complete; a null tutorial
        /// status is compared as the enum's default value.
        /// </summary>
        public override bool IsSkipVisible =>
            (CurrentUser.onboarding_status == Suzy.SDK.Models.OnboardingStatus.accepted ||
            CurrentUser.tutorial_status.GetValueOrDefault() == Suzy.SDK.Models.TutorialStatus.complete)
            ? false
            : true;

        public string AverageSurveyTime
        {
            get => _averageSurveyTime;
            set => SetProperty(ref _averageSurveyTime, value);
        }

        public bool HasSurveyTime
        {
            get => _hasSurveyTime;
            set => SetProperty(ref _hasSurveyTime, value);
        }

        public IAsyncRelayCommand StartSurveyCommand => _startSurveyCommand ??
            (_startSurveyCommand = new AsyncRelayCommand(StartSurveyAsync));

        protected async Task StartSurveyAsync() =>
            await ExecuteMethodAsync(nameof(StartSurveyAsync), async () =>
            {
                await Route.OnContinueAction.Invoke(Route);
            });

        #endregion

        #region Methods

        public override void OnInit()
        {
            ExecuteMethod(nameof(OnInit), () =>
            {
                base.OnInit();

                SurveyTitle = Route.Mission.mission_caption;
                SurveyInstructions = Route.Mission.mission_description;

                // HasSurveyTime is only ever set to true here, so when the setting is off or the
                // time is zero or negative it keeps its prior value, false on a fresh instance,
                // and AverageSurveyTime stays unset.
                var seconds = Route.Mission.time_to_answer_secs;
                if (IsShowTimeOnTileEnabled && seconds > 0)
                {
                    HasSurveyTime = true;

                    // Seconds become minutes rounded to one decimal: 150 gives 2.5 and 100 gives
                    // 1.7 (from 1.666...).
                    var minutes = Math.Round(seconds / 60.0, 1);
                    AverageSurveyTime = string.Format(Text_Average_Survey_Time_Minutes_Format, minutes);
                }
            });
        }

        #endregion

    }
}
