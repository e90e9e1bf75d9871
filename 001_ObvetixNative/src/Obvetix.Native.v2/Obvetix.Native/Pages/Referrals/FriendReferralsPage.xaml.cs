/*
 * Builds in code the layout for one referral row: a fixed-size grid of three bordered cells
 * holding member details, approval status and points. Colours come from resources looked up by
 * key, first on the page and then on the application. Row text binds to the row's binding context,
 * while the "joined" caption binds to the page's ViewModel. Labels bind their background to the
 * grid's, so they follow the row colour.
 */
using Obvetix.Native.Core.Elements;
using Obvetix.Native.ViewModels.Menu;

using Microsoft.Maui;
using Microsoft.Maui.Controls;
using Microsoft.Maui.Graphics;
using PancakeBorder = Maui.PancakeView.Border;
using PancakeFrame = Maui.PancakeView.PancakeView;
namespace Obvetix.Native.Pages.Referrals;

public partial class FriendReferralsPage : BaseContentPage<FriendReferralsViewModel>
{
	private object LoadReferralRowTemplate()
	{
		// Page resources win over application resources with the same key; null comes back when
		// neither dictionary holds the key.
		object FindResource(string key)
		{
			if (Resources != null && Resources.TryGetValue(key, out var value))
			{
				return value;
			}
			if (Application.Current?.Resources != null && Application.Current.Resources.TryGetValue(key, out value))
			{
				return value;
			}
			return null;
		}

		// The column widths add up to the requested width: 158 + 87 + 98 = 343.
		var grid = new Grid
		{
			RowSpacing = 0.0,
			ColumnSpacing = 0.0,
			WidthRequest = 343.0,
			HeightRequest = 65.0,
			ColumnDefinitions =
			{
				new ColumnDefinition(new GridLength(158.0)),
				new ColumnDefinition(new GridLength(87.0)),
				new ColumnDefinition(new GridLength(98.0))
			}
		};
		grid.SetValue(VisualElement.BackgroundColorProperty, FindResource("DarkBlue"));

		// Every cell sits in row 0 of the grid and gets a 1-unit border whose colour comes from a
		// resource.
		PancakeFrame CreateCell(int column)
		{
			var border = new PancakeBorder();
			border.SetValue(PancakeBorder.ThicknessProperty, 1);
			border.SetValue(PancakeBorder.ColorProperty, FindResource("TableRowPancakeViewBorder"));

			var cell = new PancakeFrame();
			cell.SetValue(Grid.RowProperty, 0);
			cell.SetValue(Grid.ColumnProperty, column);
			cell.SetValue(PancakeFrame.BorderProperty, border);
			return cell;
		}

		// The text path resolves against the row's binding context, and the background follows the
		// grid's BackgroundColor.
		Label CreateValueLabel(string path)
		{
			var label = new Label
			{
				FontSize = 12.0,
				HorizontalOptions = LayoutOptions.Fill,
				FontFamily = "QuicksandSemiBold",
				HorizontalTextAlignment = TextAlignment.Center,
				VerticalOptions = LayoutOptions.Fill,
				VerticalTextAlignment = TextAlignment.Center
			};
			label.SetBinding(Label.TextProperty, new Binding(path));
			label.SetValue(Label.TextColorProperty, FindResource("White"));
			label.SetBinding(VisualElement.BackgroundColorProperty, new Binding("BackgroundColor", source: grid));
			return label;
		}

		var memberCell = CreateCell(0);

		var memberStack = new VerticalStackLayout
		{
			Spacing = 0.0,
			VerticalOptions = LayoutOptions.CenterAndExpand
		};
		memberStack.SetBinding(VisualElement.BackgroundColorProperty, new Binding("BackgroundColor", source: grid));

		var emailLabel = new Label
		{
			FontSize = 12.0,
			FontFamily = "QuicksandSemiBold",
			HorizontalOptions = LayoutOptions.Fill,
			HorizontalTextAlignment = TextAlignment.Center,
			VerticalOptions = LayoutOptions.Center,
			VerticalTextAlignment = TextAlignment.Center
		};
		emailLabel.SetValue(Label.TextColorProperty, FindResource("White"));
		emailLabel.SetBinding(Label.TextProperty, new Binding("Email"));
		memberStack.Children.Add(emailLabel);

		var joinedLabel = new Label
		{
			FontSize = 12.0,
			FontFamily = "QuicksandMedium",
			HorizontalOptions = LayoutOptions.Fill,
			HorizontalTextAlignment = TextAlignment.Center,
			VerticalOptions = LayoutOptions.Start,
			VerticalTextAlignment = TextAlignment.Start
		};
		joinedLabel.SetValue(Label.TextColorProperty, FindResource("White"));
		// The joined line shows only while DetailInfo.HasJoined is true.
		joinedLabel.SetBinding(VisualElement.IsVisibleProperty, new Binding("DetailInfo.HasJoined"));

		var joinedSpan = new Span();
		// The source is set to the page because the caption lives on the page's ViewModel, not on
		// the row item.
		joinedSpan.SetBinding(Span.TextProperty, new Binding("ViewModel.Joined", source: this));
		var rewardedDateSpan = new Span();
		// The leading space in the format keeps the date apart from the joined caption in the
		// combined text.
		rewardedDateSpan.SetBinding(Span.TextProperty, new Binding("DetailInfo.FormattedRewardedDate", stringFormat: " {0}"));

		var joinedText = new FormattedString();
		joinedText.Spans.Add(joinedSpan);
		joinedText.Spans.Add(rewardedDateSpan);
		joinedLabel.FormattedText = joinedText;
		memberStack.Children.Add(joinedLabel);

		memberCell.Content = memberStack;
		grid.Children.Add(memberCell);

		// The status sits in the 87-unit column and the points in the 98-unit column.
		var statusCell = CreateCell(1);
		statusCell.Content = CreateValueLabel("DetailInfo.ApprovalStatusText");
		grid.Children.Add(statusCell);

		var pointsCell = CreateCell(2);
		pointsCell.Content = CreateValueLabel("DetailInfo.Points");
		grid.Children.Add(pointsCell);

		return grid;
	}
}
