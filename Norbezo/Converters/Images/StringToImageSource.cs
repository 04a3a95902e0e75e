/*
 * Two converters turn a bound file path into a BitmapImage, and each returns null when the file is
 * missing or cannot be loaded. The one named Obsolete loads through a file Uri at full size and
 * leaves the image unfrozen. The other reads through a shared FileStream, skips empty files,
 * decodes to a width of 640 pixels and freezes the result. Each exposes a single instance through
 * Instance.
 */
using System;
using System.Globalization;
using System.IO;
using System.Windows.Data;
using System.Windows.Markup;
using System.Windows.Media.Imaging;
namespace Norbezo.Converters.Images
{
    public class StringToImageSourceConverterObsolete : MarkupExtension, IValueConverter
    {
        private static readonly StringToImageSourceConverterObsolete _instance = new StringToImageSourceConverterObsolete();
        public static StringToImageSourceConverterObsolete Instance => _instance;

        private StringToImageSourceConverterObsolete()
        {
        }

        public override object ProvideValue(IServiceProvider serviceProvider)
        {
            return this;
        }

        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            if (value == null || !File.Exists(value as string))
            {
                return null;
            }
            // A locked file or data that is not an image yields no image instead of an exception
            // in the binding.
            try
            {
                BitmapImage res = new BitmapImage();
                res.BeginInit();
                // The Uri constructor accepts only an absolute path, so a relative one is made full
                // against the current directory, where File.Exists found it.
                res.UriSource = new Uri(Path.GetFullPath(value as string));
                // Loading on EndInit keeps no handle on the file afterwards, so the file can be
                // moved or rewritten while the image is shown.
                res.CacheOption = BitmapCacheOption.OnLoad;
                res.EndInit();
                // The image is not frozen, so only the thread that created it can use it.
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



    public class StringToImageSourceConverter : MarkupExtension, IValueConverter
    {
        private static readonly StringToImageSourceConverter _instance = new StringToImageSourceConverter();
        public static StringToImageSourceConverter Instance => _instance;

        private StringToImageSourceConverter()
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
                // File.Exists returns false for null, so a value that is not a string also ends
                // here.
                if (value == null || !File.Exists(value as string))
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
                BitmapImage res = new BitmapImage();
                // FileShare.ReadWrite lets the file be read even while another process has it open
                // for writing, such as a file that is still being saved.
                using (FileStream stream = new FileStream(value as string, FileMode.Open, FileAccess.Read,FileShare.ReadWrite))
                {
                    // A zero-length file, such as one just created and not yet written, gives null
                    // rather than reaching the decoder.
                    if (stream.Length == 0)
                    {
                        return null;
                    }
                    stream.Position = 0;
                    res.BeginInit();
                    // Decodes at 640 pixels wide with the height in proportion, which keeps
                    // thumbnails small in memory: for example, a 4000x3000 image becomes 640x480.
                    res.DecodePixelWidth = 640;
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
