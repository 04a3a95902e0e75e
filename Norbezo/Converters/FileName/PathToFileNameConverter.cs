/*
 * Turns a bound file path into its bare file name for display, through one shared instance created
 * by the private constructor.
 */
using System;
using System.Globalization;
using System.IO;
using System.Windows.Data;
using System.Windows.Markup;

namespace Norbezo.Converters.FileName
{
    public class PathToFileNameConverter : MarkupExtension, IValueConverter
    {
        private static readonly PathToFileNameConverter _instance = new PathToFileNameConverter();
        public static PathToFileNameConverter Instance => _instance;


        private PathToFileNameConverter()
        {
        }
        public override object ProvideValue(IServiceProvider serviceProvider)
        {
            return this;
        }

        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            // Anything other than a string becomes null here and returns null, as does an empty
            // path.
            var fullFileName = value as string;

            if (string.IsNullOrEmpty(fullFileName))
            {
                return null;
            }

            // Drops the directory and only the last extension: C:\docs\report.final.pdf gives
            // report.final.
            return Path.GetFileNameWithoutExtension(fullFileName);
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            return this;
        }
    }
}
