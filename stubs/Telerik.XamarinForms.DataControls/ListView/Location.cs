// Stand-in for Telerik UI for Xamarin's list view border Location, which no registry here serves.
namespace Telerik.XamarinForms.DataControls.ListView
{
    public enum Location
    {
        None,
        Left,
        Top,
        Right,
        Bottom,
        All
    }
}
