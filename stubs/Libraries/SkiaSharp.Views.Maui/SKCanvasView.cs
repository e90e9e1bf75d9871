// Stand-in for SkiaSharp.Views.Maui (not served), over the served SkiaSharp: the canvas view draws into an
// off-screen raster surface of its size when invalidated (no screen shows it), and the Color conversion.
using SkiaSharp.Views.Maui;

namespace SkiaSharp.Views.Maui
{
    public class SKPaintSurfaceEventArgs : EventArgs
    {
        public SKPaintSurfaceEventArgs(SKSurface surface, SKImageInfo info)
        {
            Surface = surface;
            Info = info;
        }

        public SKSurface Surface { get; }

        public SKImageInfo Info { get; }
    }

    public static class Extensions
    {
        public static SKColor ToSKColor(this Color color)
            => new((byte)(color.Red * 255), (byte)(color.Green * 255), (byte)(color.Blue * 255), (byte)(color.Alpha * 255));
    }
}

namespace SkiaSharp.Views.Maui.Controls
{
    public class SKCanvasView : View
    {
        public event EventHandler<SKPaintSurfaceEventArgs>? PaintSurface;

        public void InvalidateSurface()
        {
            if (Width <= 0 || Height <= 0)
            {
                return;
            }
            var info = new SKImageInfo((int)Math.Ceiling(Width), (int)Math.Ceiling(Height));
            using SKSurface surface = SKSurface.Create(info);
            PaintSurface?.Invoke(this, new SKPaintSurfaceEventArgs(surface, info));
        }

        protected override void OnSizeAllocated(double width, double height)
        {
            base.OnSizeAllocated(width, height);
            InvalidateSurface();
        }
    }
}

namespace SkiaSharp.Views.Maui.Controls.Hosting
{
    public static class AppHostBuilderExtensions
    {
        /// <summary>Sets SkiaSharp's views up: they draw through the real SkiaSharp, nothing to register.</summary>
        public static Microsoft.Maui.Hosting.MauiAppBuilder UseSkiaSharp(this Microsoft.Maui.Hosting.MauiAppBuilder builder) => builder;
    }
}
