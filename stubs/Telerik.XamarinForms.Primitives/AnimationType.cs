// Stand-in for Telerik UI for Xamarin's busy indicator AnimationType, which no registry here serves.
namespace Telerik.XamarinForms.Primitives
{
    public enum AnimationType
    {
        Animation1,
        Animation2,
        Animation3,
        Animation4,
        Animation5,
        Animation6,
        Animation7,
        Animation8,
        Animation9,
        Animation10
    }
}
