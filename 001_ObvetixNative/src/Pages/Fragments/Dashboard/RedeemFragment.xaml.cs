/*
 * Manages the reward redemption view inside the dashboard. It cross-fades between a loading
 * layout, the full rewards list and a search results area. When its binding context is set, it
 * registers itself with the redeem view model as the redeem, search and scroll visual, so the view
 * model can drive animations and scrolling. Between OnAppearing and OnDisappearing it listens to
 * the view model's property changes and animates whenever the search-results state flips.
 */
using System.CodeDom.Compiler;
using System.Collections.ObjectModel;
using System.ComponentModel;
using Obvetix.Native.Core;
using Obvetix.Native.Data.Models.UI;
using Obvetix.Native.Data.Models.UI.Rewards;
using Obvetix.Native.UITests.Data;
using Obvetix.Native.ViewModels.Fragments;
using Obvetix.Native.ViewModels.Interfaces;
using Microsoft.Maui.Controls;
using Microsoft.Maui.Layouts;

namespace Obvetix.Native.Pages.Fragments.Dashboard;


public partial class RedeemFragment : DashboardFragment, IRedeemVisual, ILoadingVisual, ISearchVisual, IScrollVisual
{
	public RedeemFragment() : base(nameof(RedeemFragment))
	{
		InitializeComponent();
	}

	/// <summary>
	/// Duration in milliseconds for the search cross-fades, shorter than the page loading fade.
	/// </summary>
	const int SEARCH_ANIMATION_DURATION = 100;
	
	protected override void OnBindingContextChanged()
	{
		ExecuteMethod(nameof(OnBindingContextChanged), () =>
		{
			base.OnBindingContextChanged();

			if (BindingContext is not null)
			{
				// The `as` cast gives null for any other context type; then nothing is registered
				// below.
				DashboardItem = BindingContext as DashboardItem;
				if (DashboardItem?.RedeemViewModel is not null)
				{
					DashboardItem.RedeemViewModel.RedeemVisual = this;
					DashboardItem.RedeemViewModel.SearchVisual = this;
					DashboardItem.RedeemViewModel.ScrollVisual = this;
				}
			}
		});
	}

	void RedeemViewModel_PropertyChanged(object sender, PropertyChangedEventArgs e)
	{
		ExecuteMethodAsync(nameof(RedeemViewModel_PropertyChanged), async () =>
		{
			// Only changes to IsShowingSearchResults start an animation; all other property
			// changes are ignored.
			if (e.PropertyName == nameof(DashboardItem.RedeemViewModel.IsShowingSearchResults))
			{
				await AnimateSearchResultsVisualAsync();
			}
		});
	}

	public Task AnimateLoadingCompleteAsync()
	{
		return ExecuteMethodOnMainThreadAsync(nameof(AnimateLoadingCompleteAsync), async () =>
		{
			// Opacity is set to zero before the list becomes visible, so it fades in instead of
			// flashing at full opacity.
			allItemsCollectionView.Opacity = 0;
			allItemsCollectionView.IsVisible = true;

			var dismissLoadingTask = loadingStackLayout.FadeTo(0, AppAssumptions.PAGE_LOADING_ANIMATION_FADE_DURATION_MILLISECONDS);
			var revealContentTask = allItemsCollectionView.FadeTo(1, AppAssumptions.PAGE_LOADING_ANIMATION_FADE_DURATION_MILLISECONDS);
			await Task.WhenAll(dismissLoadingTask, revealContentTask);

			// Once the fade finishes, the loading layout is hidden and its opacity is restored to
			// 1, so it shows fully again when next made visible.
			loadingStackLayout.IsVisible = false;
			loadingStackLayout.Opacity = 1;
		});
	}

	public Task AnimateSearchResultsVisualAsync()
	{
		return ExecuteMethodOnMainThreadAsync(nameof(AnimateSearchResultsVisualAsync), async () =>
		{
			if (DashboardItem.RedeemViewModel.IsShowingSearchResults)
			{
				if (searchItemsCollectionView.IsVisible)
				{
					// The search views are already showing, so the fade is skipped rather than
					// replayed.
					return;
				}

				searchItemsCollectionView.Opacity = 0;
				searchStackLayout.Opacity = 0;
				searchItemsCollectionView.IsVisible = true;
				searchStackLayout.IsVisible = true;
				
				var fadeAllItemsCollectionView = allItemsCollectionView.FadeTo(0, SEARCH_ANIMATION_DURATION);
				var revealSearchItemsCollection = searchItemsCollectionView.FadeTo(1, SEARCH_ANIMATION_DURATION);
				var revealSearchLayout = searchStackLayout.FadeTo(1, SEARCH_ANIMATION_DURATION);
				await Task.WhenAll(fadeAllItemsCollectionView, revealSearchItemsCollection, revealSearchLayout);

				// The full list is hidden and its opacity restored to 1, so the reverse branch can
				// start it from zero again.
				allItemsCollectionView.IsVisible = false;
				allItemsCollectionView.Opacity = 1;
			}
			else
			{
				allItemsCollectionView.Opacity = 0;
				allItemsCollectionView.IsVisible = true;
				
				var hideSearchItemsCollectionView = searchItemsCollectionView.FadeTo(0, SEARCH_ANIMATION_DURATION);
				var hideSearchStackLayout = searchStackLayout.FadeTo(0, SEARCH_ANIMATION_DURATION);
				var revealAllItemsCollectionView = allItemsCollectionView.FadeTo(1, SEARCH_ANIMATION_DURATION);
				
				await Task.WhenAll(hideSearchItemsCollectionView, revealAllItemsCollectionView, hideSearchStackLayout);

				searchItemsCollectionView.IsVisible = false;
				searchStackLayout.IsVisible = false;
				searchItemsCollectionView.Opacity = 1;
				searchStackLayout.Opacity = 1;
			}
		});
	}

	public void SearchFieldFocused()
	{
		ExecuteMethodOnMainThread(nameof(SearchFieldFocused), () =>
		{
			// This is null when ItemsSource is not an ObservableCollection of RewardItem or has no
			// reward_title item, and then no scroll happens.
			var alltitem = (allItemsCollectionView.ItemsSource as ObservableCollection<RewardItem>)?.FirstOrDefault(item => item.Kind == RewardItemKind.reward_title);
			if (alltitem != null)
			{
				// Passing a null group scrolls the first reward_title item to the top of the list.
				allItemsCollectionView.ScrollTo(alltitem, null, ScrollToPosition.Start);
			}
		});
	}

	public void ResetLoadingViews()
	{
		ExecuteMethodOnMainThread(nameof(ResetLoadingViews), () =>
		{
			// Returns to the pre-loading state: all three content views are hidden and the loading
			// layout is fully opaque, ready for AnimateLoadingCompleteAsync.
			loadingStackLayout.Opacity = 1;
			searchStackLayout.IsVisible = false;
			searchItemsCollectionView.IsVisible = false;
			allItemsCollectionView.IsVisible = false;
		});
	}

	public void EnsureScrolledToTop()
	{
		ExecuteMethodOnMainThread(nameof(EnsureScrolledToTop), () =>
		{
			// Index 0 with group index -1 targets the first item of an ungrouped list.
			allItemsCollectionView.ScrollTo(0, -1, ScrollToPosition.Start);
		});
	}

	public void OnDisappearing()
	{
		ExecuteMethod(nameof(OnDisappearing), () =>
		{
			if (DashboardItem.RedeemViewModel is not null)
			{
				// Unsubscribing stops search animations from running while the fragment is not
				// shown.
				DashboardItem.RedeemViewModel.PropertyChanged -= RedeemViewModel_PropertyChanged;
			}
		});
	}

	public void OnAppearing()
	{
		ExecuteMethod(nameof(OnAppearing), () =>
		{
			if (DashboardItem.RedeemViewModel is not null)
			{
				// shouldn't technically be needed - here as a preemptive measure to avoid double registrations
				DashboardItem.RedeemViewModel.PropertyChanged -= RedeemViewModel_PropertyChanged;
				DashboardItem.RedeemViewModel.PropertyChanged += RedeemViewModel_PropertyChanged;
			}
		});
	}

}
