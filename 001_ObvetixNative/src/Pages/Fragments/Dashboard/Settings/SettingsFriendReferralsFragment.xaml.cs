/*
 * Builds in code the row template for a three-column referral table: one member's e-mail and
 * joined date, approval status, and points. Each cell is a bordered PancakeView whose labels bind
 * to paths on the row item it is bound to, and colours come from resource keys looked up through
 * GetStaticResource. Inner elements bind their background to the grid's BackgroundColor, so
 * recolouring the grid recolours the whole row.
 */
using Maui.PancakeView;
using Microsoft.Maui;
using Microsoft.Maui.Controls;
using PancakeBorder = Maui.PancakeView.Border;

namespace Obvetix.Native.Pages.Fragments.Dashboard.Settings;

public partial class SettingsFriendReferralsFragment : SettingsDashboardFragment
{
    /// <summary>
    /// The returned grid has no BindingContext of its own, so relative paths such as "Email" and
    /// "DetailInfo.Points" resolve against whatever item it inherits.
    /// </summary>
    private object LoadReferralRowTemplate()
    {
        // The column widths 158 + 87 + 98 add up to 343, the WidthRequest, so the three cells fill
        // the row exactly with no spacing.
        var grid = new Grid
        {
            StyleId = "grid",
            RowSpacing = 0,
            ColumnSpacing = 0,
            WidthRequest = 343,
            HeightRequest = 65,
            ColumnDefinitions = new ColumnDefinitionCollection(
                new ColumnDefinition(new GridLength(158)),
                new ColumnDefinition(new GridLength(87)),
                new ColumnDefinition(new GridLength(98)))
        };
        // If the key is found in neither dictionary, GetStaticResource returns null and that null
        // is what gets set here.
        grid.SetValue(VisualElement.BackgroundColorProperty, GetStaticResource("DarkBlue"));

        // Member e-mail and joined date
        var emailCell = new PancakeView
        {
            CornerRadius = new CornerRadius(0, 0, 10, 0),
            Border = CreateRowBorder()
        };
        Grid.SetRow(emailCell, 0);
        Grid.SetColumn(emailCell, 0);

        var emailStack = new StackLayout
        {
            Spacing = 0,
            VerticalOptions = LayoutOptions.CenterAndExpand
        };
        // Binding to the grid rather than setting a colour lets the stack follow any later change
        // to the row's background.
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
        emailLabel.SetValue(Label.TextColorProperty, GetStaticResource("White"));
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
        joinedLabel.SetValue(Label.TextColorProperty, GetStaticResource("White"));
        // The whole joined line, both spans included, is hidden unless the row item's
        // DetailInfo.HasJoined is true.
        joinedLabel.SetBinding(VisualElement.IsVisibleProperty, "DetailInfo.HasJoined");

        var joinedSpan = new Span();
        // The explicit source makes this span read the page's ViewModel.Joined text instead of a
        // path on the row item, so every row shows the same caption.
        joinedSpan.SetBinding(Span.TextProperty, new Binding("ViewModel.Joined", source: referralsPage));
        var rewardedDateSpan = new Span();
        // The " {0}" format puts a space in front of the date, so it reads as "<Joined text>
        // <date>" right after the first span.
        rewardedDateSpan.SetBinding(Span.TextProperty, new Binding("DetailInfo.FormattedRewardedDate", stringFormat: " {0}"));

        var joinedText = new FormattedString();
        joinedText.Spans.Add(joinedSpan);
        joinedText.Spans.Add(rewardedDateSpan);
        joinedLabel.FormattedText = joinedText;
        emailStack.Children.Add(joinedLabel);

        emailCell.Content = emailStack;
        grid.Children.Add(emailCell);

        // Approval status
        var statusCell = new PancakeView
        {
            Border = CreateRowBorder()
        };
        Grid.SetRow(statusCell, 0);
        Grid.SetColumn(statusCell, 1);

        var statusLabel = new Label
        {
            FontSize = 12,
            HorizontalOptions = LayoutOptions.Fill,
            FontFamily = "QuicksandSemiBold",
            HorizontalTextAlignment = TextAlignment.Center,
            VerticalOptions = LayoutOptions.Fill,
            VerticalTextAlignment = TextAlignment.Center
        };
        statusLabel.SetBinding(Label.TextProperty, "DetailInfo.ApprovalStatusText");
        statusLabel.SetValue(Label.TextColorProperty, GetStaticResource("White"));
        statusLabel.SetBinding(VisualElement.BackgroundColorProperty, new Binding("BackgroundColor", source: grid));

        statusCell.Content = statusLabel;
        grid.Children.Add(statusCell);

        // Points
        var pointsCell = new PancakeView
        {
            CornerRadius = new CornerRadius(0, 0, 0, 10),
            Border = CreateRowBorder()
        };
        Grid.SetRow(pointsCell, 0);
        Grid.SetColumn(pointsCell, 2);

        var pointsLabel = new Label
        {
            FontSize = 12,
            HorizontalOptions = LayoutOptions.Fill,
            FontFamily = "QuicksandSemiBold",
            HorizontalTextAlignment = TextAlignment.Center,
            VerticalOptions = LayoutOptions.Fill,
            VerticalTextAlignment = TextAlignment.Center
        };
        pointsLabel.SetBinding(Label.TextProperty, "DetailInfo.Points");
        pointsLabel.SetValue(Label.TextColorProperty, GetStaticResource("White"));
        pointsLabel.SetBinding(VisualElement.BackgroundColorProperty, new Binding("BackgroundColor", source: grid));

        pointsCell.Content = pointsLabel;
        grid.Children.Add(pointsCell);

        return grid;
    }

    /// <summary>
    /// Each call returns a new Border, so no two cells share one instance.
    /// </summary>
    private PancakeBorder CreateRowBorder()
    {
        var border = new PancakeBorder { Thickness = 1 };
        border.SetValue(PancakeBorder.ColorProperty, GetStaticResource("TableRowPancakeViewBorder"));
        return border;
    }

    private object GetStaticResource(string key)
    {
        // The page's own resources are checked first, so a key defined there wins over the same
        // key in the application dictionary.
        if (Resources != null && Resources.TryGetValue(key, out var value))
            return value;
        if (Application.Current?.Resources != null && Application.Current.Resources.TryGetValue(key, out value))
            return value;
        // A missing key gives null rather than an exception, and callers pass that null straight
        // into SetValue.
        return null;
    }
}
