/*
 * Builds, in code, the header view for a grid-rank question. It is a vertical stack whose
 * background, question text and two point-value labels bind to the current item's properties. A
 * preroll link in it binds to the page's view model instead. Styles are looked up by key, first in
 * the page's resources and then in the application's.
 */
using Obvetix.Native.Controls.Fabs;
using Obvetix.Native.Core.Elements;
using Obvetix.Native.Data.Models.UI;
using Obvetix.Native.ViewModels.Actions;
using Obvetix.Native.UITests.Data;
using Microsoft.Maui;
using Microsoft.Maui.Controls;

namespace Obvetix.Native.Pages.Actions;

public partial class ActionGridRankPage : BaseContentPage<ActionGridRankViewModel>
{
	private View LoadQuestionHeaderTemplate()
	{
		var stackLayout = new StackLayout
		{
			Spacing = 0d,
			HorizontalOptions = LayoutOptions.Fill
		};
		stackLayout.SetBinding(VisualElement.BackgroundColorProperty, nameof(ActionGridRankItem.ActionColor));
		// The 44 bottom padding leaves room for the preroll link, whose -28 bottom margin pulls it
		// into that space.
		stackLayout.Padding = new Thickness(16d, 16d, 16d, 44d);

		var questionLabel = new Label();
		questionLabel.SetBinding(Label.FormattedTextProperty, nameof(ActionGridRankItem.FormattedText));
		questionLabel.Style = FindTemplateStyle("MissionQuestion");
		questionLabel.HorizontalOptions = LayoutOptions.Fill;
		questionLabel.Margin = new Thickness(0d, 0d, 0d, 10d);
		stackLayout.Children.Add(questionLabel);

		var topPointLabel = new Label();
		topPointLabel.SetBinding(Label.TextProperty, nameof(ActionGridRankItem.ValuePointTopText));
		topPointLabel.Style = FindTemplateStyle("PointValueLabel");
		stackLayout.Children.Add(topPointLabel);

		var bottomPointLabel = new Label();
		bottomPointLabel.SetBinding(Label.TextProperty, nameof(ActionGridRankItem.ValuePointBottomText));
		bottomPointLabel.Style = FindTemplateStyle("PointValueLabel");
		stackLayout.Children.Add(bottomPointLabel);

		var prerollLink = new ViewLink();
		prerollLink.SetBinding(ViewLink.DisplayTypeProperty, nameof(ActionGridRankViewModel.PrerollDisplayType));
		prerollLink.SetBinding(ViewLink.CommandProperty, nameof(ActionGridRankViewModel.PrerollTappedCommand));
		// Rebinds the link's context to the "ViewModel" property of the element named
		// "actionGridRank", so the link's other bindings resolve against the page view model
		// rather than the row item.
		prerollLink.SetBinding(BindableObject.BindingContextProperty, new Binding("ViewModel", source: this.FindByName("actionGridRank")));
		prerollLink.SetBinding(VisualElement.IsVisibleProperty, nameof(ActionGridRankViewModel.IsPrerollVisible));
		prerollLink.Margin = new Thickness(0d, 16d, 0d, -28d);
		prerollLink.AutomationId = Automation.GridRankQuestionPage_PrerollViewLink;
		stackLayout.Children.Add(prerollLink);

		return stackLayout;
	}

	private Style FindTemplateStyle(string key)
	{
		// Page resources win over application resources. A found value that isn't a Style yields
		// null.
		if (Resources.TryGetValue(key, out var value))
			return value as Style;

		object appValue = null;
		if (Application.Current != null && Application.Current.Resources.TryGetValue(key, out appValue))
			return appValue as Style;

		// The key is missing at both levels, so callers assign a null style.
		return null;
	}
}
