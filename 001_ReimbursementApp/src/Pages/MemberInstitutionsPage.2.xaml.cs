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
            // The constructor does not wait for OnLoad to finish; until it does, the busy
            // indicator set in XAML covers the page.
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
                // This runs whether or not the map refresh ran, so the list loads from the local
                // store even while offline.
                await App.LocalDB.GetAllMemberInstitutionsAsync();

                MemberInstitutionsListView.BindingContext = new MemberInstitutionsViewModel();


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
            catch(Exception ex)
            {
                Microsoft.AppCenter.Crashes.Crashes.TrackError(ex, new System.Collections.Generic.Dictionary<string, string> {
                    { "Method", "OnLoad - MemberInstitutionsView With Map" },
                    { "Issue", "Loading Member Institutions View With Map" }
                });
            }
            finally
            {
                // Clearing both flags in finally hides the overlay even when loading throws.
                MemberInstitutuionsBusyIndicator.IsVisible = false;
                MemberInstitutuionsBusyIndicator.IsBusy = false;
            }
        }

        protected override bool OnBackButtonPressed()
        {
            try
            {
                // Returning true consumes the back press and replaces the detail with a fresh home
                // page instead of popping navigation.
                var master = App.Current.MainPage as MasterDetailPage;
                master.Detail = new BaseNavigationPage(new HomePage());
                master.IsPresented = false;
                return true;
            }
            catch(Exception ex)
            {                                
                Microsoft.AppCenter.Crashes.Crashes.TrackError(ex);
                return false;
            }
            
        }
    }
}
