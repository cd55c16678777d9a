/*
 * Turns a bool into a RadSolidColorBrush of TrueColor or FalseColor, both of which are transparent
 * unless set.
 */
using System;
using Telerik.XamarinForms.Common;
using Xamarin.Forms;

namespace ReimbursementApp.Converters
{
    public class BoolToRadBrushConverter : IValueConverter
    {
        public Color TrueColor { get; set; } = Color.Transparent;
        public Color FalseColor { get; set; } = Color.Transparent;

        public object Convert(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            if (value is bool valueIsBool)
            {
                return new RadSolidColorBrush
                {
                    Color = valueIsBool ? TrueColor : FalseColor
                };
            }
            // Non-bool values, including null, are returned unchanged rather than becoming a
            // brush.
            return value;
        }

        public object ConvertBack(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            throw new NotImplementedException();
        }
    }
}
