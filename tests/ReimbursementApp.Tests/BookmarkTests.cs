/*
 * Checks bookmarking from the search results through My Bookmarks. A white star (#FFFFFF) on a
 * result adds a bookmark, and the blue star (#3E7DC5) that a bookmarked result shows removes it.
 * My Bookmarks keeps the search segments but lists only the bookmarked assets of each segment. A
 * second test loads the bookmark view model directly to check that one bookmarked asset yields one
 * result.
 */
using System.Linq;
using System.Text.RegularExpressions;
using ReimbursementApp.DB.Dto;
using ReimbursementApp.ViewModels;
using Xunit;

namespace ReimbursementApp.Tests
{
    public class BookmarkTests
    {
        /// <summary>
        /// Counts literal, non-overlapping occurrences; Regex.Escape keeps characters such as #, (
        /// or ] in the text from acting as pattern syntax.
        /// </summary>
        static int Count(string screen, string text) => Regex.Matches(screen, Regex.Escape(text)).Count;

        [Fact]
        public void MyBookmarksListsOnlyTheBookmarkedAssetsOfEachSegment()
        {
            var phone = Phone.Onboarded();
            Assert.Contains("(empty list)", phone.Menu("My Bookmarks"));
            phone.Menu("Home");
            phone.Tap("Search by Drug Name");
            // Tapping a white star bookmarks that result; a bookmarked result shows the star as
            // #3E7DC5 instead.
            phone.Tap("★ #FFFFFF");
            phone.Tap("( ) Reimbursement");
            phone.Tap("Access Point by Norvance");
            phone.Tap("★ #FFFFFF");

            var screen = phone.Menu("My Bookmarks");
            Assert.Contains("(o) Cancer Type", screen);
            // Each name appears exactly once, so the list shows no duplicate rows for a bookmarked
            // asset.
            Assert.Equal(1, Count(screen, "Afelumab"));
            Assert.Equal(1, Count(screen, "Access Point by Norvance"));
            Assert.DoesNotContain("Capritrel", screen);

            screen = phone.Tap("( ) Drug Name");
            Assert.Contains("Afelumab", screen);
            Assert.DoesNotContain("Access Point by Norvance", screen);
            Assert.Contains("(the browser opens https://afelumab.example)", phone.Tap("] Afelumab"));
            // Opening a bookmarked asset's link also records exactly one tracking call on the
            // server.
            Assert.Single(Server.Tracking());

            screen = phone.Tap("( ) Reimbursement");
            Assert.Contains("Access Point by Norvance", screen);
            Assert.DoesNotContain("Afelumab", screen);
            Assert.Contains("★ #FFFFFF", phone.Tap("★ #3E7DC5"));
            // Removing the Norvance bookmark leaves only the earlier one, asset 3, which was
            // Afelumab.
            Assert.Equal(3, Assert.Single(phone.Db(db => db.GetBookmarksList())).AssetId);

            phone.Menu("My Bookmarks");
            Assert.DoesNotContain("Access Point by Norvance", phone.Tap("( ) Reimbursement"));
        }

        [Fact]
        public void AnAssetUnderTwoDiseasesIsListedOnce()
        {
            var phone = Phone.Onboarded();
            phone.Db(db => db.InsertBookmarkAsync(new BookmarksDto { AssetId = 3 }));
            var model = new BookmarkViewModel();

            // Blocks on the load so SearchResults is filled before it is checked.
            model.ProcessBookmarkViewModel().GetAwaiter().GetResult();

            Assert.Equal(3, Assert.Single(model.SearchResults).AssetItem.AssetId);
        }
    }
}
