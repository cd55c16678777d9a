// Stand-in for Telerik UI for Xamarin's SortOrder, which no registry here serves.
namespace Telerik.XamarinForms.Common
{
    public enum SortOrder
    {
        Ascending,
        Descending
    }
}
