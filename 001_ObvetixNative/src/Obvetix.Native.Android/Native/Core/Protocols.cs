/*
 * Serves tile reads and writes to the UI. Each method runs its body inside the base class's
 * ExecuteMethod or ExecuteFunction wrapper, passing its own name as the label. Writes map the UI
 * tile to the app model with _AppMapping, may set one flag on it, and replace the stored tile at
 * the tile's Position. Reads fetch from Database and map the results back to UI tiles with
 * _UIMapping. The class keeps no state of its own.
 */
using Obvetix.Native.Core.Interfaces;
using Obvetix.Native.Data.Models.Database;
using UITile = Obvetix.Native.Data.Models.UI.Tile;

namespace Obvetix.Native.Core.Protocols
{
    public class TileProtocol : BaseProtocol, ITileProtocol
    {
        public TileProtocol() : base(nameof(TileProtocol))
        {
        }

        public void SetTileAsBlank(UITile tile)
        {
            base.ExecuteMethod(nameof(SetTileAsBlank), () =>
            {
                var appTile = _AppMapping.ToAppModel(tile);
                // Only blank is set here; any other flag, such as complete, keeps whatever value
                // the mapped tile already carried.
                appTile.blank = true;

                Database.ReplaceTile(tile.Position, appTile);
            });
        }

        public void SetTileAsComplete(UITile tile)
        {
            base.ExecuteMethod(nameof(SetTileAsComplete), () =>
            {
                var appTile = _AppMapping.ToAppModel(tile);
                appTile.complete = true;

                Database.ReplaceTile(tile.Position, appTile);
            });
        }

        public List<UITile> GetAllTiles()
        {
            return base.ExecuteFunction<List<UITile>>(nameof(GetAllTiles), () =>
            {
                var dbTiles = Database.GetAllTiles();
                
                return _UIMapping.ToUIModels(dbTiles);
            });
        }


        public List<UITile> ReplaceAllTiles(List<UITile> tiles)
        {
            return base.ExecuteFunction<List<UITile>>(nameof(ReplaceAllTiles), () =>
            {
                var uiTiles = Database.ReplaceAllTiles(tiles);
                
                return _UIMapping.ToUIModels(uiTiles);
            });
        }

        public UITile GetTile(int position)
        {
            return base.ExecuteFunction<UITile>(nameof(GetTile), () =>
            {
                var uiTile = Database.GetTile(position);
                
                return _UIMapping.ToUIModel(uiTile);
            });
        }

        public UITile UpdateTile(UITile tile)
        {
            return base.ExecuteFunction<UITile>(nameof(UpdateTile), () =>
            {
                var appTile = _AppMapping.ToAppModel(tile);
                
                // The value returned is whatever ReplaceTile hands back, mapped to the UI model,
                // so the caller sees what Database kept rather than the tile it passed in.
                var updateTile = Database.ReplaceTile(tile.Position, appTile);
                return _UIMapping.ToUIModel(updateTile);
            });
        }
    }
}
