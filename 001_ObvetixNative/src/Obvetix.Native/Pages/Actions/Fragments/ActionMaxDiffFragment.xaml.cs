/*
 * Builds the max-diff view in code, registering a local label style and template selectors first,
 * then an answer list bound to Rows and an error row whose opacity follows HasValidationError.
 */
using Obvetix.Native.Core;
using Obvetix.Native.Core.Elements;
using Obvetix.Native.Pages.Actions;
using Obvetix.Native.ViewModels.Actions;
using Microsoft.Maui;
using Microsoft.Maui.Controls;
using Microsoft.Maui.Controls.Internals;
using Microsoft.Maui.Controls.Xaml;

namespace Obvetix.Native.Pages.Actions.Fragments
{
    public partial class ActionMaxDiffFragment : BaseActionContentView
    {
        private ActionMaxDiffFragment maxDiffFragment;
        private StackLayout answers;
        private StackLayout error;

        private void InitializeComponent()
        {
            INameScope nameScope = NameScope.GetNameScope(this) ?? new NameScope();
            NameScope.SetNameScope(this, nameScope);
            nameScope.RegisterName("maxDiffFragment", this);
            StyleId ??= "maxDiffFragment";
            maxDiffFragment = this;

            var fontAttributeLabelStyle = new Style(typeof(Label))
            {
                BasedOn = (Style)FindResource("BodyCopy")
            };
            fontAttributeLabelStyle.Setters.Add(new Setter { Property = Label.TextColorProperty, Value = new DynamicResource("ThemeText") });
            fontAttributeLabelStyle.Setters.Add(new Setter { Property = Label.HorizontalTextAlignmentProperty, Value = TextAlignment.Start });
            fontAttributeLabelStyle.Setters.Add(new Setter { Property = View.VerticalOptionsProperty, Value = LayoutOptions.Center });
            Resources.Add("FontAttributeLabelStyle", fontAttributeLabelStyle);

            var textSelectTemplate = new DataTemplate(LoadTextSelectTemplate);
            Resources.Add("textSelectTemplate", textSelectTemplate);
            var imageSelectTemplate = new DataTemplate(LoadImageSelectTemplate);
            Resources.Add("imageSelectTemplate", imageSelectTemplate);
            Resources.Add("maxDiffRowTemplateSelector", new MaxDiffRowTemplateSelector
            {
                TextSelectTemplate = textSelectTemplate,
                ImageSelectTemplate = imageSelectTemplate
            });

            var lowColumnTemplate = new DataTemplate(LoadLowColumnTemplate);
            Resources.Add("lowColumnTemplate", lowColumnTemplate);
            var highColumnTemplate = new DataTemplate(LoadHighColumnTemplate);
            Resources.Add("highColumnTemplate", highColumnTemplate);
            Resources.Add("maxDiffColumnTemplateSelector", new MaxDiffColumnTemplateSelector
            {
                LowSelectTemplate = lowColumnTemplate,
                HighSelectTemplate = highColumnTemplate
            });

            var content = new StackLayout();

            answers = new StackLayout
            {
                VerticalOptions = LayoutOptions.Fill,
                Spacing = 16,
                Padding = new Thickness(0, 12)
            };
            nameScope.RegisterName("answers", answers);
            answers.StyleId ??= "answers";
            answers.SetBinding(BindableLayout.ItemsSourceProperty, nameof(ActionMaxDiffViewModel.Rows));
            answers.SetValue(BindableLayout.ItemTemplateSelectorProperty, FindResource("maxDiffRowTemplateSelector"));
            content.Children.Add(answers);

            error = new StackLayout
            {
                Spacing = 0,
                Margin = new Thickness(17.5, 6.5, 0, 20),
                Orientation = StackOrientation.Horizontal
            };
            nameScope.RegisterName("error", error);
            error.StyleId ??= "error";
            error.SetBinding(VisualElement.OpacityProperty, new Binding(nameof(ActionMaxDiffViewModel.HasValidationError), converter: (IValueConverter)FindResource("BoolToBinaryConverter")));

            var errorIcon = new Label
            {
                FontFamily = "ObveTixIcon",
                Text = ObveTixIcons.ExclamationCircle
            };
            errorIcon.SetValue(Label.TextColorProperty, FindResource("ColorRed"));
            errorIcon.Margin = new Thickness(0, 1, 9.5, 0);
            errorIcon.HorizontalOptions = LayoutOptions.Start;
            errorIcon.VerticalOptions = LayoutOptions.Center;
            error.Children.Add(errorIcon);

            var errorText = new Label();
            errorText.SetBinding(Label.TextProperty, nameof(ActionMaxDiffViewModel.ValidationErrorFormattedText));
            errorText.SetValue(VisualElement.StyleProperty, FindResource("CaptionSmall"));
            errorText.SetValue(Label.TextColorProperty, FindResource("ColorRed"));
            errorText.HorizontalOptions = LayoutOptions.Start;
            errorText.VerticalOptions = LayoutOptions.Start;
            errorText.VerticalTextAlignment = TextAlignment.Start;
            error.Children.Add(errorText);

            content.Children.Add(error);

            Content = content;
        }

        /// <summary>
        /// Checks this view's own resources before the application's, so local selectors must be
        /// added before they are looked up.
        /// </summary>
        private object FindResource(string key)
        {
            if (Resources.TryGetValue(key, out var value))
                return value;
            return Application.Current.Resources[key];
        }
    }
}
