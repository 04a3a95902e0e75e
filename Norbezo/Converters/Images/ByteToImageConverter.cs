/*
 * Decodes a bound byte array into a frozen BitmapImage, returning null instead of throwing when
 * the value is missing or cannot be decoded.
 */
using System;
using System.Globalization;
using System.IO;
using System.Windows.Data;
using System.Windows.Markup;
using System.Windows.Media.Imaging;
namespace Norbezo.Converters.Images
{
    public class ByteToImageConverter : MarkupExtension, IValueConverter
    {
        private static readonly ByteToImageConverter _instance = new ByteToImageConverter();
        public static ByteToImageConverter Instance => _instance;

        private ByteToImageConverter()
        {
        }

        public override object ProvideValue(IServiceProvider serviceProvider)
        {
            return this;
        }

        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            try
            {
                if (value == null)
                {
                    return null;
                }
            }
            catch (Exception)
            {

                return null;
            }
            try
            {
                // A value that is not a byte array becomes null here, so the MemoryStream
                // constructor throws, and the catch turns that into a null result.
                byte[] bytes = value as byte[];
                BitmapImage image = new BitmapImage();
                MemoryStream resStream = new MemoryStream(bytes);
                image.BeginInit();
                image.StreamSource = resStream;
                // Data in no image format that WPF can decode throws and yields null.
                image.EndInit();
                // Freezing makes the image read-only, so threads other than the one that created
                // it can use it.
                image.Freeze();

                return image;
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
