// Stands in for the MAUI namespaces the app imports for platform specifics and lifecycle hooks
// (Microsoft.Maui.Controls.PlatformConfiguration.*, Microsoft.Maui.LifecycleEvents, Microsoft.Maui.Animations,
// Microsoft.Maui.Controls.Xaml.Internals): the app runs as on Android, so the iOS settings are kept and unused.
using Microsoft.Maui.Hosting;

namespace Microsoft.Maui.Controls.PlatformConfiguration
{
    public interface IConfigPlatform { }
    public sealed class Android : IConfigPlatform { }
    public sealed class iOS : IConfigPlatform { }

    public interface IPlatformElementConfiguration<out TPlatform, out TElement> where TPlatform : IConfigPlatform where TElement : Element
    {
        TElement Element { get; }
    }

    internal sealed class PlatformElementConfiguration<TPlatform, TElement> : IPlatformElementConfiguration<TPlatform, TElement>
        where TPlatform : IConfigPlatform where TElement : Element
    {
        public PlatformElementConfiguration(TElement element) { Element = element; }
        public TElement Element { get; }
    }
}

namespace Microsoft.Maui.Controls.PlatformConfiguration.iOSSpecific
{
    using FormsPage = Microsoft.Maui.Controls.Page;

    public static class Page
    {
        public static readonly BindableProperty UseSafeAreaProperty = BindableProperty.Create("UseSafeArea", typeof(bool), typeof(Page), false);
        public static void SetUseSafeArea(BindableObject element, bool value) => element.SetValue(UseSafeAreaProperty, value);
        public static IPlatformElementConfiguration<iOS, FormsPage> SetUseSafeArea(this IPlatformElementConfiguration<iOS, FormsPage> config, bool value)
        { SetUseSafeArea(config.Element, value); return config; }
    }
}

namespace Microsoft.Maui.Controls.PlatformConfiguration.AndroidSpecific
{
    public enum WindowSoftInputModeAdjust { Pan, Resize, Unspecified }
}

namespace Microsoft.Maui.Controls
{
    using Microsoft.Maui.Controls.PlatformConfiguration;

    public partial class VisualElement
    {
        public IPlatformElementConfiguration<T, VisualElement> On<T>() where T : IConfigPlatform => new PlatformElementConfiguration<T, VisualElement>(this);
    }
}

namespace Microsoft.Maui.LifecycleEvents
{
    public interface ILifecycleBuilder
    {
    }
}

namespace Microsoft.Maui.Animations
{
    public interface IAnimationManager { }
}

namespace Microsoft.Maui.Controls.Xaml.Internals
{
    public class NameScopeProvider { }
}
