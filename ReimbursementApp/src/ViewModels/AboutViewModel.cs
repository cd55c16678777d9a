/*
 * A Xamarin.Forms content view whose empty constructor sets no content, so it shows nothing.
 */
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace ReimbursementApp.ViewModels
{
    public class AboutViewModel : ContentView
    {
        public AboutViewModel()
        {

        }
    }
}
