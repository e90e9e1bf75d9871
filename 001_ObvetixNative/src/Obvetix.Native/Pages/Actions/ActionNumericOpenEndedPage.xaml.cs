/*
 * Builds a numeric open-ended question screen in code and binds every control to the view model
 * that the constructor looks up for the action. A horizontal and a vertical numeric entry both
 * write to Response, and IsVerticalNumericLayout shows only one of them at a time.
 */
using System;
using Obvetix.Native.Core;
using Obvetix.Native.Core.Elements;
using Obvetix.Native.ViewModels.Actions;
using Microsoft.Maui;
using Microsoft.Maui.Controls; 
using Microsoft.Maui.Controls.Xaml;
using Microsoft.Maui.Layouts;
using Obvetix.Native.Data.Models.UI;
using Microsoft.Maui.Controls.Shapes;
using Microsoft.Maui.Graphics;
using Microsoft.Maui.Platform;
using Suzy.SDK.Models;

namespace Obvetix.Native.Pages.Actions
{
    public partial class ActionNumericOpenEndedPage : BaseContentPage<ActionOpenEndedViewModel>
    {
        public ActionNumericOpenEndedPage(ActionViewModel<ActionRouteInfo> model, ActionMetadataViewModel viewModel) : base(viewModel)
        {
            InitializeComponent();

            // The cast throws if the looked-up view model is not an ActionOpenEndedViewModel.
            BindingContext = (ActionOpenEndedViewModel) Instance.GetViewModelForAction((ActionSlim) model.Action);
            Title = string.Empty;
        }

        private void InitializeComponent()
        {
            // Header with mission progress and navigation actions
            var header = new Grid();
            header.SetBinding(VisualElement.BackgroundColorProperty, nameof(ActionOpenEndedViewModel.ActionColor));

            var progress = new Label();
            progress.SetBinding(VisualElement.IsVisibleProperty, nameof(ActionOpenEndedViewModel.ShouldShowMissionProgress));
            progress.SetBinding(Label.TextProperty, new MultiBinding
            {
                Bindings =
                {
                    new Binding(nameof(ActionOpenEndedViewModel.CompletedActionStepsCount)),
                    new Binding(nameof(ActionOpenEndedViewModel.TotalActionCount))
                },
                StringFormat = "{0} / {1}"
            });
            progress.SetBinding(Label.TextColorProperty, nameof(ActionOpenEndedViewModel.ProgressColor));

            var skipButton = new Button();
            skipButton.SetBinding(Button.CommandProperty, nameof(ActionOpenEndedViewModel.SkipCommand));
            skipButton.SetBinding(VisualElement.IsVisibleProperty, nameof(ActionOpenEndedViewModel.IsSkipVisible));

            var doublePointsLabel = new Label();
            doublePointsLabel.SetBinding(VisualElement.IsVisibleProperty, nameof(ActionOpenEndedViewModel.IsDoublePointsSurvey));
            doublePointsLabel.SetBinding(Label.TextProperty, nameof(ActionOpenEndedViewModel.Text_Double_Point_Survey));

            var profileHeaderLabel = new Label();
            profileHeaderLabel.SetBinding(Label.TextProperty, nameof(ActionOpenEndedViewModel.Text_Profile_Question_Header));
            profileHeaderLabel.SetBinding(VisualElement.IsVisibleProperty, nameof(ActionOpenEndedViewModel.IsProfileSurvey));

            var flagButton = new Button();
            flagButton.SetBinding(Button.CommandProperty, nameof(ActionOpenEndedViewModel.FlagMissionCommand));

            var cancelButton = new Button();
            cancelButton.SetBinding(Button.CommandProperty, nameof(ActionOpenEndedViewModel.CancelCommand));
            flagButton.SetBinding(Button.TextColorProperty, nameof(ActionOpenEndedViewModel.ActionColor));
            cancelButton.SetBinding(Button.TextColorProperty, nameof(ActionOpenEndedViewModel.ActionColor));

            header.Add(new HorizontalStackLayout { Children = { cancelButton, progress, flagButton, skipButton } });

            // Question
            var questionLabel = new Label();
            questionLabel.SetBinding(Label.FormattedTextProperty, nameof(ActionOpenEndedViewModel.QuestionText));

            var prerollButton = new Button();
            prerollButton.SetBinding(Button.CommandParameterProperty, nameof(ActionOpenEndedViewModel.PrerollDisplayType));
            prerollButton.SetBinding(Button.CommandProperty, nameof(ActionOpenEndedViewModel.PrerollTappedCommand));
            prerollButton.SetBinding(VisualElement.IsVisibleProperty, nameof(ActionOpenEndedViewModel.IsPrerollVisible));

            // Horizontal numeric input
            var horizontalLayout = new VerticalStackLayout();
            var hideWhenVertical = new DataTrigger(typeof(VerticalStackLayout))
            {
                Binding = new Binding(nameof(ActionOpenEndedViewModel.IsVerticalNumericLayout)),
                Value = true
            };
            hideWhenVertical.Setters.Add(new Setter { Property = VisualElement.IsVisibleProperty, Value = false });
            horizontalLayout.Triggers.Add(hideWhenVertical);

            var leadingLabel = new Label();
            leadingLabel.SetBinding(Label.TextProperty, "Action.open_ended.numeric_leading_text");

            var responseEntry = new Entry { Keyboard = Keyboard.Numeric };
            responseEntry.SetBinding(Entry.PlaceholderProperty, "Action.open_ended.placeholder");
            responseEntry.SetBinding(Entry.TextProperty, nameof(ActionOpenEndedViewModel.Response));

            var trailingLabel = new Label();
            trailingLabel.SetBinding(Label.TextProperty, "Action.open_ended.numeric_trailing_text");

            var informationLabel = new Label();
            informationLabel.SetBinding(Label.TextProperty, nameof(ActionOpenEndedViewModel.NumericInformationMessage));

            var errorLabel = new Label();
            errorLabel.SetBinding(Label.TextProperty, nameof(ActionOpenEndedViewModel.ResponseErrorMessage));

            horizontalLayout.Add(new HorizontalStackLayout { Children = { leadingLabel, responseEntry, trailingLabel } });
            horizontalLayout.Add(informationLabel);
            horizontalLayout.Add(errorLabel);

            // Vertical numeric input
            var verticalLayout = new VerticalStackLayout();
            verticalLayout.SetBinding(VisualElement.IsVisibleProperty, nameof(ActionOpenEndedViewModel.IsVerticalNumericLayout));

            var verticalLeadingLabel = new Label();
            verticalLeadingLabel.SetBinding(Label.TextProperty, "Action.open_ended.numeric_leading_text");

            var verticalEntry = new Entry { Keyboard = Keyboard.Numeric };
            verticalEntry.SetBinding(Entry.PlaceholderProperty, "Action.open_ended.placeholder");
            verticalEntry.SetBinding(Entry.TextProperty, nameof(ActionOpenEndedViewModel.Response));

            verticalLayout.Add(verticalLeadingLabel);
            verticalLayout.Add(verticalEntry);

            Content = new ScrollView
            {
                Content = new VerticalStackLayout
                {
                    Children =
                    {
                        header,
                        doublePointsLabel,
                        profileHeaderLabel,
                        questionLabel,
                        prerollButton,
                        horizontalLayout,
                        verticalLayout
                    }
                }
            };
        }

        /// <summary>
        /// Stores the new value as text in Response, the property both entries bind to.
        /// </summary>
        private void NumericA_ValueChanged(object sender, ValueChangedEventArgs e)
        {
            var sldr = (ActionOpenEndedViewModel) BindingContext;
            sldr.Response = e.NewValue.ToString();
        }
        private void NumericB_ValueChanged(object sender, ValueChangedEventArgs e)
        {
            var sldr = (ActionOpenEndedViewModel) BindingContext;
            sldr.Response = e.NewValue.ToString();
        }
    }
}
