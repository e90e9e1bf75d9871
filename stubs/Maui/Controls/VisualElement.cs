// Stands in for Microsoft.Maui.Controls' VisualElement and View: the visual properties (no renderer: values
// are kept, not drawn), styles, triggers, behaviors, gestures, focus and animations that end at once.
using System.Windows.Input;
using Microsoft.Maui.Graphics;

namespace Microsoft.Maui.Controls
{
    public class FocusEventArgs : EventArgs
    {
        public FocusEventArgs(VisualElement visualElement, bool isFocused) { VisualElement = visualElement; IsFocused = isFocused; }
        public VisualElement VisualElement { get; }
        public bool IsFocused { get; }
    }

    public interface IAnimatable { }

    public abstract class NavigableElement : Element
    {
        public static readonly BindableProperty StyleProperty = BindableProperty.Create(nameof(Style), typeof(Style), typeof(NavigableElement), null,
            propertyChanged: (b, o, n) => ((NavigableElement)b).StyleChanged((Style?)o, (Style?)n));
        public Style? Style { get => (Style?)GetValue(StyleProperty); set => SetValue(StyleProperty, value); }
        public INavigation Navigation => new NavigationProxy(this);

        Style? _implicit;
        void StyleChanged(Style? old, Style? now)
        {
            old?.Unapply(this);
            if (now != null) { _implicit?.Unapply(this); _implicit = null; now.Apply(this); }
        }

        internal void ApplyImplicitStyle()
        {
            if (GetSlot(StyleProperty) is { IsSet: true }) return;
            Style? found = null;
            for (var t = GetType(); t != null && t != typeof(Element) && found == null; t = t.BaseType)
                if (ResourceLookup.TryFind(this, t.FullName!, out var s) && s is Style st && (t == GetType() || st.ApplyToDerivedTypes))
                    found = st;
            if (found == _implicit) return;
            _implicit?.Unapply(this);
            _implicit = found;
            found?.Apply(this);
        }
    }

    public partial class VisualElement : NavigableElement, IAnimatable, IView, IResourcesProvider
    {
        /// <summary>IsVisible from its XAML words: Visible or True shows, Collapsed, Hidden or False hides.</summary>
        public sealed class VisibilityConverter : System.ComponentModel.TypeConverter
        {
            public override bool CanConvertFrom(System.ComponentModel.ITypeDescriptorContext? context, Type sourceType) => sourceType == typeof(string);
            public override object? ConvertFrom(System.ComponentModel.ITypeDescriptorContext? context, System.Globalization.CultureInfo? culture, object value)
                => (value as string)?.Trim().ToLowerInvariant() switch
                {
                    "visible" or "true" => true,
                    "collapsed" or "hidden" or "false" => false,
                    _ => throw new InvalidOperationException($"Cannot convert \"{value}\" into IsVisible")
                };
        }

        public static readonly BindableProperty IsVisibleProperty = BindableProperty.Create(nameof(IsVisible), typeof(bool), typeof(VisualElement), true);
        public static readonly BindableProperty IsEnabledProperty = BindableProperty.Create(nameof(IsEnabled), typeof(bool), typeof(VisualElement), true);
        public static readonly BindableProperty OpacityProperty = BindableProperty.Create(nameof(Opacity), typeof(double), typeof(VisualElement), 1d);
        public static readonly BindableProperty BackgroundColorProperty = BindableProperty.Create(nameof(BackgroundColor), typeof(Color), typeof(VisualElement), null);
        public static readonly BindableProperty BackgroundProperty = BindableProperty.Create(nameof(Background), typeof(Brush), typeof(VisualElement), null,
            propertyChanged: (b, o, n) => ((VisualElement)b).Adopt(o as Element, n as Element));
        public static readonly BindableProperty WidthRequestProperty = BindableProperty.Create(nameof(WidthRequest), typeof(double), typeof(VisualElement), -1d,
            propertyChanged: (b, o, n) => ((VisualElement)b).SizeMaybeChanged());
        public static readonly BindableProperty HeightRequestProperty = BindableProperty.Create(nameof(HeightRequest), typeof(double), typeof(VisualElement), -1d,
            propertyChanged: (b, o, n) => ((VisualElement)b).SizeMaybeChanged());
        public static readonly BindableProperty MinimumWidthRequestProperty = BindableProperty.Create(nameof(MinimumWidthRequest), typeof(double), typeof(VisualElement), -1d);
        public static readonly BindableProperty MinimumHeightRequestProperty = BindableProperty.Create(nameof(MinimumHeightRequest), typeof(double), typeof(VisualElement), -1d);
        public static readonly BindableProperty MaximumWidthRequestProperty = BindableProperty.Create(nameof(MaximumWidthRequest), typeof(double), typeof(VisualElement), double.PositiveInfinity);
        public static readonly BindableProperty MaximumHeightRequestProperty = BindableProperty.Create(nameof(MaximumHeightRequest), typeof(double), typeof(VisualElement), double.PositiveInfinity);
        public static readonly BindableProperty WidthProperty = BindableProperty.Create(nameof(Width), typeof(double), typeof(VisualElement), -1d);
        public static readonly BindableProperty HeightProperty = BindableProperty.Create(nameof(Height), typeof(double), typeof(VisualElement), -1d);
        public static readonly BindableProperty TranslationXProperty = BindableProperty.Create(nameof(TranslationX), typeof(double), typeof(VisualElement), 0d);
        public static readonly BindableProperty TranslationYProperty = BindableProperty.Create(nameof(TranslationY), typeof(double), typeof(VisualElement), 0d);
        public static readonly BindableProperty ScaleProperty = BindableProperty.Create(nameof(Scale), typeof(double), typeof(VisualElement), 1d);
        public static readonly BindableProperty ScaleXProperty = BindableProperty.Create(nameof(ScaleX), typeof(double), typeof(VisualElement), 1d);
        public static readonly BindableProperty ScaleYProperty = BindableProperty.Create(nameof(ScaleY), typeof(double), typeof(VisualElement), 1d);
        public static readonly BindableProperty RotationProperty = BindableProperty.Create(nameof(Rotation), typeof(double), typeof(VisualElement), 0d);
        public static readonly BindableProperty RotationYProperty = BindableProperty.Create(nameof(RotationY), typeof(double), typeof(VisualElement), 0d);
        public static readonly BindableProperty AnchorXProperty = BindableProperty.Create(nameof(AnchorX), typeof(double), typeof(VisualElement), .5d);
        public static readonly BindableProperty AnchorYProperty = BindableProperty.Create(nameof(AnchorY), typeof(double), typeof(VisualElement), .5d);
        public static readonly BindableProperty InputTransparentProperty = BindableProperty.Create(nameof(InputTransparent), typeof(bool), typeof(VisualElement), false);
        public static readonly BindableProperty ShadowProperty = BindableProperty.Create(nameof(Shadow), typeof(Shadow), typeof(VisualElement), null,
            propertyChanged: (b, o, n) => ((VisualElement)b).Adopt(o as Element, n as Element));
        public static readonly BindableProperty ClipProperty = BindableProperty.Create(nameof(Clip), typeof(Microsoft.Maui.Controls.Shapes.Geometry), typeof(VisualElement), null);
        public static readonly BindableProperty IsFocusedProperty = BindableProperty.Create(nameof(IsFocused), typeof(bool), typeof(VisualElement), false);

        public bool IsVisible { get => (bool)GetValue(IsVisibleProperty)!; set => SetValue(IsVisibleProperty, value); }
        public bool IsEnabled { get => (bool)GetValue(IsEnabledProperty)!; set => SetValue(IsEnabledProperty, value); }
        public double Opacity { get => (double)GetValue(OpacityProperty)!; set => SetValue(OpacityProperty, value); }
        public Color? BackgroundColor { get => (Color?)GetValue(BackgroundColorProperty); set => SetValue(BackgroundColorProperty, value); }
        public Brush? Background { get => (Brush?)GetValue(BackgroundProperty); set => SetValue(BackgroundProperty, value); }
        public double WidthRequest { get => (double)GetValue(WidthRequestProperty)!; set => SetValue(WidthRequestProperty, value); }
        public double HeightRequest { get => (double)GetValue(HeightRequestProperty)!; set => SetValue(HeightRequestProperty, value); }
        public double MinimumWidthRequest { get => (double)GetValue(MinimumWidthRequestProperty)!; set => SetValue(MinimumWidthRequestProperty, value); }
        public double MinimumHeightRequest { get => (double)GetValue(MinimumHeightRequestProperty)!; set => SetValue(MinimumHeightRequestProperty, value); }
        public double MaximumWidthRequest { get => (double)GetValue(MaximumWidthRequestProperty)!; set => SetValue(MaximumWidthRequestProperty, value); }
        public double MaximumHeightRequest { get => (double)GetValue(MaximumHeightRequestProperty)!; set => SetValue(MaximumHeightRequestProperty, value); }
        public double Width => (double)GetValue(WidthProperty)!;
        public double Height => (double)GetValue(HeightProperty)!;
        public double X => 0;
        public Rect Frame => new(0, 0, Width, Height);
        public double TranslationX { get => (double)GetValue(TranslationXProperty)!; set => SetValue(TranslationXProperty, value); }
        public double TranslationY { get => (double)GetValue(TranslationYProperty)!; set => SetValue(TranslationYProperty, value); }
        public double Scale { get => (double)GetValue(ScaleProperty)!; set => SetValue(ScaleProperty, value); }
        public double ScaleX { get => (double)GetValue(ScaleXProperty)!; set => SetValue(ScaleXProperty, value); }
        public double ScaleY { get => (double)GetValue(ScaleYProperty)!; set => SetValue(ScaleYProperty, value); }
        public double Rotation { get => (double)GetValue(RotationProperty)!; set => SetValue(RotationProperty, value); }
        public double RotationY { get => (double)GetValue(RotationYProperty)!; set => SetValue(RotationYProperty, value); }
        public double AnchorX { get => (double)GetValue(AnchorXProperty)!; set => SetValue(AnchorXProperty, value); }
        public double AnchorY { get => (double)GetValue(AnchorYProperty)!; set => SetValue(AnchorYProperty, value); }
        public bool InputTransparent { get => (bool)GetValue(InputTransparentProperty)!; set => SetValue(InputTransparentProperty, value); }
        public Shadow? Shadow { get => (Shadow?)GetValue(ShadowProperty); set => SetValue(ShadowProperty, value); }
        public Microsoft.Maui.Controls.Shapes.Geometry? Clip { get => (Microsoft.Maui.Controls.Shapes.Geometry?)GetValue(ClipProperty); set => SetValue(ClipProperty, value); }
        public bool IsFocused => (bool)GetValue(IsFocusedProperty)!;
        public Window? Window => this.FindAncestorOrSelf<Window>();

        ResourceDictionary? _resources;
        public ResourceDictionary Resources { get => _resources ??= new ResourceDictionary(); set { _resources = value; DynamicResources.Refresh(); } }
        bool IResourcesProvider.IsResourcesCreated => _resources != null;

        public IList<TriggerBase> Triggers { get; }
        public IList<Behavior> Behaviors { get; }

        public event EventHandler<FocusEventArgs>? Focused;
        public event EventHandler<FocusEventArgs>? Unfocused;
        public event EventHandler? SizeChanged;
        public event EventHandler? Loaded;
        public event EventHandler? Unloaded;
        public event EventHandler? MeasureInvalidated;

        public VisualElement()
        {
            Triggers = new ObservingCollection<TriggerBase>(t => t.AttachTo(this), t => t.DetachFrom(this));
            Behaviors = new ObservingCollection<Behavior>(b => b.AttachTo(this), b => b.DetachFrom(this));
        }

        /// <summary>Brushes and shadows take the element's binding context.</summary>
        internal void Adopt(Element? old, Element? now)
        {
            if (old != null) RemoveLogicalChild(old);
            if (now != null) AddLogicalChild(now);
        }

        void SizeMaybeChanged()
        {
            SetValueCore(WidthProperty, WidthRequest, SetFlags.KeepBindings);
            SetValueCore(HeightProperty, HeightRequest, SetFlags.KeepBindings);
            SizeChanged?.Invoke(this, EventArgs.Empty);
            OnSizeAllocated(Width, Height);
        }

        protected virtual void OnSizeAllocated(double width, double height) { }
        protected virtual void OnChildrenReordered() { }
        public void InvalidateMeasure() => MeasureInvalidated?.Invoke(this, EventArgs.Empty);
        public virtual SizeRequest Measure(double widthConstraint, double heightConstraint, MeasureFlags flags = MeasureFlags.None)
            => OnMeasure(widthConstraint, heightConstraint);
        protected virtual SizeRequest OnMeasure(double widthConstraint, double heightConstraint)
            => new(new Size(Math.Max(WidthRequest, 0), Math.Max(HeightRequest, 0)));
        public void Layout(Rect bounds) { }

        public bool Focus()
        {
            if (IsFocused) return true;
            if (Window?.FocusedElement is { } other && other != this) other.Unfocus();
            if (Window != null) Window.FocusedElement = this;
            SetValueCore(IsFocusedProperty, true, SetFlags.KeepBindings);
            Focused?.Invoke(this, new FocusEventArgs(this, true));
            return true;
        }

        public void Unfocus()
        {
            if (!IsFocused) return;
            if (Window?.FocusedElement == this) Window.FocusedElement = null;
            SetValueCore(IsFocusedProperty, false, SetFlags.KeepBindings);
            Unfocused?.Invoke(this, new FocusEventArgs(this, false));
        }

        internal void SendLoaded(bool loaded) { if (loaded) Loaded?.Invoke(this, EventArgs.Empty); else Unloaded?.Invoke(this, EventArgs.Empty); }
    }

    [Flags] public enum MeasureFlags { None = 0, IncludeMargins = 1 }

    public enum LayoutAlignment { Start, Center, End, Fill }

    public struct LayoutOptions : IEquatable<LayoutOptions>
    {
        public LayoutOptions(LayoutAlignment alignment, bool expands) { Alignment = alignment; Expands = expands; }
        public LayoutAlignment Alignment { get; set; }
        public bool Expands { get; set; }
        public static readonly LayoutOptions Start = new(LayoutAlignment.Start, false);
        public static readonly LayoutOptions Center = new(LayoutAlignment.Center, false);
        public static readonly LayoutOptions End = new(LayoutAlignment.End, false);
        public static readonly LayoutOptions Fill = new(LayoutAlignment.Fill, false);
        public static readonly LayoutOptions StartAndExpand = new(LayoutAlignment.Start, true);
        public static readonly LayoutOptions CenterAndExpand = new(LayoutAlignment.Center, true);
        public static readonly LayoutOptions EndAndExpand = new(LayoutAlignment.End, true);
        public static readonly LayoutOptions FillAndExpand = new(LayoutAlignment.Fill, true);
        public bool Equals(LayoutOptions o) => Alignment == o.Alignment && Expands == o.Expands;
        public override bool Equals(object? obj) => obj is LayoutOptions o && Equals(o);
        public override int GetHashCode() => HashCode.Combine(Alignment, Expands);
        public static bool operator ==(LayoutOptions a, LayoutOptions b) => a.Equals(b);
        public static bool operator !=(LayoutOptions a, LayoutOptions b) => !a.Equals(b);
    }

    public class View : VisualElement
    {
        public static readonly BindableProperty MarginProperty = BindableProperty.Create(nameof(Margin), typeof(Thickness), typeof(View), default(Thickness));
        public static readonly BindableProperty HorizontalOptionsProperty = BindableProperty.Create(nameof(HorizontalOptions), typeof(LayoutOptions), typeof(View), LayoutOptions.Fill);
        public static readonly BindableProperty VerticalOptionsProperty = BindableProperty.Create(nameof(VerticalOptions), typeof(LayoutOptions), typeof(View), LayoutOptions.Fill);

        public Thickness Margin { get => (Thickness)GetValue(MarginProperty)!; set => SetValue(MarginProperty, value); }
        public LayoutOptions HorizontalOptions { get => (LayoutOptions)GetValue(HorizontalOptionsProperty)!; set => SetValue(HorizontalOptionsProperty, value); }
        public LayoutOptions VerticalOptions { get => (LayoutOptions)GetValue(VerticalOptionsProperty)!; set => SetValue(VerticalOptionsProperty, value); }
        public IList<IGestureRecognizer> GestureRecognizers { get; }

        public View()
        {
            GestureRecognizers = new ObservingCollection<IGestureRecognizer>(
                g => { if (g is Element e) AddLogicalChild(e); },
                g => { if (g is Element e) RemoveLogicalChild(e); });
        }
    }

    public static class ElementExtensions
    {
        public static T? FindAncestorOrSelf<T>(this Element? e) where T : class
        {
            for (; e != null; e = e.Parent) if (e is T t) return t;
            return null;
        }
    }

    /// <summary>Animations end at once at their final value (there is no frame clock to run them on).</summary>
    public static class ViewExtensions
    {
        static Task<bool> Done => Task.FromResult(true);
        public static Task<bool> FadeTo(this VisualElement view, double opacity, uint length = 250, Easing? easing = null) { view.Opacity = opacity; return Done; }
        public static Task<bool> TranslateTo(this VisualElement view, double x, double y, uint length = 250, Easing? easing = null) { view.TranslationX = x; view.TranslationY = y; return Done; }
        public static Task<bool> ScaleTo(this VisualElement view, double scale, uint length = 250, Easing? easing = null) { view.Scale = scale; return Done; }
        public static Task<bool> RotateTo(this VisualElement view, double rotation, uint length = 250, Easing? easing = null) { view.Rotation = rotation; return Done; }
    }

    public class Animation : IEnumerable<Animation>
    {
        readonly List<(double begin, double end, Animation a)> _children = new();
        readonly Action<double>? _callback;
        readonly double _start, _end;
        readonly Action? _finished;
        public Animation() { }
        public Animation(Action<double> callback, double start = 0.0, double end = 1.0, Easing? easing = null, Action? finished = null)
        { _callback = callback; _start = start; _end = end; _finished = finished; }
        public void Add(double beginAt, double finishAt, Animation animation) => _children.Add((beginAt, finishAt, animation));
        public IEnumerator<Animation> GetEnumerator() => _children.Select(c => c.a).GetEnumerator();
        System.Collections.IEnumerator System.Collections.IEnumerable.GetEnumerator() => GetEnumerator();
        internal void RunToEnd()
        {
            _callback?.Invoke(_end);
            foreach (var c in _children) c.a.RunToEnd();
            _finished?.Invoke();
        }
        public void Commit(IAnimatable owner, string name, uint rate = 16, uint length = 250, Easing? easing = null,
            Action<double, bool>? finished = null, Func<bool>? repeat = null)
        {
            RunToEnd();
            finished?.Invoke(_end, false);
        }
    }

    public static class AnimationExtensions
    {
        public static bool AbortAnimation(this IAnimatable self, string handle) => false;
    }

    public interface IGestureRecognizer { }

    public class GestureRecognizer : Element, IGestureRecognizer { }

    public enum GestureStatus { Started, Running, Completed, Canceled }

    public class TappedEventArgs : EventArgs
    {
        public TappedEventArgs(object? parameter) { Parameter = parameter; }
        public object? Parameter { get; }
        public Point? GetPosition(Element? relativeTo) => new Point(0, 0);
    }

    public sealed class TapGestureRecognizer : GestureRecognizer
    {
        public static readonly BindableProperty CommandProperty = BindableProperty.Create(nameof(Command), typeof(ICommand), typeof(TapGestureRecognizer), null);
        public static readonly BindableProperty CommandParameterProperty = BindableProperty.Create(nameof(CommandParameter), typeof(object), typeof(TapGestureRecognizer), null);
        public static readonly BindableProperty NumberOfTapsRequiredProperty = BindableProperty.Create(nameof(NumberOfTapsRequired), typeof(int), typeof(TapGestureRecognizer), 1);
        public ICommand? Command { get => (ICommand?)GetValue(CommandProperty); set => SetValue(CommandProperty, value); }
        public object? CommandParameter { get => GetValue(CommandParameterProperty); set => SetValue(CommandParameterProperty, value); }
        public int NumberOfTapsRequired { get => (int)GetValue(NumberOfTapsRequiredProperty)!; set => SetValue(NumberOfTapsRequiredProperty, value); }
        public ButtonsMask Buttons { get; set; } = ButtonsMask.Primary;
        public event EventHandler<TappedEventArgs>? Tapped;

        internal void SendTapped(View sender)
        {
            if (Command?.CanExecute(CommandParameter) ?? true) Command?.Execute(CommandParameter);
            Tapped?.Invoke(sender, new TappedEventArgs(CommandParameter));
        }
    }

    [Flags] public enum ButtonsMask { Primary = 1, Secondary = 2 }

    public class SwipedEventArgs : EventArgs
    {
        public SwipedEventArgs(object? parameter, SwipeDirection direction) { Parameter = parameter; Direction = direction; }
        public object? Parameter { get; }
        public SwipeDirection Direction { get; }
    }

    public sealed class SwipeGestureRecognizer : GestureRecognizer
    {
        public static readonly BindableProperty CommandProperty = BindableProperty.Create(nameof(Command), typeof(ICommand), typeof(SwipeGestureRecognizer), null);
        public static readonly BindableProperty CommandParameterProperty = BindableProperty.Create(nameof(CommandParameter), typeof(object), typeof(SwipeGestureRecognizer), null);
        public static readonly BindableProperty DirectionProperty = BindableProperty.Create(nameof(Direction), typeof(SwipeDirection), typeof(SwipeGestureRecognizer), default(SwipeDirection));
        public ICommand? Command { get => (ICommand?)GetValue(CommandProperty); set => SetValue(CommandProperty, value); }
        public object? CommandParameter { get => GetValue(CommandParameterProperty); set => SetValue(CommandParameterProperty, value); }
        public SwipeDirection Direction { get => (SwipeDirection)GetValue(DirectionProperty)!; set => SetValue(DirectionProperty, value); }
    }

    public class PanUpdatedEventArgs : EventArgs
    {
        public PanUpdatedEventArgs(GestureStatus type, int gestureId, double totalx, double totaly) { StatusType = type; GestureId = gestureId; TotalX = totalx; TotalY = totaly; }
        public PanUpdatedEventArgs(GestureStatus type, int gestureId) : this(type, gestureId, 0, 0) { }
        public GestureStatus StatusType { get; }
        public int GestureId { get; }
        public double TotalX { get; }
        public double TotalY { get; }
    }

    public sealed class PanGestureRecognizer : GestureRecognizer
    {
        public event EventHandler<PanUpdatedEventArgs>? PanUpdated;
    }

    public class PinchGestureUpdatedEventArgs : EventArgs
    {
        public PinchGestureUpdatedEventArgs(GestureStatus status, double scale, Point origin) { Status = status; Scale = scale; ScaleOrigin = origin; }
        public PinchGestureUpdatedEventArgs(GestureStatus status) : this(status, 1, default) { }
        public double Scale { get; }
        public Point ScaleOrigin { get; }
        public GestureStatus Status { get; }
    }

    public sealed class PinchGestureRecognizer : GestureRecognizer
    {
        public event EventHandler<PinchGestureUpdatedEventArgs>? PinchUpdated;
    }

    public class Command : ICommand
    {
        readonly Action<object?> _execute;
        readonly Func<object?, bool>? _canExecute;
        public Command(Action execute) : this(_ => execute()) { }
        public Command(Action<object?> execute) { _execute = execute ?? throw new ArgumentNullException(nameof(execute)); }
        public Command(Action execute, Func<bool> canExecute) : this(_ => execute(), _ => canExecute()) { }
        public Command(Action<object?> execute, Func<object?, bool> canExecute) : this(execute) { _canExecute = canExecute; }
        public event EventHandler? CanExecuteChanged;
        public bool CanExecute(object? parameter) => _canExecute?.Invoke(parameter) ?? true;
        public void Execute(object? parameter) => _execute(parameter);
    }

    public sealed class Command<T> : Command
    {
        static T Cast(object? p) => p is T t ? t : (T)TypeConversion.ConvertTo(p, typeof(T))!;
        public Command(Action<T> execute) : base(o => execute(Cast(o))) { }
        public Command(Action<T> execute, Func<T, bool> canExecute) : base(o => execute(Cast(o)), o => canExecute(Cast(o))) { }
    }
}
