using SkiaSharp.Views.Maui.Controls;

namespace Obvetix.Native.Controls;

/// <summary>
/// The drawing surface the progress bars paint on (PaintSurface): SkiaSharp's canvas view.
/// </summary>
public class CanvasView : SKCanvasView
{
}
