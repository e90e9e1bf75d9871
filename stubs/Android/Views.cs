// Stands in for Android.Views, Android.Widget, Android.Text, Android.Util and Android.Graphics (Mono.Android):
// the window flags and the views the app's handlers and behaviors touch. Nothing is drawn: a view keeps the
// values set on it.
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
        public void ClearFlags(WindowManagerFlags flags) => Flags &= ~flags;
    }

    public class View : Java.Lang.Object
    {
        public View(Context? context) { Context = context; }
        public Context? Context { get; }
        public Android.Graphics.Drawables.Drawable? Background { get; set; }
        public int PaddingLeft { get; private set; }
        public int PaddingTop { get; private set; }
        public int PaddingRight { get; private set; }
        public int PaddingBottom { get; private set; }
        public bool IsFocused { get; private set; }
        public void SetPadding(int left, int top, int right, int bottom) { PaddingLeft = left; PaddingTop = top; PaddingRight = right; PaddingBottom = bottom; }
        public bool RequestFocus() => IsFocused = true;
        public void ClearFocus() => IsFocused = false;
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
    public interface IEditable
    {
        string ToString();
    }
}
