/*
 * Runs a max-diff question where each attribute is a row with a low and a high choice, and the
 * user picks one attribute for each end. OnInit builds the rows from Action.maxdiff, wiring every
 * row's low column to OnLowSelectedCommand and its high column to OnHighSelectedCommand. The
 * selection handlers keep LowAnswerId, HighAnswerId, the per-column IsSelected flags and
 * InputValid consistent with each other. SubmitAsync sends the two picks as answer pairs keyed by
 * the action's low and high value answer ids. Image attributes can open a full-screen viewer, and
 * the submit animation follows IsSubmitting through the OnPropertyChanged override.
 */
using Obvetix.Native.Core;
using Obvetix.Native.Core.Enums;
using Obvetix.Native.Core.Parameters;
using Obvetix.Native.Data.Models.UI;
using Obvetix.Native.Modals;
using Obvetix.Native.Pages.Actions;
using Obvetix.Native.Pages.Actions.Visuals;
using Obvetix.Native.ViewModels.Interfaces;
using Suzy.SDK.Models;
using Suzy.SDK.Models.Requests;

namespace Obvetix.Native.ViewModels.Actions
{
    public class ActionMaxDiffViewModel : ActionViewModel<ActionRouteInfo>
    {
        private string _chainedActionInformation;
        private string _lowValueUIText;
        private string _highValueUIText;
        private List<ActionMaxDiffRowItem> _rows;
        private bool _inputValid;
        private bool _hasValidationError;
        private string _validationErrorFormattedText;
        private Command _onLowSelectedCommand;
        private Command _onHighSelectedCommand;

        public string Text_Mission_MaxDiff_Step => API.Language.Localize(I18NTokenSection.mission, I18NToken.Mission_MaxDiff_Step, "{0} of {1}");
        public string Text_Mission_MaxDiff_Instruction => API.Language.Localize(I18NTokenSection.mission, I18NToken.Mission_MaxDiff_Instruction, "Select **one** {0} and **one** {1}");
        public string Text_Mission_Maxdiff_ValidationError => API.Language.Localize(I18NTokenSection.mission, I18NToken.Mission_MaxDiff_ValidationError, "Please select ONE {0} and ONE {1} option");

        public override string Text_Mission_Kind => API.Language.Localize(I18NTokenSection.mission, I18NToken.Mission_Maxdiff_MissionKind, "Survey");

        public IImageChoiceVisual ImageChoiceVisual { get; set; }
        public IMaxDiffVisual Visual { get; set; }

        /// <summary>
        /// Guid.Empty means nothing is picked for that end; OnLowSelected and OnHighSelected are
        /// what set and clear these two.
        /// </summary>
        public Guid LowAnswerId { get; set; }
        public Guid HighAnswerId { get; set; }

        /// <summary>
        /// Always false for this action, whatever has been picked.
        /// </summary>
        public override bool HasStartedAnswering => false;

        // The string identifying where this action is within a set of chained actions
        public string ChainedActionInformation { get => _chainedActionInformation; set => SetProperty(ref _chainedActionInformation, value); }
        public string LowValueUIText { get => _lowValueUIText; set => SetProperty(ref _lowValueUIText, value); }
        public string HighValueUIText { get => _highValueUIText; set => SetProperty(ref _highValueUIText, value); }
        public List<ActionMaxDiffRowItem> Rows { get => _rows; set => SetProperty(ref _rows, value); }
        public bool InputValid 
        { 
            get => _inputValid; 
            set 
            {
                SetProperty(ref _inputValid, value);
                OnPropertyChanged(nameof(Submittable));
            }
        }

        /// <summary>
        /// Mirrors InputValid; the InputValid setter raises the change for this property.
        /// </summary>
        public bool Submittable => InputValid;

        /// <summary>
        /// Set to true only by SubmitAsync on a reskinned screen when input is invalid, and cleared
        /// by IsInputValid once both picks exist.
        /// </summary>
        public bool HasValidationError { get => _hasValidationError; set => SetProperty(ref _hasValidationError, value); }
        public string ValidationErrorFormattedText { get => _validationErrorFormattedText; set => SetProperty(ref _validationErrorFormattedText, value); }

        public override void OnInit()
        {
            ExecuteMethod(nameof(OnInit), () =>
            {
                base.OnInit();
                // Reset so the screen cannot be submittable before fresh picks are made.
                InputValid = false;

                var maxDiffAction = Action.maxdiff;

                var questionTextSize = IsReskinActionsEnabled ? Constants.FONTSIZE_TWENTY : Constants.FONTSIZE_TWENTY_EIGHT;
                QuestionText = TextProcessor.ParseMarkDown(questionTextSize, maxDiffAction.question);

                var chainIndex = maxDiffAction.chained_action_index;
                var totalChainedActions = maxDiffAction.chained_action_count;
                // Fills the step template with the chain position, for example index 2 and count 5
                // give "2 of 5" with the default text.
                ChainedActionInformation = string.Format(Text_Mission_MaxDiff_Step, chainIndex, totalChainedActions);

                var instructionString = string.Format(Text_Mission_MaxDiff_Instruction, maxDiffAction.low_value_ui_text, maxDiffAction.high_value_ui_text);
                var instructionSize = IsReskinActionsEnabled ? Constants.FONTSIZE_TWELVE : Constants.FONTSIZE_SIXTEEN;
                InstructionText = TextProcessor.ParseMarkDown(instructionSize, instructionString);

                var rows = new List<ActionMaxDiffRowItem>();

                LowValueUIText = maxDiffAction.low_value_ui_text;
                HighValueUIText = maxDiffAction.high_value_ui_text;

                // The validation message is only prepared for the reskinned layout, which is the
                // only case where SubmitAsync raises HasValidationError.
                if(IsReskinActionsEnabled)
                    ValidationErrorFormattedText = string.Format(Text_Mission_Maxdiff_ValidationError, LowValueUIText, HighValueUIText);

                if (maxDiffAction.attributes != null)
                {
                    var isImageSelect = maxDiffAction.image_answers;
                    foreach (var attribute in maxDiffAction.attributes)
                    {
                        // Both columns carry the row's answer id, so the handlers find a row by
                        // comparing AnswerID, and IsLowSelection tells which end a column stands
                        // for.
                        var row = new ActionMaxDiffRowItem()
                        {
                            AnswerID = attribute.answer_id,
                            Answer_text = attribute.answer_text,
                            IsImageSelect = isImageSelect,
                            Asset = attribute.asset,
                            Priority = attribute.priority,
                            Columns = new List<ActionMaxDiffColumnItem>()
                            {
                                new ActionMaxDiffColumnItem()
                                {
                                    AnswerID = attribute.answer_id,
                                    IsLowSelection = true,
                                    IsSelected = false,
                                    Command = OnLowSelectedCommand,
                                    ViewModel = this,
                                },
                                new ActionMaxDiffColumnItem()
                                {
                                    AnswerID = attribute.answer_id,
                                    IsLowSelection = false,
                                    IsSelected = false,
                                    Command = OnHighSelectedCommand,
                                    ViewModel = this
                                }
                            }
                        };

                        // The thumbnail url is preferred, falling back to the uploaded asset url;
                        // with neither, the row gets no photo and no enlarge handler.
                        if (isImageSelect)
                        {
                            var assetUrl = attribute.asset.GetThumbData();
                            
                            if (!string.IsNullOrWhiteSpace(assetUrl?.url))
                            {
                                row.PhotoSource = assetUrl.url;
                                row.OnEnlargeImage = NavigateToPhotoViewerAsync;
                            }
                            else if (!string.IsNullOrWhiteSpace(attribute.asset_upload?.url))
                            {
                                row.PhotoSource = attribute.asset_upload.url;
                                row.OnEnlargeImage = NavigateToPhotoViewerAsync;
                            }
                        }

                        rows.Add(row);
                    }
                }

                // With no attributes, Rows is left unassigned rather than set to an empty list.
                if(rows.Count > 0)
                    Rows = rows;
            });
        }

        #region Methods & Commands

        /// <summary>
        /// Valid only when both ends have a pick. Because the handlers clear the opposite end when
        /// the same row is chosen for it, the two picks then belong to different rows.
        /// </summary>
        protected bool IsInputValid()
        {
            return ExecuteFunction(nameof(IsInputValid), () =>
            {
                var isValid = LowAnswerId != Guid.Empty && HighAnswerId != Guid.Empty;
                if (isValid) 
                    HasValidationError = false;
                return isValid;
            });
        }

        public Task NavigateToPhotoViewerAsync(ActionMaxDiffRowItem rowItem)
        {
            return ExecuteMethodAsync(nameof(NavigateToPhotoViewerAsync), async () =>
            {
                // The viewer gets one item per row, including rows without a photo, so the tapped
                // row's index in Rows is also its start position in the viewer.
                var startPos = Rows.IndexOf(rowItem);
                var rowItems = new List<MultipleChoiceImageItem>();
                foreach (var row in Rows)
                {
                    rowItems.Add(new MultipleChoiceImageItem()
                    {
                        PhotoSource = row.PhotoSource,
                        FormattedText = (FormattedString)row.Answer_text,
                    });
                }

                var parameters = new MultipleChoiceImageModalParameters
                {
                    Items = rowItems,
                    Mission = Route.Mission,
                    StartPosition = startPos,
                    ImageChoiceVisual = ImageChoiceVisual
                };

                await Navigation.ShowModalAsync<MultipleChoiceImageModal, MultipleChoiceImageModalParameters>(parameters);
            });
        }

        public override void OnAppearing()
        {
            ExecuteMethod(nameof(OnAppearing), () =>
            {
                base.OnAppearing();
                // Screenshot prevention is switched on only when the action asks for it; this
                // method never turns it off.
                if (Action.ShouldPreventScreenshots())
                {
                    API.ViewPlatform.SetScreenshotPrevention(true);
                }
            });
        }

        public Command OnLowSelectedCommand
        {
            // Created once and shared by every low column built in OnInit; the command passes its
            // parameter, the column, to OnLowSelected.
            get => _onLowSelectedCommand ??= new Command<ActionMaxDiffColumnItem>(OnLowSelected);
        }

        /// <summary>
        /// In the given column's row, the low column is marked selected and LowAnswerId set to that
        /// row; if the same row was the high pick, its high column is unselected and HighAnswerId
        /// cleared. In every other row only the low column is unselected, so a high pick elsewhere
        /// survives. Example: high on B then low on B leaves low B and no high; low on A instead
        /// leaves low A and high B. A null column changes nothing but still refreshes InputValid.
        /// </summary>
        public void OnLowSelected(ActionMaxDiffColumnItem columnItem)
        {
            ExecuteMethod(nameof(OnLowSelected), () =>
            {
                if (columnItem != null)
                {
                    foreach (ActionMaxDiffRowItem item in Rows)
                    {
                        if (item.AnswerID == columnItem.AnswerID)
                        {
                            foreach (ActionMaxDiffColumnItem rowitem in item.Columns)
                            {
                                if (rowitem.IsLowSelection)
                                {
                                    LowAnswerId = rowitem.AnswerID;
                                    rowitem.IsSelected = true;
                                }
                                else if (rowitem.AnswerID == HighAnswerId)
                                {
                                    HighAnswerId = Guid.Empty;
                                    rowitem.IsSelected = false;
                                }
                            }
                        }
                        else
                        {
                            foreach (ActionMaxDiffColumnItem rowitem in item.Columns)
                            {
                                if (rowitem.IsLowSelection)
                                    rowitem.IsSelected = false;
                            }
                        }
                    }
                }

                InputValid = IsInputValid();
            });
        }

        public Command OnHighSelectedCommand
        {
            // Created once like the low command and shared by every high column.
            get => _onHighSelectedCommand ??= new Command<ActionMaxDiffColumnItem>(OnHighSelected);
        }

        /// <summary>
        /// Mirror of OnLowSelected with the ends swapped: picks the high end of the given row,
        /// drops the low pick if it was the same row, and unselects the high columns of all other
        /// rows.
        /// </summary>
        public void OnHighSelected(ActionMaxDiffColumnItem columnItem)
        {
            ExecuteMethod(nameof(OnHighSelected), () =>
            {
                if (columnItem != null)
                {
                    foreach (ActionMaxDiffRowItem item in Rows)
                    {
                        if (item.AnswerID == columnItem.AnswerID)
                        {
                            foreach (ActionMaxDiffColumnItem rowitem in item.Columns)
                            {
                                if (!rowitem.IsLowSelection)
                                {
                                    HighAnswerId = rowitem.AnswerID;
                                    rowitem.IsSelected = true;
                                }
                                else if (rowitem.AnswerID == LowAnswerId)
                                {
                                    LowAnswerId = Guid.Empty;
                                    rowitem.IsSelected = false;
                                }
                            }
                        }
                        else
                        {
                            foreach (ActionMaxDiffColumnItem rowitem in item.Columns)
                            {
                                if (!rowitem.IsLowSelection)
                                    rowitem.IsSelected = false;
                            }
                        }
                    }
                }

                InputValid = IsInputValid();
            });
        }

        public async override Task SubmitAsync()
        {
            await ExecuteMethodAsync(nameof(SubmitAsync), async () =>
            {
                // The InputValid check, and the flag that shows the error, apply only to the
                // reskinned layout; otherwise the pairs are built from whatever LowAnswerId and
                // HighAnswerId hold.
                if (IsReskinActionsEnabled)
                {
                    if (!InputValid)
                    {
                        HasValidationError = true;
                        return;
                    }
                }

                // Each pair puts the action's fixed low or high value answer id in the column slot
                // and the chosen attribute in the row slot; the low pair is sent first.
                var answerPairHigh = new ActionResponseAnswerPair()
                {
                    answer_id_column = Action.maxdiff.high_value_answer_id,
                    answer_id_row = HighAnswerId
                };
                var answerPairLow = new ActionResponseAnswerPair()
                {
                    answer_id_column = Action.maxdiff.low_value_answer_id,
                    answer_id_row = LowAnswerId
                };
                var response = new ActionResponseInput()
                {
                    action_id = Action.action_id,
                    answer_pairs = new ActionResponseAnswerPair[] { answerPairLow, answerPairHigh },
                    correlation_data = Action.correlation_data
                };

                await ProcessSubmitAsync(response);
            });
        }

        protected override void OnPropertyChanged([System.Runtime.CompilerServices.CallerMemberName] string propertyName = "")
        {
            ExecuteMethod(nameof(OnPropertyChanged), () => 
            {
                base.OnPropertyChanged(propertyName);
                // Ties the submit button animation to changes of IsSubmitting; with no Visual
                // attached nothing animates.
                if (propertyName == nameof(IsSubmitting))
                {
                    if (IsSubmitting)
                    {
                        Visual?.StartSubmitButtonAnimation();
                    }
                    else
                    {
                        Visual?.EndSubmitButtonAnimation();
                    }
                }
            }); 
        }

        #endregion
    }
}
