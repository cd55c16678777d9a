using MonkeyCache.FileStore;
using ReimbursementApp.DB.Dto;
using ReimbursementApp.Handlers;
using ReimbursementApp.Model;
using ReimbursementApp.Services;
using SkiaSharp;
using SkiaSharp.Views.Forms;
using System;
using System.Collections.Generic;
using System.IO;
using System.Threading.Tasks;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace ReimbursementApp.Pages
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class OnboardingPage : ContentPage
    {

        public OnboardingPage()
        {
            InitializeComponent();

            // Runs from the constructor without awaiting: on the stored-user path CollectDataAsync
            // starts here and may replace MainPage before the page is ever shown.
            ProcessingOnboarding();           
        }

        public void ProcessingOnboarding()
        {
            try
            {
                // A count of zero means no user type has been chosen yet; a failing row-count
                // query also returns 0, which sends the user back through onboarding.
                int localUserTypeCount = GetUserTypeRowCount();

                // first time load but no internet connection available
                if (localUserTypeCount == 0 && Connection.IsInternetEnabled() == false)
                {
                    ConnectionErrorUI.IsVisible = true;
                    this.imgSOLVATIAMap.Source = "solvatiaMap.png";
                }
                // first time load - display welcome screen with user options
                else if (localUserTypeCount == 0)
                {
                    // a retry that finds the connection replaces the error panel
                    ConnectionErrorUI.IsVisible = false;
                    this.OnboardingUI.IsVisible = true;
                    this.imgSOLVATIAMap.Source = "solvatiaMap.png";
                }
                else
                {
                    // UI is loaded in the next function
                    // at the end of the function onboarding process is complete
                    CollectDataAsync();

                    // A map image saved in the documents folder replaces the bundled one when
                    // present; the bundled file is the fallback.
                    string localStorage =
                        Environment.GetFolderPath(
                        Environment.SpecialFolder.MyDocuments);

                    //default image for background image map
                    if (File.Exists(Path.Combine(localStorage, "solvatiaMapDynamic.png")))
                    {
                        this.imgSOLVATIAMap.Source = ImageSource.FromFile(Path.Combine(localStorage, "solvatiaMapDynamic.png"));
                    }
                    else
                    {
                        this.imgSOLVATIAMap.Source = "solvatiaMap.png";
                    }
                }
            }
            catch (Exception ex)
            {
                Microsoft.AppCenter.Crashes.Crashes.TrackError(ex);
            }
        }
        /// <summary>
        /// Collect the entire set of content data for the app then display the main UI
        /// </summary>
        /// <returns></returns>
        public async Task CollectDataAsync()
        {
            try
            {
                this.OnboardingUI.IsVisible = false;
                // The busy panel is shown and the onboarding choices hidden before the slow
                // loading steps, and both are reset in finally whatever happens.
                this.LandingPageBusyIndicatorUI.IsVisible = true;
                this.LandingPageBusyIndicator.IsBusy = true;

                //general app info 710
                await GetContentData("Home", (int)PageContentEnum.Home);

                //ShareNewAppEmail 713
                await GetContentData("ShareAppTemplateEmail", (int)PageContentEnum.ShareAppTemplateEmail);

                #region app store (iOS &| Android)
                //app store text - we are released in one of them or the other
                switch (Device.RuntimePlatform)
                {
                    #region iOS
                    case Device.iOS:
                        //714
                        await GetContentData("guidelines-id", (int)PageContentEnum.AppStoreGuidelineLink);

                        //715
                        await GetContentData("patient-id", (int)PageContentEnum.AppStorePatientGuideline);
                        break;
                    #endregion iOS
                    #region android
                    case Device.Android:
                        //726
                        await GetContentData("guidelines-googleplay-id", (int)PageContentEnum.GooglePlayGuideline);

                        //727
                        await GetContentData("patient-googleplay-id", (int)PageContentEnum.GooglePlayPatientGuideline);
                        break;
                        #endregion android
                }

                #endregion app store (iOS &| Android)
                //get user type data from the local database
                await GetUserTypeContent();

                //get the bookmark data from the local database
                await GetBookmarkRowCount();

                //Member Institution 
                await GetMemberInstitution();

                //asset and disease data
                await GetReimbursementAssetData();
                await GetReimbursementDiseaseData();
                await CommonTasks.GetMemberInstitutionsMap();
            }
            catch (Exception ex)
            {
                Microsoft.AppCenter.Crashes.Crashes.TrackError(ex);
            }
            finally
            {
                LandingPageBusyIndicator.IsBusy = false;
                LandingPageBusyIndicatorUI.IsVisible = false;
            }

            // Runs even when a step above threw, because the catch only logs; the main page opens
            // with whatever reached the cache, so callers must tolerate missing keys.
            Device.BeginInvokeOnMainThread(() => { Application.Current.MainPage = new MainPage(); });
        }

        /// <summary>
        /// Retrieve and store required data in memory cache for app
        /// </summary>
        /// <param name="key"></param>
        /// <param name="pageid"></param>
        /// <returns></returns>
        public async Task GetContentData(string key, int pageid)
        {
            try
            {
                ContentService contentService = new ContentService();

                if (Connection.IsInternetEnabled())
                {
                    //Get content data from server and update 
                    //local cache (sqlite) if newer content is here
                    MobileAPIResponse<Model.PageContent> getPageContent = await contentService.GetPageContentItemByIdAsync(pageid);

                    if (getPageContent.Status == Status.Ok)
                    {
                        // Get local content list
                        ContentDto localPageContent = await App.LocalDB.GetPageContentByIdAsync(pageid);

                        // Induction case
                        // 1. Local DB content is older, 
                        // 2. Server content newer, OR,
                        // 3. No content at all locally ? 
                        if ((localPageContent != null && getPageContent.Data != null && localPageContent.LastUpdated < getPageContent.Data.LastUpdated))
                        {
                            //overwrite local data to keep parity with server
                            localPageContent.Text = getPageContent.Data.Text;
                            localPageContent.LastUpdated = getPageContent.Data.LastUpdated;

                            //update local by overwriting
                            await App.LocalDB.UpdatePageContentAsync(localPageContent);
                        }
                        // no local content at all yet
                        if (localPageContent == null)
                        {
                            //overwrite local data to keep parity with server
                            ContentDto localRecord = new ContentDto();
                            localRecord.PageId = getPageContent.Data.ItemDictionaryId;
                            localRecord.Text = getPageContent.Data.Text;
                            localRecord.LastUpdated = getPageContent.Data.LastUpdated;

                            // PageId comes from the server's ItemDictionaryId, not from pageid; if
                            // they differ, the read just below finds no row for pageid.
                            await App.LocalDB.InsertPageContentAsync(localRecord);
                        }
                    }
                }

                // Get content from local cache
                ContentDto content = await App.LocalDB.GetPageContentByIdAsync(pageid);

                // Add content to cache content for use in app
                Barrel.Current.Add(key: key,
                    data: content.Text,
                    expireIn: TimeSpan.FromDays(30));
            }
            catch (Exception ex)
            {
                Microsoft.AppCenter.Crashes.Crashes.TrackError(ex);
            }
        }

        public async Task GetReimbursementAssetData()
        {
            try
            {
                if (Connection.IsInternetEnabled())
                {

                    ReimbursementService reimbursementService = new ReimbursementService();

                    // The service call is synchronous, so it runs on a worker thread to keep the UI
                    // thread free.
                    MobileAPIResponse<List<Asset>> contentResponse = await Task.Run(() => reimbursementService.GetAssetList());

                    if (contentResponse.Status == Status.Ok && contentResponse.Data != null)
                    {
                        Barrel.Current.Add(key: "ReimbursementAssetData",
                        data: contentResponse.Data,
                        expireIn: TimeSpan.FromDays(30));
                    }

                }
            }
            catch (Exception ex)
            {
                Microsoft.AppCenter.Crashes.Crashes.TrackError(ex);
            }
        }




        public async Task GetReimbursementDiseaseData()
        {
            try
            {
                if (Connection.IsInternetEnabled())
                {

                    ReimbursementService reimbursementService = new ReimbursementService();

                    MobileAPIResponse<List<Model.Reimbursement>> contentResponse = await Task.Run(() => reimbursementService.GetReimbursementDiseaseList());

                    if (contentResponse.Status == Status.Ok && contentResponse.Data != null)
                    {
                        // Cached only on a successful, non-null response; offline or on failure,
                        // whatever earlier run left under this key stays until it expires after 30
                        // days.
                        Barrel.Current.Add(key: "ReimbursementDiseaseData",
                        data: contentResponse.Data,
                        expireIn: TimeSpan.FromDays(30));
                    }

                }
            }
            catch (Exception ex)
            {
                Microsoft.AppCenter.Crashes.Crashes.TrackError(ex);
            }



        }


        /// <summary>
        /// Get Member Institution data from server if able or failing that from the local database
        /// </summary>
        /// <returns></returns>
        public async Task GetMemberInstitution()
        {
            // get server data if able
            try
            {
                if (Connection.IsInternetEnabled())
                {
                    CommitteeService committeeService = new CommitteeService();

                    MobileAPIResponse<List<MemberInstitution>> memberList = await committeeService.GetAllMemberInstitutionsAsync();

                    if (memberList.Status == Status.Ok && memberList.Data != null)
                    {
                        // remove local data
                        List<MemberInstitutionDto> localMemberList = await App.LocalDB.GetAllMemberInstitutionsAsync();

                        foreach (MemberInstitutionDto datum in localMemberList)
                        {
                            await App.LocalDB.DeleteMemberInstitutionAsync(datum); //clear local information before storing new
                        }

                        // store the new list for the offline branches below
                        foreach (MemberInstitution member in memberList.Data)
                        {
                            await App.LocalDB.InsertOrReplaceMemberInstitutionsAsync(new MemberInstitutionDto { GroupId = member.GroupId, Name = member.Name });
                        }

                        // add member institution date to cache
                        Barrel.Current.Add(key: "MemberInstitutionList",
                                        data: memberList.Data,
                                        expireIn: TimeSpan.FromDays(30));
                    }
                    else
                    {
                        // get local data - failed to retrieve new data from server
                        List<MemberInstitutionDto> localMemberList = await App.LocalDB.GetMemberInstitutionListAsync();

                        // add local data to cache
                        Barrel.Current.Add(key: "MemberInstitutionList",
                        data: localMemberList,
                        expireIn: TimeSpan.FromDays(30));
                    }
                }
                else
                {
                    // get local data - no internet connection detected
                    List<MemberInstitutionDto> localMemberList = await App.LocalDB.GetMemberInstitutionListAsync();

                    // add local data to cache
                    Barrel.Current.Add(key: "MemberInstitutionList",
                    data: localMemberList,
                    expireIn: TimeSpan.FromDays(30));
                }
            }
            catch (Exception ex)
            {
                Microsoft.AppCenter.Crashes.Crashes.TrackError(ex);
            }
        }

        /// <summary>
        /// Not called from this page. On failure or offline it fills "MemberInstitutionList", not
        /// "ReimbursementByDrugs", and drug data is kept for 1 day against 30 for the rest.
        /// </summary>
        public async Task GetReimbursementByDrugs()
        {
            // get server data if able
            try
            {
                if (Connection.IsInternetEnabled())
                {
                    ReimbursementService reimbursementService = new ReimbursementService();

                    MobileAPIResponse<List<Model.Reimbursement>> reimbursementByDrugsList = await Task.Run(() => reimbursementService.GetReimbursementByDrugs());

                    if (reimbursementByDrugsList.Status == Status.Ok && reimbursementByDrugsList.Data != null)
                    {
                        // add reimbursement by drugs data to cache
                        Barrel.Current.Add(key: "ReimbursementByDrugs",
                                        data: reimbursementByDrugsList.Data,
                                        expireIn: TimeSpan.FromDays(1));
                    }
                    else
                    {
                        // get local data - failed to retrieve new data from server
                        List<MemberInstitutionDto> localMemberList = await App.LocalDB.GetMemberInstitutionListAsync();

                        // add local data to cache
                        Barrel.Current.Add(key: "MemberInstitutionList",
                        data: localMemberList,
                        expireIn: TimeSpan.FromDays(30));
                    }
                }
                else
                {
                    // get local data - no internet connection detected
                    List<MemberInstitutionDto> localMemberList = await App.LocalDB.GetMemberInstitutionListAsync();

                    // add local data to cache
                    Barrel.Current.Add(key: "MemberInstitutionList",
                    data: localMemberList,
                    expireIn: TimeSpan.FromDays(30));
                }
            }
            catch (Exception ex)
            {
                Microsoft.AppCenter.Crashes.Crashes.TrackError(ex);
            }
        }

        /// <summary>
        /// Get the user type from sqlite local database and store this info in the cache
        /// </summary>
        /// <returns></returns>
        public async Task GetUserTypeContent()
        {
            try
            {
                CustomerDto customerDtoData = await App.LocalDB.GetCustomerSetting();

                // A missing row and a null type both cache "0", so readers see a string either
                // way.
                if (customerDtoData == null)
                {
                    Barrel.Current.Add(key: "UserType",
                    data: "0",
                    expireIn: TimeSpan.FromDays(30));
                }
                else if (customerDtoData.CustomerType == null)
                {
                    Barrel.Current.Add(key: "UserType",
                    data: "0",
                    expireIn: TimeSpan.FromDays(30));
                }
                else
                {
                    Barrel.Current.Add(key: "UserType",
                    data: customerDtoData.CustomerType,
                    expireIn: TimeSpan.FromDays(30));
                }
            }
            catch (Exception ex)
            {
                Microsoft.AppCenter.Crashes.Crashes.TrackError(ex);
            }
        }

        /// <summary>
        /// Determine wether the CustomerDto exists in sqlite or not
        /// </summary>
        /// <returns></returns>
        public int GetUserTypeRowCount()
        {
            try
            {
                // Synchronous, so ProcessingOnboarding can decide which panel to show before
                // anything is awaited.
                return App.LocalDB.GetCustomerSettingRowCount();
            }
            catch (Exception)
            {
                return 0;
            }
        }

        /// <summary>
        /// Determine if bookmark data is avaialble / if saved versus not saved / or not available at all
        /// </summary>
        /// <returns></returns>
        public async Task GetBookmarkRowCount()
        {
            try
            {
                var rowCount = await App.LocalDB.GetBookmarkRowCount();
                // Cached as the strings "false" / "true", not bool; kept for 1 day.
                if (rowCount == 0)
                {
                    Barrel.Current.Add(key: "Bookmark",
                    data: "false",
                    expireIn: TimeSpan.FromDays(1));
                }
                else
                {
                    Barrel.Current.Add(key: "Bookmark",
                    data: "true",
                    expireIn: TimeSpan.FromDays(1));
                }
            }
            catch (Exception ex)
            {
                Microsoft.AppCenter.Crashes.Crashes.TrackError(ex);
            }
        }

        /// <summary>
        /// Clicking the Payer button
        /// add result to cache and then update sqlite
        /// </summary>
        private async void BtnPayer_Clicked(object sender, EventArgs e)
        {
            // The save is awaited, so GetUserTypeContent in the data load reads the stored type.
            await UpdateCustomerSetting("Payer");
            CollectDataAsync();
        }

        /// <summary>
        /// Clicking the physician button
        /// add result to cache and then update sqlite
        /// </summary>
        private async void BtnPhysician_Clicked(object sender, EventArgs e)
        {
            await UpdateCustomerSetting("Physician");
            CollectDataAsync();
        }

        /// <summary>
        /// Clicking the patient button
        /// add result to cache and then update sqlite
        /// </summary>
        private async void BtnPatient_Clicked(object sender, EventArgs e)
        {
            await UpdateCustomerSetting("Patient");
            CollectDataAsync();
        }

        /// <summary>
        /// Add the UserType to the cache and then store it to sqlite 
        /// </summary>
        /// <param name="CustomerType"></param>
        /// <returns></returns>
        public async Task UpdateCustomerSetting(string CustomerType)
        {
            // cache - add user selection to the cache
            Barrel.Current.Add(key: "UserType",
            data: CustomerType,
            expireIn: TimeSpan.FromDays(1));

            // sqlite - store choice for the next time the app loads
            CustomerDto item = new CustomerDto();
            // The customer setting is a single row with Id 1; every choice is saved under that Id.
            item.Id = 1; //only time this number is 1 intentionally
            item.CustomerType = CustomerType;

            await App.LocalDB.InsertCustomerAsync(item);
        }

        /// <summary>
        /// Draw gradient background color saving 300ms onboarding page opaque load for blew out homepage
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void Handle_PaintSurface(object sender, SKPaintSurfaceEventArgs e)
        {
            SKImageInfo info = e.Info;
            SKSurface surface = e.Surface;
            SKCanvas canvas = surface.Canvas;

            using (SKPaint paint = new SKPaint())
            {
                int height = info.Height;
                int width = info.Width;
                var rect = new SKRect(0, 0, width, height);
                // The parsed color is the gradient's bottom stop, with sky blue at the top.
                SKColor.TryParse("#193054", out SKColor color);

                // The gradient runs top to bottom along the vertical center line; with stops 0 and
                // 1 spanning the full height, the Repeat tile mode never shows.
                paint.Shader = SKShader.CreateLinearGradient(
                  new SKPoint(width / 2, 0),
                  new SKPoint(width/2, height),
                  new SKColor[] { SKColors.SkyBlue, color },
                  new float[] { 0, 1 },
                  SKShaderTileMode.Repeat);

                canvas.DrawRect(rect,paint);
            }
        }

        /// <summary>
        /// Trigger a retry connection event
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void btnConnection_Clicked(object sender, EventArgs e)
        {
            // Runs the whole start-up decision again, so a connection restored since the last try
            // moves the user on to onboarding.
            ProcessingOnboarding();
        }
    }
}
