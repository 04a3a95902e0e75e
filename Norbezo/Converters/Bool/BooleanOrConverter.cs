/*
 * Combines the values of a MultiBinding with a logical OR through one shared instance, ignoring
 * the converter parameter.
 */
using System;
using System.Globalization;
using System.Linq;
using System.Windows.Data;
using System.Windows.Markup;

namespace Norbezo.Converters.Bool
{
    public class BooleanOrConverter : MarkupExtension, IMultiValueConverter
    {
        private static readonly BooleanOrConverter _instance = new BooleanOrConverter();
        public static BooleanOrConverter Instance => _instance;

        private BooleanOrConverter()
        {
        }

        public object Convert(object[] values, Type targetType, object parameter, CultureInfo culture)
        {
            // Values that are not bool are skipped, so an empty array, or one with only non-bool
            // entries, yields false; a single true among them is enough for true.
            return values.OfType<bool>().Any(value => value);
        }

        public object[] ConvertBack(object value, Type[] targetTypes, object parameter, CultureInfo culture)
        {
            throw new NotSupportedException();
        }

        public override object ProvideValue(IServiceProvider serviceProvider)
        {
            return this;
        }
    }
}
