/*
 * Builds the side menu of a master-detail app. On construction it reads the cached user type and
 * bookmark flag, then uses them to tick one checkbox and to set the fill of a path shape. One
 * shared tap handler, SetDetail, compares the sender against each named menu grid. Depending on
 * the match, it swaps the detail page, opens a web address or store listing, or starts the share
 * flow. Sharing reads an HTML template from the cache and hands it to the platform email composer
 * through SendEmail, and failures are reported to App Center Crashes instead of propagating.
 */
using Microsoft.AppCenter.Crashes;
using MonkeyCache.FileStore;
using System;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using CheckBoxGroup;
using System.Threading.Tasks;
using Xamarin.Essentials;
using System.Collections.Generic;

namespace ReimbursementApp.Pages
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class MenuPage : ContentPage
    {
        public MenuPage()
        {
            InitializeComponent();

            // The user type comes from the MonkeyCache barrel; a null or unrecognised value falls
            // to the default case and leaves all three checkboxes unchanged.
            string usertype = Barrel.Current.Get<string>("UserType");

            switch (usertype)
            {
                case "Patient":
                    cboxpatient.IsChecked = true;
                    break;
                case "Physician":
                    cboxphysician.IsChecked = true;
                    break;
                case "Payer":
                    cboxpayer.IsChecked = true;
                    break;
                default:
                    break;

            }

            // Only the exact string "false" makes the path transparent; any other cached value
            // paints it white.
            string value = Barrel.Current.Get<string>("Bookmark");

            if (value == "false")
                path.Fill = new Telerik.XamarinForms.Common.RadSolidColorBrush(Color.Transparent);
            else
                path.Fill = new Telerik.XamarinForms.Common.RadSolidColorBrush(Color.White);
        }

        /// <summary>
        /// Every menu grid shares this handler. The checks are separate ifs comparing references,
        /// so only the branch whose grid is the sender runs. An exception thrown synchronously
        /// inside, such as from a non-master-detail main page or a malformed Uri, is caught and
        /// reported rather than crashing the app.
        /// </summary>
        void SetDetail(object sender, EventArgs e)
        {
            try
            {
                //Home
                if (sender as Grid == Home)
                {
                    // The as-cast yields null when the main page is not a MasterDetailPage, so the
                    // next assignment would throw and land in the catch.
                    var mdp = Application.Current.MainPage as MasterDetailPage;
                    mdp.Detail = new BaseNavigationPage(new HomePage());
                    // Closing the drawer after the detail swap leaves the newly shown page in
                    // view.
                    mdp.IsPresented = false;
                }
                // My Bookmarks Page
                if (sender as Grid == Bookmarks)
                {
                    var mdp = Application.Current.MainPage as MasterDetailPage;
                    mdp.Detail = new BaseNavigationPage(new BookmarkPage());
                    mdp.IsPresented = false;
                }
                //About App
                if (sender as Grid == AboutApp)
                {
                    var mdp = Application.Current.MainPage as MasterDetailPage;
                    mdp.Detail = new BaseNavigationPage(new AboutPage());
                    mdp.IsPresented = false;
                }
                //About SOLVATIA
                if (sender as Grid == AboutSOLVATIA)
                {
                    var mdp = Application.Current.MainPage as MasterDetailPage;
                    mdp.Detail = new BaseNavigationPage(new AboutSOLVATIAPage());
                    mdp.IsPresented = false;
                }
                //Support Page
                if (sender as Grid == SupportApp)
                {
                    var mdp = Application.Current.MainPage as MasterDetailPage;
                    mdp.Detail = new BaseNavigationPage(new SupportPage());
                    mdp.IsPresented = false;
                }
                //Share App
                if (sender as Grid == ShareApp)
                {
                    ShareComponent();
                }
                //Member Institutions Page
                if (sender as Grid == MemInsts)
                {
                    var mdp = Application.Current.MainPage as MasterDetailPage;
                    mdp.Detail = new BaseNavigationPage(new MemberInstitutionsPage());
                    mdp.IsPresented = false;
                }
                //Solvatia org patient
                if (sender as Grid == NCCNpatient)
                {
                    // OpenAsync is started without being awaited, so the handler returns while the
                    // browser launch is still under way.
                    Launcher.OpenAsync(new System.Uri("https://www.solvatia.org/patients"));
                }
                //Solvatia org
                if (sender as Grid == NCCNorg)
                {
                    Launcher.OpenAsync(new System.Uri("https://www.solvatia.org"));
                }
                //Solvatia virtual
                if (sender as Grid == SOLVATIAVirtual)
                {
                    // Platforms other than iOS and Android match no case, so tapping this entry
                    // does nothing there.
                    switch (Device.RuntimePlatform)
                    {
                        case Device.iOS:
                            // On iOS the cached value is used as the whole URI, so it must be
                            // absolute; a null or relative value makes the Uri constructor throw
                            // into the catch.
                            string iosVirtualAppID = Barrel.Current.Get<string>("guidelines-id");
                            Launcher.OpenAsync(new System.Uri(iosVirtualAppID));
                            break;
                        case Device.Android:
                            string androidVirtualAppID = Barrel.Current.Get<string>("guidelines-googleplay-id");
                            Launcher.OpenAsync(new System.Uri(string.Format("market://details?{0}", androidVirtualAppID)));
                            break;
                    }
                }
                //SOLVATIA patient
                if (sender as Grid == SOLVATIAGlpatient)
                {
                    switch (Device.RuntimePlatform)
                    {
                        case Device.iOS:
                            string iosPatientAppID = Barrel.Current.Get<string>("patient-id");
                            Launcher.OpenAsync(new System.Uri(iosPatientAppID));
                            break;
                        case Device.Android:
                            string androidPatientAppID = Barrel.Current.Get<string>("patient-googleplay-id");
                            Launcher.OpenAsync(new System.Uri(string.Format("market://details?{0}", androidPatientAppID)));
                            break;
                    }
                }
            }
            catch (Exception ex)
            {
                Crashes.TrackError(ex);
            }
        }

        /// <summary>
        /// Being async void lets this run from the tap handler without awaiting; SendEmail catches
        /// its own errors, so none escape here.
        /// </summary>
        public async void ShareComponent()
        {
            // The recipient list is left empty so the user chooses addresses in the composer.
            List<string> emails = new List<string>();

            string title = "SOLVATIA Reimbursement Resource Application";
            // The cached template becomes the body and is sent as HTML by SendEmail.
            string body = Barrel.Current.Get<string>(key: "ShareAppTemplateEmail");

            await SendEmail(title, body, emails);
        }

        public async Task SendEmail(string subject, string body, List<string> recipients)
        {
            try
            {
                var message = new EmailMessage
                {
                    Subject = subject,
                    Body = body,
                    To = recipients,
                    BodyFormat = EmailBodyFormat.Html
                };

                await Email.ComposeAsync(message);
            }
            catch (FeatureNotSupportedException fbsEx)
            {
                // This exception means the device cannot compose email; it is reported the same
                // way as any other failure.
                Crashes.TrackError(fbsEx);
            }
            catch (Exception ex)
            {
                Crashes.TrackError(ex);
            }
        }
    }
}
