/*
 * Shows a page bound to the injected view model. Each time the page appears, it adds a loading
 * spinner driven by the view model's IsLoading flag, then runs the rewards command. A header
 * template titles each item group from its HeaderText, using a style looked up on the page first
 * and then application-wide.
 */
using Obvetix.Native.Core.Elements;
using Obvetix.Native.Data.Models.UI;
using Obvetix.Native.UITests.Data;
using Obvetix.Native.ViewModels;
using Microsoft.Maui;
using Microsoft.Maui.Controls;
using Microsoft.Maui.Graphics;
using Microsoft.Maui.Layouts;

namespace Obvetix.Native.Pages.Redeem;

public partial class RedeemSeeAllPage : BaseContentPage<RedeemSeeAllViewModel>
{
	public RedeemSeeAllPage (RedeemSeeAllViewModel viewModel)
	{
		InitializeComponent ();
		BindingContext = viewModel;
	}

	protected override void OnAppearing ()
	{
		base.OnAppearing();
		// Only an AbsoluteLayout root receives the spinner; otherwise it is built but never
		// attached.
		AbsoluteLayout? absolute = Content as AbsoluteLayout;
		var indicator = new ActivityIndicator ();
		indicator.SetBinding (ActivityIndicator.IsVisibleProperty, new Binding ("IsLoading"));
		indicator.SetBinding (ActivityIndicator.IsRunningProperty, new Binding ("IsLoading"));
		indicator.WidthRequest = 200;
		indicator.HeightRequest = 200;
		absolute?.Add (indicator);
		// Only width and height are proportional, so the spinner spans half the layout each way,
		// while X and Y of 0.5 are absolute units.
		AbsoluteLayout.SetLayoutBounds(indicator, new Rect(0.5, 0.5, 0.5, 0.5));
		AbsoluteLayout.SetLayoutFlags(indicator, AbsoluteLayoutFlags.WidthProportional | AbsoluteLayoutFlags.HeightProportional );
		// A high ZIndex draws the spinner above sibling content.
		indicator.ZIndex = 1000;
		((RedeemSeeAllViewModel)BindingContext).GetRewards.ExecuteCommand ();
	}

	private DataTemplate CreateCategoryHeaderTemplate ()
	{
		return new DataTemplate (() =>
		{
			var header = new VerticalStackLayout
			{
				HeightRequest = 48,
				HorizontalOptions = LayoutOptions.FillAndExpand,
				VerticalOptions = LayoutOptions.CenterAndExpand,
				Spacing = 0,
				Margin = new Thickness (0, 0, 0, 0)
			};
			var title = new Label ();
			title.SetBinding (Label.TextProperty, new Binding (nameof (RedeemCardItemGroup.HeaderText)));
			if (FindResource ("HeadStyle") is Style headStyle)
				title.Style = headStyle;
			title.Margin = new Thickness (0, 0, 16, 0);
			title.HorizontalOptions = LayoutOptions.Start;
			title.VerticalOptions = LayoutOptions.CenterAndExpand;
			title.AutomationId = Automation.RedeemSeeAllPage_CategoryTitleLabel;
			header.Children.Add (title);
			return header;
		});
	}

	private object? FindResource (string key)
	{
		// Page resources win, then Application.Current; null means neither holds the key.
		if (Resources.TryGetValue (key, out var value))
			return value;
		if (Application.Current != null && Application.Current.Resources.TryGetValue (key, out value))
			return value;
		return null;
	}
}
