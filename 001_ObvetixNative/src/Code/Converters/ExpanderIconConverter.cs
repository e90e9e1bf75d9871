/*
 * Maps a bool expanded state to an ObveTixIcons value: true gives AngleUp and false gives
 * AngleDown. ConvertBack returns null, so the mapping only works one way.
 */
using System.Globalization;
using Obvetix.Native.Core;
using Obvetix.Native.Core.Utilities;

namespace Obvetix.Native.Converters;

public class ExpanderIconConverter : IValueConverter
{
    public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
    {
        return CoreUtility.ExecuteFunction(
            nameof(ExpanderIconConverter) + "." + nameof(Convert),
            () =>
            {
                // A null or non-bool value makes this cast throw inside ExecuteFunction.
                return (bool)value ? ObveTixIcons.AngleUp : ObveTixIcons.AngleDown;
            });
    }

    public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
    {
        return CoreUtility.ExecuteFunction<object>(
            nameof(ExpanderIconConverter) + "." + nameof(ConvertBack),
            () =>
            {
                return null;
            });
    }
}
