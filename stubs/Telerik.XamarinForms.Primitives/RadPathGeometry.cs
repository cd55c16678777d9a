// Stand-in for Telerik UI for Xamarin's RadPathGeometry, which no registry here serves.
namespace Telerik.XamarinForms.Primitives
{
    public class RadPathGeometry
    {
        public string Name { get; set; }

        public override string ToString()
        {
            return Name;
        }
    }
}
