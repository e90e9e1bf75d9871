/*
 * Declares tile operations: mark a Tile blank or complete, read all tiles or one by position,
 * replace all, or update one.
 */
using System.Collections.Generic;
using Obvetix.Native.Data.Models.UI;

namespace Obvetix.Native.Core.Interfaces
{
    public interface ITileProtocol
    {
        void SetTileAsBlank(Tile tile);
        void SetTileAsComplete(Tile tile);
        List<Tile> GetAllTiles();
        List<Tile> ReplaceAllTiles(List<Tile> tiles);
        Tile GetTile(int position);
        Tile UpdateTile(Tile tile);
    }
}
