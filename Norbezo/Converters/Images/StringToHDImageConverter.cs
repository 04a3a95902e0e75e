/*
 * Loads an image file from a bound path into a frozen BitmapImage, decoded at a width of 1920
 * pixels. A missing file, a value that is not a string, or a file that cannot be read yields null.
 */
using System;
using System.Globalization;
using System.IO;
using System.Windows.Data;
using System.Windows.Markup;
using System.Windows.Media.Imaging;
namespace Norbezo.Converters.Images
{
    public class StringToHDImageConverter : MarkupExtension, IValueConverter
    {
        private static readonly StringToHDImageConverter _instance = new StringToHDImageConverter();
        public static StringToHDImageConverter Instance => _instance;

        private StringToHDImageConverter()
        {
        }

        public override object ProvideValue(IServiceProvider serviceProvider)
        {
            return this;
        }

        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            // File.Exists returns false for null, so a value that is not a string also ends here.
            if (value == null || !File.Exists(value as string))
            {
                return null;
            }
            // A locked file or data that is not an image yields no image, as in the thumbnail
            // converter, instead of an exception in the binding.
            try
            {
                BitmapImage res = new BitmapImage();
                // This constructor shares the file for reading only, so it cannot open a file that
                // another process holds open for writing.
                using (FileStream stream = new FileStream(value as string, FileMode.Open, FileAccess.Read))
                {
                    stream.Position = 0;
                    res.BeginInit();
                    // The image is decoded scaled to 1920 pixels wide, with its height kept in
                    // proportion because DecodePixelHeight is unset: for example, a 4000x3000
                    // photo decodes as 1920x1440.
                    res.DecodePixelWidth = 1920;
                    // OnLoad reads the whole image during EndInit, so the stream can be closed and
                    // the file released when the using block ends.
                    res.CacheOption = BitmapCacheOption.OnLoad;
                    res.StreamSource = stream;
                    res.EndInit();
                    stream.Close();
                }
                res.Freeze();
                return res;
            }
            catch (Exception)
            {
                return null;
            }
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            return this;
        }
    }

}
