/*
 * Builds the home screen: the constructor loads cached HTML from the MonkeyCache barrel under the
 * "Home" key into a web view, and the button handlers either replace the MasterDetailPage's detail
 * with a new page or open a web page in the system browser.
 */
using MonkeyCache.FileStore;
using Xamarin.Essentials;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace ReimbursementApp.Pages
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class HomePage : ContentPage
    {
        
        public HomePage()
        {
            InitializeComponent();
            

            #region HTML Webview

            string homeKey = "Home";

            string jsonHome = string.Empty;

            // An expired entry leaves jsonHome empty, so the web view shows a blank page instead
            // of stale HTML.
            if (!(Barrel.Current.IsExpired(homeKey)))
            {
                jsonHome = Barrel.Current.Get<string>(homeKey);
            }

            HtmlWebView.Html = jsonHome;

            #endregion

        }
        
        /// <summary>
        /// Each search handler wraps a new SearchPage in its own navigation page, replacing the
        /// detail stack rather than pushing onto it.
        /// </summary>
        private void ButtonCancerType_Clicked(object sender, System.EventArgs e)
        {
            (Application.Current.MainPage as MasterDetailPage).Detail = new BaseNavigationPage(new SearchPage("CancerType"));
        }

        private void ButtonDrugName_Clicked(object sender, System.EventArgs e)
        {
           (Application.Current.MainPage as MasterDetailPage).Detail = new BaseNavigationPage(new SearchPage("DrugName"));
        }

        private void ButtonProgram_Clicked(object sender, System.EventArgs e)
        {
            (Application.Current.MainPage as MasterDetailPage).Detail = new BaseNavigationPage(new SearchPage("Program"));
        }

        private void ButtonSOLVATIA_Clicked(object sender, System.EventArgs e)
        {
            // OpenAsync is not awaited, so the handler returns before the browser opens.
            Launcher.OpenAsync(new System.Uri("https://www.cancer-network.example/"));
        }

        private void ButtonNCCNpatientgl_Clicked(object sender, System.EventArgs e)
        {
            Launcher.OpenAsync(new System.Uri("https://www.cancer-network.example/patients/guidelines/cancers.aspx"));
        }

        private void ButtonMemInsts_Clicked(object sender, System.EventArgs e)
        {
            var mdp = (Application.Current.MainPage as MasterDetailPage);
            mdp.Detail = new BaseNavigationPage(new MemberInstitutionsPage());
            // Hides the master menu after switching; unlike the search handlers, this one also
            // closes the flyout.
            mdp.IsPresented = false;
        }
    }
}
