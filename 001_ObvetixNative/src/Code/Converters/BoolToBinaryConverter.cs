/*
 * Converts a bound bool to the integer 1 or 0. ConvertBack returns null, so values from the target
 * are never turned back into a bool.
 */
using System.Globalization;
using Obvetix.Native.Core.Utilities;

namespace Obvetix.Native.Converters;

public class BoolToBinaryConverter : IValueConverter
{
    public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
    {
        return CoreUtility.ExecuteFunction(
            nameof(BoolToBinaryConverter) + "." + nameof(Convert),
            () =>
            {
                // The cast throws on a null or non-bool value, and it runs inside ExecuteFunction.
                return (bool)value ? 1 : 0;
            });
    }

    public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
    {
        return CoreUtility.ExecuteFunction<object>(
            nameof(BoolToBinaryConverter) + "." + nameof(ConvertBack),
            () =>
            {
                return null;
            });
    }
}
