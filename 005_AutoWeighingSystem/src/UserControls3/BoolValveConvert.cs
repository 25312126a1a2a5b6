/*
 * Maps a nullable boolean binding value to one of two static bitmap images: true gives
 * ManualButton4.png, while false or null gives ManualButton3.png. The images are loaded once when
 * the type is first used and shared by every binding.
 */
using System;
using System.Text;
using System.Windows.Data;
using System.Globalization;
using System.Windows.Media.Imaging;

namespace AutoWeighingSystem.UserControls3
{
    public class BoolValveConvert : IValueConverter
    {
        private static BitmapImage TrueImageSource = new BitmapImage(new Uri("../Images/ManualButton4.png", UriKind.Relative));
        private static BitmapImage FalseImageSource = new BitmapImage(new Uri("../Images/ManualButton3.png", UriKind.Relative));

        object IValueConverter.Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            if (value == null)
                return FalseImageSource;

            // A value that is not a bool makes this cast throw InvalidCastException. Null was
            // handled above, so only true or false reach the branches below.
            bool? vi = (bool?)value;
            if (vi == true)
            {
                return TrueImageSource;
            }
            else
            {
                return FalseImageSource;
            }
        }
        /// <summary>
        /// ConvertBack always returns null, so a two-way binding gets no value back from an image.
        /// </summary>
        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            return null;
        }
    }
}
