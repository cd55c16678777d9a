/*
 * Shows one of three lists (cancer types, drug names or reimbursement programs), picked by a
 * segmented control, with one search box (acv) that filters whichever list is current. Each
 * Display method sets the title, clears the search text, sets the segment index, binds a new view
 * model to its list, awaits the load and then shows only that list. Text changes swap the filter
 * on the list matching the current segment index. Bookmark taps and web-view link taps persist or
 * log data, and failures are reported to App Center Crashes.
 */
using System;
using System.Threading.Tasks;
using ReimbursementApp.Model;
using ReimbursementApp.ViewModels;

using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using Telerik.XamarinForms.DataControls.ListView;
using MonkeyCache.FileStore;
using System.Linq;
using Telerik.XamarinForms.Input;

using ReimbursementApp.Services;
using System.Collections.Generic;
using Microsoft.AppCenter.Crashes;
using Xamarin.Essentials;

namespace ReimbursementApp.Pages
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class SearchPage : ContentPage
    {
        /// <summary>
        /// The select value picks the initial list: "CancerType", "DrugName" or "Program". Any
        /// other value leaves all three lists as InitializeComponent built them. The Display calls
        /// are not awaited, so the constructor returns before loading finishes.
        /// </summary>
        public SearchPage(string select) 
        {
            InitializeComponent();
            switch(select)
            {
                case "CancerType":
                    DisplayCancerGridAsync();
                    break;
                case "DrugName":
                    DisplayDrugGridAsync();
                    break;
                case "Program":
                    DisplayReimbursementGrid();
                    break;
            }
        }

        /// <summary>
        /// Maps segment index 0, 1 and 2 to the three Display methods; any other index does
        /// nothing. The Display tasks are not awaited, and each one catches and reports its own
        /// errors.
        /// </summary>
        private void SegmentControl_SelectionChanged(object sender, Telerik.XamarinForms.Common.ValueChangedEventArgs<int> e)
        {
            try
            {
                switch (e.NewValue)
                {
                    case 0:
                        DisplayCancerGridAsync();
                        break;

                    case 1:
                        DisplayDrugGridAsync();
                        break;

                    case 2:
                        DisplayReimbursementGrid();
                        break;
                }
            }
            catch (Exception ex)
            {
                // Tags the report with the page, the handler and the new index, so a failure can
                // be tied to the tab that was chosen.
                Crashes.TrackError(ex, new Dictionary<string, string>
                    {
                        { "Page", "SearchPage" },
                        { "Where", "SegmentControl_SelectionChanged" },
                        { "SelectionChangedId", Convert.ToString(e.NewValue) }
                    }
                );
            }

        }

        public async Task DisplayDrugGridAsync()
        {

            try
            {
                SearchTitle.Text = "Drug Name";
                // Clears the shared search text so the newly shown list does not start with the
                // previous tab's query.
                acv.Text = "";
                segmentControl.SelectedIndex = 1;
                // A new view model is created on every call, so the drug data is loaded again each
                // time this tab is shown.
                var model = new DrugSearchViewModel();
                druglistView.BindingContext = model;
                await model.ProcessDrugSearchViewModelAsync();

                // The ascending ProgramName sort is added only after the await, once the model has
                // finished loading.
                this.druglistView.SortDescriptors.Add(new PropertySortDescriptor { PropertyName = "ProgramName", SortOrder = Telerik.XamarinForms.Common.SortOrder.Ascending });

                // Visibility is switched only after loading, so the previous list stays on screen
                // while the new data arrives.
                this.listView.IsVisible = false;
                this.reimbursementlistView.IsVisible = false;
                this.druglistView.IsVisible = true;
            }
            catch (Exception ex)
            {
                Crashes.TrackError(ex, new Dictionary<string, string>
                    {
                        { "Page", "SearchPage" },
                        { "Where", "DisplayDrugGridAsync" }
                    }
                );
            }
        }

        protected override void OnAppearing()
        {
            base.OnAppearing();
            // Applies a fixed selected-text colour only on iOS when the version string starts with
            // "13", for example "13.4".
            if (DeviceInfo.Platform == DevicePlatform.iOS && DeviceInfo.VersionString.StartsWith("13"))
            {
                this.segmentControl.SelectedSegmentTextColor = Color.FromHex("#337ab7");
            }
        }

        public async Task DisplayCancerGridAsync()
        {
            try
            {
                SearchTitle.Text = "Cancer Type";
                acv.Text = "";
                // The cancer list has no sort descriptor added, unlike the drug and program lists.
                segmentControl.SelectedIndex = 0;
                var model = new SearchViewModel();
                listView.BindingContext = model;
                await model.ProcessSearchViewModelAsync();
                this.druglistView.IsVisible = false;
                this.reimbursementlistView.IsVisible = false;
                this.listView.IsVisible = true;
                // GetDataView can return null, or a view whose data is not ready yet; groups are
                // collapsed only when both checks pass.
                var dataView = listView.GetDataView();
                if (dataView != null && dataView.IsDataReady)
                {
                    dataView.CollapseAll();
                }
            }
            catch (Exception ex)
            {
                Crashes.TrackError(ex, new Dictionary<string, string>
                    {
                        { "Page", "SearchPage" },
                        { "Where", "DisplayCancerGridAsync" }
                    }
                );
            }
        }

        public async Task DisplayReimbursementGrid()
        {
            try
            {
                SearchTitle.Text = "Reimbursement or Assistance Program";
                acv.Text = "";
                segmentControl.SelectedIndex = 2;
                var model = new ReimbursementSearchViewModel();
                reimbursementlistView.BindingContext = model;
                await model.ProcessReimbursementSearchViewModelAsync();
                // This line holds two statements: the ascending ProgramName sort, then hiding the
                // drug list.
                this.reimbursementlistView.SortDescriptors.Add(new PropertySortDescriptor { PropertyName = "ProgramName", SortOrder = Telerik.XamarinForms.Common.SortOrder.Ascending }); this.druglistView.IsVisible = false;
                this.listView.IsVisible = false;
                this.reimbursementlistView.IsVisible = true;
                var dataView = reimbursementlistView.GetDataView();
                if (dataView != null && dataView.IsDataReady)
                {
                    dataView.CollapseAll();
                }
            }
            catch (Exception ex)
            {
                Crashes.TrackError(ex, new Dictionary<string, string>
                    {
                        { "Page", "SearchPage" },
                        { "Where", "DisplayReimbursementGrid" }
                    }
                );
            }
         }

        /// <summary>
        /// Builds a bookmark record that carries only the asset id. "Save" inserts it and "Delete"
        /// deletes it, returning the Id of the object the LocalDB call returns. Any other type
        /// string throws.
        /// </summary>
        public int updatebookmark(int AssetId, string type)
        {
            DB.Dto.BookmarksDto model = new DB.Dto.BookmarksDto();
            model.AssetId = AssetId;
            switch (type)
            {
                case ("Save"):
                    return App.LocalDB.InsertBookmarkAsync(model).Id;
                case ("Delete"):
                    return App.LocalDB.DeleteBookmarkAsync(model).Id;
                default:
                    throw new Exception(string.Format("Unknown state: {0}", type));
            }
        }

        /// <summary>
        /// Runs only when the sender is a RadPath whose BindingContext is a ReimbursementListItem;
        /// otherwise the tap is ignored.
        /// </summary>
        private void BookmarkCommand(object sender, EventArgs e)
        {
            var path = sender as Telerik.XamarinForms.Primitives.RadPath;

            if (path != null)
            {
                var item = path.BindingContext as ReimbursementApp.Model.ReimbursementListItem;

                if (item != null)
                {
                    // The flag is flipped first, and its new value picks the action: false becomes
                    // true, so the bookmark is saved; true becomes false, so it is deleted.
                    item.AssetItem.IsBookmark = !item.AssetItem.IsBookmark;
                    // The asset id comes from the tap's Parameter, not from the item. The cast
                    // assumes e is a TappedEventArgs and is not guarded by a try.
                    var id = Convert.ToInt32(((TappedEventArgs)e).Parameter);

                    if (item.AssetItem.IsBookmark)
                    {
                        updatebookmark(id, "Save");
                    }
                    else
                    {
                        updatebookmark(id, "Delete");
                    }
                }
            }
        }

        /// <summary>
        /// Case-insensitive substring match on the disease name. Empty search text matches every
        /// item, because Contains("") is true. For example, "lung" matches "Non-small Cell Lung
        /// Cancer". A null name or null text throws, and the catch then excludes the item.
        /// </summary>
        bool DiseaseNameFilter(object arg)
        {
            try
            {
                var item = arg as ReimbursementListItem;
                if (item != null)
                {
                    var name = item.ReimbursementDiseaseName.ToLower();
                    var value = acv.Text.ToLower();
                    return name.Contains(value);
                }
                return false;
            }
            catch (Exception ex)
            {
                Crashes.TrackError(ex);
                return false;
            }
        }

        /// <summary>
        /// Matches the search text against ProgramName, the same field ProgramNameFilter uses, with
        /// the same lower-casing and the same empty and null handling.
        /// </summary>
        bool DrugNameFilter(object arg)
        {
            try
            {
                var item = arg as ReimbursementListItem;
                if (item != null)
                {
                    var name = item.ProgramName.ToLower();
                    var value = acv.Text.ToLower();
                    return name.Contains(value);
                }
                return false;
            }
            catch (Exception ex)
            {
                Crashes.TrackError(ex);
                return false;
            }
        }

        bool ProgramNameFilter(object arg)
        {
            try
            {
                var item = arg as Model.ReimbursementListItem;
                if (item != null)
                {
                    var name = item.ProgramName.ToLower();
                    var value = acv.Text.ToLower();
                    return name.Contains(value);
                }

                return false;
            }
            catch (Exception ex)
            {
                Crashes.TrackError(ex);
                return false;
            }
        }

        /// <summary>
        /// The filter delegates read acv.Text each time they run, so the descriptor holds no text
        /// itself; it is cleared and added again on every change. The index read here is the one
        /// the Display methods set.
        /// </summary>
        void SearchView_TextChanged(object sender, TextChangedEventArgs e)
        {
            try
            {
                switch (segmentControl.SelectedIndex)
                {
                    case 0:
                        listView.FilterDescriptors.Clear();
                        listView.FilterDescriptors.Add(new DelegateFilterDescriptor() { Filter = DiseaseNameFilter });
                        // After refiltering, the cancer and program lists collapse their groups;
                        // the drug list is left as it is.
                        listView.GetDataView().CollapseAll();
                        break;
                    case 1:
                        druglistView.FilterDescriptors.Clear();
                        druglistView.FilterDescriptors.Add(new DelegateFilterDescriptor { Filter = DrugNameFilter });
                        break;
                    case 2:
                        reimbursementlistView.FilterDescriptors.Clear();
                        reimbursementlistView.FilterDescriptors.Add(new DelegateFilterDescriptor { Filter = ProgramNameFilter });
                        reimbursementlistView.GetDataView().CollapseAll();
                        break;
                }
            }
            catch (Exception er)
            {
                Crashes.TrackError(er);
            }
        }

        /// <summary>
        /// Replaces the detail of the master-detail root with a new home page and closes the menu.
        /// Returning true consumes the back press.
        /// </summary>
        protected override bool OnBackButtonPressed()
        {
            try
            {
                var myMasterPage = Application.Current.MainPage as Xamarin.Forms.MasterDetailPage;
                myMasterPage.Detail = new BaseNavigationPage(new HomePage());
                myMasterPage.IsPresented = false;
                return true;
            }
            catch (Exception er)
            {
                // If MainPage is not a MasterDetailPage, myMasterPage is null and the assignment
                // throws; returning false then leaves the back press to the default handling.
                Crashes.TrackError(er);
                return false;
            }
        }

        /// <summary>
        /// Logs a tracking record on every navigation in a program web view. Links starting with
        /// "http" open externally, as do "mailto:" links on Android only.
        /// </summary>
        void ProgramNameWebView_Navigating(object sender, WebNavigatingEventArgs e)
        {
            try
            {
                var myWebView = sender as WebView;
                var asset = myWebView.BindingContext as Asset;
                // The user type is read from the MonkeyCache barrel under the key "UserType". The
                // asset id comes from the web view's BindingContext, which must be an Asset.
                var usertype = Barrel.Current.Get<string>("UserType");

                var tracking = new Tracking
                {
                    DeviceType = string.Format("{0} - {1}", DeviceInfo.Platform, DeviceInfo.Idiom),
                    DeviceModel = DeviceInfo.Model,
                    AssetId = asset.AssetId,
                    UserType = usertype,
                    Logdate = DateTime.Now
                };
                var service = new TrackingService();
                // Tracking runs before the URL check, so if anything here throws, such as a null
                // asset, the catch skips the external launch and the link loads inside the web
                // view.
                service.SetTracking(tracking);

                // "http" also covers "https". Any other scheme is allowed to load inside the web
                // view.
                if (e.Url.StartsWith("http") || (DeviceInfo.Platform == DevicePlatform.Android && e.Url.StartsWith("mailto:")))
                {
                    // The launch is not awaited. Setting Cancel stops the web view from loading
                    // the page itself.
                    Launcher.OpenAsync(new Uri(e.Url));
                    e.Cancel = true;
                }
            }
            catch (Exception ex)
            {
                Crashes.TrackError(ex);
            }
        }
    }
}
