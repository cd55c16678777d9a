// Stand-in for Telerik UI for Xamarin's RadButton, which no registry here serves.
using Xamarin.Forms;

namespace Telerik.XamarinForms.Input
{
    public class RadButton : Button
    {
    }
}
