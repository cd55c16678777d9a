/*
 * Shows the ReimbursementDiseaseName of the first entry when the bound value is a non-empty
 * List<object>, reading that entry as a ReimbursementListItem; any other value passes through
 * unchanged.
 */
using ReimbursementApp.Model;
using System;
using System.Collections.Generic;
using Xamarin.Forms;

namespace ReimbursementApp.Converters
{
    public class DiseaseNameConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            if (value is List<object> items && items.Count > 0)
                return (items[0] as ReimbursementListItem).ReimbursementDiseaseName;
            return value;
        }

        public object ConvertBack(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            throw new NotImplementedException();
        }
    }
}
