using System.ComponentModel;
using Obvetix.Native.Core.Elements;
using Obvetix.Native.Events;
using Obvetix.Native.ViewModels.Actions;

namespace Obvetix.Native.Pages.Actions;

// Written for this project: the camera modal ActionVideoOpenEndedViewModel shows (ShowModalAsync<ActionVideoOpenEndedCameraPage,
// VideoOpenEndCameraParameters>). The recording is the device's: when the record button stops, the page takes the video
// the camera hands over (MediaPicker) and passes it to the view model's VideoCapturedCommand, or reports the failure.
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
