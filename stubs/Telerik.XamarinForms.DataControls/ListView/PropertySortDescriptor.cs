// Stand-in for Telerik UI for Xamarin's PropertySortDescriptor, which no registry here serves.
using Telerik.XamarinForms.Common;
using Xamarin.Forms;

namespace Telerik.XamarinForms.DataControls.ListView
{
    public class PropertySortDescriptor : BindableObject
    {
        public string PropertyName { get; set; }

        public SortOrder SortOrder { get; set; }
    }
}
