/*
 * Code-behind for a content view whose layout comes from XAML compiled at build time.
 */
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace ReimbursementApp.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class DrugSearchView : ContentView
    {
        public DrugSearchView()
        {
            // Builds the XAML-declared controls; without this call the view stays empty.
            InitializeComponent();
        }
    }
}
