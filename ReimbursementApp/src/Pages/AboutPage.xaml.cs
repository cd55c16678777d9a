/*
 * Loads and displays the About page text, and handles navigation and background drawing for the
 * page. When the device is online, the constructor's load fetches the About content from the
 * remote content service and syncs it into the local database, updating the stored row or
 * inserting a new one. It then reads the local copy and shows it in an HTML label. A segmented
 * control replaces the master-detail page's detail with a search page, the back button returns to
 * the home page, and a paint handler draws a vertical gradient background.
 */
using System;
using LabelHtml.Forms.Plugin.Abstractions;
using Microsoft.AppCenter.Crashes;
using ReimbursementApp.DB.Dto;
using SkiaSharp;
using SkiaSharp.Views.Forms;
using Telerik.XamarinForms.Common;
using Xamarin.Essentials;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace ReimbursementApp.Pages
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class AboutPage : ContentPage
    {
        public AboutPage()
        {
            InitializeComponent();
            GetContentData();
        }

        /// <summary>
        /// The constructor does not await this, so it runs fire-and-forget; every exception must be
        /// caught here because async void cannot report errors to a caller.
        /// </summary>
        public async void GetContentData()
        {
            try
            {
                AboutPageBusyIndicator.IsBusy = true;
                ContentDto pageContent = null;

                if (Model.Connection.IsInternetEnabled())
                {

                    Services.ContentService contentServices = new Services.ContentService();
                    var getPageContent = await contentServices.GetPageContentItemByIdAsync((int)Model.PageContentEnum.About);
                    // The existing local row is read up front so the sync can choose between
                    // updating it and inserting a new one.
                    ContentDto content = await App.LocalDB.GetPageContentByIdAsync((int)Model.PageContentEnum.About);
                    if (getPageContent.Status == Model.Status.Ok)
                    {
                        // A successful status with null data changes nothing, so the previously
                        // cached text stays in place.
                        if (content != null && getPageContent.Data != null)
                        {
                            content.Text = getPageContent.Data.Text;
                            content.LastUpdated = getPageContent.Data.LastUpdated;
                            await App.LocalDB.UpdatePageContentAsync(content);
                        }
                        else if (content == null && getPageContent.Data != null)
                        {
                            ContentDto newContent = new ContentDto();
                            newContent.PageId = getPageContent.Data.ItemDictionaryId;
                            newContent.Text = getPageContent.Data.Text;
                            newContent.LastUpdated = getPageContent.Data.LastUpdated;
                            await App.LocalDB.InsertPageContentAsync(newContent);
                        }
                    }
                }
                // The page always reads from the local store, even after a sync, so offline or
                // failed fetches still show the last cached copy; only a never-stored page yields
                // the fallback message.
                pageContent = await App.LocalDB.GetPageContentByIdAsync((int)Model.PageContentEnum.About);
                AboutHTMLView.Text = (pageContent == null) ? "<h3> Please connect to the internet! </h3>" : pageContent.Text;

            }
            catch (Exception ex)
            {
                Crashes.TrackError(ex);
            }
            finally
            {
                // Runs on success and on failure, so the indicator never stays spinning.
                AboutPageBusyIndicator.IsBusy = false;
            }
        }

        private void SegmentControl_SelectionChanged(object sender, ValueChangedEventArgs<int> e)
        {
            try
            {
                // An index outside 0 to 2 leaves this empty and passes an empty string to the
                // search page.
                string selectedPageType = string.Empty;

                switch (e.NewValue)
                {
                    case 0:
                        selectedPageType = "CancerType";
                        break;
                    case 1:
                        selectedPageType = "DrugName";
                        break;
                    case 2:
                        selectedPageType = "Program";
                        break;
                }
                // The as cast yields null if the main page is not a master-detail page; the
                // resulting exception is then logged by the catch below.
                MasterDetailPage master = Application.Current.MainPage as MasterDetailPage;
                master.Detail = new BaseNavigationPage(new SearchPage(selectedPageType));
            }
            catch(Exception ex)
            {
                Crashes.TrackError(ex);
            }
        }
        protected override bool OnBackButtonPressed()
        {
            try
            {
                MasterDetailPage master = Application.Current.MainPage as MasterDetailPage;
                master.Detail = new BaseNavigationPage(new HomePage());
                master.IsPresented = false;
                // Returning true consumes the press, so the platform's default back behaviour does
                // not run.
                return true;
            }
            catch(Exception ex)
            {
                Crashes.TrackError(ex);
                // Returning false lets the default back handling proceed after a failure.
                return false;
            }
        }

        private void Handle_PaintSurface(object sender, SKPaintSurfaceEventArgs e)
        {
            SKImageInfo info = e.Info;
            SKCanvas canvas = e.Surface.Canvas;

            using (SKPaint paint = new SKPaint())
            {
                int width = info.Width;
                int height = info.Height;
                SKRect r = new SKRect(0, 0, width, height);
                SKColor.TryParse("#375880", out SKColor endColor);
                // Both points share x = width / 2, so the gradient runs purely top to bottom, from
                // light sky blue at the top to the parsed color at the bottom.
                paint.Shader = SKShader.CreateLinearGradient(new SKPoint(width / 2, 0), new SKPoint(width / 2, height), new[] { SKColors.LightSkyBlue, endColor }, new float[] { 0, 1 }, SKShaderTileMode.Repeat);
                canvas.DrawRect(r, paint);
            }
        }
    }
}
