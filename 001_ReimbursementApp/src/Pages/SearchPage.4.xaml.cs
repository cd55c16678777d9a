using ReimbursementApp.Models;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace ReimbursementApp.Pages
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class SearchPage : ContentPage
    {
    }
}
