/*
 * Base view model that keeps the page it was created for, for use by subclasses.
 */
using System.Runtime.CompilerServices;
using Xamarin.Forms;

namespace ReimbursementApp.ViewModels
{
    public class ViewModelBase : MvvmHelpers.BaseViewModel
    {
        protected Page page;
        public ViewModelBase(Page page)
        {
            this.page = page;
        }
    }
}
