// Stand-in for Telerik UI for Xamarin's RadBusyIndicator, which no registry here serves.
using Xamarin.Forms;

namespace Telerik.XamarinForms.Primitives
{
    /// <summary>
    /// IsBusy changes nothing here: no animation or busy content is shown, unlike Telerik's
    /// indicator.
    /// </summary>
    public class RadBusyIndicator : ContentView
    {
        public static readonly BindableProperty IsBusyProperty =
            BindableProperty.Create(nameof(IsBusy), typeof(bool), typeof(RadBusyIndicator), false);

        public static readonly BindableProperty BusyContentProperty =
            BindableProperty.Create(nameof(BusyContent), typeof(View), typeof(RadBusyIndicator), null);

        public static readonly BindableProperty BusyContentTemplateProperty =
            BindableProperty.Create(nameof(BusyContentTemplate), typeof(ControlTemplate), typeof(RadBusyIndicator), null);

        public static readonly BindableProperty AnimationTypeProperty =
            BindableProperty.Create(nameof(AnimationType), typeof(AnimationType), typeof(RadBusyIndicator), AnimationType.Animation1);

        public static readonly BindableProperty AnimationContentHeightRequestProperty =
            BindableProperty.Create(nameof(AnimationContentHeightRequest), typeof(double), typeof(RadBusyIndicator), -1.0);

        public static readonly BindableProperty AnimationContentWidthRequestProperty =
            BindableProperty.Create(nameof(AnimationContentWidthRequest), typeof(double), typeof(RadBusyIndicator), -1.0);

        public static readonly BindableProperty AnimationContentColorProperty =
            BindableProperty.Create(nameof(AnimationContentColor), typeof(Color), typeof(RadBusyIndicator), Color.Default);

        public static readonly BindableProperty AnimationContentProperty =
            BindableProperty.Create(nameof(AnimationContent), typeof(View), typeof(RadBusyIndicator), null);

        public bool IsBusy
        {
            get { return (bool)GetValue(IsBusyProperty); }
            set { SetValue(IsBusyProperty, value); }
        }

        public View BusyContent
        {
            get { return (View)GetValue(BusyContentProperty); }
            set { SetValue(BusyContentProperty, value); }
        }

        public ControlTemplate BusyContentTemplate
        {
            get { return (ControlTemplate)GetValue(BusyContentTemplateProperty); }
            set { SetValue(BusyContentTemplateProperty, value); }
        }

        public AnimationType AnimationType
        {
            get { return (AnimationType)GetValue(AnimationTypeProperty); }
            set { SetValue(AnimationTypeProperty, value); }
        }

        public double AnimationContentHeightRequest
        {
            get { return (double)GetValue(AnimationContentHeightRequestProperty); }
            set { SetValue(AnimationContentHeightRequestProperty, value); }
        }

        public double AnimationContentWidthRequest
        {
            get { return (double)GetValue(AnimationContentWidthRequestProperty); }
            set { SetValue(AnimationContentWidthRequestProperty, value); }
        }

        public Color AnimationContentColor
        {
            get { return (Color)GetValue(AnimationContentColorProperty); }
            set { SetValue(AnimationContentColorProperty, value); }
        }

        public View AnimationContent
        {
            get { return (View)GetValue(AnimationContentProperty); }
            set { SetValue(AnimationContentProperty, value); }
        }
    }
}
