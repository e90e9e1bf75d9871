/*
 * Builds the profile form in code: a carousel that cannot be swiped, bound to the view model,
 * shows each profile item through a template selector, under a back arrow and above a footer with
 * a progress bar and a Next button.
 */
using System.ComponentModel;
using Obvetix.Native.ViewModels.Profile;
using Obvetix.Native.Pages.Profile.Fragments;
using Obvetix.Native.Data.Models.UI;
using Obvetix.Native.Controls.Buttons;
using Obvetix.Native.Controls.Fabs;
using Obvetix.Native.UITests.Data;

namespace Obvetix.Native.Pages.Fragments.Dashboard.Settings;

public partial class SettingsProfileFormShellFragment : SettingsDashboardFragment, ViewModels.Interfaces.IProfileFormShellVisual
{
    private CarouselView carouselView;
    private Grid grdFooter;
    private Frame progressBackground;
    private Frame progressFrame;

    private double _progressBackgroundWidth { get; set; } = -1;
    private void InitializeComponent()
    {
        Resources.Add("basicInfoTemplate", new DataTemplate(LoadBasicInfoTemplate));
        Resources.Add("addressTemplate", new DataTemplate(LoadAddressTemplate));
        Resources.Add("ethnicityTemplate", new DataTemplate(LoadEthnicityTemplate));
        Resources.Add("educationTemplate", new DataTemplate(LoadEducationTemplate));
        Resources.Add("employmentTemplate", new DataTemplate(LoadEmploymentTemplate));
        Resources.Add("incomeTemplate", new DataTemplate(LoadIncomeTemplate));
        Resources.Add("parentTemplate", new DataTemplate(LoadParentTemplate));
        Resources.Add("saveTemplate", new DataTemplate(LoadSaveTemplate));

        var dataTemplateSelector = new ProfileShellDataTemplateSelector
        {
            BasicInfoItemTemplate = (DataTemplate)FindResource("basicInfoTemplate"),
            AddressItemTemplate = (DataTemplate)FindResource("addressTemplate"),
            EthnicityItemTemplate = (DataTemplate)FindResource("ethnicityTemplate"),
            EducationItemTemplate = (DataTemplate)FindResource("educationTemplate"),
            EmploymentItemTemplate = (DataTemplate)FindResource("employmentTemplate"),
            IncomeHouseholdItemTemplate = (DataTemplate)FindResource("incomeTemplate"),
            ParentItemTemplate = (DataTemplate)FindResource("parentTemplate"),
            SaveItemTemplate = (DataTemplate)FindResource("saveTemplate")
        };
        Resources.Add("dataTemplateSelector", dataTemplateSelector);

        var rootGrid = new Grid
        {
            RowDefinitions =
            {
                new RowDefinition(new GridLength(50)),
                new RowDefinition(GridLength.Star)
            },
            AutomationId = Automation.ProfileShellFragment
        };

        var backFab = new ArrowFab
        {
            Margin = new Thickness(16, 16, 0, 0),
            HeightRequest = 24,
            WidthRequest = 24,
            HorizontalOptions = LayoutOptions.Start,
            VerticalOptions = LayoutOptions.Center
        };
        backFab.SetValue(ArrowFab.ArrowKindProperty, ArrowKind.left_white);
        Grid.SetRow(backFab, 0);
        backFab.SetBinding(ArrowFab.TapCommandProperty, "NavigateBackCommand");
        rootGrid.Children.Add(backFab);

        carouselView = new CarouselView
        {
            Margin = new Thickness(0),
            IsSwipeEnabled = false,
            HorizontalScrollBarVisibility = ScrollBarVisibility.Never,
            VerticalScrollBarVisibility = ScrollBarVisibility.Never
        };
        Grid.SetRow(carouselView, 1);
        carouselView.SetBinding(CarouselView.PositionProperty, "CurrentPosition");
        carouselView.SetBinding(CarouselView.PositionChangedCommandProperty, "CarouselPositionChangedCommand");
        carouselView.SetBinding(CarouselView.IsScrollAnimatedProperty, "IsCarouselAnimationEnabled");
        carouselView.SetValue(ItemsView.ItemTemplateProperty, FindResource("dataTemplateSelector"));
        carouselView.SetBinding(ItemsView.ItemsSourceProperty, "ProfileInfos");
        rootGrid.Children.Add(carouselView);

        grdFooter = new Grid
        {
            Margin = new Thickness(0, 0, 0, 0),
            HeightRequest = 80,
            VerticalOptions = LayoutOptions.End,
            RowSpacing = 0,
            ColumnSpacing = 0,
            ColumnDefinitions =
            {
                new ColumnDefinition(GridLength.Star),
                new ColumnDefinition(GridLength.Star)
            }
        };
        Grid.SetRow(grdFooter, 1);
        grdFooter.SetValue(VisualElement.BackgroundColorProperty, FindResource("DarkPurple"));

        var progressStack = new StackLayout
        {
            VerticalOptions = LayoutOptions.CenterAndExpand,
            Margin = new Thickness(32, 0, 0, 0),
            Spacing = 8
        };
        Grid.SetColumn(progressStack, 0);

        var progressLabel = new Label
        {
            FontFamily = "QuicksandBold",
            FontSize = 16
        };
        progressLabel.SetBinding(Label.TextProperty, "ProgessBarText");
        progressLabel.SetValue(Label.TextColorProperty, FindResource("White"));
        progressStack.Children.Add(progressLabel);

        var progressGrid = new Grid
        {
            HeightRequest = 12
        };

        progressBackground = new Frame
        {
            HasShadow = false,
            Padding = new Thickness(0),
            CornerRadius = 6
        };
        progressBackground.SetValue(VisualElement.BackgroundColorProperty, FindResource("ProgressBarBackground"));
        progressBackground.PropertyChanged += ProgressBackground_OnPropertyChanged;
        progressGrid.Children.Add(progressBackground);

        progressFrame = new Frame
        {
            HasShadow = false,
            Padding = new Thickness(0),
            HorizontalOptions = LayoutOptions.Start,
            CornerRadius = 6
        };
        progressFrame.SetValue(VisualElement.BackgroundColorProperty, FindResource("PrimaryBlue"));
        progressGrid.Children.Add(progressFrame);

        progressStack.Children.Add(progressGrid);
        grdFooter.Children.Add(progressStack);

        var nextButton = new PrimaryButton_V1
        {
            Margin = new Thickness(0, 0, 16, 0),
            VerticalOptions = LayoutOptions.Center,
            HorizontalOptions = LayoutOptions.End,
            WidthRequest = 80,
            AutomationId = Automation.ProfileShellPage_NextButton
        };
        Grid.SetColumn(nextButton, 1);
        nextButton.SetBinding(PrimaryButton_V1.ButtonTextProperty, "NextButtonText");
        nextButton.SetValue(PrimaryButton_V1.ButtonSizeProperty, ButtonSize.Medium);
        nextButton.SetBinding(PrimaryButton_V1.ButtonCommandProperty, "NavigateNextCommand");
        grdFooter.Children.Add(nextButton);

        rootGrid.Children.Add(grdFooter);

        Content = rootGrid;
    }

    /// <summary>
    /// Checks this fragment's own resources before the application's, so local templates win; it
    /// returns null when neither has the key.
    /// </summary>
    private object FindResource(string key)
    {
        if (Resources.TryGetValue(key, out var value))
            return value;
        if (Application.Current != null && Application.Current.Resources.TryGetValue(key, out value))
            return value;
        return null;
    }
}
