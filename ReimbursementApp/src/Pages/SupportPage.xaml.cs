/*
 * Shows the help page's HTML text, keeping a local database copy in sync with the remote content
 * service when a connection is available. GetContentData first fetches the remote and local
 * records and updates or inserts the local row. It then always reads the row back from the local
 * database for display, so the last cached text is shown offline. The segment control, back button
 * and canvas handlers act on the app's MasterDetailPage and the page background.
 */
using ReimbursementApp.DB.Dto;
using ReimbursementApp.Model;
using ReimbursementApp.Services;
using SkiaSharp;
using System;
using System.Linq;
using Telerik.XamarinForms.Common;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace ReimbursementApp.Pages
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class SupportPage : ContentPage
    {
        public SupportPage()
        {
            InitializeComponent();
            // GetContentData is async void and not awaited, so the constructor returns before
            // content loads. Its own try/catch is the only error handling.
            GetContentData();
        }

        public async void GetContentData()
        {
            try
            {
                SupportPageBusyIndicator.IsBusy = true;

                if (Connection.IsInternetEnabled())
                {
                    ContentService contentService = new ContentService();
                    //get content from DB to compare content.
                    MobileAPIResponse<PageContent> getPageContent = await contentService.GetPageContentItemByIdAsync((int)PageContentEnum.HelpPage);
                    ContentDto contentDtoItem = await App.LocalDB.GetPageContentByIdAsync((int)PageContentEnum.HelpPage);
                    // If the status is not Ok, or Data is null, the local row is left unchanged.
                    if (getPageContent.Status == Status.Ok)
                    {
                        if (contentDtoItem != null && getPageContent.Data != null)
                        {
                            //update DataBase
                            contentDtoItem.Text = getPageContent.Data.Text;
                            contentDtoItem.LastUpdated = getPageContent.Data.LastUpdated;
                            await App.LocalDB.UpdatePageContentAsync(contentDtoItem);
                        }
                        else if (contentDtoItem == null && getPageContent.Data != null)
                        {
                            ContentDto newContentDto = new ContentDto();
                            // The new row's PageId comes from the server's ItemDictionaryId rather
                            // than the requested enum value.
                            newContentDto.PageId = getPageContent.Data.ItemDictionaryId;
                            newContentDto.Text = getPageContent.Data.Text;
                            newContentDto.LastUpdated = getPageContent.Data.LastUpdated;
                            await App.LocalDB.InsertPageContentAsync(newContentDto);
                        }
                    }
                }
                // This read-back runs both online and offline. A null result means no content was
                // ever stored, which triggers the connect message.
                ContentDto contentDto = await App.LocalDB.GetPageContentByIdAsync((int)PageContentEnum.HelpPage);
                this.SupportHTMLView.Text = contentDto!=null?contentDto.Text:"<h3> Please connect to the internet! </h3>";
            }
            catch (Exception ex)
            {
                // On failure the error is reported and the view keeps whatever text it already
                // had.
                Microsoft.AppCenter.Crashes.Crashes.TrackError(ex);
            }
            finally
            {
                // Clearing the indicator in finally hides the spinner on both success and failure.
                SupportPageBusyIndicator.IsBusy = false;
            }
        }

        void SegmentControl_SelectionChanged(object sender, Telerik.XamarinForms.Common.ValueChangedEventArgs<int> e)
        {
            try
            {
                string searchType = string.Empty;
                // Indices 0 to 2 select a search type. Any other index leaves searchType empty but
                // still navigates to SearchPage.
                switch (e.NewValue)
                {
                    case 0:
                        searchType = "CancerType";
                        break;
                    case 1:
                        searchType = "DrugName";
                        break;
                    case 2:
                        searchType = "Program";
                        break;
                }
                ((MasterDetailPage)Application.Current.MainPage).Detail = new BaseNavigationPage(new SearchPage(searchType));
            }
            catch (Exception ex)
            {
                Microsoft.AppCenter.Crashes.Crashes.TrackError(ex);
            }
        }

        void Handle_PaintSurface(object sender, SkiaSharp.Views.Forms.SKPaintSurfaceEventArgs e)
        {
            SKImageInfo info = e.Info;
            SKSurface surface = e.Surface;
            SKCanvas skcanvas = surface.Canvas;
            using (var paint = new SKPaint())
            {
                int width = info.Width;
                int height = info.Height;

                var drawRect = new SKRect(0, 0, width, height);

                SKColor color;
                SKColor.TryParse("#375880", out color);
                // The gradient runs vertically from top centre to bottom centre, going from light
                // sky blue to the parsed colour. For example, a 300x600 surface gives points
                // (150,0) and (150,600).
                paint.Shader = SKShader.CreateLinearGradient(
                                   new SKPoint(width / 2, 0),
                                   new SKPoint(width/2, height),
                                   new SKColor[] { SKColors.LightSkyBlue, color },
                                   new float[] { 0, 1 },
                                   SKShaderTileMode.Repeat);

                skcanvas.DrawRect(drawRect, paint);
            }
        }

        protected override bool OnBackButtonPressed()
        {
            try
            {
                var current = (MasterDetailPage)Application.Current.MainPage;
                current.Detail = new BaseNavigationPage(new HomePage());
                current.IsPresented = false;
                // Returning true consumes the back press so the default back handling does not
                // run. The catch returns false, which lets it proceed.
                return true;
            }
            catch (Exception Ex)
            {
                Microsoft.AppCenter.Crashes.Crashes.TrackError(Ex);
                return false;
            }
        }
    }
}
