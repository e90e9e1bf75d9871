// Part of the MAUI stand-in: the type converters MAUI applies to XAML attribute strings
// (Color names and hex, Thickness, CornerRadius, GridLength and Row/ColumnDefinitions lists, LayoutOptions,
// enums, numbers, bool, ImageSource, Rect, Point, Keyboard, Easing, Brush, shapes, items layouts, font sizes).
using System.Globalization;
using System.Reflection;
using Microsoft.Maui.Controls.Shapes;
using Microsoft.Maui.Graphics;

namespace Microsoft.Maui.Controls.Xaml
{
    public static class XamlConverters
    {
        static readonly CultureInfo Inv = CultureInfo.InvariantCulture;

        static double[] Numbers(string s) => s.Split(new[] { ',', ' ' }, StringSplitOptions.RemoveEmptyEntries).Select(x => double.Parse(x, Inv)).ToArray();

        static readonly Dictionary<string, double> NamedFontSizes = new(StringComparer.OrdinalIgnoreCase)
        { ["Default"] = 14, ["Micro"] = 10, ["Small"] = 14, ["Medium"] = 17, ["Large"] = 22, ["Body"] = 16, ["Header"] = 96, ["Title"] = 24, ["Subtitle"] = 16, ["Caption"] = 12 };

        public static Color? ParseColor(string s)
        {
            s = s.Trim();
            if (s.StartsWith("Color.")) s = s[6..];
            if (s.StartsWith("#")) return Color.FromArgb(s);
            var f = typeof(Colors).GetField(s, BindingFlags.Public | BindingFlags.Static | BindingFlags.IgnoreCase);
            if (f != null) return (Color?)f.GetValue(null);
            if (s.Equals("Default", StringComparison.OrdinalIgnoreCase) || s.Length == 0) return null;
            throw new FormatException($"Cannot convert \"{s}\" into Color");
        }

        public static GridLength ParseGridLength(string s)
        {
            s = s.Trim();
            if (s.Equals("Auto", StringComparison.OrdinalIgnoreCase)) return GridLength.Auto;
            if (s.Equals("*", StringComparison.Ordinal)) return GridLength.Star;
            if (s.EndsWith("*")) return new GridLength(double.Parse(s[..^1], Inv), GridUnitType.Star);
            return new GridLength(double.Parse(s, Inv));
        }

        /// <summary>Converts an attribute string to the type a property wants; propertyName picks named font sizes.</summary>
        public static bool TryConvert(string s, Type type, string? propertyName, out object? result)
        {
            result = null;
            var t = Nullable.GetUnderlyingType(type) ?? type;
            var v = s.Trim();
            if (t == typeof(string) || t == typeof(object)) { result = s; return true; }
            if (t == typeof(bool)) { result = bool.Parse(v); return true; }
            if (t == typeof(double))
            {
                if (double.TryParse(v, NumberStyles.Float, Inv, out var d)) { result = d; return true; }
                if (NamedFontSizes.TryGetValue(v, out var fs)) { result = fs; return true; }
                return false;
            }
            if (t == typeof(float)) { result = float.Parse(v, Inv); return true; }
            if (t == typeof(int)) { result = int.Parse(v, Inv); return true; }
            if (t == typeof(uint)) { result = uint.Parse(v, Inv); return true; }
            if (t == typeof(long)) { result = long.Parse(v, Inv); return true; }
            if (t == typeof(decimal)) { result = decimal.Parse(v, Inv); return true; }
            if (t == typeof(char)) { result = v[0]; return true; }
            if (t.IsEnum)
            {
                var e = v.Contains('.') && !v.Contains(',') ? v[(v.LastIndexOf('.') + 1)..] : v;
                result = Enum.Parse(t, e.Replace('|', ','), true);
                return true;
            }
            if (t == typeof(Color)) { result = ParseColor(v); return true; }
            if (t == typeof(Thickness))
            {
                var n = Numbers(v);
                result = n.Length switch { 1 => new Thickness(n[0]), 2 => new Thickness(n[0], n[1]), 4 => new Thickness(n[0], n[1], n[2], n[3]), _ => throw new FormatException($"Cannot convert \"{v}\" into Thickness") };
                return true;
            }
            if (t == typeof(CornerRadius))
            {
                var n = Numbers(v);
                result = n.Length switch { 1 => new CornerRadius(n[0]), 4 => new CornerRadius(n[0], n[1], n[2], n[3]), _ => throw new FormatException($"Cannot convert \"{v}\" into CornerRadius") };
                return true;
            }
            if (t == typeof(GridLength)) { result = ParseGridLength(v); return true; }
            if (t == typeof(RowDefinitionCollection)) { result = new RowDefinitionCollection(v.Split(',').Select(x => new RowDefinition(ParseGridLength(x))).ToArray()); return true; }
            if (t == typeof(ColumnDefinitionCollection)) { result = new ColumnDefinitionCollection(v.Split(',').Select(x => new ColumnDefinition(ParseGridLength(x))).ToArray()); return true; }
            if (t == typeof(LayoutOptions))
            {
                var name = v.StartsWith("LayoutOptions.") ? v[14..] : v;
                var f = typeof(LayoutOptions).GetField(name, BindingFlags.Public | BindingFlags.Static | BindingFlags.IgnoreCase)
                    ?? throw new FormatException($"Cannot convert \"{v}\" into LayoutOptions");
                result = f.GetValue(null);
                return true;
            }
            if (t == typeof(Rect)) { var n = Numbers(v); result = n.Length == 2 ? new Rect(n[0], n[1], -1, -1) : new Rect(n[0], n[1], n[2], n[3]); return true; }
            if (t == typeof(Point)) { var n = Numbers(v); result = n.Length == 0 ? new Point() : new Point(n[0], n[1]); return true; }
            if (t == typeof(Size)) { var n = Numbers(v); result = new Size(n[0], n.Length > 1 ? n[1] : n[0]); return true; }
            if (t == typeof(TimeSpan)) { result = TimeSpan.Parse(v, Inv); return true; }
            if (t == typeof(DateTime)) { result = DateTime.Parse(v, Inv); return true; }
            if (t == typeof(Uri)) { result = new Uri(v, UriKind.RelativeOrAbsolute); return true; }
            if (t == typeof(Type)) return false;
            if (t == typeof(Keyboard) || t == typeof(Easing))
            {
                var name = v.Contains('.') ? v[(v.LastIndexOf('.') + 1)..] : v;
                var m = (MemberInfo?)t.GetProperty(name, BindingFlags.Public | BindingFlags.Static | BindingFlags.IgnoreCase)
                    ?? t.GetField(name, BindingFlags.Public | BindingFlags.Static | BindingFlags.IgnoreCase);
                result = m is PropertyInfo p ? p.GetValue(null) : (m as FieldInfo)?.GetValue(null);
                return result != null;
            }
            if (t == typeof(ImageSource)) { result = v.Length == 0 ? null : (ImageSource)v; return true; }
            if (t == typeof(WebViewSource)) { result = (WebViewSource)v; return true; }
            if (t == typeof(Brush) || t == typeof(SolidColorBrush)) { result = new SolidColorBrush(ParseColor(v)); return true; }
            if (t == typeof(FormattedString)) { result = (FormattedString)v; return true; }
            if (typeof(IShape).IsAssignableFrom(t) && t.IsAssignableFrom(typeof(RoundRectangle)) || t == typeof(IShape))
            {
                var parts = v.Split(' ', 2, StringSplitOptions.RemoveEmptyEntries);
                switch (parts[0])
                {
                    case "RoundRectangle":
                        var n = parts.Length > 1 ? Numbers(parts[1]) : new[] { 0d };
                        result = new RoundRectangle { CornerRadius = n.Length == 4 ? new CornerRadius(n[0], n[1], n[2], n[3]) : new CornerRadius(n[0]) };
                        return true;
                    case "Rectangle": result = new Shapes.Rectangle(); return true;
                    case "Ellipse": result = new Ellipse(); return true;
                }
                return false;
            }
            if (t == typeof(PointCollection))
            {
                var n = Numbers(v);
                var pc = new PointCollection();
                for (int i = 0; i + 1 < n.Length; i += 2) pc.Add(new Point(n[i], n[i + 1]));
                result = pc;
                return true;
            }
            if (t == typeof(IItemsLayout))
            {
                var parts = v.Split(',').Select(x => x.Trim()).ToArray();
                result = parts[0] switch
                {
                    "VerticalList" => new LinearItemsLayout(ItemsLayoutOrientation.Vertical),
                    "HorizontalList" => new LinearItemsLayout(ItemsLayoutOrientation.Horizontal),
                    "VerticalGrid" => new GridItemsLayout(parts.Length > 1 ? int.Parse(parts[1]) : 1, ItemsLayoutOrientation.Vertical),
                    "HorizontalGrid" => new GridItemsLayout(parts.Length > 1 ? int.Parse(parts[1]) : 1, ItemsLayoutOrientation.Horizontal),
                    _ => throw new FormatException($"Cannot convert \"{v}\" into IItemsLayout")
                };
                return true;
            }
            var parse = t.GetMethod("Parse", BindingFlags.Public | BindingFlags.Static, null, new[] { typeof(string) }, null);
            if (parse != null && t.IsAssignableFrom(parse.ReturnType)) { result = parse.Invoke(null, new object[] { v }); return true; }
            var op = t.GetMethods(BindingFlags.Public | BindingFlags.Static)
                .FirstOrDefault(m => m.Name == "op_Implicit" && m.ReturnType == t && m.GetParameters() is { Length: 1 } ps && ps[0].ParameterType == typeof(string));
            if (op != null) { result = op.Invoke(null, new object[] { s }); return true; }
            return false;
        }
    }
}
