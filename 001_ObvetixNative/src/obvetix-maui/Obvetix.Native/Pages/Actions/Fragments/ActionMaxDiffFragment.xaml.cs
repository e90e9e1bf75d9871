/*
 * Builds in code the row layout for a max-diff question. Each row is a three-column grid with the
 * bound answer text in the middle column and, on the right, a horizontal strip whose items come
 * from the row's Columns and are templated by a selector resource. Resources are looked up first
 * on this view, then on the application.
 */
using Obvetix.Native.Core.Elements;
using Obvetix.Native.Data.Models.UI;
using Obvetix.Native.UITests.Data;
using Obvetix.Native.ViewModels.Actions;
using Microsoft.Maui;
using Microsoft.Maui.Controls;
using Microsoft.Maui.Controls.Xaml;
using Obvetix.Native.ViewModels;
using SkiaSharp;

namespace Obvetix.Native.Pages.Actions.Fragments;

[XamlCompilation(XamlCompilationOptions.Compile)]
public partial class ActionMaxDiffFragment : BaseActionContentView
{
	/// <summary>
	/// Each call builds a new template and creates one new grid from it.
	/// </summary>
	private object LoadTextSelectTemplate() => CreateRowTemplate().CreateContent();

	private DataTemplate CreateRowTemplate()
	{
		return new DataTemplate(() =>
		{
			// Column widths are a fixed 22-unit left gutter, the answer text filling the remaining
			// space, and a fixed 218-unit area for the column cells.
			var grid = new Grid
			{
				ColumnDefinitions =
				{
					new ColumnDefinition(new GridLength(22)),
					new ColumnDefinition(GridLength.Star),
					new ColumnDefinition(new GridLength(218))
				},
				ColumnSpacing = 0,
				MinimumHeightRequest = 60
			};

			var answerLabel = new Label();
			Grid.SetColumn(answerLabel, 1);
			answerLabel.SetBinding(Label.TextProperty, nameof(ActionMaxDiffRowItem.Answer_text));
			answerLabel.HorizontalOptions = LayoutOptions.Start;
			// If the key is missing, the lookup returns null and the cast yields null rather than
			// throwing.
			answerLabel.Style = (Style)FindStaticResource("FontAttributeLabelStyle");
			grid.Children.Add(answerLabel);

			var columnsLayout = new StackLayout();
			Grid.SetColumn(columnsLayout, 2);
			columnsLayout.HeightRequest = 60;
			columnsLayout.Spacing = 0;
			columnsLayout.Padding = new Thickness(0);
			columnsLayout.Margin = new Thickness(0);
			columnsLayout.Orientation = StackOrientation.Horizontal;
			columnsLayout.HorizontalOptions = LayoutOptions.FillAndExpand;
			columnsLayout.VerticalOptions = LayoutOptions.Center;
			columnsLayout.SetBinding(BindableLayout.ItemsSourceProperty, nameof(ActionMaxDiffRowItem.Columns));
			// The selector picks a template for each item in Columns, so different column items
			// can render differently.
			BindableLayout.SetItemTemplateSelector(columnsLayout, (DataTemplateSelector)FindStaticResource("maxDiffColumnTemplateSelector"));
			grid.Children.Add(columnsLayout);

			return grid;
		});
	}

	/// <summary>
	/// This view's own dictionary wins over the application's for the same key, and null comes back
	/// when neither dictionary has it.
	/// </summary>
	private object FindStaticResource(string key)
	{
		if (Resources != null && Resources.TryGetValue(key, out var value))
			return value;

		if (Application.Current?.Resources != null && Application.Current.Resources.TryGetValue(key, out value))
			return value;

		return null;
	}
}
