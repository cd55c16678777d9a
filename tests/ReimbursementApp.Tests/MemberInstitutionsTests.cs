/*
 * Checks the member institutions page and the map download behind it. The first test reads the
 * page online through About SOLVATIA, then again from the menu after an offline restart. The
 * second test does not use the phone UI. It starts a local web server whose file endpoint sends a
 * misleading Content-Disposition header, points the app configuration at it, and calls
 * CommonService directly. It then restores the configuration in finally so later tests reach the
 * usual server again.
 */
using System.IO;
using System.Linq;
using System.Text;
using AndroidHost;
using Microsoft.AspNetCore.Builder;
using Microsoft.AspNetCore.Http;
using PCLAppConfig;
using ReimbursementApp.Model;
using ReimbursementApp.Services;
using Xunit;

namespace ReimbursementApp.Tests
{
    public class MemberInstitutionsTests
    {
        [Fact]
        public void ThePageShowsTheMapAndTheInstitutionsByNameOnlineAndOffline()
        {
            var phone = Phone.Onboarded();
            phone.Menu("About SOLVATIA");

            var screen = phone.Tap("View Member Institutions");
            Assert.Contains("(image solvatiaMapDynamic.png)", screen);
            Assert.DoesNotContain("(busy...)", screen);
            var names = new[] { "Ashford", "Eastvale", "Northgate", "Riverbend", "Westmoor" }.Select(name => screen.IndexOf(name)).ToList();
            Assert.DoesNotContain(-1, names);
            // names holds each name's position on the screen, so equality with its sorted copy
            // means alphabetical order: positions 10, 40, 70 pass, while 40, 10, 70 fail.
            Assert.Equal(names.OrderBy(i => i), names);
            Assert.Contains("(the browser opens https://www.members.example/Members/Profiles/Default.aspx?MemberId=5)", phone.Tap("Eastvale Medical Center"));

            // The offline restart still shows the map and the list, which can only come from what
            // the device already holds.
            phone.Start(online: false);
            screen = phone.Menu("Member Institutions");
            Assert.Contains("(image solvatiaMapDynamic.png)", screen);
            Assert.Contains("Westmoor Oncology Hospital", screen);
        }

        [Fact]
        public void TheMapDownloadStaysInTheDocumentsFolderAndChecksTheSize()
        {
            Server.Reset();
            // The AndroidDevice is built on this phone's storage folder, which the assertions
            // below then search for the written file.
            var storage = new Phone().Storage;
            new AndroidDevice(storage);
            // Port 0 lets the OS pick a free port; files.Urls.First() gives the bound address once
            // StartAsync has run.
            var files = WebApplication.Create(new[] { "--urls=http://127.0.0.1:0" });
            files.MapGet("/api/Common/GetFileFromFileManager/{key}", async (HttpContext context) =>
            {
                // The header names a file two folders up and claims 99 bytes while the body sends
                // 3, so one answer tests both the name handling and the size check.
                context.Response.Headers["Content-Disposition"] = "attachment; filename=\"../../map.png\"; size=99";
                await context.Response.Body.WriteAsync(new byte[] { 1, 2, 3 });
            });
            files.StartAsync().GetAwaiter().GetResult();
            // Keeps the configured API address for the restore in finally; the key is restored to
            // the fixed sample value rather than to a value read here.
            var settings = ConfigurationManager.AppSettings["MobileApiUrl"];
            ConfigurationManager.Initialise(new MemoryStream(Encoding.UTF8.GetBytes(
                $"<configuration><appSettings><add key=\"MobileApiUrl\" value=\"{files.Urls.First()}\"/><add key=\"MobileAppsApiKey\" value=\"k\"/></appSettings></configuration>")));
            try
            {
                var answer = new CommonService().GetFileFromFileManagerAsync(1).GetAwaiter().GetResult();

                // With 3 bytes received against a declared 99 the call answers UnknownIssue, yet
                // the 3 bytes are still written as Documents/map.png with the ../ parts dropped,
                // and nothing lands at the storage root.
                Assert.Equal(Status.UnknownIssue, answer.Status);
                Assert.Equal(3, new FileInfo(Path.Combine(storage, "Documents", "map.png")).Length);
                Assert.False(File.Exists(Path.Combine(storage, "map.png")));
            }
            finally
            {
                ConfigurationManager.Initialise(new MemoryStream(Encoding.UTF8.GetBytes(
                    $"<configuration><appSettings><add key=\"MobileApiUrl\" value=\"{settings}\"/><add key=\"MobileAppsApiKey\" value=\"sample-mobile-key\"/></appSettings></configuration>")));
                files.StopAsync().GetAwaiter().GetResult();
            }
        }
    }
}
