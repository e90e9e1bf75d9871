/*
 * Builds the custom-grid question page's view tree in code. A progress bar, a colored header and a
 * scrolling question area sit in a three-row grid, with the instruction label and submit controls
 * layered over the scroll row. Views bind to view-model properties by name.
 */
using Obvetix.Native.Controls;
using Obvetix.Native.Controls.Animations;
using Obvetix.Native.Controls.Fabs;
using Obvetix.Native.Core.Elements;
using Obvetix.Native.Pages.Actions.Visuals;
using Obvetix.Native.UITests.Data;
using Obvetix.Native.ViewModels.Actions;
using SkiaSharp.Extended.UI.Controls.Converters;
using Grid = Microsoft.Maui.Controls.Grid;
using ProgressBar = Obvetix.Native.Controls.ProgressBars.ProgressBar;

namespace Obvetix.Native.Pages.Actions;

public partial class ActionCustomGridPage : BaseContentPage<ActionCustomGridViewModel>, ICustomGridVisual
{
    private ActionCustomGridPage customGridPage;
    private ScrollView scrollContainer;
    private Grid questionContainer;
    private StackLayout rowStack;
    private Label instructionLabel;
    private LottieAnimation progressAnimation;
    private LottieAnimation startingAnimation;
    /// <summary>
    /// Spans the first two root rows and is added last, so it draws over the progress bar and
    /// header.
    /// </summary>
    private BoxView vwOverlay;

    private static object FindResource(string key)
    {
        // Returns null when there is no current application or the key is absent.
        return Application.Current?.Resources.TryGetValue(key, out var value) == true ? value : null;
    }

    private void InitializeComponent()
    {
        customGridPage = this;
        BackgroundColor = (Color)FindResource("Black");

        var rootGrid = new Grid
        {
            RowSpacing = 0,
            RowDefinitions =
            {
                new RowDefinition(GridLength.Auto),
                new RowDefinition(new GridLength(48)),
                new RowDefinition(GridLength.Star)
            },
            AutomationId = Automation.CustomGridQuestionPage
        };

        var missionProgressBar = new ProgressBar();
        Grid.SetRow(missionProgressBar, 0);
        missionProgressBar.SetBinding(VisualElement.IsVisibleProperty, "ShouldShowMissionProgress");
        missionProgressBar.SetBinding(ProgressBar.TotalProgressProperty, "TotalActionCount");
        missionProgressBar.SetBinding(ProgressBar.CurrentProgressProperty, "CompletedActionStepsCount");
        missionProgressBar.SetValue(ProgressBar.BackgroundProgressColorProperty, FindResource("ThemeAccent"));
        missionProgressBar.SetBinding(ProgressBar.ProgressColorProperty, "ProgressColor");
        rootGrid.Children.Add(missionProgressBar);

        var headerGrid = new Grid
        {
            RowSpacing = 0,
            ColumnSpacing = 0,
            ColumnDefinitions =
            {
                new ColumnDefinition(GridLength.Star),
                new ColumnDefinition(new GridLength(36)),
                new ColumnDefinition(new GridLength(24))
            },
            Padding = new Thickness(16, 0)
        };
        Grid.SetRow(headerGrid, 1);
        headerGrid.SetBinding(VisualElement.BackgroundColorProperty, "ActionColor");

        var skipControl = new SkipControl
        {
            HorizontalOptions = LayoutOptions.Start,
            VerticalOptions = LayoutOptions.Center,
            AutomationId = Automation.CustomGridQuestionPage_SkipButton
        };
        Grid.SetRow(skipControl, 0);
        Grid.SetColumn(skipControl, 0);
        skipControl.SetBinding(SkipControl.CommandProperty, "SkipCommand");
        skipControl.SetBinding(VisualElement.IsVisibleProperty, "IsSkipVisible");
        headerGrid.Children.Add(skipControl);

        var doublePointsGrid = new Grid
        {
            HorizontalOptions = LayoutOptions.Start,
            ColumnDefinitions =
            {
                new ColumnDefinition(new GridLength(24)),
                new ColumnDefinition(GridLength.Star)
            },
            ColumnSpacing = 10
        };
        Grid.SetRow(doublePointsGrid, 0);
        Grid.SetColumn(doublePointsGrid, 0);
        doublePointsGrid.SetBinding(VisualElement.IsVisibleProperty, "IsDoublePointsSurvey");
        doublePointsGrid.Triggers.Add(new DataTrigger(typeof(Grid))
        {
            Binding = new Binding("IsSkipVisible"),
            Value = "True",
            Setters =
            {
                new Setter { Property = View.MarginProperty, Value = new Thickness(16, 0, 0, 0) }
            }
        });

        var doublePointsIcon = new Image
        {
            Source = ImageSource.FromFile("ic_double_point.png"),
            Aspect = Aspect.AspectFit
        };
        Grid.SetColumn(doublePointsIcon, 0);
        doublePointsGrid.Children.Add(doublePointsIcon);

        var doublePointsLabel = new Label
        {
            VerticalOptions = LayoutOptions.Center,
            FontFamily = "BarlowMedium",
            FontSize = 14,
            TextColor = (Color)FindResource("White")
        };
        Grid.SetColumn(doublePointsLabel, 1);
        doublePointsLabel.SetBinding(Label.TextProperty, "Text_Double_Point_Survey");
        doublePointsGrid.Children.Add(doublePointsLabel);
        headerGrid.Children.Add(doublePointsGrid);

        var flagIcon = new Image
        {
            Source = ImageSource.FromFile("flag_icon.png"),
            HorizontalOptions = LayoutOptions.Start,
            VerticalOptions = LayoutOptions.Center,
            HeightRequest = 24,
            WidthRequest = 24,
            AutomationId = Automation.FlagMissionIcon
        };
        Grid.SetColumn(flagIcon, 1);
        var flagTapGesture = new TapGestureRecognizer();
        flagTapGesture.SetBinding(TapGestureRecognizer.CommandProperty, "FlagMissionCommand");
        flagIcon.GestureRecognizers.Add(flagTapGesture);
        headerGrid.Children.Add(flagIcon);

        var closeView = new CloseView
        {
            VerticalOptions = LayoutOptions.Center,
            HorizontalOptions = LayoutOptions.End,
            AutomationId = Automation.CustomGridQuestionPage_CloseButton
        };
        Grid.SetRow(closeView, 0);
        Grid.SetColumn(closeView, 2);
        closeView.SetBinding(CloseView.CommandProperty, "CancelCommand");
        closeView.SetBinding(CloseView.TextColorProperty, "ActionColor");
        headerGrid.Children.Add(closeView);
        rootGrid.Children.Add(headerGrid);

        scrollContainer = new ScrollView();
        Grid.SetRow(scrollContainer, 2);
        scrollContainer.Scrolled += OnScrollContainerScrolled;

        var contentGrid = new Grid
        {
            RowSpacing = 0,
            RowDefinitions =
            {
                new RowDefinition(GridLength.Auto),
                new RowDefinition(new GridLength(48)),
                new RowDefinition(GridLength.Star),
                new RowDefinition(new GridLength(130))
            }
        };

        questionContainer = new Grid
        {
            RowSpacing = 8,
            Padding = new Thickness(16, 30, 16, 10),
            RowDefinitions =
            {
                new RowDefinition(GridLength.Auto),
                new RowDefinition(new GridLength(48))
            }
        };
        Grid.SetRow(questionContainer, 0);
        questionContainer.SetBinding(VisualElement.BackgroundColorProperty, "ActionColor");
        questionContainer.SizeChanged += OnQuestionContainerSizeChanged;

        var questionLabel = new Label
        {
            FontFamily = "BarlowBold",
            VerticalOptions = LayoutOptions.Start,
            TextColor = (Color)FindResource("White")
        };
        Grid.SetRow(questionLabel, 0);
        questionLabel.SetBinding(VisualElement.BackgroundColorProperty, "ActionColor");
        questionLabel.SetBinding(Label.FormattedTextProperty, "QuestionText");
        questionContainer.Children.Add(questionLabel);

        var prerollViewLink = new ViewLink
        {
            AutomationId = Automation.CustomGridQuestionPage_PrerollViewLink
        };
        Grid.SetRow(prerollViewLink, 1);
        prerollViewLink.SetBinding(ViewLink.DisplayTypeProperty, "PrerollDisplayType");
        prerollViewLink.SetBinding(ViewLink.CommandProperty, "PrerollTappedCommand");
        prerollViewLink.SetBinding(ViewLink.IsLinkVisibleProperty, "IsPrerollVisible");
        questionContainer.Children.Add(prerollViewLink);
        contentGrid.Children.Add(questionContainer);

        rowStack = new StackLayout
        {
            BackgroundColor = (Color)FindResource("White"),
            Spacing = 16,
            Padding = new Thickness(16),
            VerticalOptions = LayoutOptions.FillAndExpand
        };
        Grid.SetRow(rowStack, 2);
        rowStack.SetBinding(BindableLayout.ItemsSourceProperty, "Rows");
        BindableLayout.SetItemTemplate(rowStack, new DataTemplate(CreateRowTemplate));
        contentGrid.Children.Add(rowStack);

        var errorGrid = new Grid
        {
            BackgroundColor = Colors.White
        };
        Grid.SetRow(errorGrid, 3);

        var errorLabel = new Label
        {
            VerticalOptions = LayoutOptions.Fill,
            Padding = new Thickness(37, 16, 16, 16),
            HorizontalOptions = LayoutOptions.Fill,
            BackgroundColor = (Color)FindResource("ErrorInstructionBackgroundLightGrey"),
            FontFamily = "BarlowMedium",
            FontSize = 14
        };
        errorLabel.SetBinding(VisualElement.IsVisibleProperty, "HasErrorInstructions");

        var errorText = new FormattedString();
        errorText.Spans.Add(new Span
        {
            Text = "* ",
            TextColor = (Color)FindResource("Red")
        });
        var errorMessageSpan = new Span
        {
            TextColor = (Color)FindResource("ErrorInstructionTextGrey")
        };
        errorMessageSpan.SetBinding(Span.TextProperty, "ErrorText");
        errorText.Spans.Add(errorMessageSpan);
        errorLabel.FormattedText = errorText;
        errorGrid.Children.Add(errorLabel);
        contentGrid.Children.Add(errorGrid);

        scrollContainer.Content = contentGrid;
        rootGrid.Children.Add(scrollContainer);

        instructionLabel = new Label
        {
            BackgroundColor = (Color)FindResource("Black"),
            VerticalOptions = LayoutOptions.Start,
            HorizontalOptions = LayoutOptions.Fill,
            HeightRequest = 48,
            FontFamily = "BarlowMedium",
            FontSize = 16,
            Padding = new Thickness(16, 0, 0, 0),
            VerticalTextAlignment = TextAlignment.Center,
            TextColor = (Color)FindResource("White")
        };
        Grid.SetRow(instructionLabel, 2);
        instructionLabel.SetBinding(Label.TextProperty, "InstructionText");
        rootGrid.Children.Add(instructionLabel);

        var submitGrid = new Grid
        {
            Margin = new Thickness(0, 0, 23, 20),
            HeightRequest = 75,
            WidthRequest = 75,
            HorizontalOptions = LayoutOptions.End,
            VerticalOptions = LayoutOptions.End
        };
        Grid.SetRow(submitGrid, 2);
        submitGrid.SetBinding(VisualElement.IsVisibleProperty, "IsSubmittable");

        var submitButton = new CheckView
        {
            Style = (Style)FindResource("ActionCheckView"),
            HorizontalOptions = LayoutOptions.Center,
            VerticalOptions = LayoutOptions.Center,
            AutomationId = Automation.CustomGridQuestionPage_SubmitButton
        };
        submitButton.SetBinding(CheckView.CommandProperty, "SubmitCommand");
        submitButton.SetValue(CheckView.IsActiveProperty, true);
        submitButton.SetBinding(VisualElement.IsVisibleProperty,
            new Binding("IsSubmitting", converter: (IValueConverter)FindResource("NegateBoolConverter")));
        submitGrid.Children.Add(submitButton);

        progressAnimation = new LottieAnimation
        {
            HeightRequest = 75,
            WidthRequest = 75,
            HorizontalOptions = LayoutOptions.Center,
            VerticalOptions = LayoutOptions.Center,
            IsVisible = false,
            Margin = new Thickness(-4, -4, 0, 0)
        };
        progressAnimation.SetValue(LottieAnimation.SourceProperty,
            new SKLottieImageSourceConverter().ConvertFromInvariantString("Animations/mission_submit_processing_style_1.json"));
        progressAnimation.SetValue(LottieAnimation.RepeatCountProperty, -1);
        submitGrid.Children.Add(progressAnimation);

        startingAnimation = new LottieAnimation
        {
            HorizontalOptions = LayoutOptions.Center,
            VerticalOptions = LayoutOptions.Center,
            HeightRequest = 75,
            WidthRequest = 75,
            IsVisible = false,
            Margin = new Thickness(-4, -4, 0, 0)
        };
        startingAnimation.SetValue(LottieAnimation.SourceProperty,
            new SKLottieImageSourceConverter().ConvertFromInvariantString("Animations/mission_submit_start_style_1.json"));
        startingAnimation.AnimationCompleted += OnStartingAnimationFinished;
        submitGrid.Children.Add(startingAnimation);
        rootGrid.Children.Add(submitGrid);

        vwOverlay = new BoxView();
        Grid.SetRow(vwOverlay, 0);
        Grid.SetRowSpan(vwOverlay, 2);
        vwOverlay.SetBinding(VisualElement.BackgroundColorProperty, "ActionColor");
        rootGrid.Children.Add(vwOverlay);

        Content = rootGrid;
    }
}
