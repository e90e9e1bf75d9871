/*
 * Drives a grid-rank step in which each grid row is given one of the grid's columns as its rank.
 * OnInit numbers the columns, lays them out as one or two rows of selectable values, and builds
 * Items as header, instruction, one entry per grid row and a trailing spacer. Tapping a row sets
 * CurrentItem and opens the selector. SelectValue assigns the chosen column, takes it away from
 * any row that held it, places the "left to rank" Divider and reorders Items by GetPriority.
 * SubmitAsync sends one row/column answer pair per grid row once every row has a rank.
 */
using Obvetix.Native.Core;
using Enums = Obvetix.Native.Core.Enums;
using Obvetix.Native.Data.Models.UI;
using Suzy.SDK.Models;
using Suzy.SDK.Models.Requests;

namespace Obvetix.Native.ViewModels.Actions;

public class ActionGridRankViewModel : ActionViewModel<ActionRouteInfo>
{
    #region Texts
    public string Text_Mission_GridRank_MustSelect => API.Language.Localize(Enums.I18NTokenSection.mission, Enums.I18NToken.Mission_GridRank_MustSelect, "You must provide an answer for all items.");
    public string Text_Mission_GridRank_PleaseRankItems => API.Language.Localize(Enums.I18NTokenSection.mission, Enums.I18NToken.Mission_GridRank_PleaseRankItems, "Please **rank** each of the following");
    public string Text_Mission_GridRank_LeftToRank => API.Language.Localize(Enums.I18NTokenSection.mission, Enums.I18NToken.Mission_GridRank_LeftToRank, "LEFT TO RANK");
    #endregion
    
    #region OVERRIDES
    /// <summary>
    /// A null Items list counts as not started; otherwise any item with a SelectedRank makes this
    /// true.
    /// </summary>
    public override bool HasStartedAnswering
    {
        get
        {
            return Items?.Any(x => x.SelectedRank != null) == true;
        }
    }
    #endregion

    bool _hasShadow;
    public bool HasShadow
    {
        get => _hasShadow;
        set
        {
            SetProperty(ref _hasShadow, value);
        }
    }

    bool _inputValid;
    public bool InputValid
    {
        get => _inputValid;
        set
        {
            SetProperty(ref _inputValid, value);
            // Submittable is read from InputValid, so its change is raised here for bindings on
            // Submittable to refresh.
            OnPropertyChanged("Submittable");
        }
    }
    public bool Submittable
    {
        get => InputValid;
    }
    ActionGridRankItem _currentItem;
    public ActionGridRankItem CurrentItem
    {
        get => _currentItem;
        set
        {
            SetProperty(ref _currentItem, value);
        }
    }
    ActionGridRankItem _divider;
    public ActionGridRankItem Divider
    {
        get => _divider;
        set
        {
            SetProperty(ref _divider, value);
        }
    }
    bool _showSelector;
    public bool ShowSelector
    {
        get => _showSelector;
        set
        {
            SetProperty(ref _showSelector, value);
        }
    }
    List<ActionGridRankItem> _items;
    public List<ActionGridRankItem> Items
    {
        get => _items;
        set
        {
            SetProperty(ref _items, value);
        }
    }
    List<ActionGridRankValue> _values;
    public List<ActionGridRankValue> Values
    {
        get => _values;
        set
        {
            SetProperty(ref _values, value);
        }
    }
    List<ActionGridRankValue> _valuesRow1;
    public List<ActionGridRankValue> ValuesRow1
    {
        get => _valuesRow1;
        set
        {
            SetProperty(ref _valuesRow1, value);
        }
    }
    List<ActionGridRankValue> _valuesRow2;
    public List<ActionGridRankValue> ValuesRow2
    {
        get => _valuesRow2;
        set
        {
            SetProperty(ref _valuesRow2, value);
        }
    }
    bool _showValuesRow2;
    public bool ShowValuesRow2
    {
        get => _showValuesRow2;
        set
        {
            SetProperty(ref _showValuesRow2, value);
        }
    }

    public override void OnInit()
    {
        ExecuteMethod(nameof(OnInit), () =>
        {
            base.OnInit();
            var actionSlim = Route.Mission.first_action;
            var x = 0;
            // Stamps each column with its index as priority (0, 1, 2, ...), changing the column
            // objects of first_action; SelectValue later copies this number into
            // SelectedRankPosition.
            foreach(var value in actionSlim.grid.columns)
            {
                value.priority = x;
                x++;
            }
            // Header entries get negative priorities (headerP is decremented before each use,
            // giving -2001 and -2002), and grid rows start from itemP, the negation of -2000,
            // which is 2000.
            var headerP = -2000;
            var itemP = -headerP;
            Values = actionSlim.grid.columns.Select(x => new ActionGridRankValue
            {
                GridItem = x,
                Selected = false,
                Text = x.answer_text,
            }).ToList();
            // Seven or fewer values fit in one row. With more, the first five go to row 1 and the
            // rest go to row 2.
            if (Values.Count <=7)
            {
                ShowValuesRow2 = false;
                ValuesRow1 = Values.ToList();
                ValuesRow2 = new List<ActionGridRankValue>();
            }
            else
            {
                ShowValuesRow2 = true;
                var valuesR1 = new List<ActionGridRankValue>();
                var valuesR2 = new List<ActionGridRankValue>();
                for (var j = 0; j < Values.Count; j++)
                {
                    if (j <= 4)
                    {
                        valuesR1.Add(Values[j]);
                    }
                    else
                    {
                        valuesR2.Add(Values[j]);
                    }
                }
                // Row 2 is padded with blank cells to centre it under row 1. Each loop pass adds
                // one blank at each end and advances y by two, and an odd difference is rounded
                // down. With 8 values, row 1 holds 5 and row 2 holds 3, off is 2, and row 2
                // becomes blank, three values, blank. With 9 values off is 1, it rounds to 0 and
                // nothing is added. From 11 values on, off is negative and the loop does not run.
                var off = valuesR1.Count - valuesR2.Count;
                if (off % 2 != 0)
                {
                    off--;
                }
                for (var y = 0; y < off; y++)
                {
                    valuesR2.Insert(0, new ActionGridRankValue {IsBlank = true});
                    y++;
                    valuesR2.Add(new ActionGridRankValue {IsBlank = true});
                }
                ValuesRow1 = valuesR1;
                ValuesRow2 = valuesR2;
            }
            
            var rankItems = new List<ActionGridRankItem>();
            foreach (var row in actionSlim.grid.rows)
            {
                // Each row starts unranked with SelectedRankPosition -1, and its taps go through
                // ShowValueSelectorCommand.
                var item = new ActionGridRankItem
                {
                    GridRow = row,
                    SelectedRankPosition = -1,
                    ActionColor = ActionColor,
                    Text = row.answer_text,
                    FormattedText = TextProcessor.ParseMarkDown(16, row.answer_text),
                    TapCommand = ShowValueSelectorCommand,
                    ViewModel = this
                };
                rankItems.Add(item);
            }
            // Rows get DefaultPriority 2000, 2001, ... in source order, which is between the
            // header entries' values and the spacer's.
            foreach(var rankItem in rankItems)
            {
                rankItem.DefaultPriority = itemP;
                itemP++;
            }
            headerP--;
            rankItems.Insert(0, new ActionGridRankItem
            {
                IsInstruction = true,
                DefaultPriority = headerP,
                InstructionText = TextProcessor.ParseMarkDown(16, Text_Mission_GridRank_PleaseRankItems),
                ViewModel = this
            });
            headerP--;
            // The header is inserted at index 0 after the instruction, so it ends up ahead of it.
            // Its scale labels pair 1 with the first column and the column count with the last;
            // with five columns, for example, the bottom label starts "5 • ". It reads columns[0]
            // and columns[^1], so the grid needs at least one column.
            rankItems.Insert(0, new ActionGridRankItem
            {
                IsHeader = true,
                DefaultPriority = headerP,
                FormattedText = TextProcessor.ParseMarkDown(28, actionSlim.grid.question),
                ValuePointTopText = $"1 • {actionSlim.grid.columns[0].ui_text}".ToUpper(),
                ValuePointBottomText = $"{actionSlim.grid.columns.Count} • {actionSlim.grid.columns[^1].ui_text}".ToUpper(),
                ActionColor = ActionColor,
                ViewModel = this
            });
            // The spacer takes the largest possible DefaultPriority.
            rankItems.Add(new ActionGridRankItem
            {
                IsSpacer = true,
                DefaultPriority = int.MaxValue,
                ViewModel = this
            });
            // The divider is kept outside Items; ApplyDivider adds it or removes it as ranking
            // progresses.
            Divider = new ActionGridRankItem
            {
                IsDivider = true,
                Text = Text_Mission_GridRank_LeftToRank,
                ViewModel = this
            };
            Items = rankItems;
        });
    }
    /// <summary>
    /// Only entries with a GridRow are checked, so the header, instruction, spacer and divider
    /// never affect the result. The first unranked row ends the scan with false, after an alert
    /// unless isSilent is set.
    /// </summary>
    protected bool IsInputValid(bool isSilent)
    {
        return ExecuteFunction(nameof(IsInputValid), () =>
        {
            foreach(var item in Items)
            {
                if (item.GridRow != null)
                {
                    if (item.SelectedRank == null)
                    {
                        if (!isSilent)
                        {
                            API.Dialogs.Alert(Text_Mission_GridRank_MustSelect);
                        }
                        return false;
                    }
                }
            }
            return true;
        });
    }
    public override Task SubmitAsync()
    {
        return ExecuteMethodAsync(nameof(SubmitAsync), async () =>
        {
            // Validation here is not silent, so an unranked row shows the must-select alert and
            // nothing is sent.
            if (!IsInputValid(false))
            {
                return;
            }

            // Builds one pair per grid row in Items order: the column answer_id chosen as the rank
            // and the row's answer_id. SelectedRank has a value on every row here because the
            // validation above required it.
            var answerPairs = new List<ActionResponseAnswerPair>();
            foreach(var item in Items)
            {
                if (item.GridRow != null)
                {
                    answerPairs.Add(new ActionResponseAnswerPair
                    {
                        answer_id_column = item.SelectedRank.Value,
                        answer_id_row = item.GridRow.answer_id
                    });
                }
            }
            var input = new ActionResponseInput
            {
                action_id = Action.action_id,
                answer_pairs = answerPairs.ToArray(),
                correlation_data = Action.correlation_data
            };
            await ProcessSubmitAsync(input);
        });
    }
    /// <summary>
    /// Changes and returns the given list. When every row is ranked, the divider is removed.
    /// Otherwise, if some items have a selection, the divider is placed one position past the
    /// highest SelectedRankPosition among them and added if it is absent; for example, selected
    /// positions 0 and 3 put it at 4. With no selections it is removed.
    /// </summary>
    public List<ActionGridRankItem> ApplyDivider(List<ActionGridRankItem> rankItems)
    {
        return ExecuteFunction(nameof(ApplyDivider), () =>
        {
            if (IsInputValid(true))
            {
                rankItems.Remove(Divider);
                return rankItems;
            }
            var items = rankItems.Where(x => x.HasSelection).ToList();
            if (items.Count > 0)
            {
                Divider.SelectedRankPosition = -1;
                var pos = items[0].SelectedRankPosition;
                foreach(var item in items)
                {
                    if (item.SelectedRankPosition > pos)
                    {
                        pos = item.SelectedRankPosition;
                    }
                }
                Divider.SelectedRankPosition = pos + 1;
                if (!rankItems.Contains(Divider))
                {
                    rankItems.Add(Divider);
                }
            }
            else
            {
                rankItems.Remove(Divider);
            }
            return rankItems;
        });
    }
    protected Command<ActionGridRankItem> _showValueSelectorCommand;

    /// <summary>
    /// Each command is created on first access and then reused.
    /// </summary>
    public Command<ActionGridRankItem> ShowValueSelectorCommand => _showValueSelectorCommand ??= new Command<ActionGridRankItem>(ShowValueSelector);
    public virtual void ShowValueSelector(ActionGridRankItem item)
    {
        ExecuteMethod(nameof(ShowValueSelector), () =>
        {
            // CurrentItem records which row the next SelectValue applies to.
            CurrentItem = item;
            ShowSelector = true;
        });
    }

    protected Command _cancelValueCommand;

    public Command CancelValueCommand => _cancelValueCommand ??= new Command(CancelValue);
    /// <summary>
    /// Closing the selector without a choice leaves the row's rank unchanged and only rechecks
    /// InputValid silently.
    /// </summary>
    public virtual void CancelValue()
    {
        ExecuteMethod(nameof(CancelValue), () =>
        {
            ShowSelector = false;
            CurrentItem = null;
            InputValid = IsInputValid(true);
        });
    }

    protected Command<ActionGridRankValue> _selectValueCommand;

    public Command<ActionGridRankValue> SelectValueCommand => _selectValueCommand ??= new Command<ActionGridRankValue>(SelectValue);
    public virtual void SelectValue(ActionGridRankValue value)
    {
        ExecuteMethod(nameof(SelectValue), () =>
        {
            // Taps with no row open, null values and blank filler cells from the second value row
            // are ignored.
            if (CurrentItem == null || value == null || value.IsBlank)
            {
                return;
            }
            var items = Items.ToList();
            // A column already in use is first taken from the row that holds it, clearing that
            // row's rank, rank text and position; only the first match is cleared.
            if (value.Selected)
            {
                foreach(var item in items)
                {
                    if (item.SelectedRank == value.GridItem.answer_id)
                    {
                        item.SelectedRank = null;
                        item.SelectedRankText = string.Empty;
                        item.SelectedRankPosition = -1;
                        break;
                    }
                }
            }
            // The row's previous column is marked free again in Values. If the user picks that
            // same column again, the loop above has already cleared the rank, so this step is
            // skipped.
            if (CurrentItem.SelectedRank != null)
            {
                foreach (var v in Values)
                {
                    if (v.GridItem.answer_id == CurrentItem.SelectedRank)
                    {
                        v.Selected = false;
                        break;
                    }
                }
            }
            // SelectedRankPosition takes the column's priority set in OnInit, which ApplyDivider
            // uses to place the divider.
            CurrentItem.SelectedRank = value.GridItem.answer_id;
            CurrentItem.SelectedRankText = value.Text;
            CurrentItem.SelectedRankPosition = value.GridItem.priority;
            // Once a Values entry with the same answer_id is found, the loop sets Selected on the
            // passed value itself.
            foreach (var v in Values)
            {
                if (v.GridItem.answer_id == value.GridItem.answer_id)
                {
                    value.Selected = true;
                    break;
                }
            }

            ShowSelector = false;
            CurrentItem = null;
            // The divider is applied to the working copy before ordering, so it is sorted together
            // with the rows. A new ordered list is then assigned to Items instead of the existing
            // list being edited in place.
            items = ApplyDivider(items);
            Items = items.OrderBy(x => x.GetPriority()).ToList();
            InputValid = IsInputValid(true);
        });
    }

}
