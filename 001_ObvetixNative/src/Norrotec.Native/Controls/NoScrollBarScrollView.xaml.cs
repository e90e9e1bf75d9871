/*
 * Wraps a ScrollView with top and bottom shadow overlays, each shown only while the content is
 * scrolled away from that edge. Scroll events and ContentSize changes each recompute two edge
 * flags and then call SetShadowsVisibility to apply them. Layout sizes both shadows to a tenth of
 * the view's height. Setting ShadowColor rewrites the second stop of each shadow gradient as a
 * transparent copy of that colour. Every handler runs its body through the base class's
 * ExecuteMethod.
 */
using System.ComponentModel;
using System.Runtime.CompilerServices;

namespace Obvetix.Native.Controls;

public partial class NoScrollBarScrollView : Core.Elements.BaseContentView
{
    public static readonly BindableProperty TopShadowVisibilityOffsetProperty = BindableProperty.Create(
        nameof(TopShadowVisibilityOffset),
        typeof(double),
        typeof(NoScrollBarScrollView),
        0.0,
        BindingMode.TwoWay);

    /// <summary>
    /// With the default of 20, the bottom shadow already hides once the view is within 20 units of
    /// the content's end.
    /// </summary>
    public static readonly BindableProperty BottomShadowVisibilityOffsetProperty = BindableProperty.Create(
        nameof(BottomShadowVisibilityOffset),
        typeof(double),
        typeof(NoScrollBarScrollView),
        20.0,
        BindingMode.TwoWay);

    public static readonly BindableProperty ShadowColorProperty = BindableProperty.Create(
        nameof(ShadowColor),
        typeof(Color),
        typeof(NoScrollBarScrollView),
        Colors.Black,
        BindingMode.TwoWay);

    private bool _atEndOfScroll;
    private bool _atStartOfScroll;

    public NoScrollBarScrollView()
        : base(nameof(NoScrollBarScrollView))
    {
        InitializeComponent();
    }

    public View ScrollViewContent
    {
        get => scrollView.Content;
        set
        {
            if (scrollView.Content != value)
            {
                scrollView.Content = value;
            }
        }
    }

    public Thickness ScrollViewPadding
    {
        get => scrollView.Padding;
        set
        {
            if (scrollView.Padding != value)
            {
                scrollView.Padding = value;
            }
        }
    }

    public double TopShadowVisibilityOffset
    {
        get => (double)GetValue(TopShadowVisibilityOffsetProperty);
        set => SetValue(TopShadowVisibilityOffsetProperty, value);
    }

    public double BottomShadowVisibilityOffset
    {
        get => (double)GetValue(BottomShadowVisibilityOffsetProperty);
        set => SetValue(BottomShadowVisibilityOffsetProperty, value);
    }

    public Color ShadowColor
    {
        get => (Color)GetValue(ShadowColorProperty);
        set => SetValue(ShadowColorProperty, value);
    }

    protected override void OnPropertyChanged([CallerMemberName] string? propertyName = null)
    {
        ExecuteMethod(nameof(OnPropertyChanged), () =>
        {
            base.OnPropertyChanged(propertyName);

            if (propertyName == nameof(ShadowColor))
            {
                // MultiplyAlpha(0) keeps the colour's RGB and sets alpha to zero, so each gradient
                // runs from the shadow colour into a transparent version of that same colour. The
                // pattern checks skip any brush that has fewer than two stops.
                var transparent = ShadowColor.MultiplyAlpha(0);
                if (topShadow.Background is LinearGradientBrush { GradientStops.Count: > 1 } topGradient)
                {
                    topGradient.GradientStops[1].Color = transparent;
                }

                if (bottomShadow.Background is LinearGradientBrush { GradientStops.Count: > 1 } bottomGradient)
                {
                    bottomGradient.GradientStops[1].Color = transparent;
                }
            }
        });
    }

    public void OnScrollViewScrolled(object sender, ScrolledEventArgs args)
    {
        ExecuteMethod(nameof(OnScrollViewScrolled), () =>
        {
            _atStartOfScroll = args.ScrollY <= TopShadowVisibilityOffset;
            // Uses this view's Height, not the scroll view's. Example: ContentSize height 1000,
            // offset 20, Height 400 gives 580, so ScrollY of 580 or more counts as the end.
            var bottomOffset = scrollView.ContentSize.Height - BottomShadowVisibilityOffset - Height;
            _atEndOfScroll = args.ScrollY >= bottomOffset;
            SetShadowsVisibility();
        });
    }
    
    protected void OnScrollViewPropertyChanged(object? sender, PropertyChangedEventArgs args)
    {
        ExecuteMethod(nameof(OnScrollViewPropertyChanged), () =>
        {
            if (args.PropertyName == nameof(ScrollView.ContentSize))
            {
                // No scroll position is involved here. The end flag is true whenever the content,
                // less the offset, fits inside the scroll view. For example, 410 - 20 = 390 ≤ 400,
                // so the bottom shadow hides before any scrolling happens.
                var bottomOffset = scrollView.ContentSize.Height - BottomShadowVisibilityOffset;
                _atEndOfScroll = bottomOffset <= scrollView.Height;
                _atStartOfScroll = scrollView.ScrollY <= TopShadowVisibilityOffset;
                SetShadowsVisibility();
            }
        });
    }

    protected override void LayoutChildren(double x, double y, double width, double height)
    {
        ExecuteMethod(nameof(LayoutChildren), () =>
        {
            // A height of 600 gives both shadows 60. The requests are set before base layout so
            // this pass uses them.
            bottomShadow.HeightRequest = height * 0.1;
            topShadow.HeightRequest = bottomShadow.HeightRequest;
            base.LayoutChildren(x, y, width, height);
        });
    }
    
    private void SetShadowsVisibility()
    {
        ExecuteMethod(nameof(SetShadowsVisibility), () =>
        {
            // Writes IsVisible only when it differs from the wanted value (visible exactly when
            // not at that edge), so no redundant property change is raised.
            if (_atStartOfScroll == topShadow.IsVisible)
            {
                topShadow.IsVisible = !_atStartOfScroll;
            }

            if (_atEndOfScroll == bottomShadow.IsVisible)
            {
                bottomShadow.IsVisible = !_atEndOfScroll;
            }
        });
    }
}
