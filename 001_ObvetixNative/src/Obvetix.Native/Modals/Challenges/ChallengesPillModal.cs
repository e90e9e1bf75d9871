using System.Collections;
using Obvetix.Native.Controls;

namespace Obvetix.Native.Modals.Challenges;

/// <summary>
/// The challenges panel of the dashboard's pill.
/// </summary>
public class ChallengesPillModal : ContentView, IPillModalVisual
{
	public static readonly BindableProperty ChallengesProperty = BindableProperty.Create(nameof(Challenges), typeof(IEnumerable), typeof(ChallengesPillModal), null,
		propertyChanged: (b, o, n) => BindableLayout.SetItemsSource(((ChallengesPillModal)b)._list, (IEnumerable)n));

	readonly VerticalStackLayout _list = new();

	public ChallengesPillModal()
	{
		BindableLayout.SetItemTemplate(_list, new DataTemplate(() =>
		{
			var view = new ChallengeView();
			view.SetBinding(ChallengeView.ChallengeProperty, ".");
			return view;
		}));
		Content = _list;
	}

	public IEnumerable Challenges { get => (IEnumerable)GetValue(ChallengesProperty); set => SetValue(ChallengesProperty, value); }

	// The view model applied the challenges' progress: show the current list again.
	public void ApplyChanges()
	{
		BindableLayout.SetItemsSource(_list, null);
		BindableLayout.SetItemsSource(_list, Challenges);
	}
}
