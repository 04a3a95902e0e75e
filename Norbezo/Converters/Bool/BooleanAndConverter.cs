/*
 * Combines the values of a MultiBinding with a logical AND, optionally negated; the private
 * constructor leaves the shared Instance as the only object.
 */
using System;
using System.Globalization;
using System.Linq;
using System.Windows.Data;
using System.Windows.Markup;

namespace Norbezo.Converters.Bool
{
    public class BooleanAndConverter : MarkupExtension, IMultiValueConverter
    {
        private static readonly BooleanAndConverter _instance = new BooleanAndConverter();
        public static BooleanAndConverter Instance => _instance;

        private BooleanAndConverter()
        {
        }

        public object Convert(object[] values, Type targetType, object parameter, CultureInfo culture)
        {

            // A true parameter inverts the result. Values that are not bool are skipped, and with
            // none left, All yields true, so the inverted form gives false. For example, {true,
            // false} with parameter true gives true.
            if (parameter is bool)
            {
                return !(bool)parameter ? values.OfType<bool>().All(ope => ope) : !values.OfType<bool>().All(ope => ope);
            }
            else
            {
                return values.OfType<bool>().All(ope => ope);
            }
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
