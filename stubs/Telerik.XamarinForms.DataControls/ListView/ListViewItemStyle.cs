// Stand-in for Telerik UI for Xamarin's ListViewItemStyle, which no registry here serves.
using Xamarin.Forms;

namespace Telerik.XamarinForms.DataControls.ListView
{
    public class ListViewItemStyle
    {
        public Color BackgroundColor { get; set; } = Color.Default;

        public Color BorderColor { get; set; } = Color.Default;

        public double BorderWidth { get; set; }

        public Location BorderLocation { get; set; }
    }
}
