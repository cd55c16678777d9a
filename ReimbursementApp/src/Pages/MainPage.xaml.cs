/*
 * Code-behind for a master-detail page; the constructor only loads the page's compiled XAML layout
 * through InitializeComponent, adding no behaviour of its own.
 */
using ReimbursementApp.Pages;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace ReimbursementApp.Pages
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class MainPage : MasterDetailPage
    {
        public MainPage()
        {
            InitializeComponent();           
        }
    }
}
