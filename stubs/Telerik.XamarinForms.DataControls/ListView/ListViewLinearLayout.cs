// Stand-in for Telerik UI for Xamarin's ListViewLinearLayout, which no registry here serves.
namespace Telerik.XamarinForms.DataControls.ListView
{
    public class ListViewLinearLayout
    {
        public double GroupHeaderLength { get; set; }
    }
}
