/*
 * Drives the prompt that asks whether to resume a partly answered mission survey. Everything it
 * acts on comes from its SurveyResumeParameters: both commands forward to the to-do view model
 * carried in the parameter, one resuming the survey for the stored cell and the other closing the
 * resume page. This view model therefore holds no flow state of its own beyond the cell's accent
 * color, which it reads from app resources on init.
 */
using System;
using CommunityToolkit.Mvvm.Input;
using Obvetix.Native.Core;
using Obvetix.Native.Core.Enums;
using Obvetix.Native.Core.Utilities;
using Obvetix.Native.Core.Parameters;

namespace Obvetix.Native.ViewModels.Actions
{
    public class MissionSurveyResumeViewModel : BaseViewModel<SurveyResumeParameters>
    {

        #region Fields

        Color _cellColor;
        IAsyncRelayCommand _startResumeCommand;
        IAsyncRelayCommand _revertResumeCommand;

        #endregion

        #region Text Translations

        public string Text_Resume_Survey_H1 =>
            API.Language.Localize(I18NTokenSection.resume, I18NToken.Resume_Survey_H1, "Resume survey");

        public string Text_Resume_Survey_H2 =>
            API.Language.Localize(I18NTokenSection.resume, I18NToken.Resume_Survey_H2, "Are you ready to continue from where you left off?");

        public string Text_Resume_Survey_Not_Now_Button =>
            API.Language.Localize(I18NTokenSection.resume, I18NToken.Resume_Survey_Not_Now_Button, "Not now");

        public string Text_Resume_Survey_Resume_Button =>
            API.Language.Localize(I18NTokenSection.resume, I18NToken.Resume_Survey_Resume_Button, "Resume");

        #endregion

        #region Properties

        protected override string AnalyticsPageName => "Mission: Resume";

        public Color CellColor
        {
            get => _cellColor;
            set => SetProperty(ref _cellColor, value);
        }

        /// <summary>
        /// Lazily created once; resuming passes Parameter.Cell so the to-do view model knows which
        /// survey to continue.
        /// </summary>
        public IAsyncRelayCommand StartResumeCommand => _startResumeCommand ??
            (_startResumeCommand = new AsyncRelayCommand(ResumeMissionAsync));

        public async Task ResumeMissionAsync() =>
            await ExecuteMethodAsync(nameof(ResumeMissionAsync), async () =>
            {
                await Parameter.ToDoViewModel.StartResumeSurveyAsync(Parameter.Cell);
            });

        /// <summary>
        /// Declining only asks the to-do view model to close this page; nothing here resumes or
        /// discards the survey.
        /// </summary>
        public IAsyncRelayCommand RevertResumeCommand => _revertResumeCommand ??
            (_revertResumeCommand = new AsyncRelayCommand(CancelResumeAsync));

        public async Task CancelResumeAsync() =>
            await ExecuteMethodAsync(nameof(CancelResumeAsync), async () =>
            {
                await Parameter.ToDoViewModel.CloseResumePageAsync();
            });

        #endregion

        #region Methods

        public override void OnInit()
        {
            ExecuteMethod(nameof(OnInit), () =>
            {
                base.OnInit();
                // The hard-coded color is the fallback handed to the resource lookup for the
                // ResumeSurveyMissionColor key.
                CellColor = ResourcesUtility.GetColorResource("ResumeSurveyMissionColor", Microsoft.Maui.Graphics.Color.FromArgb("#2F59ED"));
            });
        }

        protected override List<I18NTokenSection> GetLanguageSections()
        {
            // Only the resume section is listed, which is the section every Text_ property on this
            // page reads its strings from.
            return ExecuteFunction<List<I18NTokenSection>>(nameof(GetLanguageSections), () =>
            {
                return new List<I18NTokenSection>()
                {
                    I18NTokenSection.resume
                };
            });
        }

        #endregion

    }
}
