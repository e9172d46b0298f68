/*
 * Builds a degree label from a value's text by removing "Rotate" and turning "Normal" into "0", so
 * Rotate90 shows as "90 deg" and Normal as "0 deg". Converting back is not supported.
 */
using System;
using System.Windows.Data;
using System.Globalization;

namespace CyneLor.Views
{
    public class RotationPageConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            // 整数にnullが入ることはない
            return System.Convert.ToString(value).Replace("Rotate", "").Replace("Normal", "0") + " deg";
        }
        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            throw new NotSupportedException();
        }
    }
}
