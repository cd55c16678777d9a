// Stand-in for Telerik UI for Xamarin's DelegateFilterDescriptor, which no registry here serves.
using System;
using Xamarin.Forms;

namespace Telerik.XamarinForms.DataControls.ListView
{
    public class DelegateFilterDescriptor : BindableObject
    {
        public Func<object, bool> Filter { get; set; }
    }
}
