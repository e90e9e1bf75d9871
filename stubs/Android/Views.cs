// Stands in for Android.Views, Android.Views.InputMethods, Android.Widget, Android.Text, Android.Util,
// Android.Graphics, Android.Media and Android.Webkit (Mono.Android): the window flags and the views the app's
// handlers and behaviors touch. Nothing is drawn: a view keeps the values set on it; a web view runs its page's
// scripts (Jint) and shows its text.
namespace Android.Views
{
    using Android.Content;

    [Flags]
    public enum WindowManagerFlags { DrawsSystemBarBackgrounds = unchecked((int)0x80000000), Fullscreen = 0x400, Secure = 0x2000 }

    /// <summary>The activity's window: keeps its flags (Secure keeps the screen out of screenshots).</summary>
    public class Window : Java.Lang.Object
    {
        public WindowManagerFlags Flags { get; private set; }
        public void SetFlags(WindowManagerFlags flags, WindowManagerFlags mask) => Flags = (Flags & ~mask) | (flags & mask);
        public void AddFlags(WindowManagerFlags flags) => Flags |= flags;
    }

    public class View : Java.Lang.Object
    {
        public View(Context? context) { Context = context; }
        public Context? Context { get; }
        public Android.Graphics.Drawables.Drawable? Background { get; set; }
        public bool IsFocused { get; private set; }
        public void ClearFocus()
        {
            if (Context is Android.App.Activity activity && activity.CurrentFocus == this) activity.CurrentFocus = null;
            IsFocused = false;
        }
    }
}

namespace Android.Views.InputMethods
{
    public enum HideSoftInputFlags { None = 0, ImplicitOnly = 1, NotAlways = 2 }
}

namespace Android.Util
{
    public interface IAttributeSet { }
}

namespace Android.Widget
{
    using Android.Content;

    public class TextView : Android.Views.View
    {
        public TextView(Context? context) : base(context) { }
        public bool IncludeFontPadding { get; private set; } = true;
        public int MinHeight { get; private set; } = -1;
        public int MaxHeight { get; private set; } = -1;
        public void SetIncludeFontPadding(bool includepad) => IncludeFontPadding = includepad;
        public void SetMinHeight(int minPixels) => MinHeight = minPixels;
        public void SetMaxHeight(int maxPixels) => MaxHeight = maxPixels;
    }

    /// <summary>An editable text view: setting Text raises AfterTextChanged, as typing does.</summary>
    public class EditText : TextView
    {
        string _text = "";
        public EditText(Context? context) : base(context) { }
        public event EventHandler<Android.Text.AfterTextChangedEventArgs>? AfterTextChanged;
        public string Text
        {
            get => _text;
            set { _text = value ?? ""; AfterTextChanged?.Invoke(this, new Android.Text.AfterTextChangedEventArgs(new Android.Text.Editable(_text))); }
        }
    }

    public class ImageView : Android.Views.View
    {
        public ImageView(Context? context) : base(context) { }
    }

    public class ScrollView : Android.Views.View
    {
        public ScrollView(Context? context) : base(context) { }
    }
}

namespace Android.Graphics
{
    public readonly struct Color
    {
        public Color(int argb) { Argb = argb; }
        public int Argb { get; }
        public static Color Transparent => new(0);
        public static explicit operator int(Color color) => color.Argb;
    }

    public class Bitmap : Java.Lang.Object { }
}

namespace Android.Graphics.Drawables
{
    public class Drawable : Java.Lang.Object { }

    public class GradientDrawable : Drawable
    {
        public int Color { get; private set; }
        public void SetColor(int argb) => Color = argb;
    }
}

namespace Android.Text
{
    public interface IEditable { }

    public sealed class Editable : IEditable
    {
        readonly string _text;
        public Editable(string text) { _text = text; }
        public override string ToString() => _text;
    }

    public class AfterTextChangedEventArgs : EventArgs
    {
        public AfterTextChangedEventArgs(IEditable? editable) { Editable = editable; }
        public IEditable? Editable { get; }
    }
}

namespace Android.Media
{
    /// <summary>A camera frame: its planes' bytes.</summary>
    public class Image : Java.Lang.Object
    {
        readonly Plane[] _planes;
        public Image(params byte[][] planes) { _planes = planes.Select(p => new Plane(new Java.Nio.ByteBuffer(p))).ToArray(); }
        public bool IsClosed { get; private set; }
        public Plane[] GetPlanes() => _planes;
        public void Close() => IsClosed = true;

        public class Plane : Java.Lang.Object
        {
            public Plane(Java.Nio.ByteBuffer buffer) { Buffer = buffer; }
            public Java.Nio.ByteBuffer Buffer { get; }
        }
    }

    /// <summary>Receives camera frames: each queued image is announced to the listener and acquired once.</summary>
    public class ImageReader : Java.Lang.Object
    {
        readonly Queue<Image> _images = new();
        public Image? AcquireNextImage() => _images.Count > 0 ? _images.Dequeue() : null;

        public interface IOnImageAvailableListener
        {
            void OnImageAvailable(ImageReader reader);
        }
    }
}

namespace Android.Webkit
{
    using Android.Content;

    [AttributeUsage(AttributeTargets.Method)]
    public sealed class JavascriptInterfaceAttribute : Attribute { }

    public interface IValueCallback
    {
    }

    public class WebSettings : Java.Lang.Object
    {
    }

    /// <summary>A web view without a renderer: it keeps its settings and client, runs the page's inline scripts and the
    /// scripts it is asked to run in Jint (with the added JavaScript interfaces' exported methods), and shows the page's
    /// text; a tap lands on the page's reCAPTCHA widget, if it has one.</summary>
    public class WebView : Android.Views.View
    {
        readonly List<string> _scripts = new();
        readonly Dictionary<string, Java.Lang.Object> _interfaces = new();
        WebViewClient? _client;
        Jint.Engine? _page;
        ReCaptchaWidget? _widget;
        public WebView(Context? context) : base(context) { }
        public WebSettings Settings { get; } = new();
        public string? Url { get; private set; }
        string? _html;

        public void EvaluateJavascript(string script, IValueCallback? resultCallback)
        {
            _scripts.Add(script);
            _page?.Execute(script);
        }

        public void SetWebViewClient(WebViewClient client) => _client = client;

        public void AddJavascriptInterface(Java.Lang.Object obj, string name) => _interfaces[name] = obj;

        public void LoadDataWithBaseURL(string? baseUrl, string data, string? mimeType, string? encoding, string? historyUrl)
        {
            Url = baseUrl;
            _page = new Jint.Engine();
            foreach (var (name, obj) in _interfaces)
            {
                var bridge = new Jint.Native.JsObject(_page);
                foreach (var m in obj.GetType().GetMethods().Where(m => m.IsDefined(typeof(JavascriptInterfaceAttribute), false)))
                {
                    var target = m;
                    bridge.Set(m.GetCustomAttributes(typeof(Java.Interop.ExportAttribute), false).OfType<Java.Interop.ExportAttribute>().FirstOrDefault()?.Name ?? m.Name,
                        Jint.Native.JsValue.FromObject(_page, new Action<string>(d => target.Invoke(obj, new object[] { d }))));
                }
                _page.SetValue(name, bridge);
            }
            _client?.OnPageStarted(this, baseUrl, null);
            foreach (System.Text.RegularExpressions.Match s in System.Text.RegularExpressions.Regex.Matches(data, @"<script>(.*?)</script>", System.Text.RegularExpressions.RegexOptions.Singleline))
                _page.Execute(s.Groups[1].Value);
            _widget = ReCaptchaWidget.Render(data);
            _html = data;
            _client?.OnPageFinished(this, baseUrl);
        }

        /// <summary>Loads the page at the address; with no network, only the pages the stand-ins serve (Verisoul's) have content.</summary>
        public void LoadUrl(string url) => LoadDataWithBaseURL(url, VerisoulService.Page(url) ?? "", "text/html", "UTF-8", url);

        /// <summary>What the page shows (null before a page is loaded): its address, its text and its widget.</summary>
        public string? Text => _html == null ? null : System.Text.RegularExpressions.Regex.Replace(Url + " " + System.Net.WebUtility.HtmlDecode(
            System.Text.RegularExpressions.Regex.Replace(_html, @"<script.*?</script>|<[^>]+>", " ", System.Text.RegularExpressions.RegexOptions.Singleline)) + " " + _widget?.Shown, @"\s+", " ").Trim();

        /// <summary>The member's tap on the page: it lands on the reCAPTCHA widget, which calls the page back with its token.</summary>
        public void Tap()
        {
            if (_widget == null || _page == null) throw new InvalidOperationException("Nothing on the page takes a tap.");
            _page.Invoke(_widget.Callback, _widget.Solve());
        }
    }

    public class WebViewClient : Java.Lang.Object
    {
        public WebViewClient() { }
        protected WebViewClient(IntPtr javaReference, Android.Runtime.JniHandleOwnership transfer) : base(javaReference, transfer) { }
        public virtual void OnPageStarted(WebView? view, string? url, Android.Graphics.Bitmap? favicon) { }
        public virtual void OnPageFinished(WebView? view, string? url) { }
    }
}
