// Stand-in for Telerik UI for Xamarin's RadCheckBox, which no registry here serves.
using Xamarin.Forms;

namespace Telerik.XamarinForms.Primitives
{
    /// <summary>
    /// IndeterminateColor is kept here, but IsChecked, inherited from the Xamarin.Forms CheckBox,
    /// is a plain bool with no third state, unlike Telerik's RadCheckBox, whose IsChecked is a
    /// nullable bool.
    /// </summary>
    public class RadCheckBox : CheckBox
    {
        public static readonly BindableProperty UncheckedColorProperty =
            BindableProperty.Create(nameof(UncheckedColor), typeof(Color), typeof(RadCheckBox), Color.Default);

        public static readonly BindableProperty CheckedColorProperty =
            BindableProperty.Create(nameof(CheckedColor), typeof(Color), typeof(RadCheckBox), Color.Default);

        public static readonly BindableProperty CheckedSymbolColorProperty =
            BindableProperty.Create(nameof(CheckedSymbolColor), typeof(Color), typeof(RadCheckBox), Color.Default);

        public static readonly BindableProperty IndeterminateColorProperty =
            BindableProperty.Create(nameof(IndeterminateColor), typeof(Color), typeof(RadCheckBox), Color.Default);

        public Color UncheckedColor
        {
            get { return (Color)GetValue(UncheckedColorProperty); }
            set { SetValue(UncheckedColorProperty, value); }
        }

        public Color CheckedColor
        {
            get { return (Color)GetValue(CheckedColorProperty); }
            set { SetValue(CheckedColorProperty, value); }
        }

        public Color CheckedSymbolColor
        {
            get { return (Color)GetValue(CheckedSymbolColorProperty); }
            set { SetValue(CheckedSymbolColorProperty, value); }
        }

        public Color IndeterminateColor
        {
            get { return (Color)GetValue(IndeterminateColorProperty); }
            set { SetValue(IndeterminateColorProperty, value); }
        }
    }
}
