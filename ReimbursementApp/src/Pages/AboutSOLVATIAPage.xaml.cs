using System;
using ReimbursementApp.DB.Dto;
using ReimbursementApp.Model;
using ReimbursementApp.Services;
using ReimbursementApp.ViewModels;
using Telerik.XamarinForms.Common;
using Telerik.XamarinForms.Input;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using LabelHtml.Forms.Plugin.Abstractions;
using Xamarin.Essentials;
using Microsoft.AppCenter.Crashes;
using SkiaSharp;
using SkiaSharp.Views.Forms;

namespace ReimbursementApp.Pages
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class AboutSOLVATIAPage : ContentPage
    {
        /// <summary>
        /// Constructor
        /// </summary>
        public AboutSOLVATIAPage()
        {
            InitializeComponent();

            // The load is started without awaiting, so the page appears at once and the busy
            // indicator covers the fetch.
            GetContentData();
        }

        /// <summary>
        /// Method to get HTML content from top level
        /// </summary>
        public async void GetContentData()
        {
            // async void means callers cannot await this or observe its exceptions, so every
            // failure must be caught here; the finally block clears the busy indicator even when
            // loading throws.
            try
            {
                //Show Busy indicator
                AboutPageBusyIndicator.IsBusy = true;

                MobileAPIResponse<PageContent> getPageContent;
                ContentService contentSvc;
                ContentDto pageContent;

                //Get data only if internet exist
                if (Connection.IsInternetEnabled())
                {
                    //Call service to get HTML content by Id
                    contentSvc = new ContentService();
                    // Page content id 712 must match the id used in both local database reads
                    // below, or the cache will be filled under one id and read under another.
                    getPageContent = await contentSvc.GetPageContentItemByIdAsync((int)PageContentEnum.AboutSOLVATIA);

                    //Get saved data from local db
                    pageContent = await App.LocalDB.GetPageContentByIdAsync((int)PageContentEnum.AboutSOLVATIA);

                    // On any non-success status the local copy is left untouched, so the page
                    // falls back to whatever was cached earlier.
                    if (getPageContent.Status == Status.Ok)
                        {
                            //Update local db with new data
                            if (pageContent != null && getPageContent.Data != null)
                            {
                                pageContent.Text = getPageContent.Data.Text;
                                pageContent.LastUpdated = getPageContent.Data.LastUpdated;
                                await App.LocalDB.UpdatePageContentAsync(pageContent);
                            }
                            else if (pageContent == null && getPageContent.Data != null)
                            {
                                ContentDto contentDto = new ContentDto();
                                // The row is keyed by the id the service returns, and the read
                                // below uses 712, so the two must agree for the new row to be
                                // found.
                                contentDto.PageId = getPageContent.Data.ItemDictionaryId;
                                contentDto.Text = getPageContent.Data.Text;
                                contentDto.LastUpdated = getPageContent.Data.LastUpdated;
                                await App.LocalDB.InsertPageContentAsync(contentDto);
                            }
                        }
                }

                //Get the latest data
                pageContent = await App.LocalDB.GetPageContentByIdAsync((int)PageContentEnum.AboutSOLVATIA);

                //Show a message if you don't have any HTML data
                AboutHTMLView.Text = (pageContent != null) ? pageContent.Text : "<h3> Please connect to the internet! </h3>";
            }
            catch (Exception ex)
            {
                Crashes.TrackError(ex);
            }
            finally
            {
                //Hide Busy indicator
                AboutPageBusyIndicator.IsBusy = false;
            }
        }
        /// <summary>
        /// Event handler to handle tab selection event
        /// </summary>
        private void SegmentControl_SelectionChanged(object sender, ValueChangedEventArgs<int> e)
        {
            try
            {
                //Create a var to hold the search type to filter
                string searchBy = string.Empty;

                //Select the filter type
                switch (e.NewValue)
                {
                    // Segment indexes follow the order of the ItemsSource strings in the XAML, so
                    // reordering those strings means changing these cases.
                    case 0:
                        searchBy = SearchType.CancerType.ToString();
                        break;
                    // An index outside 0 to 2 leaves searchBy empty and still opens SearchPage.
                    case 1:
                        searchBy = SearchType.DrugName.ToString();
                        break;
                    case 2:
                        searchBy = SearchType.Program.ToString();
                        break;
                }

                //Send the above created var as parameter to SearchPage
                ((MasterDetailPage)Application.Current.MainPage).Detail = new BaseNavigationPage(new SearchPage(searchBy));
            }
            catch (Exception exception)
            {
                Crashes.TrackError(exception);
            }
        }
        /// <summary>
        /// Paint Surface of Background Image
        /// </summary>
        void Handle_PaintSurface(object sender, SKPaintSurfaceEventArgs e)
        {
            SKImageInfo info = e.Info;
            SKSurface surface = e.Surface;
            SKCanvas canvas = surface.Canvas;

            using (SKPaint paint = new SKPaint())
            {
                int width = info.Width;
                int height = info.Height;

                // Create rectangle
                SKRect rect = new SKRect(0, 0, width, height);

                // Create shader
                SKColor.TryParse("#375880", out SKColor endColor);
                // The gradient runs top to bottom down the vertical centre line, from light sky
                // blue at the top to the parsed end colour at the bottom.
                paint.Shader = SKShader.CreateLinearGradient(
                                 new SKPoint(width / 2, 0),
                                 new SKPoint(width / 2, height),
                                 new SKColor[] { SKColors.LightSkyBlue, endColor },
                                 new float[] { 0, 1 },
                                 SKShaderTileMode.Repeat);

                // Draw rectangle
                canvas.DrawRect(rect, paint);
            }
        }

        private void btnViewMemInsts_Clicked(object sender, EventArgs e)
        {
            var mainPage = ((MasterDetailPage)Application.Current.MainPage);
            // Setting IsPresented to false closes the flyout menu if it is open.
            mainPage.Detail = new BaseNavigationPage(new MemberInstitutionsPage());
            mainPage.IsPresented = false;
        }

        #region OnBackButtonPressed
        /// <summary>
        /// Method going to the Home page when the back button is pressed
        /// </summary>
        protected override bool OnBackButtonPressed()
        {
            try
            {
                //After back button is clicked go to Home page
                var mainPage = ((MasterDetailPage)Application.Current.MainPage);
                // Returning true stops the default back behaviour, which would otherwise leave the
                // app from this root detail page.
                mainPage.Detail = new BaseNavigationPage(new HomePage());
                mainPage.IsPresented = false;
                return true;
            }
            catch (Exception ex)
            {
                Crashes.TrackError(ex);
                // Returning false lets the system run its default back action when the switch to
                // Home fails.
                return false;
            }
        }
        #endregion
    }
}
