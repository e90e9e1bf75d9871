/*
 * Backs a modal that plays a video from a local file whose path arrives in the parameter. OnInit
 * builds a MediaSource from that path. OnDisappearing asks the playback handler to stop, if a
 * handler has been assigned. Closing only pops the popup.
 */
using System.Threading.Tasks;
using CommunityToolkit.Maui.Views;
using CommunityToolkit.Mvvm.Input;
using Obvetix.Native.Core;
using Obvetix.Native.Core.Parameters;
using Obvetix.Native.ViewModels.Interfaces;

namespace Obvetix.Native.ViewModels;

public class ViewVideoModalViewModel : BaseViewModel<ViewVideoModalParameters>
{
    #region Members
    private string _videoFilePath;
    #endregion

    #region Bindable Properties
    private MediaSource _videoSource;
    public MediaSource VideoSource
    {
        get { return _videoSource; }
        set
        {
            SetProperty(ref _videoSource, value);
        }
    }
    #endregion

    #region Helper Properties
    /// <summary>
    /// Assigned from outside this class; while it is null, leaving the modal does not stop playback
    /// through it.
    /// </summary>
    public IVideoPlayback VideoPlaybackHandler { get; set; }
    #endregion

    #region Commands
    private IAsyncRelayCommand _closeModalCommand;
    public IAsyncRelayCommand CloseModalCommand => _closeModalCommand ?? (_closeModalCommand = new AsyncRelayCommand(CloseModalAsync));

    protected Task CloseModalAsync()
    {
        return ExecuteMethodAsync(nameof(CloseModalAsync), async () =>
        {
            await API.PopupNavigation.PopIfNecessaryAsync();
        });
    }
    #endregion

    #region Constructor
    public override void OnInit()
    {
        base.ExecuteMethod(nameof(OnInit), () =>
        {
            base.OnInit();

            _videoFilePath = Parameter.VideoFilePath;
            VideoSource = MediaSource.FromFile(_videoFilePath);
        });
    }
    #endregion

    #region Lifecycle
    public override void OnDisappearing()
    {
        base.ExecuteMethod(nameof(OnDisappearing), () =>
        {
            base.OnDisappearing();
            // The close command does not touch playback itself; stopping is left to this
            // disappearing hook.
            VideoPlaybackHandler?.StopVideo();
        });
    }
    #endregion
}
