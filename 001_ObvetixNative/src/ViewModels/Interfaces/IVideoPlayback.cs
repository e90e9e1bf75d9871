/*
 * Declares play, pause and stop controls for video playback.
 */
namespace Obvetix.Native.ViewModels.Interfaces;

public interface IVideoPlayback
{
	void PlayVideo();
	void PauseVideo();
	void StopVideo();
}
