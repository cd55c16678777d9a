// Stand-in for Telerik UI for Xamarin's IDataView, which no registry here serves.
namespace Telerik.XamarinForms.DataControls
{
    public interface IDataView
    {
        bool IsDataReady { get; }

        void CollapseAll();
    }
}
