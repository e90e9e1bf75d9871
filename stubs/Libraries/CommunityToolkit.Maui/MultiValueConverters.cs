// Stand-in for CommunityToolkit.Maui (not served): the converters App.xaml declares (all/any of several bools
// true, a string that is not empty) and the builder call that sets the toolkit up.
using System.Globalization;
using Microsoft.Maui.Hosting;

namespace CommunityToolkit.Maui
{
    public static class AppBuilderExtensions
    {
        public static MauiAppBuilder UseMauiCommunityToolkit(this MauiAppBuilder builder) => builder;
    }
}

namespace CommunityToolkit.Maui.Converters
{
    public enum MultiBindingCondition { None, All, Any, Exact, GreaterThan, LessThan }

    public class VariableMultiValueConverter : IMultiValueConverter
    {
        public MultiBindingCondition ConditionType { get; set; }

        public int Count { get; set; }

        public object? Convert(object[] values, Type targetType, object? parameter, CultureInfo culture)
        {
            var trues = values?.Count(v => v is true) ?? 0;
            var all = values?.Length ?? 0;
            return ConditionType switch
            {
                MultiBindingCondition.All => trues == all,
                MultiBindingCondition.Any => trues > 0,
                MultiBindingCondition.None => trues == 0,
                MultiBindingCondition.Exact => trues == Count,
                MultiBindingCondition.GreaterThan => trues > Count,
                _ => trues < Count
            };
        }

        public object[]? ConvertBack(object? value, Type[] targetTypes, object? parameter, CultureInfo culture) => throw new NotSupportedException();
    }

    public class IsStringNotNullOrEmptyConverter : IValueConverter
    {
        public object? Convert(object? value, Type targetType, object? parameter, CultureInfo culture) => !string.IsNullOrEmpty(value as string);

        public object? ConvertBack(object? value, Type targetType, object? parameter, CultureInfo culture) => throw new NotSupportedException();
    }
}
