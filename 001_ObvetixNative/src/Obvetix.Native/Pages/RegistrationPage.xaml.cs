/*
 * Code-behind for the registration page, which hands its view model to the base page and then
 * loads the layout declared in XAML.
 */
using Obvetix.Native.Controls.Fabs;
using Obvetix.Native.Core.Elements;
using Obvetix.Native.Data.Models.UI;
using Obvetix.Native.Pages.Fragments.Registration;
using Obvetix.Native.UITests.Data;
using Obvetix.Native.ViewModels;
using Microsoft.Maui.Controls.Shapes;

namespace Obvetix.Native.Pages;

public partial class RegistrationPage : BaseContentPage<RegistrationViewModel>
{
    public RegistrationPage(RegistrationViewModel viewModel)
        : base(viewModel)
    {
        InitializeComponent();
    }

    protected override void OnAppearing()
    {
        // The override adds nothing, so the page appears exactly as the base page handles it.
        base.OnAppearing();
    }
}
