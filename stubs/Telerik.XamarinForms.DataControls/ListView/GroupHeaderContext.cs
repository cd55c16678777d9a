// Stand-in for Telerik UI for Xamarin's GroupHeaderContext, which no registry here serves.
using System.Collections.Generic;

namespace Telerik.XamarinForms.DataControls.ListView
{
    public class GroupHeaderContext
    {
        public object Key { get; set; }

        public List<object> Items { get; set; }

        public bool IsExpanded { get; set; }
    }
}
