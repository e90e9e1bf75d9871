/*
 * Holds the fixed shadow offsets and arrow shifts that SetArrowLocation applies, along with the
 * six arrow positions it switches on.
 */
using Obvetix.Native.UITests.Data;

namespace Obvetix.Native.Controls;

public partial class TileTooltipView
{
    /// <summary>
    /// The two offsets differ only in the sign of Y, so top and bottom arrow placements cast
    /// mirrored shadows.
    /// </summary>
    private static readonly Point TopShadowOffset = new Point(0, -5);
    private static readonly Point BottomShadowOffset = new Point(0, 5);
    private static readonly int LeftTranslationX = 55;
    private static readonly int CenterTranslationX = 0;
    private static readonly int RightTranslationX = -55;

    public enum ArrowLocation
    {
        TopLeft,
        TopCenter,
        TopRight,
        BottomLeft,
        BottomCenter,
        BottomRight
    }
}
