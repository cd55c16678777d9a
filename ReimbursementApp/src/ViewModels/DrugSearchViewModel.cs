/*
 * Lists every cached drug asset in SearchResults and marks each one the user has bookmarked, for a
 * drug search page. The constructor only prepares an empty list, so the page has to call
 * ProcessDrugSearchViewModelAsync to fill it. Each ProgramName and Description is stripped of tags
 * and has its entities decoded first. UrlClickCommand logs a tracking entry that includes the
 * device model, then opens the asset's link.
 */
using System;
using System.Collections.ObjectModel;
using System.Linq;
using System.Text.RegularExpressions;
using System.Threading.Tasks;
using MonkeyCache.FileStore;
using ReimbursementApp.Model;
using Xamarin.Forms;
using ReimbursementApp.Services;
using System.Windows.Input;
using Xamarin.Essentials;
using ReimbursementApp.DB.Dto;
using System.Collections.Generic;
namespace ReimbursementApp.ViewModels
{
    public class DrugSearchViewModel : ContentView
    {
        public ObservableCollection<ReimbursementListItem> SearchResults { set; get; } = new ObservableCollection<ReimbursementListItem>();

        ReimbursementService service = null;
        public DrugSearchViewModel()
        {
            service = new ReimbursementService();
            SearchResults = new ObservableCollection<ReimbursementListItem>();
        }
        #region process list with bookmarks 
        /// <summary>
        /// Adds all drugs, not only the bookmarked ones, and does not clear the list first. A
        /// second call therefore appends every drug again. Failures are reported to App Center
        /// Crashes with the cached asset count.
        /// </summary>
        public async Task ProcessDrugSearchViewModelAsync()
        {
            var AssetDatarow = 0;
            try
            {
                var AssetData = Barrel.Current.Get<List<Asset>>(key: "ReimbursementAssetData");
                AssetDatarow = AssetData.Count();
                var AssetDrug = AssetData.Where(a => a.AssetType == "Drug");

                var Bookmarks = await App.LocalDB.GetBookmarksList();

                foreach (var asset in AssetDrug)
                {
                    asset.ProgramName = EntityToUnicode(StripTagsRegexCompiled(asset.ProgramName));
                    asset.Description = EntityToUnicode(StripTagsRegexCompiled(asset.Description));
                    // The flag lets each row show its bookmark state; matching is by AssetId only.
                    var isBookmarked = Bookmarks.Any(a => a.AssetId == asset.AssetId);
                    asset.IsBookmark = isBookmarked;
                    var res = new ReimbursementListItem
                    {
                        AssetItem = asset,
                        CompanyItem = asset.Company
                    };
                    SearchResults.Add(res);
                }
            }
            catch (Exception ex)
            {
                Microsoft.AppCenter.Crashes.Crashes.TrackError(ex, new System.Collections.Generic.Dictionary<string, string>
                {
                    {
                       "Page", "DrugSearchViewModel"
                    },
                    {"Where","ProcessDrugSearchViewModelAsync" },
                    {
                        "AssetDatarow",Convert.ToString(AssetDatarow)
                    }
                });
            }
        }
        #endregion

        /// <summary>
        /// Each read returns a new Command. The entry is sent before the link opens, so it is
        /// recorded even if new Uri throws on a missing or relative Url.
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
                        DeviceModel = DeviceInfo.Model,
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
        /// The lazy pattern removes each tag separately: "&lt;i&gt;Oral&lt;/i&gt; form" becomes
        /// "Oral form".
        /// </summary>
        public string StripTagsRegexCompiled(string source)
        {
            Regex _htmlRegex = new Regex("<.*?>", RegexOptions.Compiled);
            return _htmlRegex.Replace(source, string.Empty);
        }
        /// <summary>
        /// Decodes only lowercase named entities of 2 to 5 letters that become a single character.
        /// Each distinct entity is replaced once, across the whole string.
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
         /// <summary>
         /// Uses the same pattern through static Regex.Replace, which uses the framework's regex
         /// cache instead of building a Regex object on each call.
         /// </summary>
         public static string StripTagsRegex(string source)
        {
            return Regex.Replace(source, "<.*?>", string.Empty);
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
