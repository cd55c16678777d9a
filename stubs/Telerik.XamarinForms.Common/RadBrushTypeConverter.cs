// Stand-in for Telerik UI for Xamarin's RadBrushTypeConverter, which no registry here serves.
using Xamarin.Forms;

namespace Telerik.XamarinForms.Common
{
    public class RadBrushTypeConverter : TypeConverter
    {
        public override object ConvertFromInvariantString(string value)
        {
            var color = (Color)new ColorTypeConverter().ConvertFromInvariantString(value);
            return new RadSolidColorBrush(color);
        }
    }
}
