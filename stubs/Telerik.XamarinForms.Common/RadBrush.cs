// Stand-in for Telerik UI for Xamarin's RadBrush, which no registry here serves.
namespace Telerik.XamarinForms.Common
{
    [Xamarin.Forms.TypeConverter(typeof(RadBrushTypeConverter))]
    public abstract class RadBrush
    {
    }
}
