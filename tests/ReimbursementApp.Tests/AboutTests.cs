using System.Linq;
using Xunit;

namespace ReimbursementApp.Tests
{
    public class AboutTests
    {
        [Theory]
        [InlineData("About App", "This app lists reimbursement and patient assistance resources")]
        [InlineData("About SOLVATIA", "SOLVATIA is a fictional alliance of cancer centers")]
        [InlineData("App Support", "Questions or problems with the app?")]
        public void ThePageShowsItsContentAndItsSegmentsOpenTheSearch(string row, string text)
        {
            // Phone.Onboarded() returns a phone past the user-type choice, so each menu row can be
            // opened directly.
            var phone = Phone.Onboarded();

            Assert.Contains(text, phone.Menu(row));

            // Every About page carries the same segment control, and it opens the search with Drug
            // Name selected.
            var screen = phone.Tap("( ) Drug Name");
            Assert.Contains("(o) Drug Name", screen);
            Assert.Contains("] Afelumab", screen);
        }

        [Fact]
        public void TheStoredCopyIsUpdatedInPlaceAndShownOffline()
        {
            var phone = Phone.Onboarded();
            // The first visit stores a copy of the page, so the write below tests an update rather
            // than a first insert.
            phone.Menu("About App");

            Server.Write("pages/711.html", "<p>New about text</p>");
            Assert.Contains("New about text", phone.Menu("About App"));
            // One row for page 711 shows the newer server copy replaced the stored one instead of
            // adding a second.
            Assert.Single(phone.Db(db => db.GetPageContentListAsync()), c => c.PageId == 711);

            // Offline, the stored copy is shown and the server's newer text is never fetched.
            phone.Do("network off");
            Server.Write("pages/711.html", "<p>Text the phone cannot reach</p>");
            Assert.Contains("New about text", phone.Menu("About App"));
        }

        [Fact]
        public void APageNeverStoredAsksForTheInternetOffline()
        {
            // This page was never opened online, so there is no stored copy to fall back on.
            var phone = Phone.Onboarded();
            phone.Do("network off");

            Assert.Contains("Please connect to the internet!", phone.Menu("App Support"));
        }
    }
}
