// Stands in for Microsoft.Maui.Hosting (MauiApp, MauiAppBuilder over the real Microsoft.Extensions DI),
// Microsoft.Maui.Controls.Hosting (UseMauiApp) and the handlers' mappers (Mapper.AppendToMapping keeps the
// callbacks; there is no platform view to run them on); a handler the app registers (AddHandler) is made and
// connected to its platform view when its view is shown.
using Microsoft.Extensions.DependencyInjection;
using Microsoft.Extensions.Logging;
using Microsoft.Maui.Hosting;

namespace Microsoft.Maui
{
    public interface IEntry : IView { }
    public interface IEditor : IView { }
    public interface IPicker : IView { Microsoft.Maui.Graphics.Color? TitleColor { get; } }
    public interface IScrollView : IView { }
    public interface IWebView : IView { }
    public interface IApplication { }
    public interface IViewHandler : IElementHandler { }
    public interface IMauiContext { IServiceProvider Services { get; } }
}

namespace Microsoft.Maui.Hosting
{
    public sealed class MauiApp : IDisposable
    {
        internal MauiApp(IServiceProvider services) { Services = services; Current = this; }
        public IServiceProvider Services { get; }
        /// <summary>The last app built (pages made by routes come from its services).</summary>
        public static MauiApp? Current { get; private set; }
        public static MauiAppBuilder CreateBuilder(bool useDefaults = true) => new();
        public void Dispose() { (Services as IDisposable)?.Dispose(); if (Current == this) Current = null; }
    }

    public sealed class MauiAppBuilder
    {
        internal MauiAppBuilder()
        {
            Services.AddLogging();
            Logging = new LoggingBuilder(Services);
            Services.AddSingleton<IFontCollection>(Fonts);
            Services.AddSingleton<IMauiHandlersCollection>(Handlers);
        }
        public IServiceCollection Services { get; } = new ServiceCollection();
        public ILoggingBuilder Logging { get; }
        internal FontCollection Fonts { get; } = new();
        internal MauiHandlersCollection Handlers { get; } = new();
        public MauiApp Build() => new(Services.BuildServiceProvider());

        sealed class LoggingBuilder : ILoggingBuilder
        {
            public LoggingBuilder(IServiceCollection services) { Services = services; }
            public IServiceCollection Services { get; }
        }
    }

    public interface IFontCollection : IList<FontDescriptor>
    {
        IFontCollection AddFont(string filename, string? alias = null);
    }

    public sealed record FontDescriptor(string Filename, string? Alias);

    internal sealed class FontCollection : List<FontDescriptor>, IFontCollection
    {
        public IFontCollection AddFont(string filename, string? alias = null) { Add(new FontDescriptor(filename, alias)); return this; }
    }

    public interface IMauiHandlersCollection : IServiceCollection { }

    internal sealed class MauiHandlersCollection : ServiceCollection, IMauiHandlersCollection { }

    public static class MauiHandlersCollectionExtensions
    {
        /// <summary>Gives a shown view the handler the app registered for its type (the renderer's part), connected to it.</summary>
        internal static void ConnectRegisteredHandler(Element view)
        {
            if (view.Handler != null || MauiApp.Current?.Services.GetService<IMauiHandlersCollection>()?.LastOrDefault(d => d.ServiceType == view.GetType()) is not { ImplementationType: { } type }) return;
            var handler = (Microsoft.Maui.Handlers.ViewHandler)ActivatorUtilities.CreateInstance(MauiApp.Current.Services, type);
            handler.SetVirtualView((IElement)view);
            view.Handler = handler;
        }

        public static IMauiHandlersCollection AddHandler<TType, TTypeRender>(this IMauiHandlersCollection handlersCollection)
            where TType : IElement where TTypeRender : IElementHandler
        { handlersCollection.AddTransient(typeof(TType), typeof(TTypeRender)); return handlersCollection; }
    }

    public static class HostingExtensions
    {
        public static MauiAppBuilder ConfigureFonts(this MauiAppBuilder builder, Action<IFontCollection>? configureDelegate)
        { configureDelegate?.Invoke(builder.Fonts); return builder; }
        public static MauiAppBuilder ConfigureMauiHandlers(this MauiAppBuilder builder, Action<IMauiHandlersCollection>? configureDelegate)
        { configureDelegate?.Invoke(builder.Handlers); return builder; }
    }
}

namespace Microsoft.Maui.Controls.Hosting
{
    public static class AppHostBuilderExtensions
    {
        public static MauiAppBuilder UseMauiApp<TApp>(this MauiAppBuilder builder) where TApp : class, IApplication
        {
            builder.Services.AddSingleton<TApp>();
            builder.Services.AddSingleton<IApplication>(sp => sp.GetRequiredService<TApp>());
            return builder;
        }
    }
}

namespace Microsoft.Maui.Handlers
{
    /// <summary>Mapping from property names to the platform updates; kept, never run (there is no platform view).</summary>
    public class PropertyMapper<TVirtualView, TViewHandler>
    {
        readonly Dictionary<string, Action<TViewHandler, TVirtualView>> _map = new();
        public PropertyMapper() { }
        public PropertyMapper(params object[] chained) { }
        public Action<TViewHandler, TVirtualView> this[string key] { get => _map[key]; set => _map[key] = value; }
        public void AppendToMapping(string key, Action<TViewHandler, TVirtualView> method)
            => _map[key] = _map.TryGetValue(key, out var prev) ? (h, v) => { prev(h, v); method(h, v); } : method;
    }

    public class CommandMapper<TVirtualView, TViewHandler> { }

    public abstract partial class ViewHandler : IViewHandler
    {
        public static readonly PropertyMapper<IView, IViewHandler> ViewMapper = new();
        public object? PlatformView { get; protected set; }
        public IElement? VirtualView { get; protected set; }
        public virtual void DisconnectHandler() { }
        public virtual void SetVirtualView(IElement view) => VirtualView = view;
    }

    public abstract class ViewHandler<TVirtualView, TPlatformView> : ViewHandler where TVirtualView : class, IView where TPlatformView : class
    {
        protected ViewHandler(PropertyMapper<TVirtualView, IViewHandler>? mapper, CommandMapper<TVirtualView, IViewHandler>? commandMapper = null) { }
        protected ViewHandler(object mapper, object? commandMapper = null) { }
        public new TPlatformView PlatformView { get => (TPlatformView)base.PlatformView!; private set => base.PlatformView = value; }
        public new TVirtualView VirtualView { get => (TVirtualView)base.VirtualView!; private set => base.VirtualView = value; }
        protected abstract TPlatformView CreatePlatformView();
        /// <summary>Takes the view; the first time, makes its platform view and connects to it.</summary>
        public override void SetVirtualView(IElement view)
        {
            base.SetVirtualView(view);
            if (base.PlatformView != null) return;
            PlatformView = CreatePlatformView();
            ConnectHandler(PlatformView);
        }
        protected virtual void ConnectHandler(TPlatformView platformView) { }
        protected virtual void DisconnectHandler(TPlatformView platformView) { }
    }

    /// <summary>A handler of a built-in control: the platform view is dynamic (none exists here), the virtual view typed.</summary>
    public interface IPlatformHandler<out TVirtualView> : IViewHandler
    {
        new dynamic PlatformView { get; }
        new TVirtualView VirtualView { get; }
    }

    public interface IEntryHandler : IPlatformHandler<IEntry> { }
    public interface IEditorHandler : IPlatformHandler<IEditor> { }
    public interface IPickerHandler : IPlatformHandler<IPicker> { }
    public interface IScrollViewHandler : IPlatformHandler<IScrollView> { }
    public interface IWebViewHandler : IPlatformHandler<IWebView> { }

    public partial class EntryHandler { public static readonly PropertyMapper<IEntry, IEntryHandler> Mapper = new(); }
    public partial class EditorHandler { public static readonly PropertyMapper<IEditor, IEditorHandler> Mapper = new(); }
    public partial class PickerHandler { public static readonly PropertyMapper<IPicker, IPickerHandler> Mapper = new(); }
    public partial class ScrollViewHandler { public static readonly PropertyMapper<IScrollView, IScrollViewHandler> Mapper = new(); }
    public partial class WebViewHandler { public static readonly PropertyMapper<IWebView, IWebViewHandler> Mapper = new(); }
}

namespace Microsoft.Maui.Controls.Handlers.Items
{
    using Microsoft.Maui.Handlers;
    public interface ICollectionViewHandler : IPlatformHandler<CollectionView> { }
    public partial class CollectionViewHandler { public static readonly PropertyMapper<CollectionView, ICollectionViewHandler> Mapper = new(); }
}
