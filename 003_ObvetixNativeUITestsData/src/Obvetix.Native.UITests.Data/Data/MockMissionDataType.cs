namespace Obvetix.Native.UITests.Data.Data;

/// <summary>
/// Sets the mock data for missions.
/// </summary>
public enum MockMissionDataType
{
    /// <summary>
    /// A straightforward open-ended mission.
    /// </summary>
    OpenEnded = 1,
    /// <summary>
    /// An open-ended mission with image prerolls.
    /// </summary>
    OpenEndedImagePreroll,
    /// <summary>
    /// An open-ended mission with web prerolls.
    /// </summary>
    OpenEndedWebPreroll,
    /// <summary>
    /// A survey multiple choice question that has already started.
    /// </summary>
    SurveyMultipleChoiceStarted,
    /// <summary>
    /// A simple custom grid mission.
    /// </summary>
    CustomGrid,
    /// <summary>
    /// A custom grid mission with prerolls.
    /// </summary>
    CustomGridPreroll,
    /// <summary>
    /// A simple grid scale mission.
    /// </summary>
    GridScale,
    /// <summary>
    /// A grid scale mission with prerolls.
    /// </summary>
    GridScalePreroll,
    /// <summary>
    /// A simple grid rank mission.
    /// </summary>
    GridRank,
    /// <summary>
    /// A grid rank mission with prerolls.
    /// </summary>
    GridRankPreroll,
    /// <summary>
    /// A simple single choice mission.
    /// </summary>
    SingleChoice,
    /// <summary>
    /// A single choice mission in IAAC style.
    /// </summary>
    SingleChoiceIAAC,
    /// <summary>
    /// An IAAC single choice mission with image prerolls.
    /// </summary>
    SingleChoiceIAACImagePreroll,
    /// <summary>
    /// An IAAC single choice mission with web prerolls.
    /// </summary>
    SingleChoiceIAACWebPreroll,
    /// <summary>
    /// A single choice mission with image prerolls.
    /// </summary>
    SingleChoiceImagePreroll,
    /// <summary>
    /// A single choice mission with web prerolls.
    /// </summary>
    SingleChoiceWebPreroll,
    /// <summary>
    /// A simple multiple choice mission.
    /// </summary>
    MultipleChoice,
    /// <summary>
    /// A multiple choice mission in IAAC style.
    /// </summary>
    MultipleChoiceIAAC,
    /// <summary>
    /// A multiple choice mission with image prerolls.
    /// </summary>
    MultipleChoiceImagePreroll,
    /// <summary>
    /// A multiple choice mission with web prerolls.
    /// </summary>
    MultipleChoiceWebPreroll,
    /// <summary>
    /// An IAAC multiple choice mission with image prerolls.
    /// </summary>
    MultipleChoiceIAACImagePreroll,
    /// <summary>
    /// An IAAC multiple choice mission with web prerolls.
    /// </summary>
    MultipleChoiceIAACWebPreroll,
    /// <summary>
    /// A simple TURF mission.
    /// </summary>
    Turf,
    /// <summary>
    /// A MaxDiff mission.
    /// </summary>
    MaxDiff,
    /// <summary>
    /// A MaxDiff mission with image prerolls.
    /// </summary>
    MaxDiffImagePreroll,
    /// <summary>
    /// A MaxDiff mission with web prerolls.
    /// </summary>
    MaxDiffWebPreroll,
    /// <summary>
    /// A MaxDiff mission using images.
    /// </summary>
    MaxDiffImages,

    /// <summary>
    /// A Survey Single Choice mission.
    /// </summary>
    SurveySingleChoice,
    /// <summary>
    /// A Survey Single Choice mission that moves to an in-progress state.
    /// </summary>
    SurveySingleChoiceToInProgress,
    /// <summary>
    /// A Survey Single Choice mission that is in progress.
    /// </summary>
    SurveySingleChoiceInProgress,
    /// <summary>
    /// A Survey Single Choice mission with prerolls.
    /// </summary>
    SurveySingleChoicePreroll,
    /// <summary>
    /// A Survey Single Choice mission with passive prerolls.
    /// </summary>
    SurveySingleChoicePassivePreroll,

    /// <summary>
    /// A Survey Multiple Choice mission.
    /// </summary>
    SurveyMultipleChoice,
    /// <summary>
    /// A Survey Multiple Choice mission with prerolls.
    /// </summary>
    SurveyMultipleChoicePreroll,
    /// <summary>
    /// A Survey Multiple Choice mission with passive prerolls.
    /// </summary>
    SurveyMultipleChoicePassivePreroll,

    /// <summary>
    /// A special mission for testing survey TURF questions.
    /// </summary>
    SurveyTurf,
    /// <summary>
    /// A special mission for testing survey TURF questions with prerolls.
    /// </summary>
    SurveyTurfPreroll,
    /// <summary>
    /// A special mission for testing survey TURF questions with passive prerolls.
    /// </summary>
    SurveyTurfPassivePreroll,

    /// <summary>
    /// A special mission for testing survey open-ended question types.
    /// </summary>
    SurveyOpenEnded,
    /// <summary>
    /// A special mission for testing survey open-ended question types with prerolls.
    /// </summary>
    SurveyOpenEndedPreroll,
    /// <summary>
    /// A special mission for testing survey open-ended question types with passive prerolls.
    /// </summary>
    SurveyOpenEndedPassivePreroll,

    /// <summary>
    /// A special mission for testing survey MaxDiff question types.
    /// </summary>
    SurveyMaxDiff,
    /// <summary>
    /// A special mission for testing survey MaxDiff question types with prerolls.
    /// </summary>
    SurveyMaxDiffPreroll,
    /// <summary>
    /// A special mission for testing survey MaxDiff question types with passive prerolls.
    /// </summary>
    SurveyMaxDiffPassivePreroll,

    /// <summary>
    /// A special mission for testing survey custom grid question types.
    /// </summary>
    SurveyCustomGrid,
    /// <summary>
    /// A special mission for testing survey custom grid question types with prerolls.
    /// </summary>
    SurveyCustomGridPreroll,
    /// <summary>
    /// A special mission for testing survey custom grid question types with passive prerolls.
    /// </summary>
    SurveyCustomGridPassivePreroll,

    /// <summary>
    /// A video mission with an open-ended question.
    /// </summary>
    VideoOpenEnded,

    /// <summary>
    /// onboarding state question.
    /// </summary>
    Tutorial_State,
    /// <summary>
    /// onboarding zip code question.
    /// </summary>
    Tutorial_ZipCode,
    /// <summary>
    /// onboarding city question.
    /// </summary>
    Tutorial_City,
    /// <summary>
    /// onboarding gender question.
    /// </summary>
    Tutorial_Gender,
    /// <summary>
    /// onboarding birthday question.
    /// </summary>
    Tutorial_Birthday,
    /// <summary>
    /// onboarding ethnicity question.
    /// </summary>
    Tutorial_Ethnicity,
    /// <summary>
    /// onboarding education question.
    /// </summary>
    Tutorial_Education,
    /// <summary>
    /// onboarding income question.
    /// </summary>
    Tutorial_Income,
    /// <summary>
    /// onboarding employment question.
    /// </summary>
    Tutorial_Employment,
    /// <summary>
    /// onboarding relationship question.
    /// </summary>
    Tutorial_Relationship,
    /// <summary>
    /// onboarding parenting question.
    /// </summary>
    Tutorial_Parenting,
    /// <summary>
    /// onboarding household question.
    /// </summary>
    Tutorial_Household,

    /// <summary>
    /// A mission that has multiple surveys.
    /// </summary>
    MultipleSurveys,

    /// <summary>
    /// An open-ended question that only allows numeric input.
    /// </summary>
    NumericOpenEnded,

    // The names MockObvetixSDK calls these members by.
    OpenEndedMission = OpenEnded,
    /// <summary>
    /// Plain members start at 1 because OpenEnded is set explicitly. So 0, the default of an unset
    /// field, has no name here and prints as "0". MapTurf and Turf are both 23. Inserting a plain
    /// member before Turf moves both to 24, which changes any number already stored or sent
    /// elsewhere.
    /// </summary>
    MapTurf = Turf,
    /// <summary>
    /// Keep alias lines after the last plain member, since a plain member placed after one would be
    /// numbered from the alias's value plus one. SingleChoiceMission is 11.
    /// </summary>
    SingleChoiceMission = SingleChoice,
    /// <summary>
    /// MultipleChoiceMission is 17, the plain multiple choice case, not an IAAC or preroll variant.
    /// </summary>
    MultipleChoiceMission = MultipleChoice,
    /// <summary>
    /// CustomGridMission is 5, the grid without prerolls.
    /// </summary>
    CustomGridMission = CustomGrid,
    /// <summary>
    /// MaxDiffMission is 24, not MaxDiffImages.
    /// </summary>
    MaxDiffMission = MaxDiff,
    /// <summary>
    /// This alias targets SurveySingleChoiceToInProgress (29), not SurveySingleChoice (28).
    /// ToString on 29 may return either name.
    /// </summary>
    SurveySingleChoiceMultipleQuestions = SurveySingleChoiceToInProgress,
}
