/*
 * Builds in code one row of a referral table: a 343-wide, single-row grid whose three bordered
 * cells show an email with an optional joined line, an approval status and points. Most text binds
 * to the row's binding context, but the "joined" prefix binds to this fragment's ViewModel. Colors
 * are looked up by key through FindResource, which tries this element, then its parents, then the
 * application.
 */
using Microsoft.Maui;
using Microsoft.Maui.Controls;
using Pancake = Maui.PancakeView;

namespace Obvetix.Native.Pages.Fragments.Dashboard.Settings;

public partial class SettingsFriendReferralsFragment : SettingsDashboardFragment
{

	/// <summary>
	/// Each call creates a new grid and new children, so no view is shared between rows.
	/// </summary>
	object LoadDataTemplate()
	{
		var grid = new Grid
		{
			RowSpacing = 0,
			ColumnSpacing = 0,
			WidthRequest = 343,
			HeightRequest = 65,
			ColumnDefinitions =
			{
				new ColumnDefinition(new GridLength(158)),
				new ColumnDefinition(new GridLength(87)),
				new ColumnDefinition(new GridLength(98))
			}
		};
		grid.SetValue(VisualElement.BackgroundColorProperty, FindResource("DarkBlue"));

		var emailCell = CreateCell(0);
		var emailStack = new StackLayout
		{
			Spacing = 0,
			VerticalOptions = LayoutOptions.CenterAndExpand
		};
		// A binding is used instead of a copied color, so the stack follows later changes to the
		// grid's background.
		emailStack.SetBinding(VisualElement.BackgroundColorProperty, new Binding("BackgroundColor", source: grid));

		var emailLabel = new Label
		{
			FontSize = 12,
			FontFamily = "QuicksandSemiBold",
			HorizontalOptions = LayoutOptions.Fill,
			HorizontalTextAlignment = TextAlignment.Center,
			VerticalOptions = LayoutOptions.Center,
			VerticalTextAlignment = TextAlignment.Center
		};
		emailLabel.SetValue(Label.TextColorProperty, FindResource("White"));
		emailLabel.SetBinding(Label.TextProperty, "Email");
		emailStack.Children.Add(emailLabel);

		var joinedLabel = new Label
		{
			FontSize = 12,
			FontFamily = "QuicksandMedium",
			HorizontalOptions = LayoutOptions.Fill,
			HorizontalTextAlignment = TextAlignment.Center,
			VerticalOptions = LayoutOptions.Start,
			VerticalTextAlignment = TextAlignment.Start
		};
		joinedLabel.SetValue(Label.TextColorProperty, FindResource("White"));
		// This line appears only for rows whose DetailInfo.HasJoined is true.
		joinedLabel.SetBinding(VisualElement.IsVisibleProperty, "DetailInfo.HasJoined");

		var joinedSpan = new Span();
		// The source is this fragment, not the row item, so every row shows the same prefix text.
		joinedSpan.SetBinding(Span.TextProperty, new Binding("ViewModel.Joined", source: this));
		var rewardedDateSpan = new Span();
		// The leading space in the format keeps the date apart from the prefix span.
		rewardedDateSpan.SetBinding(Span.TextProperty, new Binding("DetailInfo.FormattedRewardedDate", stringFormat: " {0}"));

		var formattedText = new FormattedString();
		formattedText.Spans.Add(joinedSpan);
		formattedText.Spans.Add(rewardedDateSpan);
		joinedLabel.FormattedText = formattedText;
		emailStack.Children.Add(joinedLabel);

		emailCell.Content = emailStack;
		grid.Children.Add(emailCell);

		var statusCell = CreateCell(1);
		statusCell.Content = CreateValueLabel("DetailInfo.ApprovalStatusText", grid);
		grid.Children.Add(statusCell);

		var pointsCell = CreateCell(2);
		pointsCell.Content = CreateValueLabel("DetailInfo.Points", grid);
		grid.Children.Add(pointsCell);

		return grid;
	}

	Pancake.PancakeView CreateCell(int column)
	{
		var border = new Pancake.Border();
		border.SetValue(Pancake.Border.ThicknessProperty, 1);
		border.SetValue(Pancake.Border.ColorProperty, FindResource("TableRowPancakeViewBorder"));

		var cell = new Pancake.PancakeView();
		// The grid has no row definitions, so row 0 is its only row.
		Grid.SetRow(cell, 0);
		Grid.SetColumn(cell, column);
		cell.SetValue(Pancake.PancakeView.BorderProperty, border);
		return cell;
	}

	Label CreateValueLabel(string path, Grid grid)
	{
		var label = new Label
		{
			FontSize = 12,
			HorizontalOptions = LayoutOptions.Fill,
			FontFamily = "QuicksandSemiBold",
			HorizontalTextAlignment = TextAlignment.Center,
			VerticalOptions = LayoutOptions.Fill,
			VerticalTextAlignment = TextAlignment.Center
		};
		label.SetBinding(Label.TextProperty, path);
		label.SetValue(Label.TextColorProperty, FindResource("White"));
		// Unlike the first cell's labels, this one fills the cell vertically and takes on the
		// grid's background.
		label.SetBinding(VisualElement.BackgroundColorProperty, new Binding("BackgroundColor", source: grid));
		return label;
	}

	object FindResource(string key)
	{
		// The nearest element holding the key wins, so a resource on this fragment overrides one
		// with the same key on a parent.
		for (Element element = this; element != null; element = element.Parent)
		{
			if (element is VisualElement visualElement && visualElement.Resources.TryGetValue(key, out var value))
				return value;
		}

		if (Application.Current != null && Application.Current.Resources.TryGetValue(key, out var appValue))
			return appValue;

		// When no dictionary holds the key, the caller receives null as the value to set.
		return null;
	}

}
