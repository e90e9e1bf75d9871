/*
 * Drives the page for a multiple-choice action. The constructor builds the image-choice views,
 * applies the app-icon layout when that visual type is set, and hooks width changes. SetupView
 * then picks one visual for the page: a GIF template with a looping demo of picked answers, a task
 * image from a URL, or a named image asset. Option text is filled from the first option item's
 * formatted text and reformatted whenever that text changes. Column counts and size limits for
 * image choices are stored here through the IImageChoiceVisual members.
 */
using Obvetix.Native.Core.Elements;
using CommunityHelpers;
using Obvetix.Native.ViewModels.Actions;
using Obvetix.Native.ViewModels.Interfaces;
using Microsoft.Maui.Graphics;
using Obvetix.Native.Data.Models.UI;
using Microsoft.Maui.Layouts;
using Sentry;

namespace Obvetix.Native.Pages.Actions;

public partial class ActionMultipleChoicePage : BaseContentPage<ActionMultipleChoiceViewModel>, IImageChoiceVisual
{
    /// <summary>
    /// Column count and size limits last given to SetOptionsInARow; they are exposed read-only
    /// below.
    /// </summary>
    private int desiredOptionsInARow;
    private double maxOptionsInARowHeight;
    private double maxOptionsInARowWidth;
    private readonly IFileHelper fileHelper;
    /// <summary>
    /// Guards the title insert, because TrySetCustomVisual runs again on every width change.
    /// </summary>
    private bool customTitleInserted;

    public ActionMultipleChoicePage(ActionMultipleChoiceViewModel model) : base(model)
    {
        InitializeComponent();

        fileHelper = Services.GetRequiredService<IFileHelper>();
        (ImageChoiceGifView, StillChoiceGifView, ImageChooseImages, ChooseAnswersView) = ImageChoiceExtensions.CreateViews(this);

        TrySetCustomVisual();

        // Layout depends on the page width, so the custom visual and answer layouts are reapplied
        // each time the width changes.
        WidthChanged += HandleSizeChanged;
    }

    protected override async Task SetupView()
    {
        try
        {
            await base.SetupView();

            // A visual is chosen only once; if one is already set, setup leaves it alone.
            if (Visual == null)
            {
                if (BindingContext is ActionMultipleChoiceViewModel model)
                {
                    if (model.ActionItem?.Payload?.IsImageChoice == true)
                    {
                        // Each choice becomes a pair of its formatted text and its answer text.
                        // The callback plays a short demo in ChooseAnswersView, and a null
                        // argument simply hides that view.
                        await ImageChoiceExtensions.LoadImages(this, ImageChoiceGifView, StillChoiceGifView, (FileHelper)fileHelper, await model.ActionItem.GetIdentifier(), [.. model.ActionItem.Payload.Choices.Select(choice => new KeyValuePair<object, string>(((ActionMultipleChoiceOptionItem)choice.Payload).FormattedText, ((ActionMultipleChoiceOptionItem)choice.Payload).AnswerText))], async (args) =>
                        {
                            if (args == null)
                            {
                                ChooseAnswersView.IsVisible = false;

                                return;
                            }
                            else if (args == ImageChooseImages)
                            {
                                ImageChoiceGifView.IsVisible = true;
                                StillChoiceGifView.IsVisible = false;
                            }
                            else if (args == ImageChooseChoices)
                            {
                                ImageChoiceGifView.IsVisible = false;
                                StillChoiceGifView.IsVisible = true;
                            }

                            ChooseAnswersView.IsVisible = true;

                            // Short pause after the view is shown, before the demo answers start.
                            await System.Threading.Tasks.Task.Delay(500);

                            var answers = new List<ChooseAnswersViewProgressItem>();

                            // Counts distinct images or texts, depending on which mode was tapped.
                            // This bounds the retry loop below.
                            var distinctChoices = model.ActionItem.Payload.Choices.Select(c => args == ImageChooseImages ? c.Image : c.Text).Distinct().Count();

                            for (int i = 0; i < 3; i++)
                            {
                                var item = new ChooseAnswersViewProgressItem { Animates = true };

                                ImageChoice choice;

                                // Retries a random pick while it matches an answer already shown,
                                // but only until every distinct value has been used. Example:
                                // images A, A, B give 2 distinct. The first pick is free, the
                                // second must differ, and the third takes any value because
                                // answers.Count is already 2.
                                do
                                {
                                    choice = model.ActionItem.Payload.Choices.ElementAt((new Random()).Next(0, model.ActionItem.Payload.Choices.Count));
                                }
                                while (answers.Count < distinctChoices && answers.Any(answer => Equals(args == ImageChooseImages ? choice.Image : choice.Text, answer.Text)));

                                answers.Add(item);

                                // The first item resets progress. Later items add to the same
                                // list.
                                ChooseAnswersView.SetAnswers(resetsProgress: i == 0, answers);

                                item.Text = args == ImageChooseImages ? choice.Image : choice.Text;
                                item.IsSelected = true;

                                item.Respond();

                                // Each answer stays on screen for 1.5 seconds before the next one.
                                await System.Threading.Tasks.Task.Delay(1500);
                            }

                            ChooseAnswersView.IsVisible = false;
                        });

                        // The template is set after the callback is registered, so a tap can
                        // already use it.
                        Visual = CreateGifContentTemplate();
                    }
                    else if (model.ActionItem?.Payload?.TaskImage?.URL != null)
                    {
                        Visual = CreateImageContentTemplate(this, fileHelper, model.ActionItem);
                    }
                    else if (!string.IsNullOrWhiteSpace(model.ActionItem?.Payload?.TaskImageAssetName))
                    {
                        Visual = CreateItemImageContentTemplate(this, model.ActionItem);
                    }
                }
            }
        }
        catch (Exception e)
        {
            // Errors are logged and swallowed, so the page can stay open with no visual.
            AppCenter.LogException(e);
        }
    }

    protected override void OnDisappearing()
    {
        base.OnDisappearing();

        // Hides any demo still running so it isn't visible when the page is shown again.
        ChooseAnswersView.IsVisible = false;

        // Clears the survey listeners held by the bridge interface when the page leaves.
        Suzy.SDK.Public.BridgeProvider.Interface.RemoveAllSurveyListeners();
    }

    private void TrySetCustomVisual()
    {
        if (BindingContext is ActionMultipleChoiceViewModel model)
        {
            // Only the app-icon select visual gets a custom title, and only when InteractionView
            // exists.
            if (model.ActionItem.Payload.NativeVisualType == Data.Enums.ActionMultipleChoiceNativeVisualType.AppIconSelect && InteractionView != null)
            {
                var title = new Label
                {
                    FontSize = 20,
                    FontAttributes = FontAttributes.Bold,
                    VerticalTextAlignment = TextAlignment.Center,
                    TextColor = ResourcesProvider.GetColor("TextColorPrimary"),
                    Text = Resources[model.ActionItem!.Payload!.Question]?.ToString(),
                    Margin = new Thickness(model.InnerPadding.Left, 30, model.InnerPadding.Right, 0),
                };

                if (!customTitleInserted)
                {
                    InteractionView.Children.Insert(0, title);
                    customTitleInserted = true;
                }

                // The top margin is forced to -11 and the other sides are kept.
                InteractionView.Margin = new Thickness(InteractionView.Margin.Left, -11, InteractionView.Margin.Right, InteractionView.Margin.Bottom);

                // The height is recalculated on every call, so it tracks the new width.
                InteractionView.ChangeHeight(CalculateHeight(model));
            }
        }
    }

    private void HandleSizeChanged(object sender, EventArgs e)
    {
        TrySetCustomVisual();
        SetAnswerLayouts();

        if (BindingContext is ActionMultipleChoiceViewModel model)
        {
            // Answers get half the page's inner padding on each side and the button margin at the
            // bottom.
            ChooseAnswersView.Margin = new Thickness(model.InnerPadding.Left / 2, 0, model.InnerPadding.Right / 2, PracticalButtonMargin);
        }
    }

    protected override void AddOptionText(bool clickable, FormattedString tapText)
    {
        if (BindingContext is ActionMultipleChoiceViewModel model)
        {
            EventHandler updater = null;

            // When this holds, text is filled later from OptionUpdated events; otherwise it is
            // filled at once.
            if (clickable && model.ActionItem.Payload.Choices.Any(option => option.Payload is ActionMultipleChoiceOptionItem a && a == null))
            {
                updater = (sender, e) =>
                {
                    var sentSender = (ViewModelSender)sender;

                    var optionItem = sentSender.OriginalSender as ActionMultipleChoiceOptionItem;

                    if (optionItem != null)
                    {
                        PopulateText(optionItem);
                    }
                };

                // The listener is removed again through partialDisappearance below.
                EventBroker.OptionUpdated.Listen(this, updater);
            }
            else
            {
                PopulateText(null);
            }

            void PopulateText(ActionMultipleChoiceOptionItem option)
            {

                // With no option given, it falls back to the first choice whose payload is an
                // option item.
                option ??= model.ActionItem.Payload.Choices.Select(c => c.Payload as ActionMultipleChoiceOptionItem).FirstOrDefault(c => c != null);

                // Uses tapText when no option item or formatted text is found.
                base.AddOptionText(clickable, option?.FormattedText ?? tapText);

                // Sets up a reformat that runs each time the option's formatted text changes.
                option?.FormattedTextChanged(() =>
                {
                    var changeFontSizeProperties = ((ActionMultipleChoiceViewModel)this.BindingContext).Behavior.GetChangeFontSizeProperties();

                    // If Reverts is not true, the IsMost predicate compares font size with the
                    // format's size. Otherwise it compares background colour with the format's
                    // colour.
                    InternalLabelSetFormatTask((changeColorFormat || lastStaticFormat != null) && clickable && !option.FormattedText.IsMost(changeFontSizeProperties?.Reverts != true ? item => item.FontSize != changeFontSizeProperties.Format.FontSize.Value : item => item.BackgroundColor == changeFontSizeProperties.Format.BackgroundColor), (value, formats) =>
                    {
                        // True when fewer than two choices carry an option-item payload. Then
                        // formats is passed as a newly built collection.
                        var formatted = BindingContext is ActionMultipleChoiceViewModel model && model.ActionItem?.Payload?.Choices?.Select(a => a.Payload).Count(a => a is ActionMultipleChoiceOptionItem) < 2;

                        // Formatted deserialisation is applied only when a colour or static format
                        // is active, the text is clickable and font-size properties exist.
                        // Otherwise the raw value is used.
                        Label.FormattedText = (changeColorFormat || lastStaticFormat != null) && clickable && changeFontSizeProperties != null ? value.Deserialize(formatted ? [.. formats] : formats) : value;
                    });
                });
            }

            if (updater != null)
            {
                // Ties the listener's removal to partial disappearance, so it doesn't outlive the
                // page.
                partialDisappearance += () => EventBroker.OptionUpdated.Detach(this, updater);
            }
        }
    }

    /// <summary>
    /// Current column count, starting at 3. It changes only through ChangeOptionsInARow.
    /// </summary>
    public int OptionsInARow { get; set; } = 3;

    public int DesiredOptionsInARow => desiredOptionsInARow;

    public double MaxOptionsInARowHeight => maxOptionsInARowHeight;

    public double MaxOptionsInARowWidth => maxOptionsInARowWidth;

    public event EventHandler OptionsDisplayColumnsChanged;

    public void SetOptionsInARow(int amount, double flexibleWidth, double flexibleHeight, double fixedWidth, double fixedHeight)
    {
        desiredOptionsInARow = amount;
        // With one per row, width is flexible and height is fixed. With more, width is fixed and
        // height is flexible.
        maxOptionsInARowWidth = amount == 1 ? flexibleWidth : fixedWidth;
        maxOptionsInARowHeight = amount == 1 ? fixedHeight : flexibleHeight;
    }

    public void ChangeOptionsInARow(int amount)
    {
        OptionsInARow = amount;
        // Tells listeners that the column count changed, after OptionsInARow is updated.
        OptionsDisplayColumnsChanged?.Invoke(this, EventArgs.Empty);
    }

    private sealed partial class OptionItemAccessors
    {
        private static (FormattedString, bool) GetFormattedText(ActionMultipleChoiceOptionItem option)
        {
            if (option != null)
            {
                return (option.FormattedText, true);
            }

            // For a null option this is (null, false).
            return default;
        }

        private static void SetFormattedText(ActionMultipleChoiceOptionItem option, FormattedString formattedText)
        {
            // A null option is ignored and nothing is set.
            if (option != null)
            {
                option.FormattedText = formattedText;
            }
        }

        private static object AsObject(ActionMultipleChoiceOptionItem option)
        {
            return option;
        }
    }
}
