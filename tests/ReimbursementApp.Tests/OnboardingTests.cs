/*
 * Checks what a start does with and without a network connection and with prior data. A new phone
 * first shows the onboarding choices, or a connection error that Try Again clears once the network
 * is on. Picking a user type stores it, downloads the pages, lists and map, and opens the main
 * screen. Later starts skip onboarding and read stored data offline. They also keep whichever page
 * copy is newer and leave the cached lists alone when the server sends unreadable data.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using MonkeyCache.FileStore;
using ReimbursementApp.Model;
using Xunit;

namespace ReimbursementApp.Tests
{
    public class OnboardingTests
    {
        [Fact]
        public void TheLauncherStartsTheOnboardingPageOnItsPaintedBackground()
        {
            var screen = Phone.New().Start();

            Assert.Contains("Welome to the SOLVATIA Reimbursement Resource App", screen);
            Assert.Contains("< I am a Patient or Caregiver >", screen);
            Assert.Contains("< I am a Physician or Provider >", screen);
            Assert.Contains("< I am a Payer or Case Manager >", screen);
            // The painted background is a vertical gradient, reported by its top and bottom
            // colors.
            Assert.Contains("#ff86cdea at the top, #ff193054 at the bottom", screen);
        }

        [Fact]
        public void FirstRunOnlineStoresTheUserTypeCollectsTheDataAndOpensTheMainScreen()
        {
            var phone = Phone.New();
            phone.Start();

            var screen = phone.Tap("I am a Physician or Provider");

            Assert.Contains("Welcome to SOLVATIA Reimbursement", screen);
            Assert.Contains("Search by Drug Name", screen);
            // The choice is kept in two places: the database setting and the Barrel cache key
            // UserType.
            Assert.Equal("Physician", phone.Db(db => db.GetCustomerSetting()).CustomerType);
            Assert.Equal("Physician", Barrel.Current.Get<string>("UserType"));
            // Exactly these four page ids are stored at first run; they are sorted here so the
            // storing order does not matter.
            Assert.Equal(new[] { 710, 713, 726, 727 }, phone.Db(db => db.GetPageContentListAsync()).Select(c => c.PageId).OrderBy(id => id));
            Assert.Equal("false", Barrel.Current.Get<string>("Bookmark"));
            Assert.Equal(5, Barrel.Current.Get<List<MemberInstitution>>("MemberInstitutionList").Count);
            Assert.Equal(8, Barrel.Current.Get<List<Asset>>("ReimbursementAssetData").Count);
            Assert.Equal(3, Barrel.Current.Get<List<Reimbursement>>("ReimbursementDiseaseData").Count);
            // The member map is saved under Documents in this phone's storage folder.
            Assert.True(File.Exists(Path.Combine(phone.Storage, "Documents", "solvatiaMapDynamic.png")));
            Assert.Contains("[x]  Physician or Provider", phone.Do("menu"));
        }

        [Fact]
        public void FirstRunOfflineShowsTheConnectionErrorUntilTryAgainFindsTheNetwork()
        {
            var phone = Phone.New();

            var screen = phone.Start(online: false);
            Assert.Contains("Connection Error", screen);
            Assert.DoesNotContain("I am a Patient", screen);

            phone.Do("network on");
            // Try Again works here because the network was switched on just before.
            screen = phone.Tap("Try Again");
            Assert.Contains("< I am a Patient or Caregiver >", screen);
            Assert.DoesNotContain("Connection Error", screen);
        }

        [Fact]
        public void LaterStartsOpenTheMainScreenOnlineAndOffline()
        {
            var phone = Phone.Onboarded();

            var screen = phone.Start();
            Assert.DoesNotContain("I am a Patient", screen);
            Assert.Contains("Welcome to SOLVATIA Reimbursement", screen);

            // Offline, the cached lists still feed the drug search.
            screen = phone.Start(online: false);
            Assert.Contains("Welcome to SOLVATIA Reimbursement", screen);
            Assert.Contains("Afelumab", phone.Tap("Search by Drug Name"));
        }

        [Fact]
        public void StartsKeepTheNewerOfTheStoredAndTheServerContent()
        {
            var phone = Phone.Onboarded();

            // The server copy is dated a year back, so the stored copy, being newer, stays on
            // screen.
            Server.Write("pages/710.html", "<p>Older welcome</p>", DateTime.UtcNow.AddYears(-1));
            Assert.DoesNotContain("Older welcome", phone.Start());

            Server.Write("pages/710.html", "<p>Newer welcome</p>");
            Assert.Contains("Newer welcome", phone.Start());
            // The newer server copy replaces the stored row for page 710 rather than adding a
            // second one.
            Assert.Single(phone.Db(db => db.GetPageContentListAsync()), c => c.PageId == 710);
        }

        [Fact]
        public void AFailedServerAnswerLeavesTheCachedListsAsTheyWere()
        {
            var phone = Phone.Onboarded();
            // Unparsable data for all three lists makes the refresh at the next start fail.
            Server.Write("assets.json", "not json");
            Server.Write("diseases.json", "not json");
            Server.Write("member-institutions.json", "not json");

            phone.Start();

            Assert.Equal(8, Barrel.Current.Get<List<Asset>>("ReimbursementAssetData").Count);
            Assert.Equal(3, Barrel.Current.Get<List<Reimbursement>>("ReimbursementDiseaseData").Count);
            Assert.Equal(5, Barrel.Current.Get<List<MemberInstitution>>("MemberInstitutionList").Count);

            // Each service call reports Status.Exception for the unparsable data rather than
            // throwing.
            var service = new Services.ReimbursementService();
            Assert.Equal(Status.Exception, service.GetAssetList().Status);
            Assert.Equal(Status.Exception, service.GetReimbursementDiseaseList().Status);
            Assert.Equal(Status.Exception, service.GetReimbursementByDrugs().Status);
        }
    }
}
