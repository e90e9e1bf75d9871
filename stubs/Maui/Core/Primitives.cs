// Stands in for Microsoft.Maui core (Microsoft.Maui.Core): the value types, enums and small helpers the app
// and its XAML use (Thickness, CornerRadius, GridLength, Easing, WeakEventManager...).
using System.Globalization;
using System.Reflection;

namespace Microsoft.Maui
{
    public struct Thickness : IEquatable<Thickness>
    {
        public double Left { get; set; }
        public double Top { get; set; }
        public double Right { get; set; }
        public double Bottom { get; set; }
        public Thickness(double uniformSize) : this(uniformSize, uniformSize, uniformSize, uniformSize) { }
        public Thickness(double horizontalSize, double verticalSize) : this(horizontalSize, verticalSize, horizontalSize, verticalSize) { }
        public Thickness(double left, double top, double right, double bottom) { Left = left; Top = top; Right = right; Bottom = bottom; }
        public bool IsEmpty => Left == 0 && Top == 0 && Right == 0 && Bottom == 0;
        public static Thickness Zero => new Thickness(0);
        public static implicit operator Thickness(double uniformSize) => new Thickness(uniformSize);
        public bool Equals(Thickness o) => Left == o.Left && Top == o.Top && Right == o.Right && Bottom == o.Bottom;
        public override bool Equals(object? obj) => obj is Thickness t && Equals(t);
        public override int GetHashCode() => HashCode.Combine(Left, Top, Right, Bottom);
        public static bool operator ==(Thickness a, Thickness b) => a.Equals(b);
        public static bool operator !=(Thickness a, Thickness b) => !a.Equals(b);
        public static Thickness operator +(Thickness a, double b) => new Thickness(a.Left + b, a.Top + b, a.Right + b, a.Bottom + b);
        public override string ToString() => $"{Left},{Top},{Right},{Bottom}";
    }

    public struct CornerRadius : IEquatable<CornerRadius>
    {
        public double TopLeft { get; }
        public double TopRight { get; }
        public double BottomLeft { get; }
        public double BottomRight { get; }
        public CornerRadius(double uniformRadius) : this(uniformRadius, uniformRadius, uniformRadius, uniformRadius) { }
        public CornerRadius(double topLeft, double topRight, double bottomLeft, double bottomRight)
        { TopLeft = topLeft; TopRight = topRight; BottomLeft = bottomLeft; BottomRight = bottomRight; }
        public static implicit operator CornerRadius(double uniformRadius) => new CornerRadius(uniformRadius);
        public bool Equals(CornerRadius o) => TopLeft == o.TopLeft && TopRight == o.TopRight && BottomLeft == o.BottomLeft && BottomRight == o.BottomRight;
        public override bool Equals(object? obj) => obj is CornerRadius c && Equals(c);
        public override int GetHashCode() => HashCode.Combine(TopLeft, TopRight, BottomLeft, BottomRight);
        public static bool operator ==(CornerRadius a, CornerRadius b) => a.Equals(b);
        public static bool operator !=(CornerRadius a, CornerRadius b) => !a.Equals(b);
    }

    public enum GridUnitType { Absolute, Star, Auto }

    public readonly struct GridLength : IEquatable<GridLength>
    {
        public double Value { get; }
        public GridUnitType GridUnitType { get; }
        public GridLength(double value) : this(value, GridUnitType.Absolute) { }
        public GridLength(double value, GridUnitType type) { Value = value; GridUnitType = type; }
        public static GridLength Auto => new GridLength(1, GridUnitType.Auto);
        public static GridLength Star => new GridLength(1, GridUnitType.Star);
        public bool IsAuto => GridUnitType == GridUnitType.Auto;
        public bool IsStar => GridUnitType == GridUnitType.Star;
        public static implicit operator GridLength(double absoluteValue) => new GridLength(absoluteValue);
        public bool Equals(GridLength o) => Value == o.Value && GridUnitType == o.GridUnitType;
        public override bool Equals(object? obj) => obj is GridLength g && Equals(g);
        public override int GetHashCode() => HashCode.Combine(Value, GridUnitType);
        public override string ToString() => IsAuto ? "Auto" : IsStar ? $"{Value}*" : Value.ToString(CultureInfo.InvariantCulture);
    }

    public enum TextAlignment { Start, Center, End, Justify }
    public enum Aspect { AspectFit, AspectFill, Fill, Center }
    public enum ScrollBarVisibility { Default, Always, Never }
    public enum ReturnType { Default, Done, Go, Next, Search, Send }
    public enum SwipeDirection { Right = 1, Left = 2, Up = 4, Down = 8 }
    [Flags] public enum TextDecorations { None = 0, Underline = 1, Strikethrough = 2 }
    public enum LineBreakMode { NoWrap, WordWrap, CharacterWrap, HeadTruncation, TailTruncation, MiddleTruncation }
    public enum TextType { Text, Html }
    public enum ScrollOrientation { Vertical, Horizontal, Both, Neither }

    public class Keyboard
    {
        readonly string _name;
        Keyboard(string name) { _name = name; }
        public static Keyboard Default { get; } = new("Default");
        public static Keyboard Email { get; } = new("Email");
        public static Keyboard Numeric { get; } = new("Numeric");
        public static Keyboard Telephone { get; } = new("Telephone");
        public static Keyboard Text { get; } = new("Text");
        public static Keyboard Url { get; } = new("Url");
        public override string ToString() => _name;
    }

    public class Easing
    {
        readonly Func<double, double> _f;
        public Easing(Func<double, double> easingFunc) { _f = easingFunc; }
        public static readonly Easing Linear = new(x => x);
        public static readonly Easing SinOut = new(x => Math.Sin(x * Math.PI * 0.5));
        public static readonly Easing SinIn = new(x => 1.0 - Math.Cos(x * Math.PI * 0.5));
        public static readonly Easing CubicOut = new(x => Math.Pow(x - 1.0, 3.0) + 1.0);
        public static readonly Easing BounceOut = new(x => x);
        public static readonly Easing SpringOut = new(x => (x - 1) * (x - 1) * ((1.70158 + 1) * (x - 1) + 1.70158) + 1);
        public static implicit operator Easing(Func<double, double> func) => new(func);
    }

    /// <summary>Events held by weak references to their subscribers, keyed by event name.</summary>
    public class WeakEventManager
    {
        readonly Dictionary<string, List<(WeakReference? target, MethodInfo method)>> _handlers = new();
        void Add(string name, Delegate? d)
        {
            if (d == null) return;
            if (!_handlers.TryGetValue(name, out var list)) _handlers[name] = list = new();
            list.Add((d.Target == null ? null : new WeakReference(d.Target), d.Method));
        }
        void Remove(string name, Delegate? d)
        {
            if (d == null || !_handlers.TryGetValue(name, out var list)) return;
            var i = list.FindIndex(h => h.method == d.Method && (h.target?.Target ?? null) == d.Target);
            if (i >= 0) list.RemoveAt(i);
        }
    }

    public interface IView : IElement { }
    public interface IElement { }
    public interface ITextInput { string Text { get; set; } }

    /// <summary>Handlers have no platform view here: the mapper callbacks are registered, not run.</summary>
    public interface IElementHandler
    {
        object? PlatformView { get; }
        IElement? VirtualView { get; }
        void DisconnectHandler();
    }

    public struct SizeRequest
    {
        public Microsoft.Maui.Graphics.Size Request { get; set; }
        public Microsoft.Maui.Graphics.Size Minimum { get; set; }
        public SizeRequest(Microsoft.Maui.Graphics.Size request) { Request = request; Minimum = request; }
        public SizeRequest(Microsoft.Maui.Graphics.Size request, Microsoft.Maui.Graphics.Size minimum) { Request = request; Minimum = minimum; }
    }

    public interface IActivationState { }
}

namespace Microsoft.Maui.Layouts
{
    public enum FlexWrap { NoWrap, Wrap, Reverse }
    public enum FlexDirection { Row, RowReverse, Column, ColumnReverse }
    public enum FlexJustify { Start = 1, Center, End, SpaceBetween, SpaceAround, SpaceEvenly }
    [Flags]
    public enum AbsoluteLayoutFlags
    {
        None = 0, XProportional = 1, YProportional = 2, WidthProportional = 4, HeightProportional = 8,
        PositionProportional = 3, SizeProportional = 12, All = 15
    }
}

namespace Microsoft.Maui.Platform
{
    public static class ColorExtensions
    {
        /// <summary>There is no platform colour: the colour itself stands for it.</summary>
        public static object ToPlatform(this Microsoft.Maui.Graphics.Color color) => color;
    }
}
