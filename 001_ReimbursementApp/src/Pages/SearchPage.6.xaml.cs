using ReimbursementApp.Models;
using ReimbursementApp.ViewModels;

using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace ReimbursementApp.Pages
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    [XamlFilePath("Pages\\SearchPage.xaml")]
    public partial class SearchPage : ContentPage
    {
        /// <summary>
        /// Code-behind for the search page; the layout and bindings are defined in the compiled
        /// XAML.
        /// </summary>
        public SearchPage()
        {
            // Must run first, since it builds the controls that XAML-named fields refer to.
            InitializeComponent();
        }
    }
}
