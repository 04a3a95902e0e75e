/*
 * Reports whether a bound value is present, through one shared instance created by the private
 * constructor.
 */
using System;
using System.Globalization;
using System.Windows.Data;
using System.Windows.Markup;

namespace Norbezo.Converters.Bool
{
    public class NullToBoolConverter : MarkupExtension, IValueConverter
    {
        private static readonly NullToBoolConverter _instance = new NullToBoolConverter();
        public static NullToBoolConverter Instance => _instance;

        private NullToBoolConverter()
        {
        }

        public override object ProvideValue(IServiceProvider serviceProvider)
        {
            return this;
        }

        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            // Only null gives false; an empty string, zero and false are all non-null and
            // therefore give true.
            return value != null;
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            return this;
        }
    }
}
