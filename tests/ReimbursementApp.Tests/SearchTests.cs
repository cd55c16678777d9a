using System.Collections.Generic;
using System.Linq;
using ReimbursementApp.DB.Dto;
using ReimbursementApp.ViewModels;
using Xamarin.Forms;
using Xunit;

namespace ReimbursementApp.Tests
{
    public class SearchTests
    {
        [Fact]
        public void HomeOpensItsLinksAndTheMemberInstitutions()
        {
            var phone = Phone.Onboarded();

            Assert.Contains("(the browser opens https://www.cancer-network.example/)", phone.Tap("SOLVATIA.ORG"));
            Assert.Contains("(the browser opens https://www.cancer-network.example/patients/guidelines/cancers.aspx)", phone.Tap("SOLVATIA Guidelines for Patients"));
            Assert.Contains("Ashford Regional Cancer Network", phone.Tap("SOLVATIA Member Institutions"));
        }

        [Fact]
        public void CancerTypeListsCollapsedDiseasesThatExpandAndFilterByName()
        {
            var phone = Phone.Onboarded();

            var screen = phone.Tap("Search by Cancer Type");
            Assert.Contains("▸  Breast Cancer", screen);
            Assert.Contains("▸  Lymphoma", screen);
            // Groups start collapsed, so drug rows under a disease are absent until its header is
            // tapped.
            Assert.DoesNotContain("Afelumab", screen);

            screen = phone.Tap("Lung Cancer");
            Assert.Contains("▾  Lung Cancer", screen);
            Assert.Contains("Afelumab", screen);
            Assert.Contains("Norvance Biologics", screen);
            Assert.Contains("555-0103", screen);
            Assert.Contains("Monoclonal antibody given by infusion", screen);
            // Walks the logical tree depth-first, yielding each element before its descendants, so
            // any control on the current page can be found.
            IEnumerable<Element> Tree(Element e) => new[] { e }.Concat(((IElementController)e).LogicalChildren.SelectMany(Tree));
            // The cell holding the phone number must put its labels on four distinct grid rows, so
            // no two fields share a line.
            var cell = Tree(Application.Current.MainPage).OfType<Grid>().First(g => g.Children.OfType<Label>().Any(l => l.Text == "555-0103"));
            Assert.Equal(4, cell.Children.OfType<Label>().Select(Grid.GetRow).Distinct().Count());

            // The filter ignores case: "LYM" keeps Lymphoma and drops Lung Cancer.
            screen = phone.Do("type LYM");
            Assert.Contains("Lymphoma", screen);
            Assert.DoesNotContain("Lung Cancer", screen);
            // Typing nothing clears the filter and brings every group back.
            Assert.Contains("Breast Cancer", phone.Do("type"));
        }

        [Fact]
        public void DrugNameListsTheDrugsByNameAndFiltersThem()
        {
            var phone = Phone.Onboarded();

            var screen = phone.Tap("Search by Drug Name");
            // Each name is looked up with the "] " row prefix so it matches a list row. An index
            // of -1 means a drug is missing, and the indices must already be in ascending order,
            // which proves alphabetical display.
            var order = new[] { "Afelumab", "Capritrel", "Yvelaxin", "Zentorib ®" }.Select(name => screen.IndexOf("] " + name)).ToList();
            Assert.DoesNotContain(-1, order);
            Assert.Equal(order.OrderBy(i => i), order);
            Assert.DoesNotContain("Quellara CareBridge", screen);

            // Lowercase "zen" still matches "Zentorib ®".
            screen = phone.Do("type zen");
            Assert.Contains("Zentorib ®", screen);
            Assert.DoesNotContain("Afelumab", screen);
        }

        [Fact]
        public void ProgramsShowTheirHtmlAndATappedLinkIsTrackedAndOpened()
        {
            var phone = Phone.Onboarded();

            var screen = phone.Tap("Search by Reimbursement or Assistance Program");
            Assert.Contains("▸  Access Point by Norvance", screen);
            Assert.Contains("▸  Quellara CareBridge", screen);

            screen = phone.Tap("Access Point by Norvance");
            Assert.Contains("Free drug for eligible uninsured patients", screen);

            // Tapping a link inside the program's HTML both opens the browser and posts exactly
            // one tracking record, for asset 4.
            screen = phone.Tap("how to apply");
            Assert.Contains("(the browser opens https://accesspoint.norvance.example/apply)", screen);
            Assert.Contains("\"AssetId\":4", Assert.Single(Server.Tracking()));
        }

        [Fact]
        public void TheSegmentsSwitchTheListAndTheTitle()
        {
            var phone = Phone.Onboarded();
            phone.Tap("Search by Cancer Type");

            // "( )" marks an unselected segment and "(o)" the selected one.
            var screen = phone.Tap("( ) Drug Name");
            Assert.Contains("(o) Drug Name", screen);
            Assert.Contains("] Capritrel", screen);

            screen = phone.Tap("( ) Reimbursement");
            Assert.Contains("Reimbursement or Assistance Program", screen);
            Assert.Contains("▸  Meridian Patient Assist", screen);
            Assert.DoesNotContain("Capritrel", screen);
        }

        [Fact]
        public void TheStarTogglesTheStoredBookmark()
        {
            var phone = Phone.Onboarded();
            phone.Tap("Search by Drug Name");

            // A white star means not bookmarked and a blue star means bookmarked. Tapping one
            // stores a single bookmark for asset 3, and tapping the blue star removes it.
            Assert.Contains("★ #0000FF", phone.Tap("★ #FFFFFF"));
            Assert.Equal(3, Assert.Single(phone.Db(db => db.GetBookmarksList())).AssetId);

            Assert.DoesNotContain("★ #0000FF", phone.Tap("★ #0000FF"));
            Assert.Empty(phone.Db(db => db.GetBookmarksList()));
        }

        [Fact]
        public void AProgramNameIsTrackedAndOpensTheAssetUrl()
        {
            var phone = Phone.Onboarded();
            phone.Tap("Search by Drug Name");

            // Asset 3 is Afelumab. Its tracking record carries the device, the asset, the chosen
            // user type and a log date starting with the century digits "20".
            Assert.Contains("(the browser opens https://afelumab.example)", phone.Tap("] Afelumab"));
            var record = Assert.Single(Server.Tracking());
            Assert.Contains("\"DeviceType\":\"Android - Phone\"", record);
            Assert.Contains("\"DeviceModel\":\"Text Screen Phone\"", record);
            Assert.Contains("\"AssetId\":3", record);
            Assert.Contains("\"UserType\":\"Patient\"", record);
            Assert.Contains("\"Logdate\":\"20", record);
        }

        [Fact]
        public void TrackingReadsGiveTheServerAnswerOrTheDefault()
        {
            Server.Reset();
            var url = PCLAppConfig.ConfigurationManager.AppSettings["MobileApiUrl"] + "/api/Common/GetAllMemberInstitutions/";
            var service = new Services.TrackingService();

            // The sample key returns the five member institutions. A wrong key yields null from
            // both read methods, with or without extra headers.
            Assert.Equal(5, service.GetTrackingResource<List<Model.MemberInstitution>>(url + "sample-mobile-key").Count);
            Assert.Null(service.GetTrackingResource<List<Model.MemberInstitution>>(url + "wrong-key", new Dictionary<string, string> { { "DeviceType", "Android - Phone" } }));
            Assert.Null(service.GetResource<List<Model.MemberInstitution>>(url + "wrong-key"));
        }

        [Fact]
        public void NamesAreCleanedOfTagsThenOfShortNamedEntities()
        {
            Server.Reset();
            var model = new SearchViewModel();

            // Tags are stripped first, so "<sup>&reg;</sup>" becomes "&reg;" and then "®", and
            // "&amp;" becomes "&". The numeric "&#169;" and the unknown named entity pass through
            // unchanged.
            Assert.Equal("Zentorib ® & &#169; &unknownentity;", model.EntityToUnicode(model.StripTagsRegexCompiled("Zentorib <sup>&reg;</sup> &amp; &#169; &unknownentity;")));
            // Escaped tags survive because stripping runs before decoding, which is what turns
            // "&lt;b&gt;" into "<b>".
            Assert.Equal("<b>kept</b>", model.EntityToUnicode(model.StripTagsRegexCompiled("&lt;b&gt;kept&lt;/b&gt;")));
        }

        [Fact]
        public void BookmarkStateIsMarkedFromTheStoredBookmarks()
        {
            var phone = Phone.Onboarded();
            // The bookmark is stored before the view model loads, so loading must pick it up from
            // the database.
            phone.Db(db => db.InsertBookmarkAsync(new BookmarksDto { AssetId = 3 }));
            var model = new SearchViewModel();

            model.ProcessSearchViewModelAsync().GetAwaiter().GetResult();

            // Exactly two results carry asset 3, and both are marked, while every other result
            // stays unmarked.
            Assert.All(model.SearchResults, item => Assert.Equal(item.AssetItem.AssetId == 3, item.AssetItem.IsBookmark));
            Assert.Equal(2, model.SearchResults.Count(item => item.AssetItem.IsBookmark));
        }
    }
}
