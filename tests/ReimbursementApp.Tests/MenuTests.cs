/*
 * Checks the side menu on an onboarded phone. Each row opens its page and closes the menu, and
 * each link row goes to the launcher with its web or market address. The user type acts as a
 * single choice, kept in one stored row across a restart, and the My Bookmarks star follows
 * whether a bookmark exists. Further tests cover Share App composing an HTML mail and Back
 * returning home from each detail page.
 */
using System.Linq;
using Xunit;

namespace ReimbursementApp.Tests
{
    public class MenuTests
    {
        [Fact]
        public void TheRowsOpenTheirPagesAndLinksAndCloseTheMenu()
        {
            var phone = Phone.Onboarded();

            // A hollow star beside My Bookmarks means no bookmark is stored; once one exists the
            // row shows ★ #FFFFFF.
            Assert.Contains("My Bookmarks  ☆", phone.Do("menu"));
            phone.Do("menu");
            foreach (var (row, shown) in new[] { ("My Bookmarks", "(empty list)"), ("About App", "About The SOLVATIA Reimbursement"), ("App Support", "Questions or problems"),
                ("About SOLVATIA", "View Member Institutions"), ("Member Institutions", "Ashford Regional Cancer Network"), ("Home", "Search by Cancer Type") })
            {
                var screen = phone.Menu(row);
                Assert.Contains(shown, screen);
                // The menu header is absent from the resulting screen, which shows that choosing
                // the row also closed the menu.
                Assert.DoesNotContain("=== menu ===", screen);
            }
            Assert.Contains("(the browser opens https://www.solvatia.org/patients)", phone.Menu("SOLVATIA.org/patient"));
            Assert.Contains("(the browser opens https://www.solvatia.org)", phone.Tap("SOLVATIA.org  (image link.png)"));
            Assert.Contains("(the browser opens market://details?id=org.solvatia.guidelines)", phone.Tap("Virtual library"));
            Assert.Contains("(the browser opens market://details?id=org.solvatia.patients)", phone.Tap("SOLVATIA Guidlines for Patients"));
        }

        [Fact]
        public void TheUserTypeIsOneChoiceKeptAcrossARestartAndTheStarFollowsTheBookmarks()
        {
            var phone = Phone.Onboarded("Patient or Caregiver");
            phone.Tap("Search by Drug Name");
            phone.Tap("★ #FFFFFF");

            var screen = phone.Menu("Physician or Provider");
            Assert.Contains("[x]  Physician or Provider", screen);
            Assert.Contains("[ ]  Patient or Caregiver", screen);
            // Choosing another type rewrites the stored setting: it now reads Physician, and the
            // next line shows the row count stays 1.
            Assert.Equal("Physician", Assert.Single(phone.Db(db => db.GetCustomerSetting().ContinueWith(t => new[] { t.Result }))).CustomerType);
            Assert.Equal(1, phone.Db(db => System.Threading.Tasks.Task.FromResult(db.GetCustomerSettingRowCount())));

            // After a restart the menu still marks the stored type and shows the filled star for
            // the earlier bookmark.
            phone.Start();
            screen = phone.Do("menu");
            Assert.Contains("[x]  Physician or Provider", screen);
            Assert.Contains("[ ]  Payer or Case Manager", screen);
            Assert.Contains("My Bookmarks  ★ #FFFFFF", screen);
        }

        [Fact]
        public void ShareAppComposesAnHtmlMailWithTheCachedTemplate()
        {
            var phone = Phone.Onboarded();

            var screen = phone.Menu("Share App");

            // The recipient list is empty and the body is HTML from the cached template; only the
            // start of the body is matched.
            Assert.Contains("(the mail app opens: to \"\", subject \"SOLVATIA Reimbursement Resource Application\", Html body \"<p>Hello,</p><p>I found the SOLVATIA Reimbursement app useful", screen);
        }

        [Fact]
        public void BackOnADetailPageShowsHome()
        {
            var phone = Phone.Onboarded();

            foreach (var row in new[] { "About App", "App Support", "About SOLVATIA", "My Bookmarks", "Member Institutions" })
            {
                phone.Menu(row);
                // Back from each detail page shows the main screen, recognised by its search
                // heading.
                Assert.Contains("Search by Cancer Type or Supportive Care Indication", phone.Do("back"));
            }
            phone.Tap("Search by Drug Name");
            Assert.Contains("Search by Cancer Type or Supportive Care Indication", phone.Do("back"));
        }
    }
}
