/*
 * Links this gameboard view to the gameboard view model each time DashboardItem is set, then
 * rebuilds a map from tile position to a weak reference to its tile view. It keeps the nine tiles
 * square whenever its width changes. The animation calls from the view model set each tile
 * straight to its end values and then invoke the completion callback, so any sequence that waits
 * on those callbacks still moves on. One tooltip is placed above or below a tile from that tile's
 * row and column.
 */
using Obvetix.Native.Controls;
using Obvetix.Native.Core.Elements;
using Obvetix.Native.Data.Models.UI;
using Obvetix.Native.ViewModels.Interfaces;
using Microsoft.Maui.Controls;

namespace Obvetix.Native.Pages.Fragments.Dashboard
{
    /// <summary>
    /// The gameboard: nine tiles (positions 1 to 9, three rows) bound to the gameboard view model's tiles,
    /// the tile tooltip, and the animations the view model asks for (they end at once at their final values).
    /// </summary>
    public partial class PlayFragment : BaseContentView, IGameboardVisual
    {
        /// <summary>
        /// Setting this triggers the PropertyChanged handler that links the view model and rebuilds
        /// Fragments.
        /// </summary>
        public static readonly BindableProperty DashboardItemProperty = BindableProperty.Create(nameof(DashboardItem), typeof(DashboardItem), typeof(PlayFragment));

        public PlayFragment() : base(nameof(PlayFragment))
        {
            InitializeComponent();
            // Subscribing after InitializeComponent means the handler cannot run before the tile
            // fields exist.
            InitPropertyHandlers();
        }

        public DashboardItem DashboardItem
        {
            get => (DashboardItem)GetValue(DashboardItemProperty);
            set => SetValue(DashboardItemProperty, value);
        }

        /// <summary>
        /// The tile views by their tile's position.
        /// </summary>
        public Dictionary<int, WeakReference<TileFragment>> Fragments { get; } = new();

        /// <summary>
        /// One row step for a moving tile, e.g. a tile height of 100 with a row spacing of 8 gives
        /// 108.
        /// </summary>
        public double TranslationDistanceY => tile1.Height + board.RowSpacing;

        public double TranslationDistanceX => tile1.Width + board.ColumnSpacing;

        private void InitPropertyHandlers()
        {
            PropertyChanged += (sender, e) =>
            {
                // Every property change passes through here first; only Width changes resize the
                // tiles.
                HandlePropertyChange(e.PropertyName);
                if (e.PropertyName == DashboardItemProperty.PropertyName)
                {
                    // Fragments is rebuilt even when there is no view model to link.
                    if (DashboardItem?.GameboardViewModel != null)
                        DashboardItem.GameboardViewModel.Visual = this;

                    InitializeTilesReferences();
                }
            };
        }

        /// <summary>
        /// The tiles stay square and fill the board's width.
        /// </summary>
        private void HandlePropertyChange(string propertyName)
        {
            ExecuteMethod(nameof(HandlePropertyChange), () =>
            {
                if (propertyName != WidthProperty.PropertyName || Width <= 0)
                    return;

                // Two column gaps are split off first, e.g. a width of 320 with a spacing of 10
                // gives (320 - 20) / 3 = 100 per side.
                double side = (Width - 2 * board.ColumnSpacing) / 3;
                foreach (var tile in TileFragments)
                {
                    tile.WidthRequest = side;
                    tile.HeightRequest = side;
                }
            });
        }

        /// <summary>
        /// Builds a new array on each access, in position order, so position p maps to index p - 1.
        /// </summary>
        private TileFragment[] TileFragments => new[] { tile1, tile2, tile3, tile4, tile5, tile6, tile7, tile8, tile9 };

        private void InitializeTilesReferences()
        {
            ExecuteMethod(nameof(InitializeTilesReferences), () =>
            {
                // Clearing first means setting DashboardItem again replaces the map instead of
                // adding to it.
                Fragments.Clear();
                for (int position = 1; position <= 9; position++)
                {
                    Fragments[position] = new WeakReference<TileFragment>(TileFragments[position - 1]);
                }
            });
        }

        public void AnimateCompleteAll(Action<Action> onComplete)
        {
            ExecuteMethod(nameof(AnimateCompleteAll), () =>
            {
                // The callback gets a do-nothing action because nothing is still running that
                // needs finishing.
                onComplete?.Invoke(() => { });
            });
        }

        public void AnimateTileMotion(uint durationMS, Tile[] fadingTiles, Tile[] fallingTiles, Tile[] scalingTiles, Action onComplete)
        {
            ExecuteMethod(nameof(AnimateTileMotion), () =>
            {
                // A null array counts as empty. Fading tiles end fully transparent, falling tiles
                // end at their target offset, and scaling tiles end at scale 0.
                foreach (var tile in fadingTiles ?? Array.Empty<Tile>())
                    tile.CurrentOpacity = 0;
                foreach (var tile in fallingTiles ?? Array.Empty<Tile>())
                {
                    tile.CurrentTranslationX = tile.TargetTranslationX;
                    tile.CurrentTranslationY = tile.TargetTranslationY;
                }
                foreach (var tile in scalingTiles ?? Array.Empty<Tile>())
                    tile.CurrentScale = 0;
                onComplete?.Invoke();
            });
        }

        public void AnimateInitialAppear(uint durationEachMS, uint intervalStartMS, Tile[] phase1Tiles, Tile[] phase2Tiles, Tile[] phase3Tiles, Action onComplete)
        {
            ExecuteMethod(nameof(AnimateInitialAppear), () =>
            {
                // Blank and completed tiles are skipped, as are null entries.
                foreach (var tile in phase1Tiles.Concat(phase2Tiles).Concat(phase3Tiles).Where(t => t != null && !t.Blank && !t.Complete))
                {
                    // A negative target offset is clamped to 0, e.g. -50 becomes 0.
                    tile.CurrentTranslationY = Math.Max(tile.TargetTranslationY, 0);
                    tile.CurrentOpacity = tile.TargetOpacity;
                    // Fired without awaiting, so onComplete runs before these falls finish.
                    TileFragments[tile.Position - 1].AnimateSpecialTileImageFallAsync(durationEachMS).SafeFireAndForget();
                    TileFragments[tile.Position - 1].AnimateTotalPointsFallAsync(durationEachMS).SafeFireAndForget();
                }
                onComplete?.Invoke();
            });
        }

        /// <summary>
        /// Banner animations complete at once.
        /// </summary>
        public Task AnimateVerifyBannerAppearAsync() => Task.CompletedTask;

        public Task AnimateVerifyBannerDisappearAsync() => Task.CompletedTask;

        public Task AnimateDashboardEmptyStateAsync() => emptyStateView.AnimateEmptyStateIntroAsync();

        public void StopAnimation()
        {
            // Aborts only the animation registered on this view under the name PlayFragment.
            ExecuteMethod(nameof(StopAnimation), () => this.AbortAnimation(nameof(PlayFragment)));
        }

        public void ShowTileTooltip(Tile tile)
        {
            ExecuteMethod(nameof(ShowTileTooltip), () =>
            {
                // Over its tile, or under it on the top row, with the arrow at the tile's column.
                var under = tile.Row == 0;
                // A tile on row 2 gets rows 0 to 1 with End alignment, so the tooltip sits just
                // above it. A tile on row 0 gets rows 1 to 2 with Start alignment, so it sits just
                // below it.
                Grid.SetRow(tileTooltip, under ? 1 : 0);
                Grid.SetRowSpan(tileTooltip, under ? 2 : tile.Row);
                tileTooltip.VerticalOptions = under ? LayoutOptions.Start : LayoutOptions.End;
                // Adding the column picks the enum member that many places after TopLeft or
                // BottomLeft.
                tileTooltip.SetArrowLocation((under ? TileTooltipView.ArrowLocation.TopLeft : TileTooltipView.ArrowLocation.BottomLeft) + tile.Column);
                tileTooltip.IsVisible = true;
            });
        }

        public void CloseTileTooltip()
        {
            // Only hides the tooltip; its row, span and arrow are set again on the next show.
            ExecuteMethod(nameof(CloseTileTooltip), () => tileTooltip.IsVisible = false);
        }
    }
}
