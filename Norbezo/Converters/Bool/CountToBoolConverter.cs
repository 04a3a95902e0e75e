/*
 * Compares a bound int with a configurable Count threshold; its public constructor lets each XAML
 * use carry its own Count and IsReverse.
 */
using System;
using System.Globalization;
using System.Windows.Data;
using System.Windows.Markup;

namespace Norbezo.Converters.Bool
{
    public class CountToBoolConverter : MarkupExtension, IValueConverter
    {
        public int Count { get; set; }
        public bool IsReverse { get; set; }

        public override object ProvideValue(IServiceProvider serviceProvider)
        {
            return this;
        }

        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            if (value == null) return null;

            // The unboxing cast throws for any boxed type other than int, such as long.
            var val = (int) value;

            // With Count 3, a value of 3 gives true, or false when IsReverse is set.
            return !IsReverse ? (val >= Count) : (val < Count);
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            return this;
        }
    }
}
