/*
 * Maps a bound bool to one of two opacity values set per use; the public constructor lets each
 * XAML use carry its own TrueValue and FalseValue, both of which default to 0.
 */
using System;
using System.Globalization;
using System.Windows.Data;
using System.Windows.Markup;

namespace Norbezo.Converters.Opacity
{
    public class BoolToOpacityConverter : MarkupExtension, IValueConverter
    {
        private double _trueValue;
        private double _falseValue;

        public double TrueValue { get => _trueValue; set => _trueValue = value; }
        public double FalseValue { get => _falseValue; set => _falseValue = value; }
        public override object ProvideValue ( IServiceProvider serviceProvider )
        {
            return this;
        }
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            // The unboxing cast throws for null or any value that is not a bool; with TrueValue 1
            // and FalseValue 0.3, for example, false gives 0.3.
            if ((bool)value)
            {
                return TrueValue;
            }
            return FalseValue;
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            throw new NotSupportedException();
        }
    }
}
