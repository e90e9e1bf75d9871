/*
 * Shrinks the second row of the page's grid to zero height while the on-screen keyboard is visible
 * and restores it when the keyboard hides. The page hands itself to its view model as the
 * ILoginVisual and receives keyboard changes through OnKeyboardVisibilityChanged. The height to
 * restore is captured in OnAppearing.
 */
using Obvetix.Native.Controls.Editors;
using Obvetix.Native.Core.Elements;
using Obvetix.Native.ViewModels;
using Obvetix.Native.ViewModels.Interfaces;

namespace Obvetix.Native.Pages;

public partial class CreateAccountPage : BaseContentPage<CreateAccountViewModel>, ILoginVisual
{
    /// <summary>
    /// Stays 0 until OnAppearing runs, so a keyboard-hidden event before then also collapses the
    /// row.
    /// </summary>
    private double _initialLabelHeight;

    public CreateAccountPage(CreateAccountViewModel viewModel) 
        : base(viewModel)
    {
        InitializeComponent();
        viewModel.LoginVisual = this;
    }

    protected override void OnAppearing()
    {
        ExecuteMethod(nameof(OnAppearing), () =>
        {
            base.OnAppearing();

            _initialLabelHeight = parentGrid.RowDefinitions[1].Height.Value;
        });
    }

    protected override void OnDisappearing()
    {
        ExecuteMethod(nameof(OnDisappearing), () =>
        {
            base.OnDisappearing();

            CloseKeyboard();
        });
    }

    public void OnKeyboardVisibilityChanged(bool isKeyboardVisible)
    {
        ExecuteMethod(nameof(OnKeyboardVisibilityChanged), () =>
        {
            double labelHeight = 0;
            if(!isKeyboardVisible)
            { 
                labelHeight = _initialLabelHeight;
            }
            // Guards the row-1 index for grids with fewer than two rows.
            if (parentGrid.RowDefinitions.Count >= 2)
            {
                parentGrid.RowDefinitions[1].Height = new GridLength(labelHeight);
            }
            // Only Android requests a fresh layout pass after the row height changes.
            if (ViewModel.IsAndroid)
            {
                this.InvalidateMeasure();
            }
        });
    }
}
