/*
 * Builds the reward-goal picker page in code and binds every control by property name to the
 * page's binding context, which the constructor receives as a ChooseRewardGoalViewModel and passes
 * to the base page. The view model's IsShowingSearchResults flag switches the page between two
 * states: the full list with its category label, or the search results with a clear button. Typing
 * in the search bar writes SearchText back to the view model, and the three command buttons call
 * the view model's close, clear and next commands. The built controls are stacked into an
 * eight-row grid that becomes the page content.
 */
using CommunityToolkit.Maui.Converters;
using Obvetix.Native.Data.Models.UI;
using Obvetix.Native.ViewModels;
using Microsoft.Maui.Controls;

namespace Obvetix.Native.Modals.RewardGoal;

[Microsoft.Maui.Controls.Xaml.XamlFilePath("Modals/RewardGoal/ChooseRewardGoalModal.xaml")]
public partial class ChooseRewardGoalModal : Core.Elements.BaseFullPopupPage<ViewModels.ChooseRewardGoalViewModel>
{
	public ChooseRewardGoalModal(ChooseRewardGoalViewModel viewModel) : base(viewModel)
	{
		// One converter instance is shared by every binding that must be visible exactly when
		// search results are not showing.
		var invertedBool = new InvertedBoolConverter();

		var closeButton = new Button();
		// Both this button and the Maybe Later button run CloseModalCommand, so either one closes
		// the modal the same way.
		closeButton.SetBinding(Button.CommandProperty, nameof(ChooseRewardGoalViewModel.CloseModalCommand));

		var headerLabel = new Label();
		headerLabel.SetBinding(Label.TextProperty, nameof(ChooseRewardGoalViewModel.Text_Header));

		var subheaderLabel = new Label();
		subheaderLabel.SetBinding(Label.TextProperty, nameof(ChooseRewardGoalViewModel.Text_Subheader));

		var searchBar = new SearchBar();
		// A two-way binding lets typing push SearchText into the view model, and lets the view
		// model clear or reset the text shown.
		searchBar.SetBinding(SearchBar.TextProperty, nameof(ChooseRewardGoalViewModel.SearchText), BindingMode.TwoWay);

		var clearSearchButton = new Button();
		clearSearchButton.SetBinding(IsVisibleProperty, nameof(ChooseRewardGoalViewModel.IsShowingSearchResults));
		clearSearchButton.SetBinding(Button.CommandProperty, nameof(ChooseRewardGoalViewModel.ClearSearchCommand));

		var categoryLabel = new Label();
		categoryLabel.SetBinding(Label.TextProperty, nameof(ChooseRewardGoalViewModel.Text_Reward_Category_GiftCard));
		// With the inverted converter, the label is visible only while IsShowingSearchResults is
		// false, in step with allItemsList.
		categoryLabel.SetBinding(IsVisibleProperty, nameof(ChooseRewardGoalViewModel.IsShowingSearchResults), converter: invertedBool);

		// Both lists share this template. Each card's photo binds by name to Photo, so items in
		// either source need that property.
		var rewardItemTemplate = new DataTemplate(() =>
		{
			var card = new Controls.Cards.RewardGoalCard { AutomationId = UITests.Data.Automation.ChooseRewardGoalModal_RewardItem };
			card.SetBinding(Controls.Cards.RewardGoalCard.PhotoSourceProperty, nameof(RedeemCardItem.Photo));
			return card;
		});

		var allItemsList = new CollectionView { ItemTemplate = rewardItemTemplate };
		allItemsList.SetBinding(ItemsView.ItemsSourceProperty, nameof(ChooseRewardGoalViewModel.AllItems));
		allItemsList.SetBinding(IsVisibleProperty, nameof(ChooseRewardGoalViewModel.IsShowingSearchResults), converter: invertedBool);

		var searchItemsList = new CollectionView { ItemTemplate = rewardItemTemplate };
		searchItemsList.SetBinding(IsVisibleProperty, nameof(ChooseRewardGoalViewModel.IsShowingSearchResults));
		searchItemsList.SetBinding(ItemsView.ItemsSourceProperty, nameof(ChooseRewardGoalViewModel.SearchItems));

		var searchResultsView = new ContentView { Content = searchItemsList };
		// Binding to "." gives the wrapper the same context as the page, so the inner list's
		// SearchItems binding resolves against the view model.
		searchResultsView.SetBinding(BindingContextProperty, ".");
		searchResultsView.SetBinding(IsVisibleProperty, nameof(ChooseRewardGoalViewModel.IsShowingSearchResults));

		var errorLabel = new Label();
		errorLabel.SetBinding(IsVisibleProperty, nameof(ChooseRewardGoalViewModel.HasValidationError));
		errorLabel.SetBinding(Label.TextProperty, nameof(ChooseRewardGoalViewModel.Text_Error_No_Goal_Selected));

		var maybeLaterButton = new Button();
		maybeLaterButton.SetBinding(Button.TextProperty, nameof(ChooseRewardGoalViewModel.Text_Button_Maybe_Later));
		maybeLaterButton.SetBinding(Button.CommandProperty, nameof(ChooseRewardGoalViewModel.CloseModalCommand));

		var nextButton = new Button();
		nextButton.SetBinding(Button.TextProperty, nameof(ChooseRewardGoalViewModel.Text_Button_Next));
		nextButton.SetBinding(Button.CommandProperty, nameof(ChooseRewardGoalViewModel.NavigateNextCommand));

		var searchRow = new Grid
		{
			ColumnDefinitions =
			{
				new ColumnDefinition(GridLength.Star),
				new ColumnDefinition(GridLength.Auto)
			}
		};
		searchRow.Add(searchBar, 0, 0);
		searchRow.Add(clearSearchButton, 1, 0);

		var buttonRow = new Grid
		{
			ColumnDefinitions =
			{
				new ColumnDefinition(GridLength.Star),
				new ColumnDefinition(GridLength.Star)
			}
		};
		buttonRow.Add(maybeLaterButton, 0, 0);
		buttonRow.Add(nextButton, 1, 0);

		// Both lists sit in the same cell and overlap. Opposite IsVisible bindings show only one
		// at a time: true shows the search list, false shows the full list.
		var listArea = new Grid();
		listArea.Add(allItemsList);
		listArea.Add(searchResultsView);

		var layout = new Grid
		{
			RowDefinitions =
			{
				new RowDefinition(GridLength.Auto),
				new RowDefinition(GridLength.Auto),
				new RowDefinition(GridLength.Auto),
				new RowDefinition(GridLength.Auto),
				new RowDefinition(GridLength.Auto),
				new RowDefinition(GridLength.Star),
				new RowDefinition(GridLength.Auto),
				new RowDefinition(GridLength.Auto)
			}
		};
		layout.Add(closeButton, 0, 0);
		layout.Add(headerLabel, 0, 1);
		layout.Add(subheaderLabel, 0, 2);
		layout.Add(searchRow, 0, 3);
		layout.Add(categoryLabel, 0, 4);
		layout.Add(listArea, 0, 5);
		layout.Add(errorLabel, 0, 6);
		layout.Add(buttonRow, 0, 7);

		Content = layout;
	}
}
