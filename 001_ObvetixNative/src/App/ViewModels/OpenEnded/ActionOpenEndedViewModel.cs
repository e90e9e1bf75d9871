/*
 * Drives an open-ended mission question whose answer is either free text or a number. OnInit first
 * rewrites the action's open_ended settings in place: it fills in a placeholder, applies the zip
 * code limits, defaults max_characters to 300 and, for numeric questions, forces min_characters to
 * 1. It then renders the question markdown and, for numeric questions, builds the hint shown under
 * the input. Each edit to Response updates the submit button's opacity and the character counter,
 * and clears any error. SubmitAsync validates through IsInputValid, sends the trimmed answer
 * through ProcessSubmitAsync, and drives the reskin button states, which the success and failure
 * handlers also update.
 */
namespace Obvetix.Native.ViewModels.Actions
{
    #region Using Directives

    using System;
    using System.Threading.Tasks;
    using Obvetix.Native.Core;
    using Obvetix.Native.Core.Enums;
    using Obvetix.Native.Core.Utilities;
    using Obvetix.Native.Data.Models.UI;
    using Obvetix.Native.ViewModels.Interfaces;
    using Suzy.SDK;
    using Suzy.SDK.Models;
    using Suzy.SDK.Models.Requests;

    #endregion

    public class ActionOpenEndedViewModel : ActionViewModel<ActionRouteInfo>
    {
        #region Data Members

        /// <summary>
        /// Fixed, unlocalized name that overrides the base class's AnalyticsPageName.
        /// </summary>
        protected override string AnalyticsPageName => "Mission: Open Ended";

        /// <summary>
        /// Stays null until the user types; ApplyCharacterCount treats null as a count of 0.
        /// </summary>
        private string _response;

        private bool _isSubmitButtonFullyOpaque;

        private bool _isTextComposerFocused;

        private string _characterCountLimitDisplay;

        private string _responseErrorMessage;

        private bool _isNumericOpenEnded;

        private bool _hasErrorMessage;

        private string _numericInformationMessage;

        private bool _isVerticalNumericLayout;

        #endregion

        #region Properties

        /// <summary>
        /// Each localized property below calls Localize every time it is read, passing the mission
        /// section and an English fallback text.
        /// </summary>
        public string Text_Mission_DefaultPlaceholder => API.Language.Localize(I18NTokenSection.mission, I18NToken.Mission_DefaultPlaceholder, "Type your answer here...");

        public string Text_Mission_OpenEnd_ResponseRequired => API.Language.Localize(I18NTokenSection.mission, I18NToken.Mission_OpenEnd_ResponseRequired, "You must provide a response");

        public string Text_Mission_OpenEnd_TooShort => API.Language.Localize(I18NTokenSection.mission, I18NToken.Mission_OpenEnd_TooShort, "You must provide more text for this item.");

        public string Text_Mission_OpenEnd_TooLong => API.Language.Localize(I18NTokenSection.mission, I18NToken.Mission_OpenEnd_TooLong, "You must provide less text for this item.");

        public string Text_Mission_InvalidEmail => API.Language.Localize(I18NTokenSection.mission, I18NToken.Mission_InvalidEmail, "You must provide a valid Email.");

        public string Text_Mission_InvalidInteger => API.Language.Localize(I18NTokenSection.mission, I18NToken.Mission_InvalidInteger, "You must provide a valid whole number.");

        public string Text_Mission_InvalidNumber => API.Language.Localize(I18NTokenSection.mission, I18NToken.Mission_InvalidNumber, "You must provide a valid number.");

        public string Text_Mission_InvalidPhoneNumber => API.Language.Localize(I18NTokenSection.mission, I18NToken.Mission_InvalidPhoneNumber, "You must provide a valid number.");

        /// <summary>
        /// Used by ApplyCharacterCount with the current length and the maximum, for example "12 /
        /// 300" with the fallback format.
        /// </summary>
        public string Text_Mission_CharacterCountLimitFormat => API.Language.Localize(I18NTokenSection.mission, I18NToken.Mission_Character_Count_Limit_Format, "{0} / {1}");

        public string Text_Mission_OpenEnd_Title => API.Language.Localize(I18NTokenSection.mission, I18NToken.Mission_OpenEnd_Title, "Open Ended");

        /// <summary>
        /// The three Invalid*Format strings are filled by IsInputValid when a numeric answer falls
        /// outside its enabled bounds.
        /// </summary>
        public string Text_Mission_NumericOpenEnd_InvalidMinFormat => API.Language.Localize(I18NTokenSection.mission, I18NToken.Mission_OpenEnd_InvalidMinFormat, "Response must be greater than {0}");

        public string Text_Mission_NumericOpenEnd_InvalidMaxFormat => API.Language.Localize(I18NTokenSection.mission, I18NToken.Mission_OpenEnd_InvalidMaxFormat, "Response must be less than {0}");

        public string Text_Mission_NumericOpenEnd_InvalidRangeFormat => API.Language.Localize(I18NTokenSection.mission, I18NToken.Mission_OpenEnd_InvalidRangeFormat, "Response must be between {0} and {1}");

        /// <summary>
        /// The Enter* strings are hints, and OnInit picks one of them by decimal_places_max and the
        /// bound flags.
        /// </summary>
        public string Text_Mission_NumericOpenEnd_EnterWholeNumber => API.Language.Localize(I18NTokenSection.mission, I18NToken.Mission_OpenEnd_EnterWholeNumber, "Enter a whole number");

        public string Text_Mission_NumericOpenEnd_EnterRangeWithTwoDecimalsFormat => API.Language.Localize(I18NTokenSection.mission, I18NToken.Mission_OpenEnd_EnterRangeWithTwoDecimalsFormat, "Enter a number between {0} and {1}. You may add up to 2 decimal places (0.00)");

        public string Text_Mission_NumericOpenEnd_EnterRangeWithOneDecimalFormat => API.Language.Localize(I18NTokenSection.mission, I18NToken.Mission_OpenEnd_EnterRangeWithOneDecimalFormat, "Enter a number between {0} and {1}. You may add up to 1 decimal place (0.0)");

        public string Text_Mission_NumericOpenEnd_EnterWithTwoDecimals => API.Language.Localize(I18NTokenSection.mission, I18NToken.Mission_OpenEnd_EnterTwoDecimals, "Enter a number. You may add up to 2 decimal places (0.00)");

        public string Text_Mission_NumericOpenEnd_EnterWithOneDecimal => API.Language.Localize(I18NTokenSection.mission, I18NToken.Mission_OpenEnd_EnterOneDecimal, "Enter a number. You may add up to 1 decimal place (0.0)");

        public string Text_Mission_NumericOpenEnd_EnterLowerBoundWithOneDecimalFormat => API.Language.Localize(I18NTokenSection.mission, I18NToken.Mission_OpenEnd_EnterLowerBoundWithOneDecimalFormat, "Enter a number above {0}. You may add up to 1 decimal place (0.0)");

        public string Text_Mission_NumericOpenEnd_EnterLowerBoundWithTwoDecimalFormat => API.Language.Localize(I18NTokenSection.mission, I18NToken.Mission_OpenEnd_EnterLowerBoundWithTwoDecimalsFormat, "Enter a number above {0}. You may add up to 2 decimal places (0.00)");

        public string Text_Mission_NumericOpenEnd_EnterUpperBoundWithOneDecimalFormat => API.Language.Localize(I18NTokenSection.mission, I18NToken.Mission_OpenEnd_EnterUpperBoundWithOneDecimalFormat, "Enter a number below {0}. You may add up to 1 decimal place (0.0)");

        public string Text_Mission_NumericOpenEnd_EnterUpperBoundWithTwoDecimalFormat => API.Language.Localize(I18NTokenSection.mission, I18NToken.Mission_OpenEnd_EnterUpperBoundWithTwoDecimalsFormat, "Enter a number below {0}. You may add up to 2 decimal places (0.00)");

        public string Text_Mission_NumericOpenEnd_EnterLowerBoundWholeNumberFormat => API.Language.Localize(I18NTokenSection.mission, I18NToken.Mission_OpenEnd_EnterLowerBoundWholeNumberFormat, "Enter a whole number above {0}");

        public string Text_Mission_NumericOpenEnd_EnterUpperBoundWholeNumberFormat => API.Language.Localize(I18NTokenSection.mission, I18NToken.Mission_OpenEnd_EnterUpperBoundWholeNumberFormat, "Enter a whole number below {0}");

        public string Text_Mission_NumericOpenEnd_EnterWholeNumberRangeFormat => API.Language.Localize(I18NTokenSection.mission, I18NToken.Mission_OpenEnd_EnterWholeNumberRangeFormat, "Enter a whole number between {0} and {1}");

        /// <summary>
        /// Double points takes precedence over profile: when both flags are true, only the double
        /// point title is put before "Open Ended".
        /// </summary>
        public override string Text_Mission_Kind => IsDoublePointsSurvey ? $"{Text_Double_Point_Title} {Text_Mission_OpenEnd_Title}" : IsProfileSurvey ? $"{Text_Profile_Question_Header} {Text_Mission_OpenEnd_Title}" : Text_Mission_OpenEnd_Title;

        public string Response
        {
            get => _response;
            set
            {
                // The three steps below run on every set, because the result of SetProperty is
                // ignored.
                SetProperty(ref _response, value);
                // Opaque only when the text is not blank and its raw length, counting leading and
                // trailing spaces, reaches min_characters. For example, with a minimum of 5, "abc"
                // gives false and "abcde" gives true.
                IsSubmitButtonFullyOpaque = !string.IsNullOrWhiteSpace(_response) && _response.Length >= Action.open_ended.min_characters;
                ApplyCharacterCount();
                // Clears any earlier validation message as soon as the user edits the answer.
                ResponseErrorMessage = null;
            }
        }

        /// <summary>
        /// A visual cue only: SubmitAsync checks the input through IsInputValid whatever this value
        /// is.
        /// </summary>
        public bool IsSubmitButtonFullyOpaque
        {
            get => _isSubmitButtonFullyOpaque;
            set => SetProperty(ref _isSubmitButtonFullyOpaque, value);
        }

        public bool IsTextComposerFocused
        {
            get => _isTextComposerFocused;
            set => SetProperty(ref _isTextComposerFocused, value);
        }

        /// <summary>
        /// An answer made only of whitespace counts as not started.
        /// </summary>
        public override bool HasStartedAnswering => !string.IsNullOrWhiteSpace(Response);

        public string CharacterCountLimitDisplay
        {
            get => _characterCountLimitDisplay;
            set => SetProperty(ref _characterCountLimitDisplay, value);
        }

        /// <summary>
        /// Set by ShowErrorMessage in reskin mode and directly by the numeric checks in
        /// IsInputValid.
        /// </summary>
        public string ResponseErrorMessage
        {
            get => _responseErrorMessage;
            set => SetProperty(ref _responseErrorMessage, value);
        }

        /// <summary>
        /// Set once in OnInit from openended_kind, and read by the placeholder, hint, validation
        /// and submit logic.
        /// </summary>
        public bool IsNumericOpenEnded
        {
            get => _isNumericOpenEnded;
            set => SetProperty(ref _isNumericOpenEnded, value);
        }

        public bool HasErrorMessage
        {
            get => _hasErrorMessage;
            set => SetProperty(ref _hasErrorMessage, value);
        }

        /// <summary>
        /// The hint built in OnInit; it is assigned only for numeric questions, so otherwise it
        /// stays null.
        /// </summary>
        public string NumericInformationMessage
        {
            get => _numericInformationMessage;
            set => SetProperty(ref _numericInformationMessage, value);
        }

        public bool IsVerticalNumericLayout
        {
            get => _isVerticalNumericLayout;
            set => SetProperty(ref _isVerticalNumericLayout, value);
        }

        #endregion

        #region Locals

        public override void OnInit()
        {
            ExecuteMethod(nameof(OnInit), () =>
            {
                base.OnInit();

                // Set the mission theme.
                if (IsReskinActionsEnabled)
                {
                    ((MainApp)MainApp.Current).SetThemeColors(Themes.Dark);
                }

                // Must be computed before the placeholder step, because the default placeholder
                // depends on it.
                IsNumericOpenEnded = Action.open_ended.openended_kind == ActionStructureOpenEndedKind.numeric;

                // Collects whether any open_ended field was rewritten, so that one change
                // notification covers all of them.
                bool isActionChanged = false;

                // Numeric questions get "0" as the placeholder, and text questions get the
                // localized default.
                if (string.IsNullOrWhiteSpace(Action.open_ended.placeholder))
                {
                    // Assign the default placeholder when one is not given.
                    Action.open_ended.placeholder = IsNumericOpenEnded ? "0" : Text_Mission_DefaultPlaceholder;
                    isActionChanged = true;
                }

                // Handle zip code task where the question is not numeric.
                if (Route.Mission.tutorial_map_kind == TutorialMapKind.survey_open_end_zip_code)
                {
                    // The zip code tutorial replaces the length limits and sets postal_code
                    // validation, which IsInputValid checks with IsValidInteger.
                    Action.open_ended.min_characters = AppAssumptions.ZIP_CODE_MIN_LENGTH;
                    Action.open_ended.max_characters = AppAssumptions.ZIP_CODE_MAX_LENGTH;
                    Action.open_ended.validation = ValidationType.postal_code;
                    isActionChanged = true;
                }

                // If the max length is not provided, then assign the default of 300.
                if (Action.open_ended.max_characters == 0)
                {
                    // A max_characters of 0 means unset. Because this runs after the zip code
                    // step, a zip code maximum is replaced only if ZIP_CODE_MAX_LENGTH is itself
                    // 0.
                    Action.open_ended.max_characters = 300;
                    isActionChanged = true;
                }

                if (IsNumericOpenEnded)
                {
                    // A numeric open ended question must contain at least one character.
                    Action.open_ended.min_characters = 1;
                }

                if (isActionChanged)
                {
                    // Views bound to Action refresh once here, after all of the rewrites above.
                    OnPropertyChanged(nameof(Action));
                }

                // Runs only after max_characters is final, so the counter starts as, for example,
                // "0 / 300".
                ApplyCharacterCount();

                // We need to parse this each time as the question could contain something expensive
                // like a color or some underline, which we don't want to propagate.
                var htmlParsedQuestion = TextProcessor.ParseMarkDown(28d, Action.open_ended.question, null, 1d);

                if (IsReskinActionsEnabled)
                {
                    // In reskin mode the question is parsed again with the Header2 style and a 1.5
                    // factor, and this replaces the plain parse.
                    htmlParsedQuestion = TextProcessor.ParseMarkDown(28d, Action.open_ended.question, ResourcesUtility.GetStyleResource("Header2"), 1.5);
                }

                QuestionText = htmlParsedQuestion;

                // Chooses the hint from decimal_places_max (1 or 2 selects a decimal wording) and
                // from which bounds are enabled, so a bound that is not enabled is never shown.
                if (IsNumericOpenEnded)
                {
                    bool hasDecimalPlaces = Action.open_ended.decimal_places_max > 0;
                    int decimalPlaces = Action.open_ended.decimal_places_max;
                    bool hasMinValue = Action.open_ended.numeric_bounds_min_enabled;
                    decimal minVal = Action.open_ended.numeric_min;
                    bool hasMaxValue = Action.open_ended.numeric_bounds_max_enabled;
                    decimal maxVal = Action.open_ended.numeric_max;
                    string message = string.Empty;

                    if (!hasDecimalPlaces && !hasMinValue && !hasMaxValue)
                    {
                        // No decimals and no bounds gives only the plain whole-number hint.
                        message = Text_Mission_NumericOpenEnd_EnterWholeNumber;
                    }
                    else if (hasDecimalPlaces && decimalPlaces == 1)
                    {
                        // Base hint for one decimal place, used as is when neither bound is
                        // enabled and replaced by a bound-specific hint otherwise.
                        message = Text_Mission_NumericOpenEnd_EnterWithOneDecimal;

                        if (hasMinValue && hasMaxValue)
                        {
                            // When ValidationUtility accepts the bound's text as an integer,
                            // Math.Round(..., 0) drops any trailing decimal zeros. For example, a
                            // decimal stored as 10.0 prints as "10", while 2.5 prints unchanged.
                            string minValueText = ValidationUtility.IsValidInteger(minVal.ToString()) ? Math.Round(minVal, 0).ToString() : minVal.ToString();
                            string maxValueText = ValidationUtility.IsValidInteger(maxVal.ToString()) ? Math.Round(maxVal, 0).ToString() : maxVal.ToString();

                            // For example, one decimal place with min 0 and max 10 gives "Enter a
                            // number between 0 and 10. You may add up to 1 decimal place (0.0)".
                            message = string.Format(Text_Mission_NumericOpenEnd_EnterRangeWithOneDecimalFormat, minValueText, maxValueText);
                        }
                        else if (hasMinValue)
                        {
                            string minValueText = ValidationUtility.IsValidInteger(minVal.ToString()) ? Math.Round(minVal, 0).ToString() : minVal.ToString();
                            message = string.Format(Text_Mission_NumericOpenEnd_EnterLowerBoundWithOneDecimalFormat, minValueText);
                        }
                        else if (hasMaxValue)
                        {
                            string maxValueText = ValidationUtility.IsValidInteger(maxVal.ToString()) ? Math.Round(maxVal, 0).ToString() : maxVal.ToString();
                            message = string.Format(Text_Mission_NumericOpenEnd_EnterUpperBoundWithOneDecimalFormat, maxValueText);
                        }
                    }
                    else if (hasDecimalPlaces && decimalPlaces == 2)
                    {
                        // Same pattern as the one-decimal branch, using the two-decimal wording.
                        message = Text_Mission_NumericOpenEnd_EnterWithTwoDecimals;

                        if (hasMinValue && hasMaxValue)
                        {
                            string minValueText = ValidationUtility.IsValidInteger(minVal.ToString()) ? Math.Round(minVal, 0).ToString() : minVal.ToString();
                            string maxValueText = ValidationUtility.IsValidInteger(maxVal.ToString()) ? Math.Round(maxVal, 0).ToString() : maxVal.ToString();

                            message = string.Format(Text_Mission_NumericOpenEnd_EnterRangeWithTwoDecimalsFormat, minValueText, maxValueText);
                        }
                        else if (hasMinValue)
                        {
                            string minValueText = ValidationUtility.IsValidInteger(minVal.ToString()) ? Math.Round(minVal, 0).ToString() : minVal.ToString();
                            message = string.Format(Text_Mission_NumericOpenEnd_EnterLowerBoundWithTwoDecimalFormat, minValueText);
                        }
                        else if (hasMaxValue)
                        {
                            string maxValueText = ValidationUtility.IsValidInteger(maxVal.ToString()) ? Math.Round(maxVal, 0).ToString() : maxVal.ToString();
                            message = string.Format(Text_Mission_NumericOpenEnd_EnterUpperBoundWithTwoDecimalFormat, maxValueText);
                        }
                    }
                    else if (hasMinValue && hasMaxValue)
                    {
                        string minValueText = ValidationUtility.IsValidInteger(minVal.ToString()) ? Math.Round(minVal, 0).ToString() : minVal.ToString();
                        string maxValueText = ValidationUtility.IsValidInteger(maxVal.ToString()) ? Math.Round(maxVal, 0).ToString() : maxVal.ToString();

                        message = string.Format(Text_Mission_NumericOpenEnd_EnterWholeNumberRangeFormat, minValueText, maxValueText);
                    }
                    else if (hasMinValue)
                    {
                        string minValueText = ValidationUtility.IsValidInteger(minVal.ToString()) ? Math.Round(minVal, 0).ToString() : minVal.ToString();
                        message = string.Format(Text_Mission_NumericOpenEnd_EnterLowerBoundWholeNumberFormat, minValueText);
                    }
                    else if (hasMaxValue)
                    {
                        string maxValueText = ValidationUtility.IsValidInteger(maxVal.ToString()) ? Math.Round(maxVal, 0).ToString() : maxVal.ToString();
                        message = string.Format(Text_Mission_NumericOpenEnd_EnterUpperBoundWholeNumberFormat, maxValueText);
                    }

                    // If none of the branches above applies, the hint stays the empty string.
                    NumericInformationMessage = message;
                }
            });
        }

        /// <summary>
        /// In reskin mode the message is shown inline through ResponseErrorMessage; otherwise it is
        /// shown as a modal alert through API.Dialogs.
        /// </summary>
        protected void ShowErrorMessage(string message)
        {
            ExecuteMethod(nameof(ShowErrorMessage), () =>
            {
                if (IsReskinActionsEnabled)
                {
                    ResponseErrorMessage = message;
                }
                else
                {
                    API.Dialogs.Alert(message);
                }
            });
        }

        /// <summary>
        /// Checks run in a fixed order: blank, too short, too long, the validation type, then
        /// numeric parse and bounds. The first failure shows one message and returns false.
        /// </summary>
        protected bool IsInputValid()
        {
            return ExecuteFunction(nameof(IsInputValid), () =>
            {
                if (string.IsNullOrWhiteSpace(Response))
                {
                    ShowErrorMessage(Text_Mission_OpenEnd_ResponseRequired);
                    return false;
                }
                else if (Response.Length < Action.open_ended.min_characters)
                {
                    ShowErrorMessage(Text_Mission_OpenEnd_TooShort);
                    return false;
                }
                else if (Response.Length > Action.open_ended.max_characters)
                {
                    ShowErrorMessage(Text_Mission_OpenEnd_TooLong);
                    return false;
                }
                else
                {
                    // Any validation type not listed here passes this step.
                    switch (Action.open_ended.validation)
                    {
                        case ValidationType.email:
                            if (!ValidationUtility.IsValidEmail(Response))
                            {
                                ShowErrorMessage(Text_Mission_InvalidEmail);
                                return false;
                            }

                            break;
                        case ValidationType.postal_code:
                            // A postal code is accepted only if IsValidInteger accepts the text.
                            if (!ValidationUtility.IsValidInteger(Response))
                            {
                                ShowErrorMessage(Text_Mission_InvalidInteger);
                                return false;
                            }

                            break;
                        case ValidationType.number:
                            if (!ValidationUtility.IsValidNumber(Response))
                            {
                                ShowErrorMessage(Text_Mission_InvalidNumber);
                                return false;
                            }

                            break;
                        case ValidationType.us_phone_number:
                            if (!ValidationUtility.IsValidPhoneNumber(Response))
                            {
                                ShowErrorMessage(Text_Mission_InvalidPhoneNumber);
                                return false;
                            }

                            break;
                    }

                    // The numeric checks set ResponseErrorMessage directly rather than going
                    // through ShowErrorMessage, so no alert is raised on the non-reskin path.
                    if (IsNumericOpenEnded)
                    {
                        if (!ValidationUtility.IsValidNumber(Response))
                        {
                            ResponseErrorMessage = Text_Mission_InvalidNumber;
                            return false;
                        }

                        // Reached only after IsValidNumber accepted the text; decimal.Parse uses
                        // the current culture.
                        decimal response = decimal.Parse(Response);
                        bool isRange = Action.open_ended.numeric_bounds_min_enabled && Action.open_ended.numeric_bounds_max_enabled;
                        bool allowsDecimals = Action.open_ended.decimal_places_max > 0;

                        decimal minValue = Action.open_ended.numeric_min;
                        decimal maxValue = Action.open_ended.numeric_max;

                        // We know the backend will error if the numbers are not integers, so just formatting to drop decimals
                        int minInteger = (int)minValue;
                        // The casts truncate toward zero, so 9.7 becomes 9 and -2.5 becomes -2.
                        int maxInteger = (int)maxValue;

                        string minValueText = minValue.ToString();
                        string maxValueText = maxValue.ToString();

                        // When decimals are not allowed, the bounds are shown truncated, so a min
                        // of 1.5 reads "1". Otherwise decimal.ToString keeps the stored scale, for
                        // example "10.00".
                        if (!allowsDecimals)
                        {
                            minValueText =  minInteger.ToString();
                            maxValueText = maxInteger.ToString();
                        }

                        // The bounds are inclusive and min is checked first. For example, with min
                        // 1 and max 10, both 0 and 11 get "Response must be between 1 and 10",
                        // while 10 passes.
                        if (Action.open_ended.numeric_bounds_min_enabled && response < minValue)
                        {
                            if (isRange)
                            {
                                ResponseErrorMessage = String.Format(Text_Mission_NumericOpenEnd_InvalidRangeFormat, minValueText, maxValueText);
                            }
                            else
                            {
                                ResponseErrorMessage = String.Format(Text_Mission_NumericOpenEnd_InvalidMinFormat, minValueText);
                            }

                            return false;
                        }
                        else if (Action.open_ended.numeric_bounds_max_enabled && response > maxValue)
                        {
                            if (isRange)
                            {
                                ResponseErrorMessage = String.Format(Text_Mission_NumericOpenEnd_InvalidRangeFormat, minValueText, maxValueText);
                            }
                            else
                            {
                                ResponseErrorMessage = String.Format(Text_Mission_NumericOpenEnd_InvalidMaxFormat, maxValueText);
                            }

                            return false;
                        }
                    }

                    // Reached when every check above has passed.
                    return true;
                }
            });
        }

        public override void OnAppearing()
        {
            ExecuteMethod(nameof(OnAppearing), () =>
            {
                base.OnAppearing();
                // Turns on resizing of the view when the keyboard appears; nothing in this class
                // turns it off.
                API.ViewPlatform.ToggleViewResizeWithKeyboard(true);
            });
        }

        public override void OnDisappearing()
        {
            ExecuteMethod(nameof(OnDisappearing), () =>
            {
                // The base handler runs first, and then the dark theme set in OnInit is undone in
                // reskin mode.
                base.OnDisappearing();
                if (IsReskinActionsEnabled)
                {
                    // Reset the app back to no theme applied.
                    ((MainApp)MainApp.Current).SetThemeColors(Themes.None);
                }
            });
        }

        /// <summary>
        /// Called from OnInit and from every set of Response. Null counts as 0, and length is raw,
        /// so "hello " with a maximum of 300 shows "6 / 300".
        /// </summary>
        protected void ApplyCharacterCount()
        {
            ExecuteMethod(nameof(ApplyCharacterCount), () =>
            {
                int currentCount = Response?.Length ?? 0;
                int maxCount = Action.open_ended.max_characters;
                CharacterCountLimitDisplay = string.Format(Text_Mission_CharacterCountLimitFormat, currentCount, maxCount);
            });
        }

        #endregion

        #region Commands

        public override async Task SubmitAsync()
        {
            await ExecuteMethodAsync(nameof(SubmitAsync), async () =>
            {
                // The base submit is awaited before validation and runs even when the input is
                // then rejected.
                await base.SubmitAsync();

                if (!IsInputValid())
                {
                    // Invalid input stops here, so nothing is sent and the button's opacity is
                    // left unchanged.
                    return;
                }

                // Response is known to be non-blank at this point, so Trim is safe to call. Both
                // fields get the trimmed text, for example "  42 " becomes "42".
                var input = new ActionResponseInput
                {
                    action_id = Action.action_id,
                    answer_id = Action.open_ended.answer_id,
                    response_value = Response.Trim(),
                    response_display = Response.Trim(),
                    monadic_variant_id = Route.Mission.monadic_variant_id,
                    correlation_data = Action.correlation_data
                };

                if (!IsNumericOpenEnded)
                {
                    // If the user has just satisfied a character limit requirement, but we are still evaluating their response, the user sitll has the chance to change their response.
                    // In this case, we want to keep the submit button to feel revert to the less opaque state.
                    // However, we should skip this for numeric open ended questions as this goes against ux design.
                    IsSubmitButtonFullyOpaque = false;
                }

                // The finally block requests NotLoading even if ProcessSubmitAsync throws, without
                // awaiting it inside finally.
                try
                {
                    if (IsReskinActionsEnabled)
                    {
                        await SetButtonLoadingStateAsync(ButtonLoadingState.Loading);
                    }

                    await ProcessSubmitAsync(input);
                }
                finally
                {
                    if (IsReskinActionsEnabled)
                    {
                        SetButtonLoadingStateAsync(ButtonLoadingState.NotLoading).SafeFireAndForget();
                    }
                }
            });
        }

        /// <summary>
        /// Shows the Success state without awaiting it, then hands the result to the base handler.
        /// </summary>
        protected override async Task ProcessSuccessResultAsync(ItemResult<ActionSlim, UserSlim, ActionSubmitDetail> result)
        {
            await ExecuteMethodAsync(nameof(ProcessSuccessResultAsync), async () =>
            {
                if (IsReskinActionsEnabled)
                {
                    SetButtonLoadingStateAsync(ButtonLoadingState.Success).SafeFireAndForget();
                }

                await base.ProcessSuccessResultAsync(result);
            });
        }

        protected override async Task ProcessFailureResultAsync(ActionResult result)
        {
            await ExecuteMethodAsync(nameof(ProcessFailureResultAsync), async () =>
            {
                await base.ProcessFailureResultAsync(result);
                // Makes the button fully opaque again after a failed submit, since SubmitAsync may
                // have dimmed it for text questions.
                IsSubmitButtonFullyOpaque = true;

                if (IsReskinActionsEnabled)
                {
                    // Clears the loading state in reskin mode without awaiting.
                    SetButtonLoadingStateAsync(ButtonLoadingState.NotLoading).SafeFireAndForget();
                }
            });
        }

        #endregion
    }
}
