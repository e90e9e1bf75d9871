/*
 * Builds a CornerRadius from an integer converter parameter and a bool value. False rounds all
 * four corners and true rounds only the top two. ConvertBack returns null.
 */
using System.Globalization;
using Obvetix.Native.Core.Utilities;

namespace Obvetix.Native.Converters;

public class CornerRadiusConverter : IValueConverter
{
    public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
    {
        return CoreUtility.ExecuteFunction(
            nameof(CornerRadiusConverter) + "." + nameof(Convert),
            () =>
            {
                // Example: parameter "8" with value true gives (8, 8, 0, 0), and with false gives
                // (8, 8, 8, 8).
                if (int.TryParse(parameter?.ToString(), out var intRadius))
                {
                    var isBlock = (bool)value;
                    return !isBlock ? new CornerRadius(intRadius, intRadius, intRadius, intRadius) : new CornerRadius(intRadius, intRadius, 0, 0);
                }

                // A missing or non-integer parameter gives radius 5 on every corner without
                // reading the value.
                return new CornerRadius(5, 5, 5, 5);
            });
    }

    public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
    {
        return CoreUtility.ExecuteFunction<object>(
            nameof(CornerRadiusConverter) + "." + nameof(ConvertBack),
            () =>
            {
                return null;
            });
    }
}
