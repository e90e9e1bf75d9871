using Obvetix.Native.ViewModels;
using Obvetix.Native.ViewModels.Interfaces;
using System.Diagnostics.CodeAnalysis;

namespace Obvetix.Native.Modals;

public partial class ViewVideoModal : Obvetix.Native.Core.Elements.BasePopupPage<ViewVideoModalViewModel>, IVideoPlayback
{
    public ViewVideoModal(ViewVideoModalViewModel viewModel) : base(viewModel)
    {
        InitializeComponent();
        // Hands the view model this page as its IVideoPlayback, so the view model can pause, play
        // or stop the video without holding a reference to the page.
        ViewModel.VideoPlaybackHandler = this;
    }

    protected override void OnDisappearing()
    {
        ExecuteMethod(nameof(OnDisappearing), () =>
        {
            base.OnDisappearing();

            // Explicitly unload the element to ensure its memory is freed.
            // If we don't do this, audio/video may continue playing in the background.
            // https://github.com/CommunityToolkit/Maui/issues/1151
            VideoElement.Handler?.DisconnectHandler();
        });
    }

    /// <summary>
    /// These only forward to VideoElement; playback state stays with the player.
    /// </summary>
    public void PauseVideo() => ExecuteMethod(nameof(PauseVideo), () => VideoElement.Pause());
    public void PlayVideo() => ExecuteMethod(nameof(PlayVideo), () => VideoElement.Play());
    public void StopVideo() => ExecuteMethod(nameof(StopVideo), () => VideoElement.Stop());
}
