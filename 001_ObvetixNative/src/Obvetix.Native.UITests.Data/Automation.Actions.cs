namespace Obvetix.Native.UITests.Data;

// The automation ids the answering-action screens (pages, fragments, flag popup, pre-roll) name.
public static partial class Automation
{
    public static string Action_ProfileQuestionHeader => nameof(Action_ProfileQuestionHeader);
    public static string CustomGridQuestionPage => nameof(CustomGridQuestionPage);
    public static string CustomGridQuestionPage_CloseButton => nameof(CustomGridQuestionPage_CloseButton);
    public static string CustomGridQuestionPage_PrerollViewLink => nameof(CustomGridQuestionPage_PrerollViewLink);
    public static string CustomGridQuestionPage_Row => nameof(CustomGridQuestionPage_Row);
    public static string CustomGridQuestionPage_RowContent => nameof(CustomGridQuestionPage_RowContent);
    public static string CustomGridQuestionPage_RowHeader => nameof(CustomGridQuestionPage_RowHeader);
    public static string CustomGridQuestionPage_SkipButton => nameof(CustomGridQuestionPage_SkipButton);
    public static string CustomGridQuestionPage_SubmitButton => nameof(CustomGridQuestionPage_SubmitButton);
    public static string DatePickerQuestionPage => nameof(DatePickerQuestionPage);
    public static string DatePickerQuestionPage_CloseButton => nameof(DatePickerQuestionPage_CloseButton);
    public static string DatePickerQuestionPage_PrerollViewLink => nameof(DatePickerQuestionPage_PrerollViewLink);
    public static string DatePickerQuestionPage_QuestionTextLabel => nameof(DatePickerQuestionPage_QuestionTextLabel);
    public static string DropDownQuestionPage => nameof(DropDownQuestionPage);
    public static string DropDownQuestionPage_CloseButton => nameof(DropDownQuestionPage_CloseButton);
    public static string DropDownQuestionPage_DropDown => nameof(DropDownQuestionPage_DropDown);
    public static string DropDownQuestionPage_PrerollViewLink => nameof(DropDownQuestionPage_PrerollViewLink);
    public static string DropDownQuestionPage_QuestionTextLabel => nameof(DropDownQuestionPage_QuestionTextLabel);
    public static string EnlargeImageOption_Button => nameof(EnlargeImageOption_Button);
    public static string FlagMissionIcon => nameof(FlagMissionIcon);
    public static string FlagMissionPopup => nameof(FlagMissionPopup);
    public static string FlagMissionPopup_Checkbox => nameof(FlagMissionPopup_Checkbox);
    public static string FlagMissionPopup_CloseButton => nameof(FlagMissionPopup_CloseButton);
    public static string FlagMissionPopup_ErrorMessage => nameof(FlagMissionPopup_ErrorMessage);
    public static string FlagMissionPopup_InformationMessage => nameof(FlagMissionPopup_InformationMessage);
    public static string FlagMissionPopup_ReturnToSurveyButton => nameof(FlagMissionPopup_ReturnToSurveyButton);
    public static string FlagMissionPopup_SubmitButton => nameof(FlagMissionPopup_SubmitButton);
    public static string GridRankQuestionPage_PrerollViewLink => nameof(GridRankQuestionPage_PrerollViewLink);
    public static string MaxDiffQuestionPage => nameof(MaxDiffQuestionPage);
    public static string MaxDiffQuestionPage_CloseButton => nameof(MaxDiffQuestionPage_CloseButton);
    public static string MaxDiffQuestionPage_PrerollViewLink => nameof(MaxDiffQuestionPage_PrerollViewLink);
    public static string MaxDiffQuestionPage_SkipButton => nameof(MaxDiffQuestionPage_SkipButton);
    public static string MultipleChoiceQuestionPage_ImageAsAnswerOption => nameof(MultipleChoiceQuestionPage_ImageAsAnswerOption);
    public static string MultipleChoiceQuestionPage_MissionQuestionLabel => nameof(MultipleChoiceQuestionPage_MissionQuestionLabel);
    public static string MultipleChoiceQuestionPage_MultipleChoiceOption => nameof(MultipleChoiceQuestionPage_MultipleChoiceOption);
    public static string MultipleChoiceQuestionPage_SubmitButton => nameof(MultipleChoiceQuestionPage_SubmitButton);
    public static string OpenEndedFragment => nameof(OpenEndedFragment);
    public static string OpenEndedFragment_CharacterCountLabel => nameof(OpenEndedFragment_CharacterCountLabel);
    public static string OpenEndedFragment_Editor => nameof(OpenEndedFragment_Editor);
    public static string OpenEndedFragment_ErrorMessageSection => nameof(OpenEndedFragment_ErrorMessageSection);
    public static string OpenEndedQuestionPage => nameof(OpenEndedQuestionPage);
    public static string OpenEndedQuestionPage_CloseButton => nameof(OpenEndedQuestionPage_CloseButton);
    public static string OpenEndedQuestionPage_PrerollViewLink => nameof(OpenEndedQuestionPage_PrerollViewLink);
    public static string OpenEndedQuestionPage_QuestionTextLabel => nameof(OpenEndedQuestionPage_QuestionTextLabel);
    public static string OpenEndedQuestionPage_SkipButton => nameof(OpenEndedQuestionPage_SkipButton);
    public static string PrerollPage => nameof(PrerollPage);
    public static string PrerollWebFragment => nameof(PrerollWebFragment);
    public static string ProgressComponent => nameof(ProgressComponent);
    public static string ProgressComponent_GoalReachedLabel => nameof(ProgressComponent_GoalReachedLabel);
    public static string VideoRecordButton => nameof(VideoRecordButton);
}
