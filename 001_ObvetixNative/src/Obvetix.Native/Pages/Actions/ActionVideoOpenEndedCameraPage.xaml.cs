using System.ComponentModel;
using Obvetix.Native.Core.Elements;
using Obvetix.Native.Events;
using Obvetix.Native.ViewModels.Actions;

namespace Obvetix.Native.Pages.Actions;

/// <summary>
/// Camera modal of a video answer: hands the recorded video to the view model.
/// </summary>
public partial class ActionVideoOpenEndedCameraPage : BasePopupPage<ActionVideoOpenEndedCameraViewModel>
{
    public ActionVideoOpenEndedCameraPage(ActionVideoOpenEndedCameraViewModel viewModel) : base(viewModel)
    {
        InitializeComponent();

        viewModel.PropertyChanged += ViewModel_PropertyChanged;
    }

    private async void ViewModel_PropertyChanged(object sender, PropertyChangedEventArgs e)
    {
        await ExecuteMethodAsync(nameof(ViewModel_PropertyChanged), async () =>
        {
            if (e.PropertyName != nameof(ViewModel.IsRecording) || ViewModel.IsRecording)
            {
                return;
            }

            var video = await MediaPicker.Default.CaptureVideoAsync();
            if (video == null)
            {
                await ViewModel.VideoCaptureFailedCommand.ExecuteAsync(null);
                return;
            }

            await ViewModel.VideoCapturedCommand.ExecuteAsync(new MediaCapturedEventArgs(video.FullPath));
        });
    }

    protected override bool OnBackButtonPressed()
    {
        return ExecuteFunction<bool>(nameof(OnBackButtonPressed), () =>
        {
            ViewModel.BackCommand.ExecuteAsync(null).SafeFireAndForget();
            return true;
        }, null, false);
    }
}
