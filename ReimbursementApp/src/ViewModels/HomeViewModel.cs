/*
 * Passes the page to ViewModelBase and sets the fixed title shown on the home screen.
 */
using MonkeyCache.FileStore;
using ReimbursementApp.Model;
using ReimbursementApp.Services;
using Xamarin.Essentials;
using Xamarin.Forms;

namespace ReimbursementApp.ViewModels
{
    public class HomeViewModel : ViewModelBase
    {
        public HomeViewModel(Page page) : base(page)
        {
          
            Title = "SOLVATIA Reimbursement Resource App";
        }
    }

}
