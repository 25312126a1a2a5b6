/*
 * WPF binding converter that maps a boolean to one of two suction fan pipe images, falling back to
 * the plain image when the value is null.
 */
using System;
using System.Text;
using System.Windows.Data;
using System.Windows.Media.Imaging;

namespace AutoWeighingSystem.UserControls3
{
    public class BoolConvertSuctionFan : IValueConverter
	{
        /// <summary>
        /// Both images are created once from relative URIs and shared by every converter instance.
        /// </summary>
        private static BitmapImage TrueImageSource = new BitmapImage(new Uri("../SuctionImages/blowerPipe2.png", UriKind.Relative));
        private static BitmapImage FalseImageSource = new BitmapImage(new Uri("../SuctionImages/blowerPipe.png", UriKind.Relative));

        object IValueConverter.Convert(object value, Type targetType, object parameter,
            System.Globalization.CultureInfo culture)
        {
			if (value == null)
				return FalseImageSource;
            // A non-null value that is not a bool throws InvalidCastException here.
            bool val = (bool)value;
            if (val)
            {
                return TrueImageSource;
            }
            else
            {
                return FalseImageSource;
            }


        }

        public object ConvertBack(object value, Type targetType, object parameter,
            System.Globalization.CultureInfo culture)
        {
            // Converting an image back to a bool is not supported and always yields null.
            return null;
        }
    }
}
