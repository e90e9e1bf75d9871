/*
 * Drives a question screen that shows its choices in one of three shapes: a turf choice list, a
 * regular multiple choice list, or a monadic question drawn as a one-row rating grid. The regular
 * list may have images, an "other" free-text option and a "none" option. OnInit reads the
 * mission's first action, raises zero min and max counts to 1, reorders the options, and builds
 * the item lists the view binds to; when the reskin flag is on, the same items are also placed in
 * Options. Each item reports selection changes to a handler that enforces the max count and "none"
 * exclusivity, then re-runs IsInputValid silently to refresh InputValid and Submittable.
 * SubmitAsync runs the same validation with messages, then turns the selected items, ordered by
 * selection stamp, into one ActionResponseInput, while screenshot prevention is switched on when
 * the screen appears for actions that ask for it and off again on cancel or skip.
 */
#nullable enable

using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using Obvetix.Native.Core;
using Obvetix.Native.Core.Enums;
using Microsoft.Maui.Controls;
using Microsoft.Maui.Controls.PlatformConfiguration;
using Microsoft.Maui.Graphics;
using Microsoft.Maui.Layouts;
using SkiaSharp;
using Obvetix.Native.Data.Models.UI;
using Obvetix.Native.Data.Models;
using System.Linq;
using Obvetix.Native.Modals;
using Action = Suzy.SDK.Models.Action;
using Obvetix.Native.Core.Parameters;
using Obvetix.Native.ViewModels.Interfaces;
using Microsoft.Maui.Devices;
using Microsoft.Maui.Platform;
using ActionSlim = Suzy.SDK.Models.ActionSlim;
using CommunityToolkit.Mvvm.ComponentModel;
using Suzy.SDK.Models;
using Suzy.SDK.Models.Requests;
using CommunityToolkit.Mvvm.Input;
using Microsoft.Maui.Controls.Shapes;
using Command = Microsoft.Maui.Controls.Command;

namespace Obvetix.Native.ViewModels.Actions
{
    /// <summary>
    /// OnInit picks the mode once and records it in IsTurf and IsMonadic; when both are false the
    /// regular list mode is active. Most members branch on these flags and dereference the option
    /// lists with the null-forgiving operator, so OnInit must run before validation, selection
    /// handling or submit.
    /// </summary>
    public class ActionMultipleChoiceViewModel : ActionViewModel<ActionRouteInfo>
    {
        #region Opportunistic Language Handling

        /// <summary>
        /// Each text property calls API.Language.Localize on every read, passing a section, a token
        /// and the English text shown as the third argument. The ** marks in some of these texts
        /// are Markdown bold; GeneratePrompt passes the composed prompt through
        /// TextProcessor.ParseMarkDown, so they render as bold rather than as literal asterisks.
        /// </summary>
        public string Text_Mission_MultipleChoice_PromptMinOfFormat => API.Language.Localize(I18NTokenSection.mission, I18NToken.Mission_MultipleChoice_PromptMinOf, "**a minimum of {0}**");

        public string Text_Mission_MultipleChoice_PromptMaxOfFormat => API.Language.Localize(I18NTokenSection.mission, I18NToken.Mission_MultipleChoice_PromptMaxOf, "**a maximum of {0}**");

        public string Text_Mission_MultipleChoice_PromptPrefix_Select => API.Language.Localize(I18NTokenSection.mission, I18NToken.Mission_MultipleChoice_PromptPrefix_Select, "Select");

        public string Text_Mission_MultipleChoice_PromptSuffix_Answers => API.Language.Localize(I18NTokenSection.mission, I18NToken.Mission_MultipleChoice_PromptSuffix_Answers, "answers");

        public string Text_Mission_MultipleChoice_PromptSuffix_Answer => API.Language.Localize(I18NTokenSection.mission, I18NToken.Mission_MultipleChoice_PromptSuffix_Answer, "answer");

        public string Text_Mission_MultipleChoice_Prompt_One => API.Language.Localize(I18NTokenSection.mission, I18NToken.Mission_MultipleChoice_Prompt_One, "**one**");

        public string Text_Mission_MultipleChoice_MustSelect => API.Language.Localize(I18NTokenSection.mission, I18NToken.Mission_MultipleChoice_MustSelect, "You must provide at least one answer.");

        /// <summary>
        /// IsInputValid fills {0} in these format strings with string.Format, using the min or max
        /// count or the "other" option's length limit; with the default text, a min of 2 gives "You
        /// must provide at least 2 answer(s).".
        /// </summary>
        public string Text_Mission_MultipleChoice_AtLeastFormat => API.Language.Localize(I18NTokenSection.mission, I18NToken.Mission_MultipleChoice_AtLeastFormat, "You must provide at least {0} answer(s).");

        public string Text_Mission_MultipleChoice_AtMostFormat => API.Language.Localize(I18NTokenSection.mission, I18NToken.Mission_MultipleChoice_AtMostFormat, "You must provide at least most {0} answers.");

        public string Text_Mission_MultipleChoice_MustProvideOther => API.Language.Localize(I18NTokenSection.mission, I18NToken.Mission_MultipleChoice_MustProvideOther, "You must provide your hand written response.");

        public string Text_Mission_MultipleChoice_OtherTooShortFormat => API.Language.Localize(I18NTokenSection.mission, I18NToken.Mission_MultipleChoice_OtherTooShortFormat, "Your response must be at least {0} characters.");

        public string Text_Mission_MultipleChoice_OtherTooLongFormat => API.Language.Localize(I18NTokenSection.mission, I18NToken.Mission_MultipleChoice_OtherTooLongFormat, "Your response must be at less than {0} characters.");

        public string Text_Mission_GridScale_PleaseRankItems => API.Language.Localize(I18NTokenSection.mission, I18NToken.Mission_GridScale_PleaseRateItems, "Please **rate** each of the following");

        /// <summary>
        /// Shown when a monadic rating row has no column selected.
        /// </summary>
        public string Text_Mission_GridScale_MustSelect => API.Language.Localize(I18NTokenSection.mission, I18NToken.Mission_GridScale_MustSelect, "You must provide an answer for all items.");

        public override string Text_Mission_Kind => API.Language.Localize(I18NTokenSection.mission, I18NToken.Mission_MultipleChoice_MissionKind, "Multiple Choice");
        /// <summary>
        /// Used only for the "other" option in reskin mode; the option's trimmed answer text goes
        /// into {0}.
        /// </summary>
        public string Text_Please_Specify => API.Language.Localize(I18NTokenSection.mission, I18NToken.Mission_MultipleChoice_Other_Please_Specify_Format, "{0} (please specify)");

        #endregion

        #region Properties

        /// <summary>
        /// Set in OnInit from the mission's monadic_variant_id when the action has_monadic. In list
        /// mode SubmitAsync sends it only when it has a value; the grid response passes it as is.
        /// </summary>
        public Guid? MonadicId { get; set; }

        /// <summary>
        /// Reset to false in OnInit in every mode.
        /// </summary>
        public bool IsNoneOfTheAboveSelected { get; set; }

        /// <summary>
        /// Passed unchanged to the image viewer modal opened by NavigateToPhotoViewerAsync.
        /// </summary>
        public IImageChoiceVisual ImageChoiceVisual { get; set; }

        protected override string AnalyticsPageName
        {
            // Turf actions report an empty page name. Other actions are named by min_choices
            // alone, so an action with min 1 and max 3 is reported as single select: only a min
            // above 1 counts as multi select.
            get
            {
                if (this.Action.action_kind == ActionKind.turf)
                {
                    return string.Empty;
                }

                if (Action.multiple_choice.min_choices > 1)
                {
                    return "Mission: Multiple Choice Multi Select";
                }

                return "Mission: Multiple Choice Single Select";
            }
        }

        public override bool HasStartedAnswering
        {
            // Tells whether the user has picked anything yet. In monadic mode that is any grid row
            // with a selection; otherwise it is any selected item in MultipleChoiceOptions. A list
            // that has not been built yet counts as not started.
            get
            {
                if (IsMonadic)
                {
                    var rows = this.Rows;
                    if (rows is null)
                    {
                        return false;
                    }

                    return rows.Any(x => x.HasSelection);
                }

                var options = this.MultipleChoiceOptions;
                if (options is null)
                {
                    return false;
                }

                return options.Any(x => x.Selected);
            }
        }

        /// <summary>
        /// True while the free-text entry for a selected "other" option is open. Selecting an
        /// "other" option sets it; Dismiss and any turf selection clear it.
        /// </summary>
        private bool _showOther = false;
        public bool ShowOther
        {
            get => _showOther;
            set
            {
                SetProperty(ref _showOther, value);
                // Submittable is computed from this flag and has no backing field, so its change
                // must be raised by hand for bindings to re-read it.
                OnPropertyChanged(nameof(Submittable));
            }
        }

        /// <summary>
        /// Holds the result of the last silent IsInputValid run; the selection handlers and
        /// OnColumnSelectedChanged refresh it.
        /// </summary>
        private bool _inputValid = false;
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
        /// Submitting is blocked while the "other" entry is open, even when the current selection
        /// is valid; Dismiss closes the entry and lets the button enable again.
        /// </summary>
        public bool Submittable => InputValid && !ShowOther;


        /// <summary>
        /// Items for the regular list mode, in the reordered option order. A trailing spacer item
        /// follows when neither image choice nor reskin is on.
        /// </summary>
        private List<ActionMultipleChoiceOptionItem> _multipleChoiceOptions;
        public List<ActionMultipleChoiceOptionItem> MultipleChoiceOptions
        {
            get => _multipleChoiceOptions;
            set => SetProperty(ref _multipleChoiceOptions, value);
        }

        /// <summary>
        /// Items for turf mode, with a trailing spacer item only when reskin is off.
        /// </summary>
        private List<ActionTurfOptionItem> _turfOptions;
        public List<ActionTurfOptionItem> TurfOptions
        {
            get => _turfOptions;
            set => SetProperty(ref _turfOptions, value);
        }

        /// <summary>
        /// Filled only when reskin is on. It is a new list holding the same item objects as
        /// TurfOptions or MultipleChoiceOptions, so a selection made through either list changes
        /// the same items. SubmitAsync reads it in reskin mode and casts its entries back to the
        /// item type of the active mode.
        /// </summary>
        private List<ActionMultipleChoiceOptionItemBase> _options;
        public List<ActionMultipleChoiceOptionItemBase> Options
        {
            get => _options;
            set => SetProperty(ref _options, value);
        }

        /// <summary>
        /// Monadic mode only: one rating row built from the options, then a spacer row that has no
        /// GridRow.
        /// </summary>
        private List<ActionGridScaleRow>? _rows;
        public List<ActionGridScaleRow>? Rows
        {
            get => _rows;
            set => SetProperty(ref _rows, value);
        }

        /// <summary>
        /// The "other" option the user selected most recently, for the free-text entry to bind to.
        /// </summary>
        private ActionMultipleChoiceOptionItem _other;
        public ActionMultipleChoiceOptionItem Other
        {
            get => _other;
            set => SetProperty(ref _other, value);
        }

        private bool _isMonadic = false;
        public bool IsMonadic
        {
            get => _isMonadic;
            set => SetProperty(ref _isMonadic, value);
        }

        private bool _isImageChoice = false;
        /// <summary>
        /// Copied from multiple_choice.image_answers. In list mode it turns on thumbnail loading
        /// and the enlarge handler, and it drops the spacer item.
        /// </summary>
        public bool IsImageChoice
        {
            get => _isImageChoice;
            set => SetProperty(ref _isImageChoice, value);
        }

        private FormattedString? _headerFormattedText;
        public FormattedString? HeaderFormattedText
        {
            get => _headerFormattedText;
            set => SetProperty(ref _headerFormattedText, value);
        }

        private FormattedString? _promptFormattedText;
        public FormattedString? PromptFormattedText
        {
            get => _promptFormattedText;
            set => SetProperty(ref _promptFormattedText, value);
        }

        private bool _isTurf = false;
        public bool IsTurf
        {
            get => _isTurf;
            set => SetProperty(ref _isTurf, value);
        }

        /// <summary>
        /// Layout of the choice container: image choice uses wrapped columns; every other case uses
        /// one row without wrapping.
        /// </summary>
        private FlexDirection _contentFlexDirection = FlexDirection.Column;
        public FlexDirection ContentFlexDirection
        {
            get => _contentFlexDirection;
            set => SetProperty(ref _contentFlexDirection, value);
        }

        private FlexWrap _contentFlexWrap;
        public FlexWrap ContentFlexWrap
        {
            get => _contentFlexWrap;
            set => SetProperty(ref _contentFlexWrap, value);
        }

        /// <summary>
        /// Inline error text used in reskin mode. Without reskin, validation errors appear as alert
        /// dialogs instead.
        /// </summary>
        private string? _errorText;
        public string? ErrorText
        {
            get => _errorText;
            set => SetProperty(ref _errorText, value);
        }

        public bool _hasError = false;

        public bool HasError
        {
            get => _hasError;
            set => SetProperty(ref _hasError, value);
        }

        /// <summary>
        /// Created on the first read of DismissCommand and reused after that.
        /// </summary>
        protected Command _dismissCommand;

        #endregion

        #region Construction

        /// <summary>
        /// Builds the screen state from the mission's first action. Turf returns early; otherwise
        /// the regular or monadic path runs, followed by the shared inline media setup. The count
        /// normalization and the option reordering below change the action's own objects in place,
        /// so later reads of that action see the changed values and order.
        /// </summary>
        public override void OnInit()
        {
            ExecuteMethod(nameof(OnInit), () =>
            {
                base.OnInit();

                var action = Route!.Mission!.first_action;

                if (action.action_kind == ActionKind.turf)
                {
                    // Turf branch: sets up a horizontal list without wrapping and clears the image
                    // and monadic flags. It returns early, so none of the list, grid or inline
                    // media code below runs for turf.
                    QuestionText = TextProcessor.ParseMarkDown(20, action.turf.question, Core.Utilities.ResourcesUtility.GetStyleResource("Header2Medium"))!;
                    // InstructionText is generated before a zero count is raised to 1.
                    // GeneratePrompt treats 0 and 1 alike, so min 0 with max 3 and min 1 with max
                    // 3 both give the "a maximum of 3" prompt.
                    InstructionText = GeneratePrompt(this.Action.turf.min_choices, this.Action.turf.max_choices);
                    ContentFlexWrap = FlexWrap.NoWrap;
                    ContentFlexDirection = FlexDirection.Row;
                    this.IsTurf = true;
                    this.IsImageChoice = false;
                    this.IsMonadic = false;
                    this.MonadicId = null;

                    // A zero min or max is raised to 1; for example min 0 and max 0 becomes min 1
                    // and max 1, which makes every item single select.
                    if (action.turf.min_choices == 0)
                    {
                        action.turf.min_choices = 1;
                    }

                    if (action.turf.max_choices == 0)
                    {
                        action.turf.max_choices = 1;
                    }

                    // Move options that are marked none order to the end.
                    var noneOptions = action.turf.options.Where(x => x.is_none).ToList();
                    // The "none" options are listed first with ToList, because the option list
                    // itself changes while they are moved. Removing them and adding them back
                    // keeps their relative order: [A, N1, B, N2] becomes [A, B, N1, N2].
                    foreach (var option in noneOptions)
                    {
                        action.turf.options.Remove(option);
                    }

                    foreach (var option in noneOptions)
                    {
                        action.turf.options.Add(option);
                    }

                    this.IsNoneOfTheAboveSelected = false;

                    var options = new List<ActionTurfOptionItem>();

                    this.HeaderFormattedText = TextProcessor.ParseMarkDown(28, this.Action.turf.question);
                    this.PromptFormattedText = GeneratePrompt(action.turf.min_choices, action.turf.max_choices);

                    // IsMultiSelect uses the normalized max, so a max of 1 (or an original 0)
                    // makes every turf item single select. ApplySelected runs once on each item
                    // after all of its properties, including the change callback, are set.
                    foreach (var option in action.turf.options)
                    {
                        var item = new ActionTurfOptionItem
                        {
                            Option = option,
                            FormattedText = TextProcessor.ParseMarkDown(16, option.answer_text),
                            Value = string.Empty,
                            OnSelectedChanged = OnTurfOptionSelectedChanged,
                            ActionColor = ActionColor,
                            IsMultiSelect = action.turf.max_choices > 1,
                            ParentMultipleChoiceViewModel = this,
                        };

                        item.ApplySelected();

                        options.Add(item);
                    }

                    // In the old layout a spacer item with no Option ends the list. Code that
                    // walks every item filters on Selected or on a non-null Option before it reads
                    // Option.
                    if (!IsReskinActionsEnabled)
                    {
                        // Add a spacer.
                        options.Add(new ActionTurfOptionItem
                        {
                            IsSpacer = true,
                        });
                    }

                    this.TurfOptions = options;

                    if (IsReskinActionsEnabled)
                    {
                        // Options gets its own list instance that holds the same item objects.
                        this.Options = new(this.TurfOptions);
                    }

                    return;
                }

                // Regular and monadic branch; both read from multiple_choice.
                this.QuestionText = TextProcessor.ParseMarkDown(20, action.multiple_choice.question, Core.Utilities.ResourcesUtility.GetStyleResource("Header2Medium"))!;

                this.InstructionText = GeneratePrompt(this.Action.multiple_choice.min_choices, this.Action.multiple_choice.max_choices);

                this.IsImageChoice = action.multiple_choice.image_answers;
                this.ContentFlexWrap = this.IsImageChoice ? FlexWrap.Wrap : FlexWrap.NoWrap;
                this.ContentFlexDirection = this.IsImageChoice ? FlexDirection.Column : FlexDirection.Row;
                // The monadic mode is chosen by multiple_choice_kind, separately from
                // image_answers. The grid path below loads no thumbnails even when image_answers
                // is set.
                this.IsMonadic = action.multiple_choice.multiple_choice_kind == ActionStructureMultipleChoiceKind.monadic;

                // Same zero-to-one normalization as in the turf branch.
                if (action.multiple_choice.min_choices == 0)
                {
                    action.multiple_choice.min_choices = 1;
                }

                if (action.multiple_choice.max_choices == 0)
                {
                    action.multiple_choice.max_choices = 1;
                }

                if (action.has_monadic)
                {
                    this.MonadicId = Route.Mission!.monadic_variant_id;
                }

                {
                    // Move other options to after everything else.
                    var otherOptions = action.multiple_choice.options.Where(x => x.is_other).ToList();
                    // Two reorder passes run in this order: "other" options go to the end first,
                    // then "none" options go after them, which gives regular, then other, then
                    // none. For example [O, A, N, B] becomes [A, N, B, O] and then [A, B, O, N].
                    // An option flagged both ways ends up among the "none" options.
                    foreach (var option in otherOptions)
                    {
                        action.multiple_choice.options.Remove(option);
                    }

                    foreach (var option in otherOptions)
                    {
                        action.multiple_choice.options.Add(option);
                    }
                }

                {
                    // Move options that are marked none order to the end.
                    var noneOptions = action.multiple_choice.options.Where(x => x.is_none).ToList();
                    // This pass must run second so that "none" options end up last.
                    // NavigateToPhotoViewerAsync relies on that when it drops only the final item.
                    foreach (var option in noneOptions)
                    {
                        action.multiple_choice.options.Remove(option);
                    }

                    foreach (var option in noneOptions)
                    {
                        action.multiple_choice.options.Add(option);
                    }
                }

                this.IsNoneOfTheAboveSelected = false;

                if (!this.IsMonadic)
                {
                    // List mode: one selectable item per option, in the reordered order.
                    var options = new List<ActionMultipleChoiceOptionItem>();

                    this.HeaderFormattedText = TextProcessor.ParseMarkDown(28, this.Action!.multiple_choice.question);
                    this.PromptFormattedText = GeneratePrompt(action.multiple_choice.min_choices, action.multiple_choice.max_choices);

                    foreach (var option in action.multiple_choice.options)
                    {
                        var item = new ActionMultipleChoiceOptionItem
                        {
                            Option = option,
                            FormattedText = TextProcessor.ParseMarkDown(16, option.answer_text),
                            Value = string.Empty,
                            OnSelectedChanged = OnMultipleChoiceOptionSelectedChanged,
                            ActionColor = ActionColor,
                            IsMultiSelect = action.multiple_choice.max_choices > 1,
                            ParentMultipleChoiceViewModel = this,
                        };

                        // Image choice prefers the asset's thumbnail URL and falls back to the
                        // uploaded asset's URL. Only an item that got a URL gets the enlarge
                        // handler.
                        if (this.IsImageChoice)
                        {
                            var thumbData = option.asset.GetThumbData();
                            if (!string.IsNullOrWhiteSpace(thumbData?.url))
                            {
                                item.PhotoSource = thumbData.url;
                                item.OnEnlargeImage = NavigateToPhotoViewerAsync;
                            }
                            else if (!string.IsNullOrWhiteSpace(option.asset_upload?.url))
                            {
                                item.PhotoSource = option.asset_upload!.url;
                                item.OnEnlargeImage = NavigateToPhotoViewerAsync;
                            }

                            // A "none" option's photo is replaced after the lookup above: it
                            // becomes the bundled na.png in reskin and no image otherwise. IsNone
                            // is set only on this image path.
                            if (option.is_none)
                            {
                                item.IsNone = true;
                                item.PhotoSource = IsReskinActionsEnabled ? "na.png" : null; // Hardcoded NA thumbnail on Reskin.
                            }
                        }

                        // "other" label: surrounding spaces are trimmed, then trailing semicolons.
                        // For example " Other; " becomes "Other", shown as "Other (please
                        // specify)" in reskin or "Other: " otherwise.
                        if (option.is_other)
                        {
                            if (IsReskinActionsEnabled)
                            {
                                var text = option.answer_text.Trim().TrimEnd(';');
                                item.Text = string.Format(this.Text_Please_Specify, text);
                            }
                            else
                            {
                                item.Text = option.answer_text.Trim().TrimEnd(';') + ": ";
                            }

                            // IsInputValid applies these limits to the trimmed free text, so the
                            // answer must be 3 to 100 characters long.
                            item.MinLength = 3;
                            item.MaxLength = 100;
                        }

                        item.ApplySelected();

                        options.Add(item);
                    }

                    // The spacer is added only in the old non-image layout. An image list ends
                    // with a real option, which the image viewer code depends on.
                    if (!IsImageChoice && !IsReskinActionsEnabled)
                    {
                        // Add a spacer.
                        options.Add(new ActionMultipleChoiceOptionItem
                        {
                            IsSpacer = true,
                        });
                    }

                    this.MultipleChoiceOptions = options;

                    if (IsReskinActionsEnabled)
                    {
                        this.Options = new(this.MultipleChoiceOptions);
                    }
                }
                else
                {
                    // Monadic mode draws the question as one rating scale by building a grid on
                    // the spot.
                    var rows = new List<ActionGridScaleRow>();

                    this.HeaderFormattedText = TextProcessor.ParseMarkDown(28, this.Action!.multiple_choice.question);
                    this.PromptFormattedText = GeneratePrompt(action.multiple_choice.min_choices, action.multiple_choice.max_choices);

                    // The options become the grid's columns, and a single row takes the action's
                    // own id as its answer_id, so the existing grid scale row can render it. The
                    // grid kind is fixed to rating.
                    var grid = new ActionStructureGrid
                    {
                        question = action.multiple_choice.question,
                        randomize = action.multiple_choice.randomize,
                        grid_kind = ActionStructureGridKind.rating,
                        columns = action.multiple_choice.options.Select(t => new ActionStructureGridItem
                        {
                            answer_id = t.answer_id,
                            answer_text = t.answer_text,
                            ui_text = t.ui_text,
                            priority = t.priority,
                            weight = t.weight
                        }).ToList(),
                        rows = new List<ActionStructureGridItem>
                        {
                            // We are just going to us the root data/level and formatting for the cell.
                            new ActionStructureGridItem
                            {
                                priority = 1,
                                ui_text = string.Empty,
                                answer_text = string.Empty,
                                answer_id = action.action_id
                            }
                        }
                    };

                    var row = grid.rows[0];
                    // The columns share one fixed blue color, while the row itself uses
                    // ActionColor. Every column change goes to OnColumnSelectedChanged.
                    var mcRow = new ActionGridScaleRow
                    {
                        GridRow = row,
                        ActionColor = ActionColor,
                        FormattedText = TextProcessor.ParseMarkDown(16, "**" + row.answer_text + "**"),
                        Columns = grid.columns.Select(x => new ActionGridScaleColumn()
                        {
                            GridItem = x,
                            ActionColor = Microsoft.Maui.Graphics.Color.FromArgb("#2F80ED"),
                        }).ToList(),
                        OnSelectedChanged = OnColumnSelectedChanged,
                    };

                    // The end labels come from the ui_text of the first and last columns. With a
                    // single column only LeftText is set; with no columns neither label is set.
                    if (grid.columns.Count > 0)
                    {
                        mcRow.LeftText = TextProcessor.ParseMarkDown(10, grid.columns[0].ui_text);
                    }
                    if (grid.columns.Count > 1)
                    {
                        mcRow.RightText = TextProcessor.ParseMarkDown(10, grid.columns[^1].ui_text);
                    }

                    rows.Add(mcRow);

                    // The spacer row has no GridRow; that is how validation and SubmitAsync tell
                    // it apart from the real row.
                    rows.Add(new ActionGridScaleRow()
                    {
                        IsSpacer = true,
                    });

                    this.Rows = rows;
                }

                // Shared by the regular and monadic paths. It runs only when the base reports
                // inline media.
                if (this.HasInlineMedia)
                {
                    var thumbData = action.preroll.GetThumbData();
                    if (thumbData is not null)
                    {
                        this.InlineMediaSource = (ImageSource?)thumbData.url;
                        // The height is in device-independent units. For example, a display 2400
                        // pixels high at density 3 is 800 units, which is then multiplied by
                        // AppAssumptions.MAX_INLINE_MEDIA_SIZE_PERCENTAGE.
                        this.InlineMediaSourceHeight = DeviceDisplay.MainDisplayInfo.Height / DeviceDisplay.MainDisplayInfo.Density * AppAssumptions.MAX_INLINE_MEDIA_SIZE_PERCENTAGE;
                    }

                    // Runs whenever there is inline media, even when no thumbnail was found.
                    this.ApplyInlineMediaLoadingState();
                }
            });
        }

        #endregion

        #region Lifecycle

        /// <summary>
        /// Turns screenshot prevention on each time the page appears, for actions that ask for it.
        /// CancelAsync and DoSkipAsync turn it off again.
        /// </summary>
        public override void OnAppearing()
        {
            ExecuteMethod(nameof(OnAppearing), () =>
            {
                base.OnAppearing();

                if (this.Action!.ShouldPreventScreenshots())
                {
                    API.ViewPlatform.SetScreenshotPrevention(true);
                }
            });
        }

        #endregion

        #region Event Handling

        /// <summary>
        /// Grid rows call this when their selected column changes. It refreshes InputValid without
        /// showing any message.
        /// </summary>
        protected void OnColumnSelectedChanged(ActionGridScaleRow source)
        {
            ExecuteMethod(nameof(OnColumnSelectedChanged), () =>
            {
                this.InputValid = this.IsInputValid(silent: true);
            });
        }

        #endregion

        #region Methods


        #region Utility

        /// <summary>
        /// With silent true it only returns the verdict. With silent false the first failing rule
        /// also shows its message, inline through ErrorText and HasError in reskin or as an alert
        /// dialog otherwise. The checks stop at the first failure.
        /// </summary>
        protected bool IsInputValid(bool silent)
        {
            return ExecuteFunction(nameof(IsInputValid), (Func<bool>)(() =>
            {
                if (!this.IsMonadic)
                {
                    if (!IsTurf)
                    {
                        // List mode rules, in order: at least one selection, no more than
                        // max_choices, at least min_choices unless a "none" option is among the
                        // selections, and then length rules on the text of each selected "other"
                        // option.
                        var selectedOptions = this.MultipleChoiceOptions!.Where(x => x.Selected).OrderBy(x => x.SelectedStamp).ToList();
                        if (selectedOptions.Count == 0)
                        {
                            if (!silent)
                            {
                                if (IsReskinActionsEnabled)
                                {
                                    ErrorText = Text_Mission_MultipleChoice_MustSelect;
                                    HasError = true;
                                }
                                else
                                {
                                    API.Dialogs.Alert(Text_Mission_MultipleChoice_MustSelect);
                                }
                            }

                            return false;
                        }

                        // For example, with max 2, three selected items fail here and show the "at
                        // most 2" message.
                        if (this.Action!.multiple_choice.max_choices > 0 && selectedOptions.Count > this.Action.multiple_choice.max_choices)
                        {
                            if (!silent)
                            {
                                if (IsReskinActionsEnabled)
                                {
                                    ErrorText = string.Format(Text_Mission_MultipleChoice_AtMostFormat, this.Action.multiple_choice.max_choices);
                                    HasError = true;
                                }
                                else
                                {
                                    API.Dialogs.Alert(string.Format(Text_Mission_MultipleChoice_AtMostFormat, this.Action.multiple_choice.max_choices));
                                }
                            }

                            return false;
                        }

                        // A selected "none" option waives the minimum: with min 3, selecting only
                        // the "none" option passes this check.
                        bool anyNone = false;
                        foreach (var option in selectedOptions)
                        {
                            if (option.Option.is_none)
                            {
                                anyNone = true;
                                break;
                            }
                        }

                        if (this.Action.multiple_choice.min_choices > 0 && !anyNone && selectedOptions.Count < this.Action.multiple_choice.min_choices)
                        {
                            if (!silent)
                            {
                                if (IsReskinActionsEnabled)
                                {
                                    ErrorText = string.Format(Text_Mission_MultipleChoice_AtLeastFormat, this.Action.multiple_choice.min_choices);
                                    HasError = true;
                                }
                                else
                                {
                                    API.Dialogs.Alert(string.Format(Text_Mission_MultipleChoice_AtLeastFormat, this.Action.multiple_choice.min_choices));
                                }
                            }

                            return false;
                        }

                        // Whitespace-only text fails the first check. The length checks use the
                        // trimmed text, so "  ab " counts as 2 characters and fails the minimum of
                        // 3 that OnInit sets.
                        foreach (var option in selectedOptions.Where(x => x.Option.is_other).ToList())
                        {
                            if (string.IsNullOrWhiteSpace(option.Value))
                            {
                                if (!silent)
                                {
                                    if (IsReskinActionsEnabled)
                                    {
                                        ErrorText = Text_Mission_MultipleChoice_MustProvideOther;
                                        HasError = true;
                                    }
                                    else
                                    {
                                        API.Dialogs.Alert(Text_Mission_MultipleChoice_MustProvideOther);
                                    }
                                }

                                return false;
                            }

                            if (option.MinLength > 0 && option.Value.Trim().Length < option.MinLength)
                            {
                                if (!silent)
                                {
                                    if (IsReskinActionsEnabled)
                                    {
                                        ErrorText = string.Format(Text_Mission_MultipleChoice_OtherTooShortFormat, option.MinLength);
                                        HasError = true;
                                    }
                                    else
                                    {
                                        API.Dialogs.Alert(string.Format(Text_Mission_MultipleChoice_OtherTooShortFormat, option.MinLength));
                                    }
                                }

                                return false;
                            }

                            if (option.MaxLength > 0 && option.Value.Trim().Length > option.MaxLength)
                            {
                                if (!silent)
                                {
                                    if (IsReskinActionsEnabled)
                                    {
                                        ErrorText = string.Format(Text_Mission_MultipleChoice_OtherTooLongFormat, option.MaxLength);
                                        HasError = true;
                                    }
                                    else
                                    {
                                        API.Dialogs.Alert(string.Format(Text_Mission_MultipleChoice_OtherTooLongFormat, option.MaxLength));
                                    }
                                }

                                return false;
                            }
                        }
                    }
                    else
                    {
                        // Turf applies the same count rules as list mode but has no free-text
                        // checks.
                        var selectedOptions = this.TurfOptions!.Where(x => x.Selected).OrderBy(x => x.SelectedStamp).ToList();
                        if (selectedOptions.Count == 0)
                        {
                            if (!silent)
                            {
                                if (IsReskinActionsEnabled)
                                {
                                    ErrorText = Text_Mission_MultipleChoice_MustSelect;
                                    HasError = true;
                                }
                                else
                                {
                                    API.Dialogs.Alert(Text_Mission_MultipleChoice_MustSelect);
                                }
                            }

                            return false;
                        }

                        if (this.Action!.turf.max_choices > 0 && selectedOptions.Count > this.Action.turf.max_choices)
                        {
                            if (!silent)
                            {
                                if (IsReskinActionsEnabled)
                                {
                                    ErrorText = string.Format(Text_Mission_MultipleChoice_AtMostFormat, this.Action.turf.max_choices);
                                    HasError = true;
                                }
                                else
                                {
                                    API.Dialogs.Alert(string.Format(Text_Mission_MultipleChoice_AtMostFormat, this.Action.turf.max_choices));
                                }
                            }

                            return false;
                        }

                        bool anyNone = false;
                        foreach (var option in selectedOptions)
                        {
                            if (option.Option.is_none)
                            {
                                anyNone = true;
                                break;
                            }
                        }

                        if (this.Action.turf.min_choices > 0 && !anyNone && selectedOptions.Count < this.Action.turf.min_choices)
                        {
                            if (!silent)
                            {
                                if (IsReskinActionsEnabled)
                                {
                                    ErrorText = string.Format(Text_Mission_MultipleChoice_AtLeastFormat, this.Action.turf.min_choices);
                                    HasError = true;
                                }
                                else
                                {
                                    API.Dialogs.Alert(string.Format(Text_Mission_MultipleChoice_AtLeastFormat, this.Action.turf.min_choices));
                                }
                            }

                            return false;
                        }
                    }

                    return true;
                }

                // Monadic mode: every row that carries a GridRow needs a selected column. The
                // spacer row is skipped because it has none.
                foreach (var item in Rows!)
                {
                    if (item.GridRow != null)
                    {
                        if (item.SelectedColumn == null)
                        {
                            if (!silent)
                            {
                                if (IsReskinActionsEnabled)
                                {
                                    ErrorText = Text_Mission_GridScale_MustSelect;
                                    HasError = true;
                                }
                                else
                                {
                                    API.Dialogs.Alert(Text_Mission_GridScale_MustSelect);
                                }
                            }
                            return false;
                        }
                    }
                }

                return true;

            }))!;
        }

        /// <summary>
        /// Runs after an item's Selected flag changes. On a selection it first trims to max_choices
        /// by dropping the oldest selections, then enforces "none" exclusivity, then opens the
        /// free-text entry for an "other" option. A deselection only revalidates.
        /// </summary>
        protected void OnMultipleChoiceOptionSelectedChanged(ActionMultipleChoiceOptionItem option)
        {
            ExecuteMethodOrSkip(nameof(OnMultipleChoiceOptionSelectedChanged), () =>
            {
                // Want to de-select any items other than the current choice.
                // If max = 1, then de-select all but current.
                // if max > 1, then de-select all other but the last max.
                // If we choose "none", we are going to go ahead and deselect all others.

                if (option.Selected)
                {
                    // Max Reached or not
                    if (Action!.multiple_choice.max_choices > 0)
                    {
                        // Count how many are currently selected.

                        var selectedOptions = this.MultipleChoiceOptions!.Where(x => x.Selected).OrderBy(x => x.SelectedStamp).ToList();
                        // The oldest selections by SelectedStamp are cleared first. With max 2 and
                        // A and B already selected, selecting C gives [A, B, C], countOver 1, and
                        // A is cleared. With max 1 only the newest choice stays.
                        var countOver = selectedOptions.Count - Action.multiple_choice.max_choices;

                        if (countOver > 0)
                        {
                            // Clear the ones necessary.
                            for (int i = 0; i < countOver; i++)
                            {
                                selectedOptions[i].Selected = false;
                            }
                        }
                    }

                    // After trimming, choosing a "none" option clears every other selection, while
                    // choosing any other option clears all "none" options. For example, selecting
                    // B while N is selected leaves only B.
                    if (option.Option.is_none)
                    {
                        // De-select all but the NA
                        foreach (var others in MultipleChoiceOptions!.Where(x => x.Selected && x != option).ToList())
                        {
                            others.Selected = false;
                        }
                    }
                    else
                    {
                        // De-select the NA if selected.
                        foreach (var others in MultipleChoiceOptions!.Where(x => x.Option != null && x.Option.is_none && x != option).ToList())
                        {
                            others.Selected = false;
                        }
                    }

                    // Opening the entry turns Submittable off until Dismiss, even when the
                    // selection is valid.
                    if (option.Option.is_other)
                    {
                        // This one is the other so show it.
                        this.Other = option;
                        this.ShowOther = true;
                    }
                }

                // Runs for deselections too, so InputValid follows the current selection.
                this.InputValid = this.IsInputValid(silent: true);
            });
        }

        /// <summary>
        /// Same trimming and "none" rules as the list handler, applied to TurfOptions with turf's
        /// max. Turf has no free text, so each selection closes the "other" entry.
        /// </summary>
        protected void OnTurfOptionSelectedChanged(ActionTurfOptionItem option)
        {
            ExecuteMethodOrSkip(nameof(OnTurfOptionSelectedChanged), () =>
            {
                // Want to de-select any items other than the current choice.
                // If max = 1, then de-select all but current.
                // if max > 1, then de-select all other but the last max.
                // If we choose "none", we are going to go ahead and deselect all others.

                if (option.Selected)
                {
                    // Max Reached or not
                    if (Action!.turf.max_choices > 0)
                    {
                        // Count how many are currently selected.

                        var selectedOptions = this.TurfOptions!.Where(x => x.Selected).OrderBy(x => x.SelectedStamp).ToList();
                        var countOver = selectedOptions.Count - Action.turf.max_choices;

                        if (countOver > 0)
                        {
                            // Clear the ones necessary.
                            for (int i = 0; i < countOver; i++)
                            {
                                selectedOptions[i].Selected = false;
                            }
                        }
                    }

                    if (option.Option.is_none)
                    {
                        // De-select all but the NA
                        foreach (var others in TurfOptions!.Where(x => x.Selected && x != option).ToList())
                        {
                            others.Selected = false;
                        }
                    }
                    else
                    {
                        // De-select the NA if selected.
                        foreach (var others in TurfOptions!.Where(x => x.Option != null && x.Option.is_none && x != option).ToList())
                        {
                            others.Selected = false;
                        }
                    }

                    this.ShowOther = false;
                }

                this.InputValid = this.IsInputValid(silent: true);
            });
        }

        /// <summary>
        /// Builds the "Select … answer(s)" line from the counts, using the localized pieces above,
        /// and passes it through Markdown parsing at size 16.
        /// </summary>
        protected FormattedString GeneratePrompt(int minChoices, int maxChoices)
        {
            return ExecuteFunction(nameof(GeneratePrompt), () =>
            {
                // Any pair with both counts at most 1, such as (1,1) or (0,0), gives "Select
                // **one** answer" with the default texts.
                if (maxChoices <= 1 && minChoices <= 1)
                {
                    return TextProcessor.ParseMarkDown(16, $"{Text_Mission_MultipleChoice_PromptPrefix_Select} {Text_Mission_MultipleChoice_Prompt_One} {Text_Mission_MultipleChoice_PromptSuffix_Answer}")!;
                }
                else
                {
                    // (3,3) gives "Select 3 answers" and (2,4) gives "Select 2-4 answers".
                    if (minChoices > 1 && maxChoices > 1)
                    {
                        if (minChoices == maxChoices)
                        {
                            return TextProcessor.ParseMarkDown(16, $"{Text_Mission_MultipleChoice_PromptPrefix_Select} {minChoices} {Text_Mission_MultipleChoice_PromptSuffix_Answers}")!;
                        }

                        return TextProcessor.ParseMarkDown(16, $"{Text_Mission_MultipleChoice_PromptPrefix_Select} {minChoices}-{maxChoices} {Text_Mission_MultipleChoice_PromptSuffix_Answers}")!;
                    }

                    // Reached when only the min is above 1: (2,1) gives "Select **a minimum of 2**
                    // answers".
                    if (minChoices > 1)
                    {
                        return TextProcessor.ParseMarkDown(16, $"{Text_Mission_MultipleChoice_PromptPrefix_Select} {string.Format(Text_Mission_MultipleChoice_PromptMinOfFormat, minChoices)} {Text_Mission_MultipleChoice_PromptSuffix_Answers}")!;
                    }

                    // Reached when only the max is above 1: (1,3) gives "Select **a maximum of 3**
                    // answers".
                    if (maxChoices > 1)
                    {
                        return TextProcessor.ParseMarkDown(16, $"{Text_Mission_MultipleChoice_PromptPrefix_Select} {string.Format(Text_Mission_MultipleChoice_PromptMaxOfFormat, maxChoices)} {Text_Mission_MultipleChoice_PromptSuffix_Answers}")!;
                    }

                    return new FormattedString();
                }
            })!;
        }


        #endregion

        #region Event Handling

        /// <summary>
        /// Opens the full-screen image modal at the tapped option. A trailing "none" option is left
        /// out; OnInit moves "none" options to the end, so the index taken from the full list still
        /// matches the shorter list for the other options.
        /// </summary>
        public Task NavigateToPhotoViewerAsync(ActionMultipleChoiceOptionItem option)
        {
            return ExecuteMethodAsync(nameof(NavigateToPhotoViewerAsync), async () =>
            {
                // Works on a copy so that the bound list is left unchanged.
                var options = new List<ActionMultipleChoiceOptionItem>(MultipleChoiceOptions!);

                // Remove the NA option.
                if (options.Last().Option.is_none)
                {
                    options.RemoveAt(options.Count - 1);
                }

                var index = MultipleChoiceOptions!.IndexOf(option);

                var images = new List<MultipleChoiceImageItem>();
                foreach (var o in options)
                {
                    images.Add(new MultipleChoiceImageItem
                    {
                        PhotoSource = o.PhotoSource,
                        FormattedText = o.FormattedText,
                    });
                }

                // StartPosition is the tapped item's index in MultipleChoiceOptions. Each image
                // keeps its option's photo and formatted text.
                var parameters = new MultipleChoiceImageModalParameters
                {
                    Items = images,
                    Mission = Route!.Mission,
                    StartPosition = index,
                    ImageChoiceVisual = this.ImageChoiceVisual!,
                };

                await Navigation.ShowModalAsync<MultipleChoiceImageModal, MultipleChoiceImageModalParameters>(parameters, animate: true, noHistory: true);
            });
        }

        /// <summary>
        /// Runs the base cancel first, then turns off the screenshot prevention that OnAppearing
        /// may have turned on.
        /// </summary>
        public override Task CancelAsync(bool alreadyConfirmedCancel)
        {
            return ExecuteMethodAsync(nameof(CancelAsync), async () =>
            {
                await base.CancelAsync(alreadyConfirmedCancel);

                API.ViewPlatform.SetScreenshotPrevention(false);
            });
        }

        /// <summary>
        /// Same order as CancelAsync: the base skip runs first, then screenshot prevention is
        /// turned off.
        /// </summary>
        public override Task DoSkipAsync()
        {
            return ExecuteMethodAsync(nameof(DoSkipAsync), async () =>
            {
                await base.DoSkipAsync();

                API.ViewPlatform.SetScreenshotPrevention(false);
            });
        }

        public virtual Command DismissCommand => _dismissCommand ??= new Command(Dismiss);


        /// <summary>
        /// Closes the free-text entry only. The "other" option stays selected and its typed text
        /// stays in Value, where it is still validated and sent.
        /// </summary>
        public virtual void Dismiss()
        {
            ExecuteMethod(nameof(Dismiss), () =>
            {
                // Dismiss just sets show other to false.
                this.ShowOther = false;
            });
        }

        /// <summary>
        /// Validation runs with messages first, and a failure stops the submit before
        /// base.SubmitAsync is reached. The response then carries the selected answer ids in the
        /// order they were picked, by SelectedStamp.
        /// </summary>
        public override Task SubmitAsync()
        {
            return ExecuteMethodAsync(nameof(SubmitAsync), async () =>
            {
                if (!this.IsInputValid(silent: false))
                {
                    return;
                }

                await base.SubmitAsync();


                if (!IsMonadic)
                {
                    var response = new ActionResponseInput
                    {
                        action_id = Action!.action_id,
                        correlation_data = Action.correlation_data,
                    };

                    if (!IsTurf)
                    {
                        List<ActionMultipleChoiceOptionItem> selectedOptions;

                        // In reskin mode Options is read; its items are the same objects as the
                        // mode's own list, cast back to that mode's item type.
                        if (IsReskinActionsEnabled)
                        {
                            selectedOptions = Options!.Cast<ActionMultipleChoiceOptionItem>().ToList().Where(x => x.Selected).OrderBy(x => x.SelectedStamp).ToList();
                        }
                        else
                        {
                            selectedOptions = this.MultipleChoiceOptions!.Where(x => x.Selected).OrderBy(x => x.SelectedStamp).ToList();
                        }

                        var optionIds = selectedOptions.Select(x => x.Option).ToList();
                        response.answer_ids = optionIds.Select(x => x.answer_id).ToArray();

                        // Only the text of the first selected "other" option is sent, as both
                        // response value and display.
                        var other = selectedOptions.FirstOrDefault(x => x.Option.is_other);
                        if (other != null)
                        {
                            response.response_value = other.Value;
                            response.response_display = other.Value;
                        }

                        if (MonadicId.HasValue)
                        {
                            response.monadic_variant_id = MonadicId.Value;
                        }

                        // For tutorial missions the first selected option's external_identifier
                        // becomes the response value and display, replacing any "other" text set
                        // above.
                        if (Route!.Mission!.tutorial_map_kind != TutorialMapKind.NONE)
                        {
                            var item = optionIds.FirstOrDefault();
                            if (item != null)
                            {
                                response.response_value = item.external_identifier;
                                response.response_display = item.external_identifier;
                            }
                        }
                    }
                    else
                    {
                        // Turf responses carry only the answer ids, with no monadic id and no
                        // text.
                        List<ActionTurfOptionItem> selectedOptions;

                        if (IsReskinActionsEnabled)
                        {
                            selectedOptions = Options!.Cast<ActionTurfOptionItem>().ToList().Where(x => x.Selected).OrderBy(x => x.SelectedStamp).ToList();
                        }
                        else
                        {
                            selectedOptions = this.TurfOptions!.Where(x => x.Selected).OrderBy(x => x.SelectedStamp).ToList();
                        }

                        var optionIds = selectedOptions.Select(x => x.Option).ToList();
                        response.answer_ids = optionIds.Select(x => x.answer_id).ToArray();
                    }

                    await ProcessSubmitAsync(response);
                }
                else
                {
                    // Monadic mode: the first row with a GridRow (the spacer has none) gives the
                    // single answer id, which is its selected column's id. Validation above has
                    // already required that column.
                    var row = this.Rows!.FirstOrDefault(t => t.GridRow != null);
                    if (row is null)
                    {
                        return;
                    }

                    // monadic_variant_id is passed as is here, including when it is null.
                    var response = new ActionResponseInput
                    {
                        action_id = Action!.action_id,
                        answer_ids = new Guid[] { row.SelectedColumn!.Value },
                        monadic_variant_id = MonadicId,
                        correlation_data = Action.correlation_data,
                    };

                    await ProcessSubmitAsync(response);
                }
            });
        }

        #endregion

        #endregion [Methods]
    }
}
