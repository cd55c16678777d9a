/*
 * Builds a parenthesized suffix for a Telerik list view group header from the
 * AdditionalDescription of the group's first item, or an empty string when there is none.
 */
using ReimbursementApp.Model;
using System;
using System.Linq;
using Telerik.XamarinForms.DataControls.ListView;
using Xamarin.Forms;

namespace ReimbursementApp.Converters
{
    public class AdditionalDescriptionConverter : IValueConverter
    {
        /// <summary>
        /// 轉換資料
        /// </summary>
        /// <param name="value"></param>
        /// <param name="targetType"></param>
        /// <param name="parameter"></param>
        /// <param name="culture"></param>
        /// <returns></returns>
        public object Convert(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            if (value is GroupHeaderContext context)
            {
                // Only the first item is read, so an empty group or a first item of another type
                // falls through to the empty result.
                if (context.Items.FirstOrDefault() is ReimbursementListItem data)
                {
                    var additionalDescription  = data.AdditionalDescription; 

                    if (!string.IsNullOrEmpty(additionalDescription))
                    {
                        // Example: a description of "oral" is returned as "(oral)".
                        return $"({additionalDescription})";
                    }
                }
            }

            // Returning an empty string rather than null keeps the bound text blank when no
            // description applies.
            return "";
        }

        /// <summary>
        /// 還原
        /// </summary>
        /// <param name="value"></param>
        /// <param name="targetType"></param>
        /// <param name="parameter"></param>
        /// <param name="culture"></param>
        /// <returns></returns>
        public object ConvertBack(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            throw new NotImplementedException();
        }
    }
}
