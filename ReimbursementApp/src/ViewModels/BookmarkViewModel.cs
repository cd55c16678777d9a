/*
 * Builds the list of bookmarked items for a bookmark screen from data cached in the MonkeyCache
 * barrel and the bookmark records in App.LocalDB. The view name given to the constructor picks one
 * of three loaders. Each loader clears SearchResults, strips tags and decodes entities in each
 * asset's ProgramName and Description, and sets IsBookmark. It then adds only bookmarked assets,
 * each AssetId once. The disease loader walks each cached disease and its assets, while the drug
 * and program loaders filter the flat cached asset list by AssetType. UrlClickCommand records a
 * tracking entry and then opens the asset's link.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Text.RegularExpressions;
using System.Threading.Tasks;
using System.Windows.Input;
using MonkeyCache.FileStore;
using ReimbursementApp.Model;
using ReimbursementApp.Services;
using Xamarin.Essentials;
using Xamarin.Forms;

namespace ReimbursementApp.ViewModels
{
    public class BookmarkViewModel : ContentView
    {
        /// <summary>
        /// An ObservableCollection raises change events, so a bound list updates as the loaders
        /// clear and add items.
        /// </summary>
        public ObservableCollection<ReimbursementListItem> SearchResults { set; get; } = new ObservableCollection<ReimbursementListItem>();
        /// <summary>
        /// Loads nothing, so SearchResults stays empty until one of the public loaders is called.
        /// </summary>
        public BookmarkViewModel()
        {
        }
        /// <summary>
        /// The view name picks which list to load; any other value, including null, leaves
        /// SearchResults empty. Loading starts on the constructing (UI) thread and is not awaited,
        /// so the list fills after construction, on that thread.
        /// </summary>
        public BookmarkViewModel(string view)
        {
            switch (view)
            {
                case "cancer":
                    _ = ProcessBookmarkViewModel();

                    break;
                case "drug":
                    _ = ProcessBookmarkDrugViewModel();

                    break;
                case "program":
                    _ = ProcessBookmarkProgramViewModel();

                    break;
            }
        }
        /// <summary>
        /// Fetches the bookmarks once, then checks every asset of every disease against them, so
        /// the cost grows with assets times bookmarks. Any exception from the cache, the database
        /// or the loop is caught and reported to App Center Crashes. The items added before the
        /// failure stay in the list.
        /// </summary>
        public async Task ProcessBookmarkViewModel()
        {
            // Declared outside the try so the crash report can include it; it stays 0 if reading
            // the cache fails.
            var BookmarkDatarow = 0;
            try
            {
                var reimbursementsData = Barrel.Current.Get<List<Reimbursement>>(key: "ReimbursementDiseaseData");
                BookmarkDatarow = reimbursementsData.Count();
                // The list is cleared before the await, so it shows empty while the bookmarks
                // load.
                SearchResults.Clear();
                var Bookmarks = await App.LocalDB.GetBookmarksList();
                var listedAssetIds = new List<int>();
                foreach (var r in reimbursementsData)
                {
                    foreach (var asset in r.Assets)
                    {
                        // Tags are stripped before entities are decoded, so an encoded "&lt;b&gt;"
                        // comes out as literal text instead of being removed.
                        asset.ProgramName = EntityToUnicode(StripTagsRegexCompiled(asset.ProgramName));
                        asset.Description = EntityToUnicode(StripTagsRegexCompiled(asset.Description));
                        var isBookmarked = Bookmarks.Any(a => a.AssetId == asset.AssetId);
                        asset.IsBookmark = isBookmarked;
                        // Joining the name and the id, e.g. "Lung:7", gives diseases that share a
                        // name distinct group keys.
                        var res = new ReimbursementListItem
                        {
                            ReimbursementId = r.ReimbursementDiseaseId,
                            ReimbursementGroupSortOrder = $"{r.ReimbursementDiseaseName}:{r.ReimbursementDiseaseId}",
                            AssetItem = asset,
                            ReimbursementDiseaseName = r.ReimbursementDiseaseName,
                            CompanyItem = asset.Company
                        };

                        // The item is built for every asset but kept only when bookmarked. Because
                        // diseases are walked in cache order, a shared asset is listed with the
                        // first disease that contains it.
                        if (isBookmarked)
                        {
                            // listedAssetIds records the ids already shown; without this check an
                            // asset under two diseases would appear twice.
                            if (!listedAssetIds.Contains(asset.AssetId))
                            {
                                SearchResults.Add(res);
                            }
                            listedAssetIds.Add(asset.AssetId);
                        }
                    }
                }
            }
            catch (Exception e)
            {
                Microsoft.AppCenter.Crashes.Crashes.TrackError(e, new System.Collections.Generic.Dictionary<string, string>
                {
                    {
                       "Page", "BookmarkViewModel"
                    },
                    {"Where","ProcessBookmarkViewModel" },
                    {
                        "BookmarkDatarow",Convert.ToString(BookmarkDatarow)
                    }
                });
            }
        }
        /// <summary>
        /// Unlike the disease loader there is no try/catch here, so any exception ends up in the
        /// returned Task.
        /// </summary>
        public async Task ProcessBookmarkDrugViewModel()
        {
            var AssetData = Barrel.Current.Get<List<Asset>>(key: "ReimbursementAssetData");
            SearchResults.Clear();
            // The AssetType comparison is exact and case-sensitive, so "drug" or "DRUG" is not
            // matched.
            var AssetDrug = AssetData.Where(a => a.AssetType == "Drug");

            var Bookmarks = await App.LocalDB.GetBookmarksList();
            var listedAssetIds = new List<int>();
            foreach (var asset in AssetDrug)
            {

                asset.ProgramName = EntityToUnicode(StripTagsRegexCompiled(asset.ProgramName));
                asset.Description = EntityToUnicode(StripTagsRegexCompiled(asset.Description));
                var isBookmarked = Bookmarks.Any(a => a.AssetId == asset.AssetId);
                asset.IsBookmark = isBookmarked;
                var res = new ReimbursementListItem
                {
                    AssetItem = asset,
                    CompanyItem = asset.Company
                };
                if (isBookmarked)
                {
                    // If the cached list holds the same AssetId twice, only the first entry is
                    // shown.
                    if (!listedAssetIds.Contains(asset.AssetId))
                    {
                        SearchResults.Add(res);
                    }
                    listedAssetIds.Add(asset.AssetId);
                }
            }
        }
        /// <summary>
        /// Same steps as the drug loader with "Program". Where is deferred, so filtering before the
        /// Clear gives the same result.
        /// </summary>
        public async Task ProcessBookmarkProgramViewModel()
        {
            var AssetData = Barrel.Current.Get<List<Asset>>(key: "ReimbursementAssetData");

            var AssetProgram = AssetData.Where(a => a.AssetType == "Program");
            SearchResults.Clear();

            var Bookmarks = await App.LocalDB.GetBookmarksList();
            var listedAssetIds = new List<int>();
            foreach (var asset in AssetProgram)
            {

                asset.ProgramName = EntityToUnicode(StripTagsRegexCompiled(asset.ProgramName));
                asset.Description = EntityToUnicode(StripTagsRegexCompiled(asset.Description));
                var isBookmarked = Bookmarks.Any(a => a.AssetId == asset.AssetId);
                asset.IsBookmark = isBookmarked;
                var res = new ReimbursementListItem
                {
                    AssetItem = asset,
                    CompanyItem = asset.Company
                };
                if (isBookmarked)
                {
                    if (!listedAssetIds.Contains(asset.AssetId))
                    {
                        SearchResults.Add(res);
                    }
                    listedAssetIds.Add(asset.AssetId);
                }
            }
        }

        /// <summary>
        /// Each read of the property returns a new Command. The tracking entry is sent before the
        /// link opens, so a click is recorded even when new Uri throws UriFormatException on a
        /// missing or relative Url. The launch is not awaited, so the handler returns as soon as it
        /// starts.
        /// </summary>
        public ICommand UrlClickCommand
        {
            get
            {
                return new Command<Asset>((asset) =>
                {
                    var UserType = Barrel.Current.Get<string>(key: "UserType");
                    var tracking = new Tracking
                    {
                        DeviceType = $"{DeviceInfo.Platform} - {DeviceInfo.Idiom}",
                        AssetId = asset.AssetId,
                        UserType = UserType,
                        Logdate = DateTime.Now
                    };
                    var trackingService = new TrackingService();
                    trackingService.SetTracking(tracking);
                     Launcher.OpenAsync(new Uri(asset.Url));

                });
            }
        }
        /// <summary>
        /// The lazy "&lt;.*?&gt;" removes each tag on its own: "&lt;b&gt;Aid&lt;/b&gt; plan"
        /// becomes "Aid plan". The dot does not match a newline, so a tag that spans lines is kept.
        /// Text between a stray "&lt;" and a later "&gt;" is removed with them.
        /// </summary>
        public string StripTagsRegexCompiled(string source)
        {
            Regex _htmlRegex = new Regex("<.*?>", RegexOptions.Compiled);
            return _htmlRegex.Replace(source, string.Empty);
        }
        /// <summary>
        /// Only named entities of 2 to 5 lowercase letters match, such as "&amp;amp;" or
        /// "&amp;nbsp;"; numeric ones like "&amp;#39;" are left as they are. The dictionary holds
        /// each distinct entity once, so "AT&amp;amp;T &amp;amp; co" needs a single Replace to
        /// become "AT&amp;T &amp; co".
        /// </summary>
        public string EntityToUnicode(string html)
        {
            Dictionary<string, string> dict = new Dictionary<string, string>();

            Regex entities = new Regex(@"(&[a-z]{2,5};)");

            foreach (Match match in entities.Matches(html))
            {
                if (!dict.ContainsKey(match.Value))
                {
                    string decoded = System.Web.HttpUtility.HtmlDecode(match.Value);

                    // HtmlDecode returns an unknown entity such as "&foo;" unchanged, so its
                    // length is above 1 and it is skipped.
                    if (decoded.Length == 1)
                        dict.Add(match.Value, decoded);
                }
            }

            foreach (KeyValuePair<string, string> pair in dict)
            {
                html = html.Replace(pair.Key, pair.Value);
            }

            return html;
        }
        private static string EncodeNonAsciiCharacters(string value)
        {
            var sb = new System.Text.StringBuilder();
            foreach (char c in value)
            {
                if (c > 127)
                {
                    // This character is too big for ASCII
                    string encodedValue = "\\u" + ((int)c).ToString("x4").ToUpper();
                    sb.Append(encodedValue);
                }
                else
                {
                    sb.Append(c);
                }
            }
            return sb.ToString();
        }
    }
}
