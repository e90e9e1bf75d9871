/*
 * Places the tooltip's arrow, shadow and grid anchoring for one of the six ArrowLocation values,
 * using the offsets and shifts defined in the shared partial. The switch runs inside a lambda
 * passed to ExecuteMethodOnMainThread along with the method's name and null, so every property
 * change happens in that callback and not directly in the caller.
 */
namespace Obvetix.Native.Controls;

public partial class TileTooltipView
{
    public void SetArrowLocation(ArrowLocation location)
    {
        ExecuteMethodOnMainThread(
            nameof(SetArrowLocation),
            () =>
            {
                // Top cases move only the top arrow, set the shadow to (0, 5) and anchor the grid
                // at End. Bottom cases mirror this with the bottom arrow, a (0, -5) shadow and
                // Start. The arrow not named by the location keeps its previous settings, and a
                // value outside the enum matches no case and changes nothing.
                switch (location)
                {
                    case ArrowLocation.TopLeft:
                        backgroundShadow.Offset = BottomShadowOffset;
                        tileTooltipTopArrow.HorizontalOptions = LayoutOptions.Start;
                        // Start alignment plus a shift of 55 moves the arrow 55 units in from the
                        // left edge. TopRight pairs End with -55 for the same inset from the
                        // right, and the center cases use a shift of 0.
                        tileTooltipTopArrow.TranslationX = LeftTranslationX;
                        parentGrid.VerticalOptions = LayoutOptions.End;
                        break;
                    case ArrowLocation.TopCenter:
                        backgroundShadow.Offset = BottomShadowOffset;
                        tileTooltipTopArrow.HorizontalOptions = LayoutOptions.Center;
                        tileTooltipTopArrow.TranslationX = CenterTranslationX;
                        parentGrid.VerticalOptions = LayoutOptions.End;
                        break;
                    case ArrowLocation.TopRight:
                        backgroundShadow.Offset = BottomShadowOffset;
                        tileTooltipTopArrow.HorizontalOptions = LayoutOptions.End;
                        tileTooltipTopArrow.TranslationX = RightTranslationX;
                        parentGrid.VerticalOptions = LayoutOptions.End;
                        break;
                    case ArrowLocation.BottomLeft:
                        backgroundShadow.Offset = TopShadowOffset;
                        tileTooltipBottomArrow.HorizontalOptions = LayoutOptions.Start;
                        tileTooltipBottomArrow.TranslationX = LeftTranslationX;
                        parentGrid.VerticalOptions = LayoutOptions.Start;
                        break;
                    case ArrowLocation.BottomCenter:
                        backgroundShadow.Offset = TopShadowOffset;
                        tileTooltipBottomArrow.HorizontalOptions = LayoutOptions.Center;
                        tileTooltipBottomArrow.TranslationX = CenterTranslationX;
                        parentGrid.VerticalOptions = LayoutOptions.Start;
                        break;
                    case ArrowLocation.BottomRight:
                        backgroundShadow.Offset = TopShadowOffset;
                        tileTooltipBottomArrow.HorizontalOptions = LayoutOptions.End;
                        tileTooltipBottomArrow.TranslationX = RightTranslationX;
                        parentGrid.VerticalOptions = LayoutOptions.Start;
                        break;
                }
            },
            null);
    }
}
