// Stand-in for Telerik UI for Xamarin's ListViewTemplateCell, which no registry here serves.
using Xamarin.Forms;

namespace Telerik.XamarinForms.DataControls.ListView
{
    [ContentProperty("View")]
    public class ListViewTemplateCell : ViewCell
    {
    }
}
