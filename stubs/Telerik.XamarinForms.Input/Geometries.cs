// Stand-in for Telerik UI for Xamarin's Input Geometries, which no registry here serves.
using Telerik.XamarinForms.Primitives;

namespace Telerik.XamarinForms.Input
{
    public static class Geometries
    {
        public static RadPathGeometry Star { get; } = new RadPathGeometry { Name = "Star" };
    }
}
