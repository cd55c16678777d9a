/*
 * Code-behind for a reusable content view whose XAML is compiled at build time.
 */
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace ReimbursementApp.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class BusyIndicatorView : ContentView
    {
        public BusyIndicatorView()
        {
            // Builds the child elements from the XAML; they don't exist before this call.
            InitializeComponent();
        }
    }
}
