// Stands in for Microsoft.Maui.Controls' pages and navigation: Page (lifecycle, alerts), ContentPage,
// NavigationPage, the modal stack, Window and Application (start, sleep, resume, resources, main page).
using System.Collections.ObjectModel;
using Microsoft.Maui.Graphics;

namespace Microsoft.Maui.Controls
{
    public interface INavigation
    {
        IReadOnlyList<Page> NavigationStack { get; }
        IReadOnlyList<Page> ModalStack { get; }
        Task<Page?> PopAsync();
        Task<Page?> PopModalAsync();
        Task PopToRootAsync();
        Task PopToRootAsync(bool animated);
        Task PushModalAsync(Page page);
        void RemovePage(Page page);
    }

    /// <summary>A page's Navigation: the navigation container it sits in (NavigationPage or Shell) and its window's modal stack.</summary>
    internal sealed class NavigationProxy : INavigation
    {
        readonly Element _owner;
        public NavigationProxy(Element owner) { _owner = owner; }

        internal interface IStackHost
        {
            IReadOnlyList<Page> Stack { get; }
            Task Push(Page page);
            Task<Page?> Pop();
            Task PopToRoot();
            void Remove(Page page);
        }

        IStackHost? Host()
        {
            for (Element? e = _owner; e != null; e = e.Parent)
            {
                if (e is NavigationPage np) return np;
                if (e is Shell shell) return shell;
                if (e is Window) break;
            }
            if (_owner is Page p && ModalHost() is { } w && w.ModalStack.Contains(p)) return null;
            return null;
        }

        Window? ModalHost() => _owner.FindAncestorOrSelf<Window>() ?? Application.Current?.Windows.FirstOrDefault();

        public IReadOnlyList<Page> NavigationStack => Host()?.Stack ?? (_owner is Page p ? new[] { p } : Array.Empty<Page>());
        public IReadOnlyList<Page> ModalStack => ModalHost()?.ModalStack ?? Array.Empty<Page>();
        public Task<Page?> PopAsync() => Host()?.Pop() ?? Task.FromResult<Page?>(null);
        public Task<Page?> PopModalAsync() => ModalHost()?.PopModal() ?? Task.FromResult<Page?>(null);
        public Task PopToRootAsync() => Host()?.PopToRoot() ?? Task.CompletedTask;
        public Task PopToRootAsync(bool animated) => PopToRootAsync();
        public Task PushModalAsync(Page page) => (ModalHost() ?? throw new InvalidOperationException("There is no window to show a modal page in.")).PushModal(page);
        public void RemovePage(Page page) => Host()?.Remove(page);
    }

    public class Page : VisualElement, IPaddingElement
    {
        public new PlatformConfiguration.IPlatformElementConfiguration<T, Page> On<T>() where T : PlatformConfiguration.IConfigPlatform
            => new PlatformConfiguration.PlatformElementConfiguration<T, Page>(this);

        public static readonly BindableProperty TitleProperty = BindableProperty.Create(nameof(Title), typeof(string), typeof(Page), null);
        public static readonly BindableProperty PaddingProperty = BindableProperty.Create(nameof(Padding), typeof(Thickness), typeof(Page), default(Thickness));
        public string? Title { get => (string?)GetValue(TitleProperty); set => SetValue(TitleProperty, value); }
        public Thickness Padding { get => (Thickness)GetValue(PaddingProperty)!; set => SetValue(PaddingProperty, value); }
        public event EventHandler? Appearing;
        public event EventHandler? Disappearing;
        public event EventHandler<NavigatedToEventArgs>? NavigatedTo;
        public event EventHandler<NavigatedFromEventArgs>? NavigatedFrom;
        internal bool HasAppeared { get; private set; }

        protected virtual void OnAppearing() { }
        protected virtual void OnDisappearing() { }
        protected virtual bool OnBackButtonPressed() => false;
        protected virtual void OnNavigatedTo(NavigatedToEventArgs args) { }
        protected virtual void OnNavigatedFrom(NavigatedFromEventArgs args) { }
        protected override void OnSizeAllocated(double width, double height) { }
        public bool SendBackButtonPressed() => OnBackButtonPressed();

        internal void SendAppearing()
        {
            if (HasAppeared) return;
            HasAppeared = true;
            foreach (var v in Descendants(true).OfType<VisualElement>()) { Microsoft.Maui.Hosting.MauiHandlersCollectionExtensions.ConnectRegisteredHandler(v); v.SendLoaded(true); }
            OnAppearing();
            Appearing?.Invoke(this, EventArgs.Empty);
            OnNavigatedTo(new NavigatedToEventArgs(null));
            NavigatedTo?.Invoke(this, new NavigatedToEventArgs(null));
        }

        internal void SendDisappearing()
        {
            if (!HasAppeared) return;
            HasAppeared = false;
            OnDisappearing();
            Disappearing?.Invoke(this, EventArgs.Empty);
            OnNavigatedFrom(new NavigatedFromEventArgs(null));
            NavigatedFrom?.Invoke(this, new NavigatedFromEventArgs(null));
        }
    }

    public class NavigatedToEventArgs : EventArgs { public NavigatedToEventArgs(Page? previousPage) { PreviousPage = previousPage; } public Page? PreviousPage { get; } }
    public class NavigatedFromEventArgs : EventArgs { public NavigatedFromEventArgs(Page? destinationPage) { DestinationPage = destinationPage; } public Page? DestinationPage { get; } }

    /// <summary>Alerts, action sheets and prompts waiting for a tap; the TextDevice shows the top one.</summary>
    internal static class Alerts
    {
        public sealed class Alert
        {
            public string? Title { get; init; }
            public string? Message { get; init; }
            public string[] Buttons { get; init; } = Array.Empty<string>();
            public bool IsPrompt { get; init; }
            public string? Placeholder { get; init; }
            public string Text { get; set; } = "";
            internal TaskCompletionSource<string?> Result { get; } = new(TaskCreationOptions.RunContinuationsAsynchronously);
            /// <summary>Closes the alert as a tap on one of its buttons (null: dismissed).</summary>
            public void Close(string? button)
            {
                lock (_open) _open.Remove(this);
                Result.TrySetResult(IsPrompt ? (button == Buttons.LastOrDefault() ? Text : null) : button);
            }
        }

        static readonly List<Alert> _open = new();
        internal static IReadOnlyList<Alert> Open { get { lock (_open) return _open.ToList(); } }

        /// <summary>Shows an alert with its buttons (the first is the cancel button) and waits for a tap.</summary>
        public static Task<string?> Show(string? title, string? message, params string[] buttons)
        {
            var a = new Alert { Title = title, Message = message, Buttons = buttons.Where(b => b != null).ToArray() };
            lock (_open) _open.Add(a);
            return a.Result.Task;
        }

        internal static void Reset() { lock (_open) _open.Clear(); }
    }

    public class TemplatedPage : Page
    {
        public static readonly BindableProperty ControlTemplateProperty = BindableProperty.Create(nameof(ControlTemplate), typeof(ControlTemplate), typeof(TemplatedPage), null);
        public ControlTemplate? ControlTemplate { get => (ControlTemplate?)GetValue(ControlTemplateProperty); set => SetValue(ControlTemplateProperty, value); }
    }

    [ContentProperty(nameof(Content))]
    public class ContentPage : TemplatedPage
    {
        public static readonly BindableProperty ContentProperty = BindableProperty.Create(nameof(Content), typeof(View), typeof(ContentPage), null,
            propertyChanged: (b, o, n) => { var p = (ContentPage)b; if (o is View ov) p.RemoveLogicalChild(ov); if (n is View nv) p.AddLogicalChild(nv); });
        public View? Content { get => (View?)GetValue(ContentProperty); set => SetValue(ContentProperty, value); }
    }

    public class NavigationEventArgs : EventArgs
    {
        public NavigationEventArgs(Page page) { Page = page; }
        public Page Page { get; }
    }

    public class NavigationPage : Page, NavigationProxy.IStackHost
    {
        public static readonly BindableProperty HasBackButtonProperty = BindableProperty.CreateAttached("HasBackButton", typeof(bool), typeof(NavigationPage), true);
        public static readonly BindableProperty IconColorProperty = BindableProperty.CreateAttached("IconColor", typeof(Color), typeof(NavigationPage), null);

        readonly List<Page> _stack = new();
        public NavigationPage() { }
        public NavigationPage(Page root) { Push(root); }
        public Page? CurrentPage => _stack.LastOrDefault();
        public Page? RootPage => _stack.FirstOrDefault();
        public event EventHandler<NavigationEventArgs>? Pushed;
        public event EventHandler<NavigationEventArgs>? Popped;
        public event EventHandler<NavigationEventArgs>? PoppedToRoot;

        IReadOnlyList<Page> NavigationProxy.IStackHost.Stack => _stack.ToList();

        Task Push(Page page)
        {
            _stack.Add(page);
            AddLogicalChild(page);
            Pushed?.Invoke(this, new NavigationEventArgs(page));
            Window?.UpdateVisible();
            return Task.CompletedTask;
        }

        Task NavigationProxy.IStackHost.Push(Page page) => Push(page);

        internal Task<Page?> Pop()
        {
            if (_stack.Count <= 1) return Task.FromResult<Page?>(null);
            var page = _stack[^1];
            _stack.RemoveAt(_stack.Count - 1);
            var window = Window;
            RemoveLogicalChild(page);
            Popped?.Invoke(this, new NavigationEventArgs(page));
            (window ?? Window)?.UpdateVisible(page);
            return Task.FromResult<Page?>(page);
        }

        Task<Page?> NavigationProxy.IStackHost.Pop() => Pop();

        Task PopToRoot()
        {
            var window = Window;
            while (_stack.Count > 1) { var p = _stack[^1]; _stack.RemoveAt(_stack.Count - 1); RemoveLogicalChild(p); window?.UpdateVisible(p); }
            PoppedToRoot?.Invoke(this, new NavigationEventArgs(RootPage!));
            return Task.CompletedTask;
        }

        Task NavigationProxy.IStackHost.PopToRoot() => PopToRoot();

        void NavigationProxy.IStackHost.Remove(Page page)
        {
            if (page == CurrentPage) { Pop(); return; }
            if (_stack.Remove(page)) RemoveLogicalChild(page);
        }

        protected override bool OnBackButtonPressed()
        {
            if (CurrentPage?.SendBackButtonPressed() == true) return true;
            if (_stack.Count > 1) { Pop(); return true; }
            return false;
        }
    }

    public class TabbedPage : Page
    {
        public IList<Page> Children { get; }
        public TabbedPage() { Children = new ObservingCollection<Page>(p => AddLogicalChild(p), p => RemoveLogicalChild(p)); }
        public Page? CurrentPage { get; set; }
    }

    public enum AppTheme { Unspecified, Light, Dark }

    public class AppThemeChangedEventArgs : EventArgs
    {
        public AppThemeChangedEventArgs(AppTheme appTheme) { RequestedTheme = appTheme; }
        public AppTheme RequestedTheme { get; }
    }

    public class ModalPushedEventArgs : EventArgs { public ModalPushedEventArgs(Page modal) { Modal = modal; } public Page Modal { get; } }
    public class ModalPoppedEventArgs : EventArgs { public ModalPoppedEventArgs(Page modal) { Modal = modal; } public Page Modal { get; } }

    /// <summary>A window: its page, its modal stack and the popups over it; it tells pages when they appear and disappear.</summary>
    public class Window : NavigableElement
    {
        public static readonly BindableProperty TitleProperty = BindableProperty.Create(nameof(Title), typeof(string), typeof(Window), null);
        public static readonly BindableProperty PageProperty = BindableProperty.Create(nameof(Page), typeof(Page), typeof(Window), null,
            propertyChanged: (b, o, n) => ((Window)b).PageChanged((Page?)o, (Page?)n));
        public Window() { }
        public Window(Page page) { Page = page; }
        public string? Title { get => (string?)GetValue(TitleProperty); set => SetValue(TitleProperty, value); }
        public Page? Page { get => (Page?)GetValue(PageProperty); set => SetValue(PageProperty, value); }
        public double Width => 411;
        public double Height => 891;
        public event EventHandler? Created;
        public event EventHandler? Activated;
        public event EventHandler? Stopped;
        public event EventHandler? Resumed;
        public event EventHandler<ModalPushedEventArgs>? ModalPushed;
        public event EventHandler<ModalPoppedEventArgs>? ModalPopped;

        internal VisualElement? FocusedElement { get; set; }
        readonly List<Page> _modal = new();
        internal readonly List<Page> Popups = new();
        public IReadOnlyList<Page> ModalStack => _modal;

        void PageChanged(Page? old, Page? now)
        {
            if (old != null) { RemoveLogicalChild(old); UpdateVisible(old); }
            if (now != null) AddLogicalChild(now);
            UpdateVisible();
        }

        internal Task PushModal(Page page)
        {
            _modal.Add(page);
            AddLogicalChild(page);
            ModalPushed?.Invoke(this, new ModalPushedEventArgs(page));
            UpdateVisible();
            return Task.CompletedTask;
        }

        internal Task<Page?> PopModal()
        {
            if (_modal.Count == 0) return Task.FromResult<Page?>(null);
            var page = _modal[^1];
            _modal.RemoveAt(_modal.Count - 1);
            RemoveLogicalChild(page);
            ModalPopped?.Invoke(this, new ModalPoppedEventArgs(page));
            UpdateVisible(page);
            return Task.FromResult<Page?>(page);
        }

        internal void ShowPopup(Page popup)
        {
            Popups.Add(popup);
            AddLogicalChild(popup);
            UpdateVisible();
        }

        internal void HidePopup(Page popup)
        {
            if (!Popups.Remove(popup)) return;
            RemoveLogicalChild(popup);
            UpdateVisible(popup);
        }

        /// <summary>The pages now shown: the top modal (or main page) down through its containers to the leaf, then each popup over it.</summary>
        internal List<Page> VisibleChain()
        {
            var chain = new List<Page>();
            Descend(_modal.LastOrDefault() ?? Page, chain);
            // popups are overlays (Mopups): one pushed over another leaves it shown
            foreach (var popup in Popups) Descend(popup, chain);
            return chain;
        }

        static void Descend(Page? p, List<Page> chain)
        {
            while (p != null)
            {
                chain.Add(p);
                p = p switch
                {
                    NavigationPage np => np.CurrentPage,
                    Shell sh => sh.CurrentPage,
                    TabbedPage tp => tp.CurrentPage ?? tp.Children.FirstOrDefault(),
                    _ => null
                };
            }
        }

        List<Page> _shown = new();
        bool _started;

        internal void Start() { _started = true; Created?.Invoke(this, EventArgs.Empty); Activated?.Invoke(this, EventArgs.Empty); UpdateVisible(); }
        internal void Stop() { Stopped?.Invoke(this, EventArgs.Empty); foreach (var p in _shown.AsEnumerable().Reverse()) p.SendDisappearing(); _shown.Clear(); _started = false; }
        internal void Resume() { _started = true; Resumed?.Invoke(this, EventArgs.Empty); UpdateVisible(); }

        internal void UpdateVisible(Page? removed = null)
        {
            if (!_started) return;
            var now = VisibleChain();
            foreach (var p in _shown.AsEnumerable().Reverse()) if (!now.Contains(p)) p.SendDisappearing();
            if (removed != null && !now.Contains(removed)) removed.SendDisappearing();
            _shown = now;
            foreach (var p in now) p.SendAppearing();
        }
    }

    public class Application : Element, IResourcesProvider, IApplication
    {
        static Application? _current;
        public static Application? Current { get => _current; set => _current = value; }

        public Application() { Current = this; }

        ResourceDictionary? _resources;
        public ResourceDictionary Resources { get => _resources ??= new ResourceDictionary(); set { _resources = value; DynamicResources.Refresh(); } }
        bool IResourcesProvider.IsResourcesCreated => _resources != null;

        readonly List<Window> _windows = new();
        public IReadOnlyList<Window> Windows => _windows;

        Page? _mainPage;
        public Page? MainPage
        {
            get => _windows.FirstOrDefault()?.Page ?? _mainPage;
            set { _mainPage = value; if (_windows.FirstOrDefault() is { } w) w.Page = value; }
        }

        protected virtual Window CreateWindow(IActivationState? activationState)
            => new Window(_mainPage ?? throw new NotImplementedException("Either set MainPage or override CreateWindow."));
        protected virtual void OnStart() { }
        protected virtual void OnSleep() { }
        protected virtual void OnResume() { }
        protected virtual void OnAppLinkRequestReceived(Uri uri) { }
        public void SendOnAppLinkRequestReceived(Uri uri) => OnAppLinkRequestReceived(uri);

        /// <summary>What the host does when the app starts: the window with its first page, then OnStart.</summary>
        public Window SendStart()
        {
            var window = CreateWindow(null);
            _windows.Add(window);
            window.Parent = this;
            OnStart();
            window.Start();
            return window;
        }

        public void SendSleep() { OnSleep(); foreach (var w in _windows) w.Stop(); }
        public void SendResume() { OnResume(); foreach (var w in _windows) w.Resume(); }
    }

    public interface IQueryAttributable { void ApplyQueryAttributes(IDictionary<string, object> query); }

    [AttributeUsage(AttributeTargets.Class, AllowMultiple = true)]
    public sealed class QueryPropertyAttribute : Attribute
    {
        public QueryPropertyAttribute(string name, string queryId) { Name = name; QueryId = queryId; }
        public string Name { get; }
        public string QueryId { get; }
    }
}
