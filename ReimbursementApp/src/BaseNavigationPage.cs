/*
 * Navigation page wrapper that gives every instance the same bar background color.
 */
using Xamarin.Forms;

namespace ReimbursementApp
{
    public class BaseNavigationPage : NavigationPage
    {
        public BaseNavigationPage(Page page) : base(page)
        {
            this.BarBackgroundColor = Color.FromHex("#22335C");
        }
    }
}
