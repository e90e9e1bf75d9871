/*
 * Backs the page shown when a mission survey ends. On init it builds a localized "points earned"
 * message from the points differential reported by the application's mission protocol. Its lazily
 * created command then hands control back to the route's completion callback, so the route decides
 * what follows the end page.
 */
using System;
using CommunityToolkit.Mvvm.Input;
using Obvetix.Native.Core;
using Obvetix.Native.Core.Enums;
using Obvetix.Native.Core.Parameters;

namespace Obvetix.Native.ViewModels.Actions
{
    public class MissionSurveyEndViewModel : ActionViewModel<ActionRouteInfo>
    {

        #region Fields

        IAsyncRelayCommand _endSurveyCommand;
        string _earnedPointsText;

        #endregion

        #region Text Translations

        public string Text_Earned_Points =>
            API.Language.Localize(I18NTokenSection.mission, I18NToken.Mission_End_Earned_PointsFormat, "You've earned {0} points.");

        public string Text_Survey_Complete =>
            API.Language.Localize(I18NTokenSection.mission, I18NToken.Mission_End_Survey_Complete, "Survey complete!");

        #endregion

        #region Properties

        /// <summary>
        /// Built on first access and then reused, so bindings always see the same command instance.
        /// </summary>
        public IAsyncRelayCommand EndSurveyCommand => _endSurveyCommand ??
            (_endSurveyCommand = new AsyncRelayCommand(EndSurveyAsync));

        public async Task EndSurveyAsync() =>
            await ExecuteMethodAsync(nameof(EndSurveyAsync), async () =>
            {
                // With no route or no completion callback, ending the survey does nothing.
                if (Route?.OnCompleteAction != null)
                {
                    await Route.OnCompleteAction.Invoke(Route);
                }
            });

        protected override string AnalyticsPageName => "Mission: End";

        public override bool HasStartedAnswering => false;

        public string EarnedPointsText
        {
            get => _earnedPointsText;
            set => SetProperty(ref _earnedPointsText, value);
        }

        #endregion

        #region Methods

        public override void OnInit()
        {
            ExecuteMethod(nameof(OnInit), () =>
            {
                base.OnInit();

                // With the default template and a differential of 25 this yields "You've earned 25
                // points."; a translation must keep the {0} slot for the number.
                EarnedPointsText = string.Format(Text_Earned_Points, API.Application.MissionProtocol.PeekPointsDifferential().ToString());
            });
        }

        #endregion

    }
}
