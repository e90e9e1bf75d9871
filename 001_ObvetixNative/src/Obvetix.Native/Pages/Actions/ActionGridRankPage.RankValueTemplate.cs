/*
 * Builds in code the cell template for the rank values shown in two bindable rows, and sets the
 * header template on the rank list's template selector. Each cell is a grid whose tap runs the
 * page view model's SelectValueCommand with that cell's item. Inside it, a frame and a label
 * change their look from the item's Selected and IsBlank values. The named elements exist only
 * after InitializeComponent, so the constructor calls it before using them.
 */
using Obvetix.Native.Data.Models.UI;
using Obvetix.Native.ViewModels.Actions;
using Microsoft.Maui.Controls;
using Microsoft.Maui.Graphics;

namespace Obvetix.Native.Pages.Actions;

public partial class ActionGridRankPage
    : Obvetix.Native.Core.Elements.BaseContentPage<ActionGridRankViewModel>
{
	public ActionGridRankPage(ActionGridRankViewModel viewModel) : base(viewModel)
	{
		InitializeComponent();

		((GridRankOptionTemplateSelector)rankItemsList.ItemTemplate).HeaderTemplate = new DataTemplate(LoadQuestionHeaderTemplate);
		BindableLayout.SetItemTemplate(valuesRow1, RankValueTemplate);
		BindableLayout.SetItemTemplate(valuesRow2, RankValueTemplate);
	}

	/// <summary>
	/// Each access creates a new DataTemplate, so the two rows get separate instances that share
	/// one factory.
	/// </summary>
	private DataTemplate RankValueTemplate => new DataTemplate(LoadRankValueTemplate);

	/// <summary>
	/// The page's own resources are checked first, then the application's, so a page-level
	/// converter overrides the global one.
	/// </summary>
	private IValueConverter NegateBoolConverter =>
		(IValueConverter)(Resources.TryGetValue("NegateBoolConverter", out var converter)
			? converter
			: Application.Current?.Resources["NegateBoolConverter"]);

	private object LoadRankValueTemplate()
	{
		var rankValueGrid = new Grid
		{
			RowSpacing = 0,
			ColumnSpacing = 0,
			HorizontalOptions = LayoutOptions.FillAndExpand,
			Margin = new Thickness(1, 0, 1, 0)
		};

		var tapGesture = new TapGestureRecognizer();
		// The cell's BindingContext is its value item, so the command is read through
		// actionGridRank's BindingContext to reach the view model.
		tapGesture.SetBinding(TapGestureRecognizer.CommandProperty,
			new Binding("BindingContext.SelectValueCommand", source: actionGridRank));
		// "." passes the whole value item as the command parameter.
		tapGesture.SetBinding(TapGestureRecognizer.CommandParameterProperty, new Binding("."));
		rankValueGrid.GestureRecognizers.Add(tapGesture);

		var contentGrid = new Grid
		{
			HeightRequest = 40
		};

		// InputTransparent lets taps pass through to the outer grid's recognizer.
		var shadowFrame = new Frame
		{
			StyleId = "shadowFrame",
			Margin = new Thickness(2, 2, 2, 2),
			InputTransparent = true
		};
		// Through the negating converter, the shadow shows only while the value is not selected.
		shadowFrame.SetBinding(Microsoft.Maui.Controls.Frame.HasShadowProperty,
			new Binding(nameof(ActionGridRankValue.Selected), converter: NegateBoolConverter));
		// Blank values hide the frame entirely.
		shadowFrame.SetBinding(VisualElement.IsVisibleProperty,
			new Binding(nameof(ActionGridRankValue.IsBlank), converter: NegateBoolConverter));
		shadowFrame.BackgroundColor = Colors.Transparent;
		// The two triggers set the border black when unselected and transparent when selected.
		shadowFrame.Triggers.Add(new DataTrigger(typeof(Frame))
		{
			Binding = new Binding(nameof(ActionGridRankValue.Selected)),
			Value = false,
			Setters = { new Setter { Property = Microsoft.Maui.Controls.Frame.BorderColorProperty, Value = Colors.Black } }
		});
		shadowFrame.Triggers.Add(new DataTrigger(typeof(Frame))
		{
			Binding = new Binding(nameof(ActionGridRankValue.Selected)),
			Value = true,
			Setters = { new Setter { Property = Microsoft.Maui.Controls.Frame.BorderColorProperty, Value = Colors.Transparent } }
		});
		contentGrid.Children.Add(shadowFrame);

		var valueLabel = new Label();
		valueLabel.SetBinding(Label.TextProperty, new Binding(nameof(ActionGridRankValue.Text)));
		valueLabel.InputTransparent = true;
		valueLabel.FontFamily = "QuicksandBold";
		valueLabel.FontSize = 20;
		valueLabel.VerticalOptions = LayoutOptions.Center;
		valueLabel.HorizontalOptions = LayoutOptions.Center;
		valueLabel.Triggers.Add(new DataTrigger(typeof(Label))
		{
			Binding = new Binding(nameof(ActionGridRankValue.Selected)),
			Value = false,
			Setters = { new Setter { Property = Label.TextColorProperty, Value = Colors.Black } }
		});
		valueLabel.Triggers.Add(new DataTrigger(typeof(Label))
		{
			Binding = new Binding(nameof(ActionGridRankValue.Selected)),
			Value = true,
			Setters = { new Setter { Property = Label.TextColorProperty, Value = Color.FromArgb("#5B5576") } }
		});
		contentGrid.Children.Add(valueLabel);

		rankValueGrid.Children.Add(contentGrid);
		return rankValueGrid;
	}
}
