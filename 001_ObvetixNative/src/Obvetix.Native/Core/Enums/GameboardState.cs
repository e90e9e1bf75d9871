/*
 * Gameboard display states; Tiles is the zero default, and the others are board-cleared variants.
 */
namespace Obvetix.Native.Core.Enums
{
    public enum GameboardState
    {
        Tiles,
        GameboardCleared_V1,
        SummerThemeBoardCleared,
        FallThemeBoardCleared
    }
}
