// Stand-in for CommunityToolkit.Maui (not served): the converter that negates a bool binding.
using System.Globalization;

namespace CommunityToolkit.Maui.Converters
{
    public class InvertedBoolConverter : IValueConverter
    {
        public object? Convert(object? value, Type targetType, object? parameter, CultureInfo culture) => value is bool b ? !b : throw new ArgumentException("Value is not a bool.", nameof(value));

        public object? ConvertBack(object? value, Type targetType, object? parameter, CultureInfo culture) => Convert(value, targetType, parameter, culture);
    }
}
