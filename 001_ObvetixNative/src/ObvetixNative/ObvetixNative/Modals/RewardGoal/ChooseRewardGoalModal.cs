namespace Obvetix.Native.Modals.RewardGoal;

public partial class ChooseRewardGoalModal : global::Obvetix.Native.Core.Elements.BaseFullPopupPage<global::Obvetix.Native.ViewModels.ChooseRewardGoalViewModel>
{
    /// <summary>
    /// Manually initializes the <see cref="ChooseRewardGoalModal"/> component.
    /// </summary>
    [System.CodeDom.Compiler.GeneratedCode("Microsoft.Maui.Controls.SourceGen", "1.0.0.0")]
    [global::System.Diagnostics.CodeAnalysis.MemberNotNull(nameof(layoutRootGrid))]
    [global::System.Diagnostics.CodeAnalysis.MemberNotNull(nameof(allItemsCollectionView))]
    [global::System.Diagnostics.CodeAnalysis.MemberNotNull(nameof(searchItemsCollectionView))]
    private void InitializeComponent()
    {
        object StaticResource(string key) =>
            this.Resources.TryGetValue(key, out var value) ? value : global::Microsoft.Maui.Controls.Application.Current.Resources[key];

        var __nameScope = global::Microsoft.Maui.Controls.Internals.NameScope.GetNameScope(this) ?? new global::Microsoft.Maui.Controls.Internals.NameScope();
        global::Microsoft.Maui.Controls.Internals.NameScope.SetNameScope(this, __nameScope);
        var global__BuildLayoutRootGrid_1 = new global::Microsoft.Maui.Controls.Grid();
        __nameScope.RegisterName("layoutRootGrid", global__BuildLayoutRootGrid_1);
        if ((global__BuildLayoutRootGrid_1.StyleId is null))
        {
            global__BuildLayoutRootGrid_1.StyleId = "layoutRootGrid";
        }
        var global__BuildCloseModalFab_9 = new global::Obvetix.Native.Controls.Fabs.IconFab();
        var global__BuildTitleAndSubtitleStack_13 = new global::Microsoft.Maui.Controls.VerticalStackLayout();
        var global__BuildLblTitle_14 = new global::Microsoft.Maui.Controls.Label();
        var global__BuildLblSubtitle_17 = new global::Microsoft.Maui.Controls.Label();
        var global__BuildSearchContainer_20 = new global::Microsoft.Maui.Controls.BoxView();
        var global__BuildSearchEntry_21 = new global::Obvetix.Native.Controls.Editors.SearchEntry();
        var global__BuildLblCategoryHeader_26 = new global::Microsoft.Maui.Controls.Label();
        var global__BuildListOfAllCategories_27 = new global::Microsoft.Maui.Controls.CollectionView();
        __nameScope.RegisterName(nameof(ChooseRewardGoalModal.allItemsCollectionView), global__BuildListOfAllCategories_27);
        if ((global__BuildListOfAllCategories_27.StyleId is null))
        {
            global__BuildListOfAllCategories_27.StyleId = "allItemsCollectionView";
        }
        var global__BuildListOfItemsInCategory_28 = new global::Microsoft.Maui.Controls.CollectionView();
        __nameScope.RegisterName(nameof(ChooseRewardGoalModal.searchItemsCollectionView), global__BuildListOfItemsInCategory_28);
        if ((global__BuildListOfItemsInCategory_28.StyleId is null))
        {
            global__BuildListOfItemsInCategory_28.StyleId = "searchItemsCollectionView";
        }
        var global__BuildErrorIconFab_41 = new global::Obvetix.Native.Controls.Fabs.IconFab();
        var global__BuildErrorMessageLabel_42 = new global::Microsoft.Maui.Controls.Label();
        var global__BuildErrorWrapper_50 = new global::Microsoft.Maui.Controls.HorizontalStackLayout();
        var global__BuildErrorSectionWrapper_51 = new global::Microsoft.Maui.Controls.ContentView();
        var global__BuildActionsWrapper_52 = new global::Microsoft.Maui.Controls.ContentView();
        var global__BuildMaybeLaterButton_56 = new global::Obvetix.Native.Controls.Buttons.SecondaryButton();
        var global__BuildStackActionButtons_66 = new global::Microsoft.Maui.Controls.HorizontalStackLayout();
        var global__BuildNextButton_69 = new global::Obvetix.Native.Controls.Buttons.PrimaryButton_V1();
        this.layoutRootGrid = global__BuildLayoutRootGrid_1;
        this.allItemsCollectionView = global__BuildListOfAllCategories_27;
        this.searchItemsCollectionView = global__BuildListOfItemsInCategory_28;
        this.Resources = new global::Microsoft.Maui.Controls.ResourceDictionary();
        var __typeTemplate_26 = new global::Microsoft.Maui.Controls.DataTemplate();
        var __categoryHeaderLoader = new CategoryHeaderTemplateLoader();
        __categoryHeaderLoader.root = this;
        __typeTemplate_26.LoadTemplate = __categoryHeaderLoader.LoadDataTemplate;
        this.Resources.Add("templateRewardCategoryHeader", __typeTemplate_26);
        var __typeTemplate_27 = new global::Microsoft.Maui.Controls.DataTemplate();
        var __rewardGroupLoader = new RewardGroupTemplateLoader();
        __rewardGroupLoader.root = this;
        __typeTemplate_27.LoadTemplate = __rewardGroupLoader.LoadDataTemplate;
        this.Resources.Add("templateRewardGroup", __typeTemplate_27);
        var __typeTemplate_28 = new global::Microsoft.Maui.Controls.DataTemplate();
        var __emptyHeaderLoader = new EmptyHeaderTemplateLoader();
        __emptyHeaderLoader.root = this;
        __typeTemplate_28.LoadTemplate = __emptyHeaderLoader.LoadDataTemplate;
        this.Resources.Add("templateEmptyHeader", __typeTemplate_28);
        global__BuildLayoutRootGrid_1.SetDynamicResource(global::Microsoft.Maui.Controls.VisualElement.BackgroundColorProperty, "ThemePrimary");
        global__BuildLayoutRootGrid_1.RowDefinitions = new global::Microsoft.Maui.Controls.RowDefinitionCollection
        {
            new global::Microsoft.Maui.Controls.RowDefinition(new global::Microsoft.Maui.GridLength(32)),
            new global::Microsoft.Maui.Controls.RowDefinition(new global::Microsoft.Maui.GridLength(85)),
            new global::Microsoft.Maui.Controls.RowDefinition(new global::Microsoft.Maui.GridLength(75)),
            new global::Microsoft.Maui.Controls.RowDefinition(global::Microsoft.Maui.GridLength.Star),
            new global::Microsoft.Maui.Controls.RowDefinition(new global::Microsoft.Maui.GridLength(26)),
            new global::Microsoft.Maui.Controls.RowDefinition(new global::Microsoft.Maui.GridLength(72)),
        };
        global__BuildLayoutRootGrid_1.RowSpacing = 0D;
        global__BuildLayoutRootGrid_1.Margin = new global::Microsoft.Maui.Thickness(0d, 10d, 0d, 0d);
        global__BuildLayoutRootGrid_1.AutomationId = global::Obvetix.Native.UITests.Data.Automation.ChooseRewardGoalModal;
        global::Microsoft.Maui.Controls.Grid.SetRow(global__BuildCloseModalFab_9, 0);
        global__BuildCloseModalFab_9.Style = (global::Microsoft.Maui.Controls.Style)StaticResource("CloseLightFabStyle");
        global__BuildCloseModalFab_9.HeightRequest = 24D;
        global__BuildCloseModalFab_9.WidthRequest = 24D;
        global__BuildCloseModalFab_9.VerticalOptions = global::Microsoft.Maui.Controls.LayoutOptions.Start;
        global__BuildCloseModalFab_9.HorizontalOptions = global::Microsoft.Maui.Controls.LayoutOptions.End;
        global__BuildCloseModalFab_9.SetBinding(global::Obvetix.Native.Controls.Fabs.IconFab.CommandProperty, nameof(global::Obvetix.Native.ViewModels.ChooseRewardGoalViewModel.CloseModalCommand));
        global__BuildCloseModalFab_9.Padding = new global::Microsoft.Maui.Thickness(0d, 0d, 27d, 0d);
        global__BuildCloseModalFab_9.AutomationId = global::Obvetix.Native.UITests.Data.Automation.ChooseRewardGoalModal_CloseButton;
        global::Microsoft.Maui.Controls.Grid.SetRow(global__BuildTitleAndSubtitleStack_13, 1);
        global__BuildTitleAndSubtitleStack_13.Spacing = 0D;
        global__BuildTitleAndSubtitleStack_13.VerticalOptions = global::Microsoft.Maui.Controls.LayoutOptions.Fill;
        global__BuildTitleAndSubtitleStack_13.HorizontalOptions = global::Microsoft.Maui.Controls.LayoutOptions.Fill;
        global__BuildTitleAndSubtitleStack_13.Margin = new global::Microsoft.Maui.Thickness(16d, 0d, 16d, 0d);
        global__BuildLblTitle_14.Style = (global::Microsoft.Maui.Controls.Style)StaticResource("Header3");
        global__BuildLblTitle_14.SetBinding(global::Microsoft.Maui.Controls.Label.TextProperty, nameof(global::Obvetix.Native.ViewModels.ChooseRewardGoalViewModel.Text_Header));
        global__BuildLblTitle_14.TextColor = (global::Microsoft.Maui.Graphics.Color)StaticResource("GreyscaleWhite");
        global__BuildLblTitle_14.LineHeight = 1D;
        global__BuildLblTitle_14.VerticalOptions = global::Microsoft.Maui.Controls.LayoutOptions.Start;
        global__BuildLblTitle_14.HorizontalOptions = global::Microsoft.Maui.Controls.LayoutOptions.Start;
        global__BuildLblTitle_14.Margin = new global::Microsoft.Maui.Thickness(0d, 0d, 0d, 8d);
        global__BuildLblSubtitle_17.Style = (global::Microsoft.Maui.Controls.Style)StaticResource("BodyCopy");
        global__BuildLblSubtitle_17.SetBinding(global::Microsoft.Maui.Controls.Label.TextProperty, nameof(global::Obvetix.Native.ViewModels.ChooseRewardGoalViewModel.Text_Subheader));
        global__BuildLblSubtitle_17.TextColor = (global::Microsoft.Maui.Graphics.Color)StaticResource("GreyscaleWhite");
        global__BuildLblSubtitle_17.LineHeight = 1D;
        global__BuildLblSubtitle_17.VerticalOptions = global::Microsoft.Maui.Controls.LayoutOptions.Start;
        global__BuildLblSubtitle_17.HorizontalOptions = global::Microsoft.Maui.Controls.LayoutOptions.Start;
        global__BuildLblSubtitle_17.HorizontalTextAlignment = global::Microsoft.Maui.TextAlignment.Start;
        global::Microsoft.Maui.Controls.Grid.SetRow(global__BuildSearchContainer_20, 1);
        global__BuildSearchContainer_20.HeightRequest = 1D;
        global__BuildSearchContainer_20.SetDynamicResource(global::Microsoft.Maui.Controls.VisualElement.BackgroundColorProperty, "ThemeAccent");
        global__BuildSearchContainer_20.VerticalOptions = global::Microsoft.Maui.Controls.LayoutOptions.End;
        global__BuildSearchContainer_20.HorizontalOptions = global::Microsoft.Maui.Controls.LayoutOptions.Fill;
        global__BuildSearchContainer_20.Margin = new global::Microsoft.Maui.Thickness(16d, 0d);
        global::Microsoft.Maui.Controls.Grid.SetRow(global__BuildSearchEntry_21, 2);
        global__BuildSearchEntry_21.SetBinding(global::Obvetix.Native.Controls.Editors.SearchEntry.EntryTextProperty, nameof(global::Obvetix.Native.ViewModels.ChooseRewardGoalViewModel.SearchText));
        global__BuildSearchEntry_21.SetBinding(global::Obvetix.Native.Controls.Editors.SearchEntry.CanClearProperty, nameof(global::Obvetix.Native.ViewModels.ChooseRewardGoalViewModel.IsShowingSearchResults));
        global__BuildSearchEntry_21.SetBinding(global::Obvetix.Native.Controls.Editors.SearchEntry.ClearCommandProperty, nameof(global::Obvetix.Native.ViewModels.ChooseRewardGoalViewModel.ClearSearchCommand));
        global__BuildSearchEntry_21.MinimumHeightRequest = 45D;
        global__BuildSearchEntry_21.VerticalOptions = global::Microsoft.Maui.Controls.LayoutOptions.Start;
        global__BuildSearchEntry_21.Margin = new global::Microsoft.Maui.Thickness(16d, 16d, 16d, 0d);
        global__BuildSearchEntry_21.AutomationId = global::Obvetix.Native.UITests.Data.Automation.ChooseRewardGoalModal_SearchField;
        global::Microsoft.Maui.Controls.Grid.SetRow(global__BuildLblCategoryHeader_26, 3);
        global__BuildLblCategoryHeader_26.SetBinding(global::Microsoft.Maui.Controls.Label.TextProperty, nameof(global::Obvetix.Native.ViewModels.ChooseRewardGoalViewModel.Text_Reward_Category_GiftCard));
        global__BuildLblCategoryHeader_26.Style = (global::Microsoft.Maui.Controls.Style)StaticResource("SubHeader");
        global__BuildLblCategoryHeader_26.TextColor = (global::Microsoft.Maui.Graphics.Color)StaticResource("GreyscaleWhite");
        global__BuildLblCategoryHeader_26.LineHeight = 1D;
        global__BuildLblCategoryHeader_26.SetBinding(global::Microsoft.Maui.Controls.VisualElement.IsVisibleProperty, nameof(global::Obvetix.Native.ViewModels.ChooseRewardGoalViewModel.IsShowingSearchResults), converter: (global::Microsoft.Maui.Controls.IValueConverter)StaticResource("NegateBoolConverter"));
        global__BuildLblCategoryHeader_26.HorizontalOptions = global::Microsoft.Maui.Controls.LayoutOptions.Start;
        global__BuildLblCategoryHeader_26.VerticalOptions = global::Microsoft.Maui.Controls.LayoutOptions.Start;
        global__BuildLblCategoryHeader_26.Margin = new global::Microsoft.Maui.Thickness(16d, 0d, 0d, 0d);
        var __typeTemplate_37 = new global::Microsoft.Maui.Controls.DataTemplate();
        var __searchResultsHeaderLoader = new SearchResultsHeaderTemplateLoader();
        __searchResultsHeaderLoader.root = this;
        __typeTemplate_37.LoadTemplate = __searchResultsHeaderLoader.LoadDataTemplate;
        global::Microsoft.Maui.Controls.Grid.SetRow(global__BuildListOfAllCategories_27, 3);
        global::Microsoft.Maui.Controls.Grid.SetRowSpan(global__BuildListOfAllCategories_27, 2);
        global__BuildListOfAllCategories_27.SetBinding(global::Microsoft.Maui.Controls.ItemsView.ItemsSourceProperty, nameof(global::Obvetix.Native.ViewModels.ChooseRewardGoalViewModel.AllItems));
        global__BuildListOfAllCategories_27.ItemTemplate = (global::Microsoft.Maui.Controls.DataTemplate)StaticResource("templateRewardGroup");
        global__BuildListOfAllCategories_27.ItemSizingStrategy = global::Microsoft.Maui.Controls.ItemSizingStrategy.MeasureAllItems;
        global__BuildListOfAllCategories_27.VerticalOptions = global::Microsoft.Maui.Controls.LayoutOptions.Fill;
        global__BuildListOfAllCategories_27.HorizontalOptions = global::Microsoft.Maui.Controls.LayoutOptions.Fill;
        global__BuildListOfAllCategories_27.VerticalScrollBarVisibility = global::Microsoft.Maui.ScrollBarVisibility.Never;
        global__BuildListOfAllCategories_27.SetBinding(global::Microsoft.Maui.Controls.VisualElement.IsVisibleProperty, nameof(global::Obvetix.Native.ViewModels.ChooseRewardGoalViewModel.IsShowingSearchResults), converter: (global::Microsoft.Maui.Controls.IValueConverter)StaticResource("NegateBoolConverter"));
        global__BuildListOfAllCategories_27.Margin = new global::Microsoft.Maui.Thickness(6d, 40d, 6d, 0d);
        global__BuildListOfAllCategories_27.ItemsLayout = new global::Microsoft.Maui.Controls.GridItemsLayout(2, global::Microsoft.Maui.Controls.ItemsLayoutOrientation.Vertical);
        global::Microsoft.Maui.Controls.Grid.SetRow(global__BuildListOfItemsInCategory_28, 3);
        global::Microsoft.Maui.Controls.Grid.SetRowSpan(global__BuildListOfItemsInCategory_28, 2);
        global__BuildListOfItemsInCategory_28.SetBinding(global::Microsoft.Maui.Controls.ItemsView.ItemsSourceProperty, nameof(global::Obvetix.Native.ViewModels.ChooseRewardGoalViewModel.SearchItems));
        global__BuildListOfItemsInCategory_28.ItemTemplate = (global::Microsoft.Maui.Controls.DataTemplate)StaticResource("templateRewardGroup");
        global__BuildListOfItemsInCategory_28.HeaderTemplate = __typeTemplate_37;
        global__BuildListOfItemsInCategory_28.SetBinding(global::Microsoft.Maui.Controls.StructuredItemsView.HeaderProperty, ".");
        global__BuildListOfItemsInCategory_28.ItemSizingStrategy = global::Microsoft.Maui.Controls.ItemSizingStrategy.MeasureAllItems;
        global__BuildListOfItemsInCategory_28.VerticalOptions = global::Microsoft.Maui.Controls.LayoutOptions.Fill;
        global__BuildListOfItemsInCategory_28.HorizontalOptions = global::Microsoft.Maui.Controls.LayoutOptions.Fill;
        global__BuildListOfItemsInCategory_28.VerticalScrollBarVisibility = global::Microsoft.Maui.ScrollBarVisibility.Never;
        global__BuildListOfItemsInCategory_28.SetBinding(global::Microsoft.Maui.Controls.VisualElement.IsVisibleProperty, nameof(global::Obvetix.Native.ViewModels.ChooseRewardGoalViewModel.IsShowingSearchResults));
        global__BuildListOfItemsInCategory_28.Margin = new global::Microsoft.Maui.Thickness(6d, 0d);
        global__BuildListOfItemsInCategory_28.ItemsLayout = new global::Microsoft.Maui.Controls.GridItemsLayout(2, global::Microsoft.Maui.Controls.ItemsLayoutOrientation.Vertical);
        global::Microsoft.Maui.Controls.Grid.SetRow(global__BuildErrorSectionWrapper_51, 4);
        global__BuildErrorSectionWrapper_51.SetDynamicResource(global::Microsoft.Maui.Controls.VisualElement.BackgroundColorProperty, "ThemeSecondary");
        global__BuildErrorSectionWrapper_51.SetBinding(global::Microsoft.Maui.Controls.VisualElement.IsVisibleProperty, nameof(global::Obvetix.Native.ViewModels.ChooseRewardGoalViewModel.HasValidationError));
        global__BuildErrorSectionWrapper_51.AutomationId = global::Obvetix.Native.UITests.Data.Automation.ChooseRewardGoalModal_ErrorSection;
        global__BuildErrorWrapper_50.Margin = new global::Microsoft.Maui.Thickness(18d, 0d, 0d, 0d);
        global__BuildErrorWrapper_50.Spacing = 5D;
        global__BuildErrorWrapper_50.VerticalOptions = global::Microsoft.Maui.Controls.LayoutOptions.Center;
        global__BuildErrorIconFab_41.Style = (global::Microsoft.Maui.Controls.Style)StaticResource("ErrorExclamationCircleFabStyle");
        global__BuildErrorIconFab_41.VerticalOptions = global::Microsoft.Maui.Controls.LayoutOptions.Center;
        global__BuildErrorIconFab_41.HorizontalOptions = global::Microsoft.Maui.Controls.LayoutOptions.Start;
        global__BuildErrorMessageLabel_42.SetBinding(global::Microsoft.Maui.Controls.Label.TextProperty, nameof(global::Obvetix.Native.ViewModels.ChooseRewardGoalViewModel.Text_Error_No_Goal_Selected));
        global__BuildErrorMessageLabel_42.Style = (global::Microsoft.Maui.Controls.Style)StaticResource("Caption");
        global__BuildErrorMessageLabel_42.TextColor = (global::Microsoft.Maui.Graphics.Color)StaticResource("ColorRed");
        global__BuildErrorMessageLabel_42.LineHeight = 1D;
        global__BuildErrorMessageLabel_42.VerticalOptions = global::Microsoft.Maui.Controls.LayoutOptions.Center;
        global__BuildErrorMessageLabel_42.HorizontalOptions = global::Microsoft.Maui.Controls.LayoutOptions.Start;
        global::Microsoft.Maui.Controls.Grid.SetRow(global__BuildActionsWrapper_52, 5);
        global__BuildActionsWrapper_52.HorizontalOptions = global::Microsoft.Maui.Controls.LayoutOptions.Fill;
        global__BuildActionsWrapper_52.VerticalOptions = global::Microsoft.Maui.Controls.LayoutOptions.Fill;
        global__BuildActionsWrapper_52.SetDynamicResource(global::Microsoft.Maui.Controls.VisualElement.BackgroundColorProperty, "ThemeSecondary");
        global__BuildActionsWrapper_52.Padding = new global::Microsoft.Maui.Thickness(0d);
        global__BuildStackActionButtons_66.Spacing = 30D;
        global__BuildStackActionButtons_66.VerticalOptions = global::Microsoft.Maui.Controls.LayoutOptions.Center;
        global__BuildStackActionButtons_66.HorizontalOptions = global::Microsoft.Maui.Controls.LayoutOptions.Center;
        global__BuildMaybeLaterButton_56.SetBinding(global::Obvetix.Native.Controls.Buttons.SecondaryButton.ButtonTextProperty, nameof(global::Obvetix.Native.ViewModels.ChooseRewardGoalViewModel.Text_Button_Maybe_Later));
        global__BuildMaybeLaterButton_56.ButtonFont = global::Obvetix.Native.Data.Models.UI.ButtonFontKind.Quicksand;
        global__BuildMaybeLaterButton_56.ButtonTextColor = (global::Microsoft.Maui.Graphics.Color)StaticResource("ColorBlue");
        global__BuildMaybeLaterButton_56.IsFontBold = true;
        global__BuildMaybeLaterButton_56.ButtonFontSize = 14;
        global__BuildMaybeLaterButton_56.SetBinding(global::Obvetix.Native.Controls.Buttons.SecondaryButton.OnTappedCommandProperty, nameof(global::Obvetix.Native.ViewModels.ChooseRewardGoalViewModel.CloseModalCommand));
        global__BuildMaybeLaterButton_56.VerticalOptions = global::Microsoft.Maui.Controls.LayoutOptions.Center;
        global__BuildMaybeLaterButton_56.HorizontalOptions = global::Microsoft.Maui.Controls.LayoutOptions.Start;
        global__BuildMaybeLaterButton_56.AutomationId = global::Obvetix.Native.UITests.Data.Automation.ChooseRewardGoalModal_MaybeLaterButton;
        global__BuildNextButton_69.SetBinding(global::Obvetix.Native.Controls.Buttons.PrimaryButton_V1.ButtonTextProperty, nameof(global::Obvetix.Native.ViewModels.ChooseRewardGoalViewModel.Text_Button_Next));
        global__BuildNextButton_69.ButtonSize = global::Obvetix.Native.Data.Models.UI.ButtonSize.Small;
        global__BuildNextButton_69.SetBinding(global::Obvetix.Native.Controls.Buttons.PrimaryButton_V1.ButtonCommandProperty, nameof(global::Obvetix.Native.ViewModels.ChooseRewardGoalViewModel.NavigateNextCommand));
        global__BuildNextButton_69.VerticalOptions = global::Microsoft.Maui.Controls.LayoutOptions.Center;
        global__BuildNextButton_69.HorizontalOptions = global::Microsoft.Maui.Controls.LayoutOptions.Start;
        global__BuildNextButton_69.WidthRequest = 80D;
        global__BuildNextButton_69.AutomationId = global::Obvetix.Native.UITests.Data.Automation.ChooseRewardGoalModal_NextButton;
        global__BuildLayoutRootGrid_1.Children.Add(global__BuildCloseModalFab_9);
        global__BuildTitleAndSubtitleStack_13.Children.Add(global__BuildLblTitle_14);
        global__BuildTitleAndSubtitleStack_13.Children.Add(global__BuildLblSubtitle_17);
        global__BuildLayoutRootGrid_1.Children.Add(global__BuildTitleAndSubtitleStack_13);
        global__BuildLayoutRootGrid_1.Children.Add(global__BuildSearchContainer_20);
        global__BuildLayoutRootGrid_1.Children.Add(global__BuildSearchEntry_21);
        global__BuildLayoutRootGrid_1.Children.Add(global__BuildLblCategoryHeader_26);
        global__BuildLayoutRootGrid_1.Children.Add(global__BuildListOfAllCategories_27);
        global__BuildLayoutRootGrid_1.Children.Add(global__BuildListOfItemsInCategory_28);
        global__BuildErrorWrapper_50.Children.Add(global__BuildErrorIconFab_41);
        global__BuildErrorWrapper_50.Children.Add(global__BuildErrorMessageLabel_42);
        global__BuildErrorSectionWrapper_51.Content = global__BuildErrorWrapper_50;
        global__BuildLayoutRootGrid_1.Children.Add(global__BuildErrorSectionWrapper_51);
        global__BuildStackActionButtons_66.Children.Add(global__BuildMaybeLaterButton_56);
        global__BuildStackActionButtons_66.Children.Add(global__BuildNextButton_69);
        global__BuildActionsWrapper_52.Content = global__BuildStackActionButtons_66;
        global__BuildLayoutRootGrid_1.Children.Add(global__BuildActionsWrapper_52);
        this.Content = global__BuildLayoutRootGrid_1;
    }
}
