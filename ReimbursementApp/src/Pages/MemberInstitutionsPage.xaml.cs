/*
 * Loads the member institutions page: when online it refreshes the institutions and map through
 * the shared tasks, then reads the local database, binds the list to a new view model and shows
 * the best available map image. Loading runs from the constructor, and the back button always
 * returns to the home page.
 */
using ReimbursementApp.Handlers;
using ReimbursementApp.Model;
using ReimbursementApp.ViewModels;
using System;
using System.IO;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace ReimbursementApp.Pages
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class MemberInstitutionsPage : ContentPage
    {
        public MemberInstitutionsPage()
        {
            InitializeComponent();
            // OnLoad is async void and not awaited, so the constructor returns before loading
            // finishes and the busy indicator stays visible until then.
            OnLoad();
        }

        public async void OnLoad()
        {
            try
            {

                if (Connection.IsInternetEnabled())
                {
                    await CommonTasks.GetMemberInstitutionsMap();
                }
                // Runs whether or not the network refresh above happened.
                await App.LocalDB.GetAllMemberInstitutionsAsync();

                MemberInstitutionsListView.BindingContext = new MemberInstitutionsViewModel();


                // The refreshed map is looked for in the MyDocuments folder under the name
                // solvatiaMapDynamic.png; if it is absent, the bundled solvatiaMap.png is used
                // instead.
                var DirectoryPath = System.Environment.GetFolderPath(System.Environment.SpecialFolder.MyDocuments);

                if (File.Exists(Path.Combine(DirectoryPath, "solvatiaMapDynamic.png")))
                {
                    imgSOLVATIAMap.Source = ImageSource.FromFile(Path.Combine(DirectoryPath, "solvatiaMapDynamic.png"));
                }
                else
                {
                    imgSOLVATIAMap.Source = "solvatiaMap.png";
                }

            }
            catch (Exception ex)
            {
                // Any failure in loading is reported to App Center with tags naming this method.
                Microsoft.AppCenter.Crashes.Crashes.TrackError(ex, new System.Collections.Generic.Dictionary<string, string> {
                    { "Method", "OnLoad - MemberInstitutionsView With Map" },
                    { "Issue", "Loading Member Institutions View With Map" }
                });
            }
            finally
            {
                // Runs on success or failure, so the busy indicator never stays on screen.
                MemberInstitutionsBusyIndicator.IsVisible = false;
                MemberInstitutionsBusyIndicator.IsBusy = false;
            }
        }

        protected override bool OnBackButtonPressed()
        {
            try
            {
                // If the main page is not a MasterDetailPage, master is null and the resulting
                // exception is tracked below.
                var master = App.Current.MainPage as MasterDetailPage;
                master.Detail = new BaseNavigationPage(new HomePage());
                master.IsPresented = false;
                // Returning true marks the back press as handled, so the default back navigation
                // does not run.
                return true;
            }
            catch (Exception ex)
            {                
                Microsoft.AppCenter.Crashes.Crashes.TrackError(ex);
                // Returning false lets the platform's default back behaviour proceed.
                return false;
            }
            
        }
    }
    
}
