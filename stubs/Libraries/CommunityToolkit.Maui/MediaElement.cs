// Stand-in for CommunityToolkit.Maui (not served): the video player. There is no screen to play on, so it keeps
// its source and playback state (auto-play starts it when a source is set).
using CommunityToolkit.Maui.Core.Primitives;

namespace CommunityToolkit.Maui.Views
{
    public abstract class MediaSource : Element
    {
        public static MediaSource FromFile(string? path) => new FileMediaSource { Path = path };
    }

    public sealed class FileMediaSource : MediaSource
    {
        public string? Path { get; set; }
    }
}

namespace CommunityToolkit.Maui.Core.Primitives
{
    public enum MediaElementState
    {
        None,
        Opening,
        Buffering,
        Playing,
        Paused,
        Stopped,
        Failed
    }
}

namespace CommunityToolkit.Maui.Views
{
    public class MediaElement : View
    {
        public static readonly BindableProperty SourceProperty = BindableProperty.Create(nameof(Source), typeof(MediaSource), typeof(MediaElement), null,
            propertyChanged: (b, o, n) => ((MediaElement)b).SourceChanged());
        public static readonly BindableProperty AspectProperty = BindableProperty.Create(nameof(Aspect), typeof(Aspect), typeof(MediaElement), Aspect.AspectFit);
        public static readonly BindableProperty ShouldShowPlaybackControlsProperty = BindableProperty.Create(nameof(ShouldShowPlaybackControls), typeof(bool), typeof(MediaElement), true);
        public static readonly BindableProperty ShouldAutoPlayProperty = BindableProperty.Create(nameof(ShouldAutoPlay), typeof(bool), typeof(MediaElement), false);

        public MediaSource? Source { get => (MediaSource?)GetValue(SourceProperty); set => SetValue(SourceProperty, value); }

        public Aspect Aspect { get => (Aspect)GetValue(AspectProperty)!; set => SetValue(AspectProperty, value); }

        public bool ShouldShowPlaybackControls { get => (bool)GetValue(ShouldShowPlaybackControlsProperty)!; set => SetValue(ShouldShowPlaybackControlsProperty, value); }

        public bool ShouldAutoPlay { get => (bool)GetValue(ShouldAutoPlayProperty)!; set => SetValue(ShouldAutoPlayProperty, value); }

        public MediaElementState CurrentState { get; private set; }

        public void Play() => CurrentState = Source is null ? MediaElementState.None : MediaElementState.Playing;

        public void Pause() => CurrentState = CurrentState == MediaElementState.Playing ? MediaElementState.Paused : CurrentState;

        public void Stop() => CurrentState = Source is null ? MediaElementState.None : MediaElementState.Stopped;

        void SourceChanged()
        {
            CurrentState = MediaElementState.None;
            if (ShouldAutoPlay)
            {
                Play();
            }
        }
    }
}
