/*
 * Shows a settings fragment with a table of friend referrals. It binds to a
 * FriendReferralsViewModel built from the page's Navigation and the settings dashboard view model,
 * and it builds the row and header templates through code loaders. Appearing and disappearing go
 * to the base class first and then to the view model. When a ReferralDataRetrievedMessage arrives,
 * the grid's requested height is recomputed to fit either the empty view or the header plus one
 * fixed-height row per referral.
 */
using System;
using System.CodeDom.Compiler;
using System.Threading.Tasks;
using Obvetix.Native.Core;
using Obvetix.Native.Core.MessageData;
using Obvetix.Native.Pages.Fragments;
using Obvetix.Native.ViewModels.Fragments;
using Obvetix.Native.ViewModels.Menu;
using Microsoft.Maui.Controls;
using Microsoft.Maui.Controls.Xaml;
using Sentry;

namespace Obvetix.Native.Pages.Fragments.Dashboard.Settings;

[XamlFilePath ("Pages/Fragments/Dashboard/Settings/SettingsFriendReferralsFragment.xaml")]
public partial class SettingsFriendReferralsFragment : SettingsDashboardFragment
{
	[global::System.CodeDom.Compiler.GeneratedCode ("Microsoft.Maui.Controls.SourceGen", "1.0.0.0")]
	private global::Microsoft.Maui.Controls.VerticalStackLayout baseLayout;

	[global::System.CodeDom.Compiler.GeneratedCode ("Microsoft.Maui.Controls.SourceGen", "1.0.0.0")]
	private global::Microsoft.Maui.Controls.Grid grid;

	[global::System.CodeDom.Compiler.GeneratedCode ("Microsoft.Maui.Controls.SourceGen", "1.0.0.0")]
	private global::Microsoft.Maui.Controls.ContentView tableHeader;

	[global::System.CodeDom.Compiler.GeneratedCode ("Microsoft.Maui.Controls.SourceGen", "1.0.0.0")]
	private global::Microsoft.Maui.Controls.CollectionView collectionView;

	[global::System.CodeDom.Compiler.GeneratedCode ("Microsoft.Maui.Controls.SourceGen", "1.0.0.0")]
	private global::Microsoft.Maui.Controls.Frame emptyView;

	public SettingsFriendReferralsFragment(SettingsDashboardViewModel settingsDashboardViewModel) : base(settingsDashboardViewModel, nameof(SettingsFriendReferralsFragment))
	{
		InitializeComponent();
		((DataTemplate)Resources["tableRow"]).LoadTemplate = LoadDataTemplate;
		((DataTemplate)Resources["lastTableRow"]).LoadTemplate = LoadDataTemplate;
		((ControlTemplate)Resources["tableHeader"]).LoadTemplate = CreateHeaderGrid;
		// The header template is assigned only after its loader has been set to CreateHeaderGrid.
		tableHeader.ControlTemplate = (ControlTemplate)Resources["tableHeader"];
		// The view model is created before BindingContext is set and before the message listener
		// is registered, because the message handler reads ViewModel.
		ViewModel = new FriendReferralsViewModel(Navigation, settingsDashboardViewModel);
		BindingContext = ViewModel;

		InitializeLayoutEventListeners();
	}

	public FriendReferralsViewModel ViewModel { get; }

	public override Task OnAppearingAsync() => ExecuteMethodAsync(nameof(OnAppearingAsync), async () =>
    {
        await base.OnAppearingAsync();
        ViewModel.OnAppearing();
    });

	public override Task OnDisappearingAsync() => ExecuteMethodAsync(nameof(OnDisappearingAsync), async () =>
    {
        await base.OnDisappearingAsync();
        ViewModel.OnDisappearing();
    });

	private void InitializeLayoutEventListeners() => ExecuteMethod(nameof(InitializeLayoutEventListeners), () =>
	{
		Messaging.Register<ReferralDataRetrievedMessage>(this, HandleReferralDataRetrievedMessage, true);
	});

	private void HandleReferralDataRetrievedMessage(ReferralDataRetrievedMessage message) => ExecuteMethod(nameof(HandleReferralDataRetrievedMessage), () => ViewModel_DataInitialized());

	private void ViewModel_DataInitialized() => ExecuteMethod(nameof(ViewModel_DataInitialized), () =>
	{
		if (ViewModel.IsEmptyStateVisible)
		{
			// Empty case: the height is the empty view's requested height plus the vertical
			// margins of the empty view and of the grid.
			grid.HeightRequest = emptyView.HeightRequest + emptyView.Margin.Top + emptyView.Margin.Bottom + grid.Margin.Top + grid.Margin.Bottom;
		}
		else
		{
			var referralCellHeight = 67;
			var headerHeight = 28d;
			
			// With three referrals and zero margins the height is 28 + 3 × 67 = 229. A null list
			// adds 0, because the null product falls through to ?? 0.
			grid.HeightRequest = headerHeight +
			                     tableHeader.Margin.Top +
			                     tableHeader.Margin.Bottom +
			                     (ViewModel.ReferralInfoList?.Count * referralCellHeight ?? 0) +
			                     collectionView.Margin.Top + collectionView.Margin.Bottom + grid.Margin.Top + grid.Margin.Bottom;
		}
	});
}
