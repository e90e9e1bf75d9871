// Stands in for Microsoft.Maui.Controls' Shell: items, sections and contents with routes, Routing.RegisterRoute,
// GoToAsync with absolute ("//", "///"), relative and ".." routes, query parameters to IQueryAttributable/[QueryProperty].
using System.Collections.ObjectModel;
using System.Reflection;
using Microsoft.Extensions.DependencyInjection;

namespace Microsoft.Maui.Controls
{
    public static class Routing
    {
        static readonly Dictionary<string, Func<Page>> _routes = new();
        public static readonly BindableProperty RouteProperty = BindableProperty.CreateAttached("Route", typeof(string), typeof(Routing), null);
        public static string? GetRoute(BindableObject obj) => (string?)obj.GetValue(RouteProperty);
        public static void SetRoute(BindableObject obj, string value) => obj.SetValue(RouteProperty, value);

        public static void RegisterRoute(string route, Type type)
        {
            if (string.IsNullOrWhiteSpace(route)) throw new ArgumentNullException(nameof(route));
            _routes[route] = () => (Page)Create(type);
        }
        internal static bool TryCreate(string route, out Page page)
        {
            page = null!;
            if (!_routes.TryGetValue(route, out var f)) return false;
            page = f();
            SetRoute(page, route);
            return true;
        }

        /// <summary>Pages come from the app's services when it registered them, else from their constructor (with services as arguments).</summary>
        internal static object Create(Type type)
        {
            var services = Microsoft.Maui.Hosting.MauiApp.Current?.Services;
            return services != null ? ActivatorUtilities.GetServiceOrCreateInstance(services, type) : Activator.CreateInstance(type)!;
        }
    }

    public class ShellNavigationState
    {
        public ShellNavigationState() { Location = new Uri("//", UriKind.Relative); }
        public ShellNavigationState(string location) { Location = new Uri(location, UriKind.RelativeOrAbsolute); }
        public ShellNavigationState(Uri location) { Location = location; }
        public Uri Location { get; }
        public static implicit operator ShellNavigationState(string value) => new(value);
        public static implicit operator ShellNavigationState(Uri uri) => new(uri);
        public override string ToString() => Location.OriginalString;
    }

    public enum ShellNavigationSource { Unknown, Push, Pop, PopToRoot, Insert, Remove, ShellItemChanged, ShellSectionChanged, ShellContentChanged }

    public class ShellNavigatingEventArgs : EventArgs
    {
        public ShellNavigatingEventArgs(ShellNavigationState current, ShellNavigationState target, ShellNavigationSource source, bool canCancel)
        { Current = current; Target = target; Source = source; CanCancel = canCancel; }
        public ShellNavigationState Current { get; }
        public ShellNavigationState Target { get; }
        public ShellNavigationSource Source { get; }
        public bool CanCancel { get; }
        public bool Cancelled { get; private set; }
        public bool Cancel() { if (!CanCancel) return false; Cancelled = true; return true; }
    }

    public class ShellNavigatedEventArgs : EventArgs
    {
        public ShellNavigatedEventArgs(ShellNavigationState previous, ShellNavigationState current, ShellNavigationSource source)
        { Previous = previous; Current = current; Source = source; }
        public ShellNavigationState Previous { get; }
        public ShellNavigationState Current { get; }
        public ShellNavigationSource Source { get; }
    }

    public enum FlyoutBehavior { Disabled, Flyout, Locked }
    public enum PresentationMode { NotAnimated = 1, Animated = 2, Modal = 4, ModalAnimated = 6, ModalNotAnimated = 5 }

    public class BackButtonBehavior : BindableObject
    {
        public System.Windows.Input.ICommand? Command { get; set; }
        public object? CommandParameter { get; set; }
        public bool IsVisible { get; set; } = true;
        public bool IsEnabled { get; set; } = true;
    }

    public class BaseShellItem : NavigableElement
    {
        public static readonly BindableProperty TitleProperty = BindableProperty.Create(nameof(Title), typeof(string), typeof(BaseShellItem), null);
        public static readonly BindableProperty IconProperty = BindableProperty.Create(nameof(Icon), typeof(ImageSource), typeof(BaseShellItem), null);
        public static readonly BindableProperty IsVisibleProperty = BindableProperty.Create(nameof(IsVisible), typeof(bool), typeof(BaseShellItem), true);
        public string? Title { get => (string?)GetValue(TitleProperty); set => SetValue(TitleProperty, value); }
        public ImageSource? Icon { get => (ImageSource?)GetValue(IconProperty); set => SetValue(IconProperty, value); }
        public bool IsVisible { get => (bool)GetValue(IsVisibleProperty)!; set => SetValue(IsVisibleProperty, value); }
        public string Route { get => Routing.GetRoute(this) ?? ""; set => Routing.SetRoute(this, value); }
    }

    [ContentProperty(nameof(Content))]
    public class ShellContent : BaseShellItem
    {
        public static readonly BindableProperty ContentTemplateProperty = BindableProperty.Create(nameof(ContentTemplate), typeof(DataTemplate), typeof(ShellContent), null);
        public DataTemplate? ContentTemplate { get => (DataTemplate?)GetValue(ContentTemplateProperty); set => SetValue(ContentTemplateProperty, value); }
        public object? Content { get; set; }
        Page? _page;
        internal Page GetOrCreatePage()
        {
            if (_page != null) return _page;
            _page = Content as Page
                ?? (ContentTemplate?.TemplateType is { } t ? (Page)Routing.Create(t) : ContentTemplate?.CreateContent() as Page)
                ?? (Content is Type type ? (Page)Routing.Create(type) : throw new InvalidOperationException($"ShellContent {Route} has no page"));
            return _page;
        }
        public static implicit operator ShellContent(TemplatedPage page) => new() { Content = page, Route = page.GetType().Name };
    }

    [ContentProperty(nameof(Items))]
    public class ShellSection : BaseShellItem
    {
        public ShellSection() { Items = new ObservingCollection<ShellContent>(c => AddLogicalChild(c), c => RemoveLogicalChild(c)); }
        public IList<ShellContent> Items { get; }
        public ShellContent? CurrentItem { get; set; }
        internal readonly List<Page> Pushed = new();
        public IReadOnlyList<Page> Stack => new[] { (CurrentItem ?? Items.FirstOrDefault())?.GetOrCreatePage() }.Where(p => p != null).Concat(Pushed).ToList()!;
        public static implicit operator ShellSection(ShellContent content) { var s = new ShellSection { Route = content.Route + "_section" }; s.Items.Add(content); return s; }
        public static implicit operator ShellSection(TemplatedPage page) => (ShellSection)(ShellContent)page;
    }

    [ContentProperty(nameof(Items))]
    public class ShellItem : BaseShellItem
    {
        public ShellItem() { Items = new ObservingCollection<ShellSection>(s => AddLogicalChild(s), s => RemoveLogicalChild(s)); }
        public IList<ShellSection> Items { get; }
        public ShellSection? CurrentItem { get; set; }
        public static implicit operator ShellItem(ShellSection section) { var i = new ShellItem { Route = section.Route + "_item" }; i.Items.Add(section); return i; }
        public static implicit operator ShellItem(ShellContent content) => (ShellSection)content;
        public static implicit operator ShellItem(TemplatedPage page) => (ShellSection)(ShellContent)page;
    }

    [ContentProperty(nameof(Items))]
    public class Shell : Page, NavigationProxy.IStackHost
    {
        public static readonly BindableProperty NavBarIsVisibleProperty = BindableProperty.CreateAttached("NavBarIsVisible", typeof(bool), typeof(Shell), true);
        public static readonly BindableProperty PresentationModeProperty = BindableProperty.CreateAttached("PresentationMode", typeof(PresentationMode), typeof(Shell), PresentationMode.Animated);
        public static readonly BindableProperty FlyoutBehaviorProperty = BindableProperty.CreateAttached("FlyoutBehavior", typeof(FlyoutBehavior), typeof(Shell), FlyoutBehavior.Flyout);
        public static readonly BindableProperty BackgroundColorProperty = BindableProperty.CreateAttached("BackgroundColor", typeof(Microsoft.Maui.Graphics.Color), typeof(Shell), null);
        public FlyoutBehavior FlyoutBehavior { get => (FlyoutBehavior)GetValue(FlyoutBehaviorProperty)!; set => SetValue(FlyoutBehaviorProperty, value); }

        public static Shell? Current => Application.Current?.Windows.FirstOrDefault()?.Page as Shell ?? Application.Current?.MainPage as Shell;

        public Shell()
        {
            Items = new ObservingCollection<ShellItem>(i => AddLogicalChild(i), i => RemoveLogicalChild(i));
        }

        public IList<ShellItem> Items { get; }
        public ShellItem? CurrentItem { get; set; }
        public event EventHandler<ShellNavigatingEventArgs>? Navigating;
        public event EventHandler<ShellNavigatedEventArgs>? Navigated;
        protected virtual void OnNavigating(ShellNavigatingEventArgs args) { }
        protected virtual void OnNavigated(ShellNavigatedEventArgs args) { }

        ShellItem? Item => CurrentItem ?? Items.FirstOrDefault();
        ShellSection? Section => Item is { } i ? i.CurrentItem ?? i.Items.FirstOrDefault() : null;
        ShellContent? Content => Section is { } s ? s.CurrentItem ?? s.Items.FirstOrDefault() : null;

        public Page? CurrentPage
        {
            get
            {
                var s = Section;
                if (s == null) return null;
                if (s.Pushed.Count > 0) return s.Pushed[^1];
                var c = Content;
                if (c == null) return null;
                var page = c.GetOrCreatePage();
                if (page.Parent != c) c.AddLogicalChild(page);
                return page;
            }
        }

        public ShellNavigationState CurrentState
            => new("//" + string.Join("/", new[] { Item?.Route, Section?.Route, Content?.Route }.Where(r => !string.IsNullOrEmpty(r))
                .Concat(Section?.Pushed.Select(p => Routing.GetRoute(p) ?? p.GetType().Name) ?? Enumerable.Empty<string>())));

        IReadOnlyList<Page> NavigationProxy.IStackHost.Stack => Section?.Stack ?? Array.Empty<Page>();

        Task NavigationProxy.IStackHost.Push(Page page) { PushPage(page); Window?.UpdateVisible(); return Task.CompletedTask; }
        async Task<Page?> NavigationProxy.IStackHost.Pop() { var p = Section?.Pushed.LastOrDefault(); await GoToAsync(".."); return p; }
        Task NavigationProxy.IStackHost.PopToRoot() { PopAll(); return Task.CompletedTask; }
        void NavigationProxy.IStackHost.Remove(Page page)
        {
            var s = Section;
            if (s == null || !s.Pushed.Remove(page)) return;
            s.RemoveLogicalChild(page);
            Window?.UpdateVisible(page);
        }

        void PushPage(Page page)
        {
            var s = Section ?? throw new InvalidOperationException("Shell has no items to navigate in.");
            s.Pushed.Add(page);
            s.AddLogicalChild(page);
        }

        void PopAll()
        {
            var s = Section;
            if (s == null) return;
            while (s.Pushed.Count > 0) { var p = s.Pushed[^1]; s.Pushed.RemoveAt(s.Pushed.Count - 1); s.RemoveLogicalChild(p); Window?.UpdateVisible(p); }
            Window?.UpdateVisible();
        }

        public Task GoToAsync(ShellNavigationState state) => GoTo(state, null);
        public Task GoToAsync(ShellNavigationState state, bool animate, IDictionary<string, object> parameters) => GoTo(state, parameters);

        Task GoTo(ShellNavigationState state, IDictionary<string, object>? parameters)
        {
            var before = CurrentState;
            var target = state.Location.OriginalString;
            var query = new Dictionary<string, object>();
            int q = target.IndexOf('?');
            if (q >= 0)
            {
                foreach (var pair in target[(q + 1)..].Split('&', StringSplitOptions.RemoveEmptyEntries))
                {
                    var kv = pair.Split('=', 2);
                    query[Uri.UnescapeDataString(kv[0])] = kv.Length > 1 ? Uri.UnescapeDataString(kv[1]) : "";
                }
                target = target[..q];
            }
            if (parameters != null) foreach (var (k, v) in parameters) query[k] = v;

            var args = new ShellNavigatingEventArgs(before, state, ShellNavigationSource.Unknown, true);
            OnNavigating(args);
            Navigating?.Invoke(this, args);
            if (args.Cancelled) return Task.CompletedTask;

            var oldPage = CurrentPage;
            var segments = target.Split('/', StringSplitOptions.RemoveEmptyEntries).ToList();
            ShellNavigationSource source = ShellNavigationSource.Push;
            if (target.StartsWith("//"))
            {
                source = ShellNavigationSource.ShellItemChanged;
                // the last segment that names an item, section or content picks the root; the rest are pushed routes
                int rootEnd = -1;
                for (int i = 0; i < segments.Count; i++) if (FindRoot(segments[i]) != null) rootEnd = i;
                if (rootEnd < 0) throw new ArgumentException($"unable to figure out route for: {state}", nameof(state));
                var (item, section, content) = FindRoot(segments[rootEnd])!.Value;
                PopAll();
                CurrentItem = item; item.CurrentItem = section; section.CurrentItem = content;
                segments = segments.Skip(rootEnd + 1).ToList();
            }
            while (segments.Count > 0 && segments[0] == "..")
            {
                source = ShellNavigationSource.Pop;
                segments.RemoveAt(0);
                var s = Section;
                if (s == null || s.Pushed.Count == 0) continue;
                var p = s.Pushed[^1];
                s.Pushed.RemoveAt(s.Pushed.Count - 1);
                s.RemoveLogicalChild(p);
            }
            foreach (var seg in segments)
            {
                if (seg == ".") continue;
                if (!Routing.TryCreate(seg, out var page))
                {
                    if (FindRoot(seg) is { } root && segments.Count == 1)
                    {
                        PopAll();
                        CurrentItem = root.item; root.item.CurrentItem = root.section; root.section.CurrentItem = root.content;
                        continue;
                    }
                    throw new ArgumentException($"unable to figure out route for: {state}", nameof(state));
                }
                if (Shell.GetPresentationModeOf(page).HasFlag(PresentationMode.Modal)) { Navigation.PushModalAsync(page); continue; }
                PushPage(page);
            }
            var shown = CurrentPage;
            if (shown != null && query.Count > 0) ApplyQuery(shown, query);
            if (shown != oldPage && oldPage != null) Window?.UpdateVisible(oldPage);
            Window?.UpdateVisible();
            var done = new ShellNavigatedEventArgs(before, CurrentState, source);
            OnNavigated(done);
            Navigated?.Invoke(this, done);
            return Task.CompletedTask;
        }

        static PresentationMode GetPresentationModeOf(Page page) => (PresentationMode)page.GetValue(PresentationModeProperty)!;

        (ShellItem item, ShellSection section, ShellContent content)? FindRoot(string route)
        {
            foreach (var item in Items)
            {
                if (item.Route == route && item.Items.FirstOrDefault() is { } s0 && s0.Items.FirstOrDefault() is { } c0) return (item, s0, c0);
                foreach (var section in item.Items)
                {
                    if (section.Route == route && section.Items.FirstOrDefault() is { } c1) return (item, section, c1);
                    foreach (var content in section.Items)
                        if (content.Route == route) return (item, section, content);
                }
            }
            return null;
        }

        internal static void ApplyQuery(Page page, IDictionary<string, object> query)
        {
            foreach (var target in new object?[] { page, page.BindingContext }.Distinct())
            {
                if (target == null) continue;
                if (target is IQueryAttributable qa) qa.ApplyQueryAttributes(query);
                foreach (var attr in target.GetType().GetCustomAttributes<QueryPropertyAttribute>())
                    if (query.TryGetValue(attr.QueryId, out var v) && target.GetType().GetProperty(attr.Name) is { CanWrite: true } prop)
                        prop.SetValue(target, TypeConversion.ConvertTo(v, prop.PropertyType));
            }
        }

        protected override bool OnBackButtonPressed()
        {
            if (CurrentPage?.SendBackButtonPressed() == true) return true;
            if (Section?.Pushed.Count > 0) { GoToAsync(".."); return true; }
            return false;
        }
    }
}
