using System;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Text;
using System.Threading.Tasks;
using AndroidHost;
using Microsoft.AspNetCore.Builder;
using PCLAppConfig;
using ReimbursementApp;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace ReimbursementApp.Tests
{
    /// <summary>
    /// The mobile API stand-in on its own port and data folder, and the app's App.config pointed at
    /// it, shared by all tests; each test starts from a fresh copy of the sample data.
    /// </summary>
    public static class Server
    {
        public static readonly string Data = Path.Combine(Path.GetTempPath(), "reimbursement-tests-" + Guid.NewGuid().ToString("N"), "data");
        static readonly Lazy<WebApplication> App = new Lazy<WebApplication>(Start);

        static WebApplication Start()
        {
            var app = MobileApi.MobileApiServer.Create(new[] { "--urls=http://127.0.0.1:0", "--DataFolder=" + Data, "--ApiKey=sample-mobile-key" });
            app.StartAsync().GetAwaiter().GetResult();
            var config = File.ReadAllText(Path.Combine(AppContext.BaseDirectory, "App.config")).Replace("http://localhost:5080", app.Urls.First());
            ConfigurationManager.Initialise(new MemoryStream(Encoding.UTF8.GetBytes(config)));
            return app;
        }

        public static void Reset()
        {
            _ = App.Value;
            if (Directory.Exists(Data))
            {
                Directory.Delete(Data, true);
            }
            CopyFolder(Path.Combine(AppContext.BaseDirectory, "data"), Data);
        }

        public static void Write(string file, string text, DateTime? lastWrite = null)
        {
            File.WriteAllText(Path.Combine(Data, file), text);
            File.SetLastWriteTimeUtc(Path.Combine(Data, file), lastWrite ?? DateTime.UtcNow);
        }

        public static string[] Tracking() =>
            File.Exists(Path.Combine(Data, "tracking.log")) ? File.ReadAllLines(Path.Combine(Data, "tracking.log")) : new string[0];

        static void CopyFolder(string from, string to)
        {
            Directory.CreateDirectory(to);
            foreach (var file in Directory.GetFiles(from))
            {
                File.Copy(file, Path.Combine(to, Path.GetFileName(file)));
            }
            foreach (var folder in Directory.GetDirectories(from))
            {
                CopyFolder(folder, Path.Combine(to, Path.GetFileName(folder)));
            }
        }
    }

    /// <summary>
    /// A phone with the app installed in its own storage folder, started as the launcher does.
    /// </summary>
    public sealed class Phone
    {
        public Phone(string storage = null)
        {
            Storage = storage ?? Path.Combine(Path.GetTempPath(), "reimbursement-phone-" + Guid.NewGuid().ToString("N"));
        }

        public string Storage { get; }

        public AndroidDevice Device { get; private set; }

        public static Phone New()
        {
            Server.Reset();
            return new Phone();
        }

        /// <summary>
        /// Starts the app in a new process as far as the app can tell: its local database handle
        /// is dropped, as it is when Android starts the app again.
        /// </summary>
        public string Start(bool online = true)
        {
            typeof(App).GetField("database", BindingFlags.NonPublic | BindingFlags.Static).SetValue(null, null);
            Device = new AndroidDevice(Storage);
            if (!online)
            {
                Device.Do("network off");
            }
            return Device.Start(typeof(SplashActivity).Assembly);
        }

        /// <summary>
        /// A new install that chose a user type and collected the data.
        /// </summary>
        public static Phone Onboarded(string userType = "Patient or Caregiver")
        {
            var phone = New();
            phone.Start();
            phone.Tap(userType);
            return phone;
        }

        public string Tap(string text) => Device.Tap(text);

        public string Do(string command) => Device.Do(command);

        public string Menu(string row)
        {
            Do("menu");
            return Tap(row);
        }

        public T Db<T>(Func<DB.LocalDatabase, Task<T>> query) => query(App.LocalDB).GetAwaiter().GetResult();
    }
}
