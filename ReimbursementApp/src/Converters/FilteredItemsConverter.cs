/*
 * Ignores the bound value and reads the RadAutoCompleteView given as the converter parameter,
 * returning its FilteredItems or, while that is null, its full ItemsSource.
 */
using System;
using Telerik.XamarinForms.Input;
using Xamarin.Forms;

namespace ReimbursementApp.Converters
{
    public class FilteredItemsConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            var autoComplete = parameter as RadAutoCompleteView;

            if (autoComplete.FilteredItems == null)
                return autoComplete.ItemsSource;
            return autoComplete.FilteredItems;
        }

        public object ConvertBack(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            // Back-conversion returns the value unchanged.
            return value;
        }
    }
}
