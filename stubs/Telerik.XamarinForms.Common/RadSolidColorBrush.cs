// Stand-in for Telerik UI for Xamarin's RadSolidColorBrush, which no registry here serves.
using Xamarin.Forms;

namespace Telerik.XamarinForms.Common
{
    public class RadSolidColorBrush : RadBrush
    {
        public RadSolidColorBrush()
        {
        }

        public RadSolidColorBrush(Color color)
        {
            Color = color;
        }

        public Color Color { get; set; }

        public override string ToString()
        {
            return Color.ToHex();
        }
    }
}
