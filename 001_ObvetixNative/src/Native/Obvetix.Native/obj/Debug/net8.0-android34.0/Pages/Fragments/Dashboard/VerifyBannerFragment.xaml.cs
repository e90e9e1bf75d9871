/*
 * Shows a dashboard verification banner whose two floating icons, clock and caution, are toggled
 * by the bindable VerifyEmblemKind, with at most one visible. It also keeps its binding context as
 * a DashboardItem, set on the main thread.
 */
namespace Obvetix.Native.Pages.Fragments.Dashboard;
using Obvetix.Native.Core.Elements;
using Obvetix.Native.Data.Models.UI;
using Microsoft.Maui.Controls;
using System.Runtime.CompilerServices;

public partial class VerifyBannerFragment : BaseContentView
{
	public VerifyBannerFragment() : base(nameof(VerifyBannerFragment))
	{
		InitializeComponent();
	}

	/// <summary>
	/// The default is none, and setting the same value raises no change, so the switch below runs
	/// only once a different kind is assigned.
	/// </summary>
	public static readonly Microsoft.Maui.Controls.BindableProperty VerifyEmblemKindProperty = BindableProperty.Create("VerifyEmblemKind", typeof(VerifyEmblemKind), typeof(VerifyBannerFragment), VerifyEmblemKind.none, Microsoft.Maui.Controls.BindingMode.OneWay, null, null, null, null, null);

	public DashboardItem? DashboardItem { get; set; }

	public VerifyEmblemKind VerifyEmblemKind
	{
		get => (VerifyEmblemKind)GetValue(VerifyEmblemKindProperty); 
		set => SetValue(VerifyEmblemKindProperty, value);
	}

	protected override void OnBindingContextChanged()
	{
		ExecuteMethodOnMainThread(nameof(OnBindingContextChanged), () =>
		{
			base.OnBindingContextChanged();
			// The as cast leaves DashboardItem null when the context is any other type or is
			// cleared.
			DashboardItem = BindingContext as DashboardItem;
		});
	}

	protected override void OnPropertyChanged([CallerMemberName] string? propertyName = null)
	{
		ExecuteMethod($"{nameof(VerifyBannerFragment)}.{nameof(OnPropertyChanged)}", () =>
		{
			base.OnPropertyChanged(propertyName);
			// Each case sets both icons explicitly, so switching from clock to caution never
			// leaves both visible; a value outside these three cases leaves both unchanged.
			if (propertyName == nameof(VerifyEmblemKind))
			{
				switch (VerifyEmblemKind)
				{
					case VerifyEmblemKind.clock:
						cautionFab.IsVisible = false;
						clockFab.IsVisible = true;
						break;
					case VerifyEmblemKind.caution:
						clockFab.IsVisible = false;
						cautionFab.IsVisible = true;
						break;
					case VerifyEmblemKind.none:
						clockFab.IsVisible = false;
						cautionFab.IsVisible = false;
						break;
				}
			}
		});
	}
}
