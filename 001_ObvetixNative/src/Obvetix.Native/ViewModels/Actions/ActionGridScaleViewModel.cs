/*
 * Turns a grid-scale action into a flat list of display rows, each answerable row offering the
 * same set of columns, and turns the picked columns into one answer pair per row on submit. OnInit
 * builds the rows once, and every answerable row carries a callback to OnColumnSelectedChanged.
 * That callback reruns the silent check, which refreshes InputValid and Submittable. Rows without
 * a GridRow are separator, header, instruction or spacer entries, and validation and submission
 * skip them. SubmitAsync runs the same check with an alert before building the response.
 */
using Obvetix.Native.Pages.Actions;
using Obvetix.Native.Data.Models.UI;
using Suzy.SDK.Models.Requests;
using Obvetix.Native.Core;
using Obvetix.Native.Core.Enums;

namespace Obvetix.Native.ViewModels.Actions
{
    public class ActionGridScaleViewModel : ActionViewModel<ActionRouteInfo>
    {
        public string Text_Mission_GridScale_MustSelect => API.Language.Localize(I18NTokenSection.mission, I18NToken.Mission_GridScale_MustSelect, "You must provide an answer for all items.");
        public string Text_Mission_GridScale_PleaseRankItems => API.Language.Localize(I18NTokenSection.mission, I18NToken.Mission_GridScale_PleaseRateItems, "Please **rate** each of the following");

        private bool _inputValid = false;
        private List<ActionGridScaleRow> _rows = null;

        public override string Text_Mission_Kind => API.Language.Localize(I18NTokenSection.mission, I18NToken.Mission_ScaleRating_MissionKind, "Rating");
        /// <summary>
        /// True once any row has a column picked; a null Rows list counts as not started.
        /// </summary>
        public override bool HasStartedAnswering => Rows?.Any(x => x.SelectedColumn != null) ?? false;

        public bool InputValid
        {
            get => _inputValid;
            set
            {
                SetProperty(ref _inputValid, value);
                // Submittable is computed from InputValid, so its change has to be raised here by
                // hand or anything bound to it would keep the old value.
                OnPropertyChanged(nameof(Submittable));
            }
        }

        public bool Submittable => InputValid;

        public List<ActionGridScaleRow> Rows 
        { 
            get => _rows; 
            set => SetProperty(ref _rows, value); 
        }

        #region OnInit
        public override void OnInit()
        {
            ExecuteMethod(nameof(OnInit), () =>
            {
                base.OnInit();
                // The grid rows and columns below are read from the route mission's first action,
                // while the question text on the next line reads Action.grid.
                var gridAction = Route.Mission.first_action;

                QuestionText = TextProcessor.ParseMarkDown(Constants.FONTSIZE_TWENTY_EIGHT, Action.grid.question, Core.Utilities.ResourcesUtility.GetStyleResource("Header2", null), Constants.LINE_HEIGHT_1_5);

                var rows = new List<ActionGridScaleRow>();
                
                if (IsReskinActionsEnabled)
                {
                    // Reskinned layout holds answer rows only, with a horizontal-line row between
                    // neighbours; for three grid rows the list is answer, line, answer, line,
                    // answer, five entries in all.
                    for(int i = 0; i < gridAction.grid.rows.Count; i++)
                    {
                        bool isLast = i == gridAction.grid.rows.Count - 1;
                        var gridRow = gridAction.grid.rows[i];
                        var gridRowItem = new ActionGridScaleRow
                        {
                            GridRow = gridRow,
                            ActionColor = ActionColor,
                            FormattedText = TextProcessor.ParseMarkDown(16, $"**{gridRow.answer_text}**", null, 1),
                            Columns = gridAction.grid.columns.Select(x => new ActionGridScaleColumn()
                            {
                                GridItem = x,
                                ActionColor = Color.FromArgb("#2F80ED"),
                            }).ToList(),
                            OnSelectedChanged = new System.Action<ActionGridScaleRow>(OnColumnSelectedChanged),
                            ViewModel = this
                        };

                        // The first column's text labels the left end of the scale; with a single
                        // column only LeftText is set, and with two or more the last column's text
                        // also labels the right end.
                        if (gridAction.grid.columns.Count > 0)
                            gridRowItem.LeftText = TextProcessor.ParseMarkDown(10, gridAction.grid.columns[0].ui_text, null, 1);

                        if (gridAction.grid.columns.Count > 1)
                            gridRowItem.RightText = TextProcessor.ParseMarkDown(10, gridAction.grid.columns[gridAction.grid.columns.Count - 1].ui_text, null, 1);
                        
                        rows.Add(gridRowItem);

                        if (!isLast)
                            rows.Add(new ActionGridScaleRow
                            {
                                IsHorizontalLine = true,
                                ViewModel = this
                            });
                    }
                }
                else
                {
                    // Classic layout is a header with the grid question, an instruction row, then
                    // one row per grid row, then a trailing spacer; three grid rows give six
                    // entries.
                    rows.Add(new ActionGridScaleRow
                    {
                        IsHeader = true,
                        FormattedText = TextProcessor.ParseMarkDown(Constants.FONTSIZE_TWENTY_EIGHT, gridAction.grid.question, null, 1d),
                        ActionColor = ActionColor,
                        ViewModel = this
                    });

                    rows.Add(new ActionGridScaleRow
                    {
                        IsInstruction = true,
                        InstructionText = TextProcessor.ParseMarkDown(16d, Text_Mission_GridScale_PleaseRankItems, null, 1d),
                        ViewModel = this
                    });

                    foreach (var gridRow in gridAction.grid.rows)
                    {
                        var gridRowItem = new ActionGridScaleRow
                        {
                            GridRow = gridRow,
                            ActionColor = ActionColor,
                            FormattedText = TextProcessor.ParseMarkDown(16d, $"**{gridRow.answer_text}**", null, 1d),
                            Columns = gridAction.grid.columns.Select(x => new ActionGridScaleColumn()
                            {
                                GridItem = x,
                                ActionColor = Color.FromArgb("#2F80ED"),
                            }).ToList(),
                            OnSelectedChanged = new System.Action<ActionGridScaleRow>(OnColumnSelectedChanged),
                            ViewModel = this
                        };

                        if (gridAction.grid.columns.Count > 0)
                            gridRowItem.LeftText = TextProcessor.ParseMarkDown(10d, gridAction.grid.columns[0].ui_text, null, 1d);

                        if (gridAction.grid.columns.Count > 1)
                            gridRowItem.RightText = TextProcessor.ParseMarkDown(10d, gridAction.grid.columns[gridAction.grid.columns.Count - 1].ui_text, null, 1d);

                        rows.Add(gridRowItem);
                    }

                    rows.Add(new ActionGridScaleRow
                    {
                        IsSpacer = true,
                        ViewModel = this
                    });
                }

                // Assigned once at the end so the list raises a single property change with every
                // row already in place.
                Rows = rows;
            });
        }
        #endregion

        #region Methods & Commands
        /// <summary>
        /// Walks Rows in order and returns false at the first answer row, meaning one with a
        /// GridRow, that has no SelectedColumn; the other rows are ignored. When isSilent is false
        /// the must-select alert is shown before returning false. Rows must already have been built
        /// by OnInit.
        /// </summary>
        protected bool IsInputValid(bool isSilent)
        {
            return ExecuteFunction(nameof(IsInputValid), () =>
            {
                foreach (var row in Rows)
                {
                    if (row.GridRow != null)
                    {
                        if (row.SelectedColumn == null)
                        {
                            if (!isSilent) API.Dialogs.Alert(Text_Mission_GridScale_MustSelect);
                            return false;
                        }
                    }
                }

                return true;
            });
        }

        /// <summary>
        /// A row's column selection has been changed - re-assess whether inputs are valid
        /// </summary>
        protected void OnColumnSelectedChanged(ActionGridScaleRow source)
        {
            // Runs silently so that picking columns never pops the alert; InputValid stays false
            // until every answer row has a selection.
            ExecuteMethod(nameof(OnColumnSelectedChanged), () =>
            {
                InputValid = IsInputValid(true);
            });
        }
        #endregion

        public async override Task SubmitAsync()
        {
            await ExecuteMethodAsync(nameof(SubmitAsync), async () =>
            {
                // Validates again, this time showing the alert, and stops without submitting if
                // any answer row is unanswered.
                if (!IsInputValid(false)) return;

                var answerPairs = new List<ActionResponseAnswerPair>();
                foreach (var row in Rows)
                {
                    // Only answer rows produce pairs; since validation passed, SelectedColumn has
                    // a value on each of them, pairing the chosen column id with the row's answer
                    // id.
                    if (row.GridRow != null)
                    {
                        answerPairs.Add(new ActionResponseAnswerPair
                        {
                            answer_id_column = row.SelectedColumn.Value,
                            answer_id_row = row.GridRow.answer_id
                        });
                    }
                }

                // The response carries one pair per grid row in display order, together with the
                // action's correlation data and the mission's monadic variant id.
                var input = new ActionResponseInput
                {
                    action_id = Action.action_id,
                    answer_pairs = answerPairs.ToArray(),
                    correlation_data = Action.correlation_data,
                    monadic_variant_id = Route.Mission.monadic_variant_id
                };

                await ProcessSubmitAsync(input);
            });
        }
    }
}
