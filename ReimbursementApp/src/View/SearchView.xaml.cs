/*
 * Code-behind for a Xamarin.Forms content view whose layout is declared in compiled XAML.
 */
using ReimbursementApp.ViewModels;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using Telerik.XamarinForms.Input;

namespace ReimbursementApp.View
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class SearchView : ContentView
    {
        
        public SearchView()
        {
            // InitializeComponent builds the XAML-declared controls, so named elements exist only
            // after this call returns.
            InitializeComponent();

        }

        private void SegmentControl_SelectionChanged(object sender, Telerik.XamarinForms.Common.ValueChangedEventArgs<int> e)
        {
        }
    }

    }
