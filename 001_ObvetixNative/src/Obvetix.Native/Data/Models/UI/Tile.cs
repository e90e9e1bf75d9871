using Obvetix.Native.Core;

namespace Obvetix.Native.Data.Models.UI
{
    /// <summary>
    /// A tile of the gameboard: its place, its mission and the state of its animation.
    /// </summary>
    public class Tile : PropertyClass
    {
        Color _color;
        bool _complete;
        bool _blank;
        bool _isVisible;
        double _currentTranslationX;
        double _currentTranslationY;
        double _currentOpacity = 1.0;
        double _currentScale = 1.0;
        double _currentRotation;
        bool _isSpecialTile;
        SpecialTileInfo _specialTileInfo;
        int _totalPointsAvailable;
        string _totalPointsAvailableFormat;

        public int Position { get; set; }
        public int Column { get; set; }
        public int Row { get; set; }
        public Guid? mission_id { get; set; }
        public int CurrentDrop { get; set; }
        public double TargetTranslationX { get; set; }
        public double TargetTranslationY { get; set; }
        public double TargetOpacity { get; set; }
        public bool AllowOpening { get; set; } = true;

        public Color Color
        {
            get => _color;
            set
            {
                if (SetProperty(ref _color, value))
                    OnPropertyChanged(nameof(TileColor));
            }
        }

        public Color TileColor => Color;

        public bool Complete { get => _complete; set => SetProperty(ref _complete, value); }
        public bool Blank { get => _blank; set => SetProperty(ref _blank, value); }
        public bool IsVisible { get => _isVisible; set => SetProperty(ref _isVisible, value); }
        public double CurrentTranslationX { get => _currentTranslationX; set => SetProperty(ref _currentTranslationX, value); }
        public double CurrentTranslationY { get => _currentTranslationY; set => SetProperty(ref _currentTranslationY, value); }
        public double CurrentOpacity { get => _currentOpacity; set => SetProperty(ref _currentOpacity, value); }
        public double CurrentScale { get => _currentScale; set => SetProperty(ref _currentScale, value); }
        public double CurrentRotation { get => _currentRotation; set => SetProperty(ref _currentRotation, value); }

        public bool IsSpecialTile { get => _isSpecialTile; set => SetProperty(ref _isSpecialTile, value); }

        public SpecialTileInfo SpecialTileInfo
        {
            get => _specialTileInfo;
            set
            {
                if (SetProperty(ref _specialTileInfo, value))
                    OnPropertyChanged(nameof(SpecialMissionImageSource));
            }
        }

        public ImageSource SpecialMissionImageSource =>
            string.IsNullOrWhiteSpace(SpecialTileInfo?.thumbnail_url) ? null : ImageSource.FromUri(new Uri(SpecialTileInfo.thumbnail_url));

        public int TotalPointsAvailable
        {
            get => _totalPointsAvailable;
            set
            {
                if (SetProperty(ref _totalPointsAvailable, value))
                {
                    OnPropertyChanged(nameof(TotalPointsAvailableDisplay));
                    OnPropertyChanged(nameof(ShouldShowPointsOnTile));
                }
            }
        }

        public string TotalPointsAvailableFormat
        {
            get => _totalPointsAvailableFormat;
            set
            {
                if (SetProperty(ref _totalPointsAvailableFormat, value))
                    OnPropertyChanged(nameof(TotalPointsAvailableDisplay));
            }
        }

        public string TotalPointsAvailableDisplay => string.Format(TotalPointsAvailableFormat ?? "{0}", TotalPointsAvailable);

        public bool ShouldShowPointsOnTile => TotalPointsAvailable > 0;

        /// <summary>
        /// Back to a tile at rest in its own place, with no points or special mission shown.
        /// </summary>
        public void Reset()
        {
            Complete = false;
            CurrentDrop = 0;
            CurrentTranslationX = 0;
            CurrentTranslationY = 0;
            TargetTranslationX = 0;
            TargetTranslationY = 0;
            CurrentOpacity = 1.0;
            TargetOpacity = 1.0;
            CurrentScale = 1.0;
            CurrentRotation = 0;
            AllowOpening = true;
            IsSpecialTile = false;
            SpecialTileInfo = null;
            TotalPointsAvailable = 0;
        }
    }
}
