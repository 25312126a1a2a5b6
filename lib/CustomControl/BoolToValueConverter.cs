/*
 * Maps a bound bool to one of two settable objects, for one-way XAML bindings only.
 */
using System;
using System.Globalization;
using System.Windows.Data;

namespace CustomControl
{
    /// <summary>
    /// Themes/Generic.xaml 用：bool 为 true 给 TrueValue，否则(含 null)给 FalseValue。
    /// </summary>
    public class BoolToValueConverter : IValueConverter
    {
        public object TrueValue { get; set; }
        public object FalseValue { get; set; }

        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            // Only a boxed true gives TrueValue; null, false or a non-bool such as the string
            // "True" gives FalseValue.
            return value is bool && (bool)value ? TrueValue : FalseValue;
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            throw new NotSupportedException();
        }
    }
}
