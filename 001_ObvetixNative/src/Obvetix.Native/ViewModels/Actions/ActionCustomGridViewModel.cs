/*
 * Runs a grid question in which each row is answered by picking columns, with per-row bounds taken
 * from open_row_min and open_row_max. OnInit builds row items and their column items from
 * Action.grid, sets the instruction and error text, and opens the first row. Column taps go
 * through OnColumnSelectedAsync, which applies single- or multi-select rules and then calls
 * ProcessSelectedColumns to update the row's summary text and error flag. ProcessSelectedColumns
 * always ends in ValidateAllRows, which sets IsSubmittable and HasErrorInstructions.
 * GoToNextRowAsync and RowToggledAsync move between rows and scroll the Visual, and SubmitAsync
 * sends each selected row/column pair.
 */
using CommunityToolkit.Mvvm.Input;
using Obvetix.Native.Core;
using Obvetix.Native.Core.Enums;
using Obvetix.Native.Data.Models;
using Obvetix.Native.Data.Models.UI;
using Obvetix.Native.Pages.Actions.Visuals;
using Suzy.SDK.Models;
using Suzy.SDK.Models.Requests;

namespace Obvetix.Native.ViewModels.Actions;
public class ActionCustomGridViewModel : ActionViewModel<ActionRouteInfo>
{
    #region Fields

    /// <summary>
    /// Keeps TrackValidationErrorViewed to one call per OnInit, while TrackActionErrored still
    /// fires on every failed validation.
    /// </summary>
    bool _hasShownValidationErrorMessage;
    /// <summary>
    /// The first call to RowToggledAsync only sets this flag and does no processing or scrolling.
    /// No shown code resets it.
    /// </summary>
    bool _hasOpenedFirstRow;

    #endregion

    #region Properties

    /// <summary>
    /// The instruction and error strings below are format patterns filled by OnInit with
    /// open_row_min and open_row_max.
    /// </summary>
    public string Text_Instruction_Multi_Select => API.Language.Localize(I18NTokenSection.mission, I18NToken.Mission_CustomGrid_Instructions_MultiSelect_Format, "Please select up to {0} choices per section.");
    public string Text_Instruction_MultiSelect_Exact => API.Language.Localize(I18NTokenSection.mission, I18NToken.Mission_CustomGrid_Instructions_MultiSelect_Exact_Format, "Please select exactly {0} choices per section.");
    public string Text_Instruction_Multi_Select_Range => API.Language.Localize(I18NTokenSection.mission, I18NToken.Mission_CustomGrid_Instructions_MultiSelect_Range_Format, "Please select between {0} - {1} choices per section.");
    public string Text_Instruction_SingleSelect => API.Language.Localize(I18NTokenSection.mission, I18NToken.Mission_CustomGrid_Instructions_SingleSelect, "Please select 1 answer per section.");
    public string Text_Error_MultiSelect => API.Language.Localize(I18NTokenSection.mission, I18NToken.Mission_CustomGrid_Error_MultiSelect_Format, "Select up to {0} responses per section.\n   Submit button will appear upon completion.");
    public string Text_Error_Multiselect_Exact => API.Language.Localize(I18NTokenSection.mission, I18NToken.Mission_CustomGrid_Error_MultiSelect_Exact_Format, "Select exactly {0} responses per section.\n   Submit button will appear upon completion.");
    public string Text_Error_MultiSelect_Range => API.Language.Localize(I18NTokenSection.mission, I18NToken.Mission_CustomGrid_Error_MultiSelect_Range_Format, "Select {0} - {1} responses per section.\n   Submit button will appear upon completion.");
    public string Text_Error_SingleSelect => API.Language.Localize(I18NTokenSection.mission, I18NToken.Mission_CustomGrid_Error_SingleSelect, "Select 1 response per section.\n   Submit button will appear upon completion.");
    /// <summary>
    /// Filled with a 1-based index, so the third row gets "3.".
    /// </summary>
    public string Text_Row_Number => API.Language.Localize(I18NTokenSection.mission, I18NToken.Mission_CustomGrid_Row_Number_Format, "{0}.");
    public string Text_Next => API.Language.Localize(I18NTokenSection.general, I18NToken.Generic_Next, "Next");
    public ICustomGridVisual Visual { get; set; }

    /// <summary>
    /// False while Rows is null and until some row has HasAnswer set by ProcessSelectedColumns.
    /// </summary>
    public override bool HasStartedAnswering => Rows?.FirstOrDefault(x => x.HasAnswer) != null;

    List<ActionCustomGridItem> _rows;
    public List<ActionCustomGridItem> Rows
    {
        get => _rows;
        set => SetProperty(ref _rows, value);
    }

    bool _isSubmittable;
    /// <summary>
    /// Only ValidateAllRows assigns this, and it is true only when every row passes.
    /// </summary>
    public bool IsSubmittable
    {
        get => _isSubmittable;
        set => SetProperty(ref _isSubmittable, value);
    }

    string _errorText;
    public string ErrorText
    {
        get => _errorText;
        set => SetProperty(ref _errorText, value);
    }

    bool _hasErrorInstruction;
    /// <summary>
    /// Set true by ValidateAllRows while any row has HasError, and cleared once none do.
    /// </summary>
    public bool HasErrorInstructions
    {
        get => _hasErrorInstruction;
        set => SetProperty(ref _hasErrorInstruction, value);
    }

    #endregion

    #region Methods

    public override void OnInit()
    {
        ExecuteMethod(nameof(OnInit), () =>
        {
            // Initialize
            base.OnInit();
            // Resetting this lets a reinitialised grid report the validation-viewed event again.
            _hasShownValidationErrorMessage = false;

            var grid = Action.grid;
            // An open_row_max of 1 gives single select whatever open_row_min is, so every column
            // tap then replaces the row's previous choice.
            var isMultiSelect = grid.open_row_max > 1;
            var items = new List<ActionCustomGridItem>();

            QuestionText = TextProcessor.ParseMarkDown(question: grid.question);

            if (isMultiSelect)
            {
                // Examples: min 2 and max 2 uses the "exactly 2" texts, min 2 and max 4 uses the
                // "between 2 - 4" texts, and min 0 or 1 with max 3 uses the "up to 3" texts.
                if (grid.open_row_min > 1)
                {
                    if (grid.open_row_min == grid.open_row_max)
                    {
                        InstructionText = string.Format(Text_Instruction_MultiSelect_Exact, grid.open_row_min);
                        ErrorText = string.Format(Text_Error_Multiselect_Exact, grid.open_row_min);
                    }
                    else
                    {
                        InstructionText = string.Format(Text_Instruction_Multi_Select_Range, grid.open_row_min, grid.open_row_max);
                        ErrorText = string.Format(Text_Error_MultiSelect_Range, grid.open_row_min, grid.open_row_max);
                    }
                }
                else
                {
                    InstructionText = string.Format(Text_Instruction_Multi_Select, grid.open_row_max);
                    ErrorText = string.Format(Text_Error_MultiSelect, grid.open_row_max);
                }
            }
            else
            {
                InstructionText = Text_Instruction_SingleSelect;
                ErrorText = Text_Error_SingleSelect;
            }

            // Each grid row becomes a row item whose Columns hold the answer columns, then a none
            // column if one was found, then a Next item in multi-select.
            for (int i = 0; i < grid.rows.Count; i++)
            {
                // Initialize
                var columnItems = new List<ActionCustomGridItem>();
                var row = grid.rows[i];
                // IsSelected marks the open row. Only the first row starts open, and
                // GoToNextRowAsync looks for the first selected row to find the active one.
                var rowItem = new ActionCustomGridItem
                {
                    AnswerID = row.answer_id,
                    Text = row.answer_text,
                    Option = row,
                    RowNumberText = string.Format(Text_Row_Number, i + 1),
                    IsLastItem = i == (grid.rows.Count - 1),
                    IsSelected = i == 0,
                    ViewModel = this
                };

                // Add none item
                ActionCustomGridItem noneItem = null;

                // A column flagged is_none is held back rather than added in place, so it ends up
                // after the ordinary columns.
                for (int t = 0; t < grid.columns.Count; t++)
                {
                    // Initialize
                    var column = grid.columns[t];
                    var columnItem = new ActionCustomGridItem
                    {
                        AnswerID = column.answer_id,
                        Text = column.answer_text,
                        ParentRowItem = rowItem,
                        IsMultiSelect = isMultiSelect,
                        Option = column,
                        IsNone = column.is_none,
                        ViewModel = this
                    };

                    // Add Item
                    if (!columnItem.IsNone)
                    {
                        columnItems.Add(columnItem);
                    }
                    else
                    {
                        noneItem = columnItem;
                    }
                }

                if (noneItem != null)
                {
                    columnItems.Add(noneItem);
                }

                // In multi-select, a tap does not advance, so every row except the last gets an
                // extra item with no answer data that shows a Next button. It is appended last, so
                // Columns[0] is still an answer column when the grid has columns.
                if (isMultiSelect && !rowItem.IsLastItem)
                {
                    columnItems.Add(new ActionCustomGridItem
                    {
                        ShowNextButton = true,
                        ViewModel = this
                    });
                }

                // When the grid has no columns and no Next item is added, Columns is left
                // unassigned.
                if (columnItems.Count > 0)
                    rowItem.Columns = columnItems;

                items.Add(rowItem);
            }

            // With no grid rows, Rows keeps its previous value, which stays null on first init.
            if (items.Count > 0)
                Rows = items;
        });
    }

    /// <summary>
    /// Recomputes one row's summary text and error state from its selected columns. Column taps
    /// pass showError false, so they can clear an error but never raise one. Errors appear only
    /// when a row is left through GoToNextRowAsync or RowToggledAsync.
    /// </summary>
    protected void ProcessSelectedColumns(ActionCustomGridItem rowItem, bool showError = true)
    {
        ExecuteMethod(nameof(ProcessSelectedColumns), () =>
        {
            var selectedColumns = rowItem.Columns.Where(column => column.IsSelected).ToList();
            var selectedColumnsText = string.Empty;

            rowItem.HasAnswer = selectedColumns.Count > 0;

            // Reads the select mode from the first column, which OnInit ensures is an answer
            // column rather than the Next item.
            if (!rowItem.Columns[0].IsMultiSelect)
            {
                selectedColumnsText = selectedColumns.Count > 0 ? selectedColumns[0].Text : string.Empty;
            }
            else
            {
                var selectedColumnsNames = selectedColumns.Select(column => column.Text).ToList();

                if (selectedColumnsNames.Count > 0)
                {
                    // Multi-select selections are shown joined, for example "Red, Blue".
                    selectedColumnsText = string.Join(", ", selectedColumnsNames);
                }
                else
                {
                    selectedColumnsText = string.Empty;
                }
            }

            // Assigned only when the text differs from the current value.
            if (selectedColumnsText != rowItem.SelectedColumnItemsText)
                rowItem.SelectedColumnItemsText = selectedColumnsText;

            // A selected none column satisfies the row even when the count is below open_row_min.
            bool isNoneSelected = selectedColumns.FirstOrDefault(column => column.IsNone) != null;

            // Example with min 2 and max 3: one selected column and no none flags the row, but
            // only when showError is true. Two or three selected, or none selected, takes the
            // clearing branch.
            if ((selectedColumns.Count < Action.grid.open_row_min || selectedColumns.Count > Action.grid.open_row_max) && !isNoneSelected && showError)
            {
                // show error
                if (!rowItem.HasError)
                {
                    // The HasError guard keeps the asterisk from being appended more than once.
                    rowItem.HasError = true;
                    rowItem.ShowSeparator = false;
                    rowItem.Text += "*";
                }
            }
            else
            {
                // remove error
                if (rowItem.HasError)
                {
                    rowItem.HasError = false;
                    // Removes every asterisk from the row text, then marks the row answered.
                    rowItem.Text = rowItem.Text.Replace("*", "");
                    rowItem.HasAnswer = true;
                }

                // Shows a separator only below an answered row that is not the last row.
                rowItem.ShowSeparator = (rowItem.IsLastItem == false) && rowItem.HasAnswer;
            }

            // Runs after every row update, so submit state always reflects the latest selections.
            ValidateAllRows();
        });
    }

    protected void ValidateAllRows()
    {
        ExecuteMethod(nameof(ValidateAllRows), () =>
        {
            // Any row still flagged with an error blocks submission and shows the error
            // instructions.
            var isValid = Rows.Where(row => row.HasError).ToList().Count == 0;

            if (isValid)
            {
                HasErrorInstructions = false;
                var checkedCount = 0;

                // In multi-select, a row counts as done when its selected count, including any
                // none column, lies between min and max, or when none is selected. With min 2 and
                // max 4, a row with 3 selected counts. With min 0, an untouched row also counts.
                if (Action.grid.open_row_max > 1)
                {
                    checkedCount = Rows.Count(row => {

                        var selectedColumns = row.Columns.Where(column => column.IsSelected).ToList();
                        bool hasTouchedNone = selectedColumns.FirstOrDefault(column => column.IsNone) != null;

                        bool isChecked = false;
                        //Check for exact min/max
                        if (Action.grid.open_row_min == Action.grid.open_row_max && selectedColumns.Count == Action.grid.open_row_min)
                        {
                            isChecked = true;
                        }
                        else if (selectedColumns.Count >= Action.grid.open_row_min && selectedColumns.Count <= Action.grid.open_row_max)
                        {
                            isChecked = true;
                        }

                        return isChecked || hasTouchedNone;
                    });
                }
                else
                {
                    // In single select, a row counts once ProcessSelectedColumns has set
                    // HasAnswer.
                    checkedCount = Rows.Count(r => r.HasAnswer);
                }

                // Submittable only when every row counts, for example 5 of 5 rows.
                IsSubmittable = checkedCount == Rows.Count;
                return;
            }

            IsSubmittable = false;
            HasErrorInstructions = true;

            if (!_hasShownValidationErrorMessage)
            {
                _hasShownValidationErrorMessage = true;
                // Reported once until the next OnInit.
                API.SegmentAnalytics.TrackValidationErrorViewed(ErrorText, "Custom Grid", Route.Mission, Action);
            }

            // Segment Error
            var segmentError = new SegmentError
            {
                ErrorSource = ErrorSource.frontend,
                ErrorMessage = ErrorText,
                UiErrorMessage = ErrorText
            };
            // Unlike the viewed event above, this error is tracked on every validation pass that
            // finds an error.
            API.SegmentAnalytics.TrackActionErrored(Action, Route.Mission, segmentError);
        });
    }

    #endregion

    #region ICommand - ActionVerticalGridItems

    /// <summary>
    /// Builds one pair for each selected column in each row, including a selected none column, and
    /// passes the response to ProcessSubmitAsync.
    /// </summary>
    public async override Task SubmitAsync()
    {
        await ExecuteMethodAsync(nameof(SubmitAsync), async () =>
        {
            var answerPairs = new List<ActionResponseAnswerPair>();

            foreach (var row in Rows)
            {
                foreach (var column in row.Columns)
                {
                    if (column.IsSelected)
                    {
                        answerPairs.Add(new ActionResponseAnswerPair
                        {
                            answer_id_column = column.AnswerID,
                            answer_id_row = row.AnswerID
                        });
                    }
                }
            }

            var response = new ActionResponseInput
            {
                action_id = Action.action_id,
                answer_pairs = answerPairs.ToArray(),
                correlation_data = Action.correlation_data
            };

            await ProcessSubmitAsync(response);
        });
    }

    /// <summary>
    /// Handles a row header being opened or closed. A row that is now closed is validated with
    /// errors shown. A row that is now open is scrolled into view, and if the header was touched,
    /// the other open rows are closed first.
    /// </summary>
    public Task RowToggledAsync(ActionCustomGridItem rowItem, bool toggledByHeaderTouch = false)
        => ExecuteMethodAsync(nameof(RowToggledAsync), async () =>
        {
            // Initialize
            if (rowItem != null && _hasOpenedFirstRow)
            {
                // If the row we selected does not have a selected item
                // Process selected items
                // Else we came back from a row to deselect it so we don't need to do any processing
                if (!rowItem.IsSelected)
                    ProcessSelectedColumns(rowItem);
                else
                {
                    // OnRowToggledAsync passes false here, so opening a row through that command
                    // leaves other open rows open.
                    if (toggledByHeaderTouch)
                    {
                        // Deselect all but the selected row
                        var selectedRows = Rows.Where(t => t.IsSelected && t.AnswerID != rowItem.AnswerID).ToList();
                        foreach (var selectedRow in selectedRows)
                            selectedRow.IsSelected = false;
                    }

                    // The 300 ms wait comes before scrolling, as in GoToNextRowAsync.
                    await Task.Delay(300); // Allows for smoother animation

                    if (Visual != null)
                        await Visual.ScrollToRowItemAsync(rowItem);
                }
            }

            // Set after the check above, so the very first toggle never processes or scrolls.
            if (_hasOpenedFirstRow == false)
                _hasOpenedFirstRow = true;
        });

    #endregion

    #region ICommand - ActionCustomGridColumnItem

    IAsyncRelayCommand<ActionCustomGridItem> _onColumnSelectedCommand;
    /// <summary>
    /// The command is created on first access and reused afterwards.
    /// </summary>
    public IAsyncRelayCommand<ActionCustomGridItem> OnColumnSelectedCommand => _onColumnSelectedCommand ??= new AsyncRelayCommand<ActionCustomGridItem>(OnColumnSelectedAsync);
    /// <summary>
    /// Applies a column tap to its parent row. Single select replaces the row's answer and
    /// advances. Multi-select toggles the column, keeps a selected none column exclusive, and caps
    /// the count at open_row_max.
    /// </summary>
    protected Task OnColumnSelectedAsync(ActionCustomGridItem columnItem)
        => ExecuteMethodAsync(nameof(OnColumnSelectedAsync), async () =>
        {
            if (columnItem != null)
            {
                // Yes/No
                if (!columnItem.IsMultiSelect)
                {
                    // Deselect others
                    // Get some columns
                    var selectedColumn = columnItem.ParentRowItem.Columns.FirstOrDefault(column => column.IsSelected);
                    if (selectedColumn != null && selectedColumn != columnItem)
                        selectedColumn.IsSelected = false;

                    //Set new answer
                    columnItem.IsSelected = true;
                    // Advancing validates this row with errors shown, so a single-select row is
                    // checked as soon as it is answered.
                    await GoToNextRowAsync();
                }
                // Multiple Answers
                else
                {
                    // Initialize
                    columnItem.IsSelected = !columnItem.IsSelected;

                    // If none is nothing else can be toggled
                    //  and if no other option toggled, toggle off none
                    if (columnItem.IsNone && columnItem.IsSelected)
                    {
                        // Deselect others
                        foreach (var column in columnItem.ParentRowItem.Columns)
                        {
                            // Turning none on clears every other column in the row.
                            if (!column.IsNone)
                                column.IsSelected = false;
                        }
                    }
                    else
                    {
                        // Initialize
                        var mostRecentlySelectedColumns = columnItem.ParentRowItem.Columns.Where(column => column.IsSelected).OrderBy(column => column.SelectedStamp).ToList();
                        // Example with max 2: A and B are selected and C is tapped, giving 3
                        // selected. That is 1 over the limit, so A, with the lowest stamp, is
                        // deselected.
                        var numberOfColumnsOverMax = mostRecentlySelectedColumns.Count - Action.grid.open_row_max;

                        // If there are too many selections, deselect the ones that need removed
                        if (numberOfColumnsOverMax > 0)
                        {
                            for (int i = 0; i < numberOfColumnsOverMax; i++)
                            {
                                mostRecentlySelectedColumns[i].IsSelected = false;
                            }
                        }

                        //If the "none of the above" option was previously touched, turn it off
                        var noneOption = columnItem.ParentRowItem.Columns.FirstOrDefault(column => column.IsSelected && column.IsNone);
                        // Selecting an ordinary column turns off a previously selected none
                        // column.
                        if (noneOption != null && noneOption != columnItem)
                            noneOption.IsSelected = false;
                    }

                    // Passes false so that a partial selection made while still in the row is not
                    // flagged yet.
                    ProcessSelectedColumns(columnItem.ParentRowItem, false);
                }
            }
        });
    #endregion

    #region ICommand - ActionCustomRowItem

    IAsyncRelayCommand<ActionCustomGridItem> _onRowToggled;
    /// <summary>
    /// Created on first access. It forwards to RowToggledAsync without the header-touch flag.
    /// </summary>
    public IAsyncRelayCommand<ActionCustomGridItem> OnRowToggledCommand => _onRowToggled ??= new AsyncRelayCommand<ActionCustomGridItem>(OnRowToggledAsync);

    public Task OnRowToggledAsync(ActionCustomGridItem rowItem)
        => ExecuteMethodAsync(nameof(OnRowToggledAsync), async () => {
            await RowToggledAsync(rowItem); 
        });
    #endregion

    #region ICommand - Next

    IAsyncRelayCommand _goToNextRowCommand;
    /// <summary>
    /// Created on first access. The Next items that OnInit adds are for multi-select rows.
    /// </summary>
    public IAsyncRelayCommand GoToNextRowCommand => _goToNextRowCommand ??= new AsyncRelayCommand(GoToNextRowAsync);
    /// <summary>
    /// Closes and validates the active row, then opens and scrolls to the next one. On the last row
    /// it only validates and leaves the row open. If no row is open, it does nothing.
    /// </summary>
    protected Task GoToNextRowAsync()
        => ExecuteMethodAsync(nameof(GoToNextRowAsync), async () =>
        {
            // Get the current active row
            var currentActiveRow = Rows.FirstOrDefault(row => row.IsSelected);
            if (currentActiveRow != null)
            {
                var currentActiveRowIndex = Rows.IndexOf(currentActiveRow);

                // Process the current row
                if (currentActiveRowIndex != Rows.Count - 1)
                {
                    currentActiveRow.IsSelected = false;
                    // The row is closed before validation, and errors are shown for it.
                    ProcessSelectedColumns(currentActiveRow);

                    // Go to the next row
                    var nextRow = Rows[currentActiveRowIndex + 1];
                    nextRow.IsSelected = true;
                    await Task.Delay(300); // Allows for smoother animation

                    if (Visual != null)
                        await Visual.ScrollToRowItemAsync(nextRow);
                }
                else
                {
                    ProcessSelectedColumns(currentActiveRow);
                }
            }
        });

    #endregion

    #region Button State

    /// <summary>
    /// Calls the base first so listeners are notified, then starts or stops the submit button
    /// animation when IsSubmitting changes. Nothing happens while Visual is null.
    /// </summary>
    protected override void OnPropertyChanged([System.Runtime.CompilerServices.CallerMemberName] string propertyName = "")
    {
        ExecuteMethod(nameof(OnPropertyChanged), () =>
        {
            base.OnPropertyChanged(propertyName);

            //Button States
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
