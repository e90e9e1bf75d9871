/*
 * Part of the multiple-choice page that handles its image viewer: a tap command that runs as soon
 * as it is assigned, and a method that closes the zoomed image and shows the input area again.
 */
using Controls.UserDialogs.Maui;
using Obvetix.Native.Core.Elements;
using Obvetix.Native.ViewModels.Actions;
using Obvetix.Native.ViewModels.Interfaces;
using DynamicData;
using System.Diagnostics;
using System.Windows.Input;

namespace Obvetix.Native.Pages.Actions;

public partial class ActionMultipleChoicePage : BaseContentPage<ActionMultipleChoiceViewModel>, IImageChoiceVisual
{
    #region RadioButton Click Animations
    private bool IsShowingFront;
    private bool IsImageZoomShowing;
    double _startX;
    double _startY;
    const uint _animationSpeed = 350;

    public new event EventHandler? OnAppearing;
    public new event EventHandler? OnDisappearing;

    public ICommand ImageTapCommand
    {
        get => _imageTapCommand;
        set
        {
            Debug.WriteLine("[PERF_TRACE] ActionMultipleChoicePage.ImageTapCommand.set - Start.");
            _imageTapCommand = value;
            // Assigning a command runs it at once with the view model as its parameter; a null
            // command or a missing view model skips the call.
            if (_imageTapCommand != null && ViewModel != null)
                _imageTapCommand.Execute(ViewModel);
            Debug.WriteLine("[PERF_TRACE] ActionMultipleChoicePage.ImageTapCommand.set - End.");
        }
    }
    private ICommand _imageTapCommand;

    public async Task HideImageViewer()
    {
        // A zero-duration pan moves the image back to the origin instantly, before its state is
        // reset.
        await ImageViewer.PanTo(new Point(0, 0), 0);
        ImageViewer.ResetState();
        ImageViewer.IsVisible = false;
        // Clearing the zoom flag and showing InputView again puts the page back in its input state
        // after the viewer is hidden.
        IsImageZoomShowing = false;
        InputView.IsVisible = true;
    }
    #endregion
}
