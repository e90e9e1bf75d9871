/*
 * Inverts a bool in both directions, so a binding can show the opposite of a flag and write the
 * opposite back.
 */
using System.Globalization;
using Obvetix.Native.Core.Utilities;

namespace Obvetix.Native.Converters;

public class NegateBoolConverter : IValueConverter
{
    public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
    {
        return CoreUtility.ExecuteFunction(
            nameof(NegateBoolConverter) + "." + nameof(Convert),
            () =>
            {
                return !(bool)value;
            });
    }

    public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
    {
        return CoreUtility.ExecuteFunction(
            nameof(NegateBoolConverter) + "." + nameof(ConvertBack),
            () =>
            {
                // Negation undoes itself, so ConvertBack repeats Convert. As there, a null or
                // non-bool value fails the cast.
                return !(bool)value;
            });
    }
}
