/*
 * Inverts a bound bool through one shared instance; the private constructor leaves Instance as the
 * only object.
 */
using System;
using System.Globalization;
using System.Windows.Data;
using System.Windows.Markup;

namespace Norbezo.Converters.Bool
{
    public class BooleanNotConverter : MarkupExtension, IValueConverter
    {
        private static readonly BooleanNotConverter _instance = new BooleanNotConverter();
        public static BooleanNotConverter Instance => _instance;

        private BooleanNotConverter()
        {
        }

        public override object ProvideValue(IServiceProvider serviceProvider)
        {
            return this;
        }

        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            // Any value that is not a bool becomes null here and passes through as null; true
            // gives false and false gives true.
            var val = value as bool?;
            return val == null ? (bool?)null : !val;
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            return this;
        }


    }
}
