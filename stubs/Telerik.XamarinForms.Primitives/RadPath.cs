// Stand-in for Telerik UI for Xamarin's RadPath, which no registry here serves.
using Telerik.XamarinForms.Common;
using Xamarin.Forms;

namespace Telerik.XamarinForms.Primitives
{
    /// <summary>
    /// Draws nothing; Fill, Stroke and Geometry are only stored, unlike Telerik's RadPath.
    /// </summary>
    public class RadPath : View
    {
        public static readonly BindableProperty FillProperty =
            BindableProperty.Create(nameof(Fill), typeof(RadBrush), typeof(RadPath), null);

        public static readonly BindableProperty StrokeProperty =
            BindableProperty.Create(nameof(Stroke), typeof(RadBrush), typeof(RadPath), null);

        public static readonly BindableProperty StrokeThicknessProperty =
            BindableProperty.Create(nameof(StrokeThickness), typeof(double), typeof(RadPath), 0.0);

        public static readonly BindableProperty GeometryProperty =
            BindableProperty.Create(nameof(Geometry), typeof(RadPathGeometry), typeof(RadPath), null);

        public RadBrush Fill
        {
            get { return (RadBrush)GetValue(FillProperty); }
            set { SetValue(FillProperty, value); }
        }

        public RadBrush Stroke
        {
            get { return (RadBrush)GetValue(StrokeProperty); }
            set { SetValue(StrokeProperty, value); }
        }

        public double StrokeThickness
        {
            get { return (double)GetValue(StrokeThicknessProperty); }
            set { SetValue(StrokeThicknessProperty, value); }
        }

        public RadPathGeometry Geometry
        {
            get { return (RadPathGeometry)GetValue(GeometryProperty); }
            set { SetValue(GeometryProperty, value); }
        }
    }
}
