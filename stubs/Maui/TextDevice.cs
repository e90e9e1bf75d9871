// Stands in for the phone's renderer and touch screen: it starts a MauiApp on a
// single main thread (with a SynchronizationContext), prints what is shown and taps, types and goes back as a
// member would, waiting after each command until the main thread is idle.
using System.Text;
using Microsoft.Extensions.DependencyInjection;
using Microsoft.Maui.Controls.Shapes;
using Microsoft.Maui.Dispatching;
using Microsoft.Maui.Hosting;
using Microsoft.Maui.Networking;

namespace Microsoft.Maui
{
    public sealed class TextDevice : IDisposable
    {
        static readonly List<string> _printed = new();
        static TextDevice? _running;
        readonly MainLoop _loop;
        readonly List<Exception> _crashes = new();
        TextWriter? _output;
        bool _asleep;

        /// <summary>How long the main thread must stay without work to count as idle after a command.</summary>
        public TimeSpan Settle { get; set; } = TimeSpan.FromMilliseconds(100);
        public TimeSpan Limit { get; set; } = TimeSpan.FromSeconds(15);
        public MauiApp App { get; }
        public Application Application { get; private set; } = null!;
        public Window Window { get; private set; } = null!;

        /// <summary>Starts the app: creates its Application from the services, its window and first page, calls OnStart.</summary>
        public TextDevice(MauiApp app)
        {
            App = app;
            lock (_printed) _printed.Clear();
            Alerts.Reset();
            Permissions.Reset();
            HideLoading();
            Connectivity.SetNetworkAccess(NetworkAccess.Internet);
            _loop = new MainLoop();
            _loop.UnhandledException += ex => { lock (_crashes) _crashes.Add(ex); Print("[crash] " + Describe(ex)); };
            _running = this;
            _loop.Invoke(() =>
            {
                Application = (Application)app.Services.GetRequiredService<IApplication>();
                Application.Current = Application;
                Window = Application.SendStart();
            });
            WaitIdle();
        }

        static string Describe(Exception ex) => ex is AggregateException { InnerException: { } i } ? Describe(i) : $"{ex.GetType().Name}: {ex.Message}";

        /// <summary>The exceptions the app's main thread did not handle.</summary>
        public IReadOnlyList<Exception> Crashes { get { lock (_crashes) return _crashes.ToList(); } }

        public void WaitIdle() => _loop.WaitIdle(Settle, Limit);

        T OnMain<T>(Func<T> f)
        {
            T result = default!;
            _loop.Invoke(() => result = f());
            return result;
        }

        void Do(Action a)
        {
            _loop.Invoke(a);
            WaitIdle();
        }

        // ---- printing ------------------------------------------------------------------------------------

        /// <summary>Prints a line through the running device (other stand-ins use it: "[browser] URL", "[sms] ...").</summary>
        public static void Print(string line)
        {
            lock (_printed) _printed.Add(line);
            var d = _running;
            if (d?._output != null) lock (d._output) d._output.WriteLine(line);
        }

        /// <summary>The lines printed through the device since the last call.</summary>
        public static IReadOnlyList<string> TakePrinted()
        {
            lock (_printed) { var r = _printed.ToList(); _printed.Clear(); return r; }
        }

        /// <summary>Shows an alert with buttons (the first is the cancel button) and waits for a tap on one (null: dismissed).</summary>
        public static Task<string?> ShowAlert(string? title, string? message, params string[] buttons) => Alerts.Show(title, message, buttons);

        static readonly List<string> _loading = new();
        /// <summary>A loading indicator over the screen (shown as "(loading) text" until hidden).</summary>
        public static void ShowLoading(string? text) { lock (_loading) _loading.Add(text ?? ""); }
        public static void HideLoading() { lock (_loading) _loading.Clear(); }

        static Window AppWindow => Application.Current?.Windows.FirstOrDefault() ?? throw new InvalidOperationException("The app has no window.");

        /// <summary>Shows a page over the current one (a popup); it appears, and the device shows it on top.</summary>
        public static void ShowPopup(Page popup) => AppWindow.ShowPopup(popup);
        public static void HidePopup(Page popup) => AppWindow.HidePopup(popup);
        public static IReadOnlyList<Page> Popups => Application.Current?.Windows.FirstOrDefault()?.Popups.ToList() ?? new List<Page>();

        // ---- the screen ----------------------------------------------------------------------------------

        /// <summary>What is shown, top-most first: alerts, loading, popups, then the top modal page or the current page.</summary>
        public string Screen() => OnMain(() =>
        {
            var sb = new StringBuilder();
            foreach (var a in Alerts.Open.AsEnumerable().Reverse())
            {
                sb.AppendLine("[alert] " + string.Join(" - ", new[] { a.Title, a.Message }.Where(t => !string.IsNullOrEmpty(t))));
                if (a.IsPrompt) sb.AppendLine("  [" + (a.Text.Length > 0 ? a.Text : a.Placeholder ?? "") + "]");
                foreach (var b in a.Buttons) sb.AppendLine("  [" + b + "]");
            }
            lock (_loading) foreach (var l in _loading) sb.AppendLine("(loading) " + l);
            foreach (var layer in Layers()) sb.Append(Render(layer));
            return sb.ToString();
        });

        List<Page> Layers()
        {
            var layers = Window.Popups.AsEnumerable().Reverse().ToList();
            var under = Window.ModalStack.LastOrDefault() ?? Window.Page;
            if (under != null) layers.Add(Leaf(under));
            return layers;
        }

        static Page Leaf(Page p) => p switch
        {
            NavigationPage np when np.CurrentPage != null => Leaf(np.CurrentPage),
            Shell sh when sh.CurrentPage != null => Leaf(sh.CurrentPage),
            TabbedPage tp when (tp.CurrentPage ?? tp.Children.FirstOrDefault()) is { } c => Leaf(c),
            _ => p
        };

        /// <summary>Prints an element and what it shows, one line per visible element with text, indented by depth.</summary>
        public static string Render(Element root)
        {
            var sb = new StringBuilder();
            if (root is Page page) sb.AppendLine("== " + (string.IsNullOrEmpty(page.Title) ? page.GetType().Name : page.Title) + " ==");
            Walk(root, 0, sb);
            return sb.ToString();
        }

        static void Walk(Element e, int depth, StringBuilder sb)
        {
            if (e is VisualElement ve && (!ve.IsVisible || ve.Opacity <= 0)) return;
            var line = Describe(e);
            if (line != null)
            {
                sb.Append(' ', depth * 2).Append(line);
                if (!string.IsNullOrEmpty(e.AutomationId)) sb.Append(" #").Append(e.AutomationId);
                sb.AppendLine();
                depth++;
            }
            else if (!string.IsNullOrEmpty(e.AutomationId) && e is View v && v.GestureRecognizers.Count > 0)
            {
                sb.Append(' ', depth * 2).Append('#').AppendLine(e.AutomationId);
                depth++;
            }
            foreach (var c in Shown(e)) Walk(c, depth, sb);
        }

        /// <summary>The children an element shows, in reading order.</summary>
        static IEnumerable<Element> Shown(Element e)
        {
            switch (e)
            {
                case Label: case Button: case InputView: case Picker: case Image: case WebView: return Enumerable.Empty<Element>();
                case CarouselView cv: return cv.CurrentView is { } cur ? new[] { cur } : Enumerable.Empty<Element>();
                case ContentPresenter cp: return cp.Presented is { } pv ? new[] { pv } : Enumerable.Empty<Element>();
                case ContentView cv2 when cv2.ControlTemplate != null && cv2.TemplateRoot != null: return new[] { cv2.TemplateRoot };
                case NavigationPage np: return np.CurrentPage is { } c ? new[] { c } : Enumerable.Empty<Element>();
                case Shell sh: return sh.CurrentPage is { } c2 ? new[] { c2 } : Enumerable.Empty<Element>();
                case Grid: return e.LogicalChildren.OfType<VisualElement>().Select((c, i) => (c, i)).OrderBy(x => Grid.GetRow(x.c)).ThenBy(x => Grid.GetColumn(x.c)).ThenBy(x => x.i).Select(x => x.c);
            }
            return e.LogicalChildren.OfType<VisualElement>();
        }

        static string? Describe(Element e)
        {
            switch (e)
            {
                case Label l:
                    var text = l.FormattedText != null ? string.Concat(l.FormattedText.Spans.Select(s => s.Text)) : l.TextType == TextType.Html ? StripTags(l.Text) : l.Text;
                    return string.IsNullOrEmpty(text) ? null : text;
                case Button b: return "[" + (b.Text ?? "") + "]";
                case Entry en: return "[" + (string.IsNullOrEmpty(en.Text) ? "_" + (en.Placeholder ?? "") + "_" : en.IsPassword ? new string('•', en.Text.Length) : en.Text) + "]";
                case InputView iv: return "[" + (string.IsNullOrEmpty(iv.Text) ? "_" + (iv.Placeholder ?? "") + "_" : iv.Text) + "]";
                case Switch sw: return sw.IsToggled ? "[on]" : "[off]";
                case CheckBox cb: return cb.IsChecked ? "[x]" : "[ ]";
                case RadioButton rb: return (rb.IsChecked ? "(o) " : "( ) ") + rb.Content;
                case Picker p: return "[" + (p.SelectedItem != null ? p.Display(p.SelectedItem) : p.Title ?? "") + " v]";
                case DatePicker dp: return "[" + dp.Date.ToString(dp.Format) + "]";
                case Slider s: return $"[slider {s.Value:0.##} of {s.Minimum:0.##}..{s.Maximum:0.##}]";
                case ProgressBar pb: return $"[progress {pb.Progress:P0}]";
                case ActivityIndicator ai: return ai.IsRunning ? "(loading)" : null;
                case Image i: return i.Source == null || i.Source.IsEmpty ? null : "<" + i.Source.Describe() + ">";
                case WebView w: return "<web " + (w.Handler?.PlatformView is Android.Webkit.WebView { Text: { } page } ? page : w.Source is HtmlWebViewSource h ? string.Join(" ", new[] { StripTags(h.Html) }.Concat(HtmlImages(h.Html)).Where(t => t != "")) : w.ShownUrl ?? (w.Source as UrlWebViewSource)?.Url) + ">";
            }
            return null;
        }

        // the images an HTML page shows, by their source
        static IEnumerable<string> HtmlImages(string? html)
            => System.Text.RegularExpressions.Regex.Matches(html ?? "", "<img[^>]*\\ssrc=\"([^\"]*)\"").Select(m => System.Net.WebUtility.HtmlDecode(m.Groups[1].Value));

        static string StripTags(string? html)
            => System.Net.WebUtility.HtmlDecode(System.Text.RegularExpressions.Regex.Replace(System.Text.RegularExpressions.Regex.Replace(html ?? "", "<[^>]+>", " "), @"\s+", " ")).Trim();

        // ---- touch ---------------------------------------------------------------------------------------

        IEnumerable<Element> Searchable()
        {
            foreach (var layer in Layers())
                foreach (var e in Visible(layer)) yield return e;
        }

        static IEnumerable<Element> Visible(Element e)
        {
            if (e is VisualElement ve && (!ve.IsVisible || ve.Opacity <= 0)) yield break;
            yield return e;
            foreach (var c in Shown(e))
                foreach (var d in Visible(c)) yield return d;
        }

        static string? ShownText(Element e) => Describe(e) is { } d ? d.Trim('[', ']', '_', ' ') : null;

        /// <summary>What is shown as target, best matches first: AutomationId, exact text, a span's text, then text containing it;
        /// "X @N" is the Nth of the elements shown exactly as X, top-most first (the second of two tiles showing "+20", the third "[ ]").</summary>
        List<Element> Candidates(string target, Func<Element, bool>? kind = null)
        {
            var all = Searchable().Where(e => kind == null || kind(e)).ToList();
            if (System.Text.RegularExpressions.Regex.Match(target, @"^(.+) @(\d+)$") is { Success: true } nth)
            {
                var same = all.Where(e => e.AutomationId == nth.Groups[1].Value || ShownText(e) == nth.Groups[1].Value || Describe(e) == nth.Groups[1].Value).ToList();
                int n = int.Parse(nth.Groups[2].Value);
                return n >= 1 && n <= same.Count ? new List<Element> { same[n - 1] }
                    : throw new InvalidOperationException($"Fewer than {n} shown as \"{nth.Groups[1].Value}\"");
            }
            var found = all.Where(e => e.AutomationId == target)
                .Concat(all.Where(e => ShownText(e) == target))
                .Concat(all.Where(e => e is Label l && l.FormattedText?.Spans.Any(s => s.Text == target) == true))
                .Concat(all.Where(e => ShownText(e)?.Contains(target, StringComparison.OrdinalIgnoreCase) == true))
                .Distinct().ToList();
            if (found.Count == 0) throw new InvalidOperationException($"Nothing shown as \"{target}\"");
            return found;
        }

        Element Find(string target, Func<Element, bool>? kind = null) => Candidates(target, kind)[0];

        /// <summary>Taps what is shown as target (an AutomationId or shown text): alert button, button, gesture, item, check box, switch...</summary>
        public void Tap(string target) => Do(() =>
        {
            if (Alerts.Open.LastOrDefault() is { } alert)
            {
                var button = alert.Buttons.FirstOrDefault(b => b == target) ?? alert.Buttons.FirstOrDefault(b => b.Equals(target, StringComparison.OrdinalIgnoreCase))
                    ?? throw new InvalidOperationException($"The alert has no button \"{target}\"");
                alert.Close(button);
                return;
            }
            string? refusal = null;
            foreach (var e in Candidates(target))
            {
                var r = TryTap(e, target);
                if (r == null) return;
                refusal ??= r;
            }
            throw new InvalidOperationException(refusal);
        });

        /// <summary>Taps one element (or the nearest tappable element holding it); null when done, else why not.</summary>
        static string? TryTap(Element e, string target)
        {
            // a span with its own gesture
            if (e is Label label && label.FormattedText?.Spans.FirstOrDefault(s => s.Text == target && s.GestureRecognizers.OfType<TapGestureRecognizer>().Any()) is { } span)
            {
                foreach (var g in span.GestureRecognizers.OfType<TapGestureRecognizer>()) g.SendTapped(label);
                return null;
            }
            // an input-transparent element (or one inside an input-transparent layout that cascades) lets the touch through to what lies beneath it
            for (var a = e.Parent; a != null; a = a.Parent)
                if (a is Layout { InputTransparent: true, CascadeInputTransparent: true }) e = a;
            for (Element? x = e; x != null; x = x.Parent)
            {
                if (x is VisualElement { IsEnabled: false }) return $"\"{target}\" is disabled";
                if (x is VisualElement { InputTransparent: true }) continue; // the touch goes to what lies beneath
                // a view with a tap gesture laid over it in the same grid cell (later children are on top) takes the touch
                if (x is View xv && x.Parent is Grid grid && grid.Children.OfType<View>().SkipWhile(c => c != xv).Skip(1)
                        .LastOrDefault(c => c.IsVisible && c.IsEnabled && !c.InputTransparent && c.GestureRecognizers.OfType<TapGestureRecognizer>().Any()
                                            && Grid.GetRow(c) == Grid.GetRow(xv) && Grid.GetColumn(c) == Grid.GetColumn(xv)) is { } over)
                {
                    foreach (var g in over.GestureRecognizers.OfType<TapGestureRecognizer>().ToList()) g.SendTapped(over);
                    return null;
                }
                switch (x)
                {
                    case Button b: b.SendClicked(); return null;
                    case CheckBox cb: cb.IsChecked = !cb.IsChecked; return null;
                    case Switch sw: sw.IsToggled = !sw.IsToggled; return null;
                    case RadioButton rb: rb.IsChecked = true; return null;
                    case InputView iv: iv.Focus(); return null;
                    case WebView { Handler.PlatformView: Android.Webkit.WebView page }: page.Tap(); return null;
                    case View v when v.GestureRecognizers.OfType<TapGestureRecognizer>().Any():
                        foreach (var g in v.GestureRecognizers.OfType<TapGestureRecognizer>().ToList()) g.SendTapped(v);
                        return null;
                }
                if (x.Parent is SelectableItemsView items && items.Realized.FirstOrDefault(r => r.view == x) is { view: not null } hit)
                {
                    items.SelectByTap(hit.item);
                    return null;
                }
                if (x is Page) break;
            }
            // a content view is covered by its content: the touch lands there
            if (e is ContentView { Content: { } content }) return TryTap(content, target);
            return $"\"{target}\" can not be tapped";
        }

        /// <summary>Types text into the entry, editor or prompt shown as target (AutomationId, placeholder or text); picks a picker's item.</summary>
        public void Type(string target, string text) => Do(() =>
        {
            if (Alerts.Open.LastOrDefault() is { IsPrompt: true } prompt) { prompt.Text = text; return; }
            var e = Find(target, x => x is InputView or Picker || (!string.IsNullOrEmpty(x.AutomationId) && x.AutomationId == target));
            var input = e as InputView ?? (e as Element)?.Descendants(true).OfType<InputView>().FirstOrDefault();
            if (input != null)
            {
                input.Focus();
                input.Text = text;
                return;
            }
            if ((e as Picker ?? e.Descendants(true).OfType<Picker>().FirstOrDefault()) is { } picker)
            {
                var options = picker.Options.Cast<object>().ToList();
                var item = options.FirstOrDefault(o => picker.Display(o) == text) ?? throw new InvalidOperationException($"The picker has no item \"{text}\"");
                picker.SelectedIndex = options.IndexOf(item);
                return;
            }
            throw new InvalidOperationException($"\"{target}\" does not take text");
        });

        /// <summary>The system back button: closes the alert, else asks the top page, else pops the popup, modal or navigation stack, else the app goes to the background.</summary>
        public void Back() => Do(() =>
        {
            if (Alerts.Open.LastOrDefault() is { } alert) { alert.Close(alert.Buttons.FirstOrDefault()); return; }
            if (Window.Popups.LastOrDefault() is { } popup)
            {
                if (!popup.SendBackButtonPressed()) HidePopup(popup);
                return;
            }
            if (Window.ModalStack.LastOrDefault() is { } modal)
            {
                if (!modal.SendBackButtonPressed()) Window.PopModal();
                return;
            }
            if (Window.Page?.SendBackButtonPressed() != true) { Print("[device] the app went to the background"); SendSleep(); }
        });

        /// <summary>Lets time pass (timers, delays) and waits until the main thread is idle.</summary>
        public void Wait(TimeSpan time)
        {
            Thread.Sleep(time);
            WaitIdle();
        }

        public void Network(bool on) => Do(() => Connectivity.SetNetworkAccess(on ? NetworkAccess.Internet : NetworkAccess.None));

        /// <summary>Sets what the device holds for a permission (unknown: not asked yet, denied, granted).</summary>
        public void Permission(string name, Microsoft.Maui.ApplicationModel.PermissionStatus status) => Do(() => Microsoft.Maui.ApplicationModel.Permissions.SetStatus(name, status));

        /// <summary>A deep link delivered by the host: an Intent to the activity in front (OnNewIntent), else to the app.</summary>
        public void Open(string url) => Do(() =>
        {
            if (_asleep) SendResume();
            if (Microsoft.Maui.ApplicationModel.Platform.CurrentActivity is { } activity)
                new Android.App.Instrumentation().CallActivityOnNewIntent(activity, new Android.Content.Intent(Android.Content.Intent.ActionView, Android.Net.Uri.Parse(url)));
            else
                Application.SendOnAppLinkRequestReceived(new Uri(url));
        });

        /// <summary>A push notification tapped: Braze receives the push's extras and hands its intent to the activity in front;
        /// with an action, the host hands the intent of the action button tapped (the action and the push's extras).</summary>
        public void Push(string? action, IReadOnlyDictionary<string, string> extras) => Do(() =>
        {
            if (_asleep) SendResume();
            var intent = new Android.Content.Intent(action);
            foreach (var (key, value) in extras)
                intent.PutExtra(key, value);
            var activity = Microsoft.Maui.ApplicationModel.Platform.CurrentActivity!;
            if (action == null)
                Com.Braze.Braze.GetInstance(activity).HandlePush(activity, intent.Extras);
            else
                new Android.App.Instrumentation().CallActivityOnNewIntent(activity, intent);
        });

        /// <summary>The app goes to the background (the member leaves it): the Application gets its sleep.</summary>
        public void Sleep() => Do(SendSleep);
        /// <summary>The app comes back to the foreground: the Application gets its resume.</summary>
        public void Resume() => Do(SendResume);
        void SendSleep() { _asleep = true; Application.SendSleep(); }
        void SendResume() { _asleep = false; Application.SendResume(); }

        // ---- typed commands ------------------------------------------------------------------------------

        /// <summary>Reads commands (screen, tap X, type X text, back, sleep, resume, wait SECONDS, network on|off, permission NAME unknown|denied|granted, open URL, push [ACTION] KEY=VALUE..., quit) and prints the results.</summary>
        public void Run(TextReader input, TextWriter output)
        {
            _output = output;
            output.WriteLine("commands: screen | tap X | type X text | back | sleep | resume | wait SECONDS | network on|off | permission NAME unknown|denied|granted | open URL | push [ACTION] KEY=VALUE... | quit");
            lock (_printed) foreach (var l in _printed) output.WriteLine(l);
            output.Write(Screen());
            string? line;
            while ((line = input.ReadLine()) != null)
            {
                line = line.Trim();
                if (line.Length == 0) continue;
                var (cmd, rest) = Split(line);
                try
                {
                    switch (cmd)
                    {
                        case "quit": case "exit": return;
                        case "screen": break;
                        case "tap": Tap(Unquote(rest)); break;
                        case "type":
                            var (what, text) = Split(rest);
                            Type(Unquote(what), text);
                            break;
                        case "back": Back(); break;
                        case "sleep": Sleep(); break;
                        case "resume": Resume(); break;
                        case "wait": Wait(TimeSpan.FromSeconds(double.Parse(rest, System.Globalization.CultureInfo.InvariantCulture))); break;
                        case "network": Network(rest.Trim() == "on"); break;
                        case "permission":
                            var (name, status) = Split(rest);
                            Permission(name, Enum.Parse<Microsoft.Maui.ApplicationModel.PermissionStatus>(status, ignoreCase: true));
                            break;
                        case "open": Open(rest.Trim()); break;
                        case "push":
                            var words = rest.Split(' ', StringSplitOptions.RemoveEmptyEntries);
                            Push(words.FirstOrDefault(w => !w.Contains('=')), words.Where(w => w.Contains('=')).ToDictionary(w => w[..w.IndexOf('=')], w => w[(w.IndexOf('=') + 1)..]));
                            break;
                        default: output.WriteLine($"! unknown command \"{cmd}\""); continue;
                    }
                    output.Write(Screen());
                }
                catch (Exception ex) { output.WriteLine("! " + Describe(ex)); }
            }
        }

        /// <summary>First word (or "quoted words") and the rest.</summary>
        static (string first, string rest) Split(string s)
        {
            s = s.Trim();
            if (s.StartsWith("\""))
            {
                int end = s.IndexOf('"', 1);
                if (end > 0) return (s[..(end + 1)], s[(end + 1)..].Trim());
            }
            int sp = s.IndexOf(' ');
            return sp < 0 ? (s, "") : (s[..sp], s[(sp + 1)..].Trim());
        }

        static string Unquote(string s) => s.Length >= 2 && s[0] == '"' && s[^1] == '"' ? s[1..^1] : s;

        public void Dispose()
        {
            if (_running == this) _running = null;
            Alerts.Reset();
            HideLoading();
            _loop.Dispose();
        }
    }
}
