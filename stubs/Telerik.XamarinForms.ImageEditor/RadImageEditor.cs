// Stand-in for Telerik UI for Xamarin's RadImageEditor, which no registry here serves.
using Xamarin.Forms;

namespace Telerik.XamarinForms.ImageEditor
{
    public class RadImageEditor : Image
    {
    }
}
