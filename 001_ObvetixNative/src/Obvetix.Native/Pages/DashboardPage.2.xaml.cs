/*
 * Builds the dashboard page around its view model and registers the page with that view model as
 * its visual. It also gives each view added to a carousel the view model's current page as its
 * binding context.
 */
using Obvetix.Native.Behaviors;
using Obvetix.Native.Controls;
using Obvetix.Native.Core.Elements;
using Obvetix.Native.Data;
using Obvetix.Native.Data.Models;
using Obvetix.Native.Data.Models.UI;
using Obvetix.Native.Data.Models.UI.Interfaces;
using Obvetix.Native.Data.Models.UI.Rewards;
using Obvetix.Native.Modals;
using Obvetix.Native.Modals.Challenges;
using Obvetix.Native.Modals.RewardGoal;
using Obvetix.Native.Pages.Fragments;
using Obvetix.Native.Pages.Fragments.Dashboard;
using Obvetix.Native.Pages.Fragments.Dashboard.Settings;
using Obvetix.Native.UITests.Data;
using Obvetix.Native.ViewModels;
using Obvetix.Native.ViewModels.Interfaces;
using Microsoft.Maui.ApplicationModel;
using Microsoft.Maui.Controls.Shapes;
using System.Linq.Expressions;
using System.Text.Json;

namespace Obvetix.Native.Pages;

public partial class DashboardPage : BaseContentPage<DashboardViewModel>, IDashboardVisual
{
    public DashboardPage(DashboardViewModel viewModel) : base(viewModel)
    {
        // Assigned before InitializeComponent, so the view model holds this page as its
        // IDashboardVisual before the XAML content is loaded.
        ViewModel.Visual = this;
        InitializeComponent();
    }

    void CarouselView_OnChildAdded(object? sender, ElementEventArgs e)
    {
        // Added elements that are not a View are skipped.
        if (e.Element is View view)
        {
            // The child gets the value CurrentPage holds at the moment it is added.
            view.BindingContext = ViewModel.CurrentPage;
        }
    }
}
