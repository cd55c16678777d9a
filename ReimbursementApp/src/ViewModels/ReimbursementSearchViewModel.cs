/*
 * Lists every cached program asset in SearchResults and marks each one the user has bookmarked,
 * for a program search page. The constructor only prepares an empty list, and the page must call
 * ProcessReimbursementSearchViewModelAsync to fill it. Any failure is reported to App Center
 * Crashes with the cached asset count, and the items added before it are kept. Only ProgramName is
 * cleaned of tags and entities.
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
using Microsoft.AppCenter.Crashes;

namespace ReimbursementApp.ViewModels
{
    public class ReimbursementSearchViewModel : ContentView
    {
        public ObservableCollection<ReimbursementListItem> SearchResults { set; get; } = new ObservableCollection<ReimbursementListItem>();

        ReimbursementService service = null;
        public ReimbursementSearchViewModel()
        {
            service = new ReimbursementService();
            SearchResults = new ObservableCollection<ReimbursementListItem>();
        }
        #region process list with bookmarks 
        /// <summary>
        /// Does not clear SearchResults, so repeated calls add the programs again; there is no check
        /// for duplicates.
        /// </summary>
        public async Task ProcessReimbursementSearchViewModelAsync()
        {
            var AssetDatarow = 0;
            try
            {
                // AssetDatarow is set right after the read, so a crash report shows how many
                // assets were cached. It shows 0 if the read itself failed.
                var AssetData = Barrel.Current.Get<List<Asset>>(key: "ReimbursementAssetData");
                AssetDatarow = AssetData.Count();
                var AssetProgram = AssetData.Where(a => a.AssetType == "Program");
                // The bookmarks are fetched once for the whole list. Each asset is then checked
                // against them by AssetId, so the cost grows with programs times bookmarks.
                var Bookmarks = await App.LocalDB.GetBookmarksList();
                foreach (var asset in AssetProgram)
                {
                    // Unlike the drug and bookmark loaders, Description is left exactly as cached,
                    // with any tags and entities kept.
                    asset.ProgramName = EntityToUnicode(StripTagsRegexCompiled(asset.ProgramName));
                    var isBookmarked = Bookmarks.Any(a => a.AssetId == asset.AssetId);
                    asset.IsBookmark = isBookmarked;
                    var res = new ReimbursementListItem
                    {
                        AssetItem = asset,
                        CompanyItem = asset.Company
                    };
                    // Every program is added whether or not it is bookmarked; IsBookmark carries
                    // the state for the row.
                    SearchResults.Add(res);
                }
            }
            catch (Exception ex)
            {
                Microsoft.AppCenter.Crashes.Crashes.TrackError(ex, new System.Collections.Generic.Dictionary<string, string>
                {
                    {
                       "Page", "ReimbursementSearchViewModel"
                    },
                    {"Where","ProcessReimbursementSearchViewModelAsync" },
                    {
                        "AssetDatarow",Convert.ToString(AssetDatarow)
                    }
                });
            }
        }
        #endregion

        /// <summary>
        /// The lazy "&lt;.*?&gt;" removes each tag on its own: "&lt;p&gt;Fund&lt;/p&gt;" becomes
        /// "Fund". A tag that spans a newline is kept.
        /// </summary>
        public string StripTagsRegexCompiled(string source)
        {
            Regex _htmlRegex = new Regex("<.*?>", RegexOptions.Compiled);
            return _htmlRegex.Replace(source, string.Empty);
        }
        /// <summary>
        /// Matches lowercase named entities of 2 to 5 letters and keeps those that decode to one
        /// character. For example, "&amp;eacute;" becomes "é", while "&amp;#8211;" and "&amp;AMP;"
        /// stay as they are.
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
