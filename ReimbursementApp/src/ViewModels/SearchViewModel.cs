/*
 * Turns the cached reimbursement list into flat search rows, one per asset, and provides a command
 * that logs an asset click and opens its link. Processing reads the cache and local bookmarks,
 * cleans the HTML out of asset text, marks bookmarks and asset kind, and appends rows to
 * SearchResults. Any exception stops the loop and is reported with the cached row count; rows
 * added before the exception stay.
 */
using ReimbursementApp.Model;
using ReimbursementApp.Services;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Text;
using System.Text.RegularExpressions;
using System.Threading.Tasks;
using System.Web;

namespace ReimbursementApp.ViewModels
{
    public class SearchViewModel
    {
        ReimbursementService service;

        public SearchViewModel()
        {
            service = new ReimbursementService();
            // The collection is created once here; processing only appends to it, so a second call
            // adds the rows again.
            SearchResults = new ObservableCollection<ReimbursementListItem>();

        }


        public async Task ProcessSearchViewModelAsync()
        {
            // This is declared outside the try so the catch can report it. It stays 0 if the
            // failure happens before counting.
            int reimbursementsDataRow = 0;
            try
            {
                var reimbursementsData = MonkeyCache.FileStore.Barrel.Current.Get<List<Reimbursement>>("ReimbursementDiseaseData");
                // A null cache result makes Count() throw, so the report shows a row count of 0.
                reimbursementsDataRow = reimbursementsData.Count();
                // Bookmarks are read once and matched by AssetId for every asset below.
                List<DB.Dto.BookmarksDto> bookmarksDto = await App.LocalDB.GetBookmarksList();

                foreach (var reimbursement in reimbursementsData)
                {
                    foreach (Asset asset in reimbursement.Assets)
                    {
                        asset.ProgramName = EntityToUnicode(StripTagsRegexCompiled(asset.ProgramName));

                        asset.IsBookmark = bookmarksDto.Any(a => a.AssetId == asset.AssetId);

                        // Any other asset type keeps its current IsProgram and IsDrug values and
                        // gets no further text cleanup.
                        switch (asset.AssetType)
                        {
                            case "Program":
                                asset.IsProgram = true;
                                asset.IsDrug = false;
                                // A null Company throws here and ends the whole loop.
                                asset.Company.CompanyName = EntityToUnicode(asset.Company.CompanyName);
                                break;
                            case "Drug":
                                asset.IsProgram = false;
                                asset.IsDrug = true;
                                asset.Description = EntityToUnicode(StripTagsRegexCompiled(asset.Description));
                                break;
                        }

                        // The sort key joins name and id, so disease "Asthma" with id 12 gives
                        // "Asthma:12", which keeps two diseases of the same name apart.
                        ReimbursementListItem reimbursementListItem = new ReimbursementListItem()
                        {
                            ReimbursementId = reimbursement.ReimbursementDiseaseId,
                            ReimbursementGroupSortOrder = string.Format("{0}:{1}",
                                                              reimbursement.ReimbursementDiseaseName,
                                                              reimbursement.ReimbursementDiseaseId),
                            AssetItem = asset,
                            ReimbursementDiseaseName = reimbursement.ReimbursementDiseaseName,
                            CompanyItem = asset.Company

                        };
                        SearchResults.Add(reimbursementListItem);
                    }
                }
            }
            catch (Exception ex)
            {

                Microsoft.AppCenter.Crashes.Crashes.TrackError(ex, new System.Collections.Generic.Dictionary<string, string>  {
                                   { "Page", "SearchViewModel" },
                                   { "Where", "ProcessSearchViewModelAsync" },
                                   { "ReimbursementDatarow", Convert.ToString(reimbursementsDataRow) }
                                   });
            }

        }

        public ObservableCollection<ReimbursementListItem> SearchResults { get; set; }

        /// <summary>
        /// The non-greedy pattern removes each tag separately, so "&lt;b&gt;Aid&lt;/b&gt; plan"
        /// becomes "Aid plan". A new Regex is built on every call, and a null source throws.
        /// </summary>
        public string StripTagsRegexCompiled(string source)
        {
            Regex tagsRegex = new Regex("<.*?>", RegexOptions.Compiled);
            return tagsRegex.Replace(source, string.Empty);
        }

        public string EntityToUnicode( string html)
        {
            Dictionary<string, string> entities = new Dictionary<string, string>();
            // This matches named entities of two to five lowercase letters, such as "&amp;".
            // Numeric forms such as "&#233;" are left alone.
            Regex regex = new Regex("(&[a-z]{2,5};)");

            foreach (Match entity in regex.Matches(html))
            {
                if (!entities.ContainsKey(entity.Value))
                {
                    string decodedEntity = HttpUtility.HtmlDecode(entity.Value);

                    // Only entities that decode to one character are kept. An unknown name such as
                    // "&abcd;" decodes to itself and is skipped, while "Tom &amp; Co" becomes "Tom
                    // & Co".
                    if (decodedEntity.Length == 1)
                    {
                        entities.Add(entity.Value, decodedEntity);
                    }
                }
            }

            foreach (var entity in entities)
                html = html.Replace(entity.Key, entity.Value);

            return html;
        }

        private static string EncodeNonAsciiCharacters(string value)
        {
            StringBuilder sb = new StringBuilder();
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
        public System.Windows.Input.ICommand UrlClickCommand
        {
            get
            {
                return new Xamarin.Forms.Command<Asset>(asset =>
                {
                    var userType = MonkeyCache.FileStore.Barrel.Current.Get<string>("UserType");

                    // DeviceType joins platform and idiom, for example "Android - Phone"; Logdate
                    // uses the device's local time.
                    Tracking tracking = new Tracking
                    {
                        DeviceType = string.Format("{0} - {1}", Xamarin.Essentials.DeviceInfo.Platform, Xamarin.Essentials.DeviceInfo.Idiom),
                        DeviceModel = Xamarin.Essentials.DeviceInfo.Model,
                        AssetId = asset.AssetId,
                        UserType = userType,
                        Logdate = DateTime.Now
                    };
                    var trackingService = new TrackingService();
                    // The returned task is not awaited, so the link opens without waiting for the
                    // tracking reply.
                    trackingService.SetTracking(tracking);

                    // new Uri throws for a null or relative URL before the launcher is called.
                    Xamarin.Essentials.Launcher.OpenAsync(new Uri(asset.Url));
                });
            }
        }

    }
}
