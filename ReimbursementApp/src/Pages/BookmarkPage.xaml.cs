/*
 * Shows the user's bookmarked items in a Telerik list view and lets them switch bookmarks on and
 * off. The constructor binds a BookmarkViewModel to the list and selects segment 0. Choosing
 * segment 0, 1 or 2 resets the sort to ProgramName ascending and asks the view model to load one
 * of three bookmark sets; any failure is sent to App Center. Tapping an item's bookmark icon flips
 * its flag and saves or deletes the bookmark in the local database.
 */
using System;

using Xamarin.Forms;
using Xamarin.Forms.Xaml;

using ReimbursementApp.Model;
using ReimbursementApp.Services;
using ReimbursementApp.ViewModels;
using ReimbursementApp.DB.Dto;
using Telerik.XamarinForms.DataControls.ListView;
using Telerik.XamarinForms.Common;
using Telerik.XamarinForms.Primitives;
using Microsoft.AppCenter.Crashes;
using System.Collections.Generic;

namespace ReimbursementApp.Pages
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class BookmarkPage : ContentPage
    {
        public BookmarkPage()
        {
            InitializeComponent();
            // The selection handler reads this context as a BookmarkViewModel; any other context
            // makes the cast null, so the awaited call throws into its catch block.
            bookmarklistView.BindingContext = new BookmarkViewModel();
            segmentControl.SelectedIndex = 0;
        }

        private async void SegmentControl_SelectionChanged(object sender, Telerik.XamarinForms.Common.ValueChangedEventArgs<int> e)
        {
            try
            {
                // Index values other than 0, 1 and 2 match no case and leave the list as it is.
                switch (e.NewValue)
                {
                    case 0:
                        // Clearing first keeps a single ProgramName descriptor instead of adding
                        // another one on every switch.
                        bookmarklistView.SortDescriptors.Clear();
                        bookmarklistView.SortDescriptors.Add(new PropertySortDescriptor { PropertyName = "ProgramName", SortOrder = SortOrder.Ascending });
                        await (bookmarklistView.BindingContext as BookmarkViewModel).ProcessBookmarkViewModel();
                        break;
                    case 1:
                        bookmarklistView.SortDescriptors.Clear();
                        bookmarklistView.SortDescriptors.Add(new PropertySortDescriptor { PropertyName = "ProgramName", SortOrder = SortOrder.Ascending });
                        await (bookmarklistView.BindingContext as BookmarkViewModel).ProcessBookmarkDrugViewModel();
                        break;
                    case 2:
                        bookmarklistView.SortDescriptors.Clear();
                        bookmarklistView.SortDescriptors.Add(new PropertySortDescriptor { PropertyName = "ProgramName", SortOrder = SortOrder.Ascending });
                        await (bookmarklistView.BindingContext as BookmarkViewModel).ProcessBookmarkProgramViewModel();
                        break;
                }
            }
            catch (Exception ex)
            {
                // The segment index is attached so the report shows which load failed.
                Crashes.TrackError(ex, new Dictionary<string, string>
                {
                    {"Page","BookmarkPage" },
                    {"Where","SegmentControl_SelectionChanged" },
                    {"SelectionChangedId",Convert.ToString( e.NewValue)},

                });
            }
        }

        private void BookmarkCommand(object sender, System.EventArgs e)
        {
            RadPath radPath = sender as RadPath;
            if (radPath != null)
            {
                if (radPath.BindingContext is ReimbursementListItem data)
                {
                    // The flag is flipped before it is tested, so the new value picks the action:
                    // an item whose flag was false becomes true and is saved.
                    data.AssetItem.IsBookmark = !data.AssetItem.IsBookmark;
                    // The asset id comes from the tap gesture's parameter, not from the bound
                    // item.
                    var AssetId = Convert.ToInt32((e as TappedEventArgs).Parameter);
                    if (data.AssetItem.IsBookmark)
                    {
                        updatebookmark(AssetId, "Save");
                    }
                    else
                    {
                        updatebookmark(AssetId, "Delete");
                    }
                }
            }
        }
        /// <summary>
        /// Builds a DTO that carries only the asset id and returns the Id of whatever the local DB
        /// call returns. Any type other than "Save" or "Delete" throws.
        /// </summary>
        public int updatebookmark(int AssetId, string type)
        {
            BookmarksDto dto = new BookmarksDto();
            dto.AssetId = AssetId;

            switch (type)
            {
                case "Save":
                    return (App.LocalDB.InsertBookmarkAsync(dto)).Id;
                case "Delete":
                    return (App.LocalDB.DeleteBookmarkAsync(dto)).Id;
                default:
                    throw new Exception(string.Format("Unknown state: {0}", type));

            }

        }

        protected override bool OnBackButtonPressed()
        {
            // Returning true cancels the default back navigation. Instead, the detail is replaced
            // with a new HomePage inside a BaseNavigationPage and the side menu is closed.
            var page = Application.Current.MainPage as MasterDetailPage;
            page.Detail = new BaseNavigationPage(new HomePage());
            page.IsPresented = false;
            return true;
        }

        protected override void OnAppearing()
        {
            base.OnAppearing();
            // The selected segment text colour is set only on iOS versions whose version string
            // starts with "13".
            if ((Xamarin.Essentials.DeviceInfo.Platform == Xamarin.Essentials.DevicePlatform.iOS) && Xamarin.Essentials.DeviceInfo.VersionString.StartsWith("13"))
            {
                segmentControl.SelectedSegmentTextColor = Color.FromHex("#337ab7");
            }
        }
    }
}
