/*
 * Builds the item template for each option on a multiple-choice action page. Each option is a
 * padded stack tinted by the item's colour, holding the item's formatted question text and a
 * preroll link. The link's bindings are redirected to the page's view model. The label's style is
 * looked up by key through FindStyle.
 */
using Obvetix.Native.Controls.Fabs;
using Obvetix.Native.Core.Elements;
using Obvetix.Native.Data.Models.UI;
using Obvetix.Native.UITests.Data;
using Obvetix.Native.ViewModels.Actions;
using Obvetix.Native.ViewModels.Interfaces;
using Microsoft.Maui;
using Microsoft.Maui.Controls;

namespace Obvetix.Native.Pages.Actions;

public partial class ActionMultipleChoicePage : BaseContentPage<ActionMultipleChoiceViewModel>, IImageChoiceVisual
{
    /// <summary>
    /// The factory runs once per displayed item, so every option gets its own layout, label and
    /// link.
    /// </summary>
    private DataTemplate CreateOptionItemTemplate() => new DataTemplate(() =>
    {
        var layout = new StackLayout
        {
            Spacing = 0,
            HorizontalOptions = LayoutOptions.Fill
        };
        layout.SetBinding(VisualElement.BackgroundColorProperty, nameof(ActionMultipleChoiceOptionItem.ActionColor));
        layout.Padding = new Thickness(16, 16, 16, 16);

        var questionLabel = new Label();
        questionLabel.SetBinding(Label.FormattedTextProperty, nameof(ActionMultipleChoiceOptionItem.FormattedText));
        questionLabel.Style = FindStyle("MissionQuestion");
        questionLabel.HorizontalOptions = LayoutOptions.Fill;
        questionLabel.Margin = new Thickness(0, 0, 0, 16);
        layout.Children.Add(questionLabel);

        var prerollLink = new ViewLink();
        prerollLink.SetBinding(ViewLink.DisplayTypeProperty, nameof(ActionMultipleChoiceViewModel.PrerollDisplayType));
        prerollLink.SetBinding(ViewLink.CommandProperty, nameof(ActionMultipleChoiceViewModel.PrerollTappedCommand));
        prerollLink.SetBinding(ViewLink.IsLinkVisibleProperty, nameof(ActionMultipleChoiceViewModel.IsPrerollVisible));
        prerollLink.VerticalOptions = LayoutOptions.EndAndExpand;
        prerollLink.HorizontalOptions = LayoutOptions.Start;
        prerollLink.Margin = new Thickness(0, 16, 0, 0);
        // Rebinds the link's context to the page's ViewModel property, so the three bindings above
        // resolve against the view model instead of the option item the link would otherwise
        // inherit.
        prerollLink.SetBinding(BindableObject.BindingContextProperty, new Binding("ViewModel", source: this));
        prerollLink.AutomationId = Automation.MultipleChoiceQuestionPage_PrerollViewLink;
        layout.Children.Add(prerollLink);

        return layout;
    });

    /// <summary>
    /// Page resources win over application resources. A missing key, or a value that is not a
    /// Style, yields null.
    /// </summary>
    private Style FindStyle(string key)
    {
        if (Resources.TryGetValue(key, out var value))
            return value as Style;
        // The null check lets the lookup fall through to null when no current application exists.
        if (Application.Current != null && Application.Current.Resources.TryGetValue(key, out value))
            return value as Style;
        return null;
    }
}
