// Part of the MAUI stand-in: value conversion used by bindings, setters and the XAML loader
// (what MAUI's type converters and implicit operators do).
using System.Globalization;
using System.Reflection;

namespace Microsoft.Maui.Controls
{
    public static class TypeConversion
    {
        public static object? ConvertTo(object? value, Type type)
        {
            if (value == null) return type.IsValueType && Nullable.GetUnderlyingType(type) == null ? Activator.CreateInstance(type) : null;
            if (type == typeof(object) || type.IsInstanceOfType(value)) return value;
            var target = Nullable.GetUnderlyingType(type) ?? type;
            if (target.IsInstanceOfType(value)) return value;
            if (value is string s && Xaml.XamlConverters.TryConvert(s, target, null, out var fromString)) return fromString;
            if (target.IsEnum)
            {
                if (value is string es) return Enum.Parse(target, es, true);
                if (value.GetType().IsPrimitive) return Enum.ToObject(target, value);
            }
            if (target == typeof(string)) return value is IFormattable f ? f.ToString(null, CultureInfo.CurrentCulture) : value.ToString();
            var op = FindImplicit(value.GetType(), target);
            if (op != null) return op.Invoke(null, new[] { value });
            if (value is IConvertible && typeof(IConvertible).IsAssignableFrom(target))
            {
                try { return Convert.ChangeType(value, target, CultureInfo.InvariantCulture); }
                catch (Exception e) when (e is FormatException or InvalidCastException or OverflowException) { }
            }
            return value;
        }

        static MethodInfo? FindImplicit(Type from, Type to)
        {
            foreach (var t in new[] { to, from })
                foreach (var m in t.GetMethods(BindingFlags.Public | BindingFlags.Static))
                    if ((m.Name == "op_Implicit" || m.Name == "op_Explicit") && m.ReturnType == to
                        && m.GetParameters() is { Length: 1 } ps && ps[0].ParameterType.IsAssignableFrom(from))
                        return m;
            return null;
        }
    }
}
