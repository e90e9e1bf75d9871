using System.Collections;

namespace Obvetix.Native.Controls.Cards;

/// <summary>
/// A card of the profile summary.
/// </summary>
public class InfoCard : ContentView
{
	public static readonly BindableProperty InfoCardFieldProperty = BindableProperty.Create(nameof(InfoCardField), typeof(IEnumerable), typeof(InfoCard), null,
		propertyChanged: (b, o, n) => BindableLayout.SetItemsSource(((InfoCard)b)._items, (IEnumerable)n));

	readonly VerticalStackLayout _items = new();

	public InfoCard()
	{
		BindableLayout.SetItemTemplateSelector(_items, new InfoCardTemplateSelector
		{
			TitleTemplate = new DataTemplate(() =>
			{
				var title = new Label();
				title.SetBinding(Label.TextProperty, "InfoTitle");
				var edit = new TapGestureRecognizer();
				edit.SetBinding(TapGestureRecognizer.CommandProperty, "NavigateCommand");
				edit.SetBinding(TapGestureRecognizer.CommandParameterProperty, "NavigateCommandParameter");
				title.GestureRecognizers.Add(edit);
				return title;
			}),
			SingleInfoTemplate = new DataTemplate(() =>
			{
				var label = new Label();
				label.SetBinding(Label.TextProperty, "InfoLabel");
				var text = new Label();
				text.SetBinding(Label.TextProperty, "SingleInfoText");
				return new VerticalStackLayout { Children = { label, text } };
			}),
			MultiInfoTemplate = new DataTemplate(() =>
			{
				var label = new Label();
				label.SetBinding(Label.TextProperty, "InfoLabel");
				var texts = new VerticalStackLayout();
				texts.SetBinding(BindableLayout.ItemsSourceProperty, "MultiInfoTexts");
				BindableLayout.SetItemTemplate(texts, new DataTemplate(() =>
				{
					var text = new Label();
					text.SetBinding(Label.TextProperty, ".");
					return text;
				}));
				return new VerticalStackLayout { Children = { label, texts } };
			})
		});
		Content = _items;
	}

	public IEnumerable InfoCardField { get => (IEnumerable)GetValue(InfoCardFieldProperty); set => SetValue(InfoCardFieldProperty, value); }
}
