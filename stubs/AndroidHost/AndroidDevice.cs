// Part of the Android device stand-in: starts the app's launcher activity on the UI thread, runs
// the commands a person gives and prints the screen after the app settles.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Text.RegularExpressions;
using Android.App;
using Android.Content;
using Xamarin.Essentials;
using Xamarin.Forms;

namespace AndroidHost
{
    public sealed class AndroidDevice
    {
        const string Help = "commands: tap N, type TEXT, back, menu, network off, network on, quit";
        static readonly TimeSpan Quiet = TimeSpan.FromMilliseconds(200);
        static readonly TimeSpan Limit = TimeSpan.FromSeconds(30);

        readonly Screen screen = new Screen();
        readonly List<string> notices = new List<string>();
        Application application;
        Page shownPage;

        /// <summary>
        /// The app's storage (database, cache, documents) lives in the given folder, as in an
        /// Android app's files folder; a new folder is a new install.
        /// </summary>
        public AndroidDevice(string storageFolder)
        {
            Storage = Path.GetFullPath(storageFolder);
            // The app's application-data folder is the storage folder, its documents folder the
            // Documents folder in it.
            Directory.CreateDirectory(Path.Combine(Storage, "Documents"));
            Environment.SetEnvironmentVariable("HOME", Storage);
            Environment.SetEnvironmentVariable("XDG_DATA_HOME", Storage);
            Environment.SetEnvironmentVariable("XDG_CONFIG_HOME", null);
            DeviceSide.NetworkAccess = NetworkAccess.Internet;
            DeviceSide.OpenUri = uri => notices.Add("(the browser opens " + uri.OriginalString + ")");
            DeviceSide.ComposeEmail = message => notices.Add(
                $"(the mail app opens: to \"{string.Join(", ", message.To ?? new List<string>())}\", subject \"{message.Subject}\", {message.BodyFormat} body \"{message.Body}\")");
            Current = this;
        }

        public static AndroidDevice Current { get; private set; }

        public UiLoop Loop { get; } = new UiLoop();

        public string Storage { get; }

        /// <summary>
        /// The screen as last printed.
        /// </summary>
        public string Shown { get; private set; } = "";

        /// <summary>
        /// True once the app has left the screen (back from its first page, or quit).
        /// </summary>
        public bool Closed { get; private set; }

        /// <summary>
        /// Runs the app as a person would, with the network on or off: the screen is printed at
        /// the start and after each command read from the input, until quit or the end of the input.
        /// </summary>
        public static void Run(Assembly app, string storageFolder, bool online, TextReader input, TextWriter output)
        {
            var device = new AndroidDevice(storageFolder);
            DeviceSide.NetworkAccess = online ? NetworkAccess.Internet : NetworkAccess.None;
            output.WriteLine(device.Start(app));
            output.WriteLine(Help);
            string command;
            while (!device.Closed && (command = input.ReadLine()) != null && command.Trim() != "quit")
            {
                output.WriteLine(device.Do(command));
            }
        }

        /// <summary>
        /// Starts the app's MainLauncher activity, as Android does when the app's icon is tapped.
        /// </summary>
        public string Start(Assembly app)
        {
            var launcher = app.GetTypes().First(t => t.GetCustomAttribute<ActivityAttribute>()?.MainLauncher == true);
            StartActivity(new Intent(null, launcher));
            return Settle();
        }

        public string Do(string command)
        {
            var words = command.Trim().Split(new[] { ' ' }, 2);
            var rest = words.Length > 1 ? words[1] : "";
            switch (words[0])
            {
                case "tap" when int.TryParse(rest, out var n) && n >= 1 && n <= screen.Actions.Count:
                    Loop.Post(_ => screen.Actions[n - 1](), null);
                    break;
                case "type" when Descendants(shownPage).OfType<Entry>().FirstOrDefault(e => e.IsVisible) is Entry entry:
                    Loop.Post(_ => entry.Text = rest, null);
                    break;
                case "back":
                    Loop.Post(_ =>
                    {
                        if (!application.MainPage.SendBackButtonPressed())
                        {
                            notices.Add("(back left the app)");
                            Close();
                        }
                    }, null);
                    break;
                case "menu" when application?.MainPage is MasterDetailPage menuPage:
                    Loop.Post(_ => menuPage.IsPresented = !menuPage.IsPresented, null);
                    break;
                case "network" when rest == "off" || rest == "on":
                    DeviceSide.NetworkAccess = rest == "on" ? NetworkAccess.Internet : NetworkAccess.None;
                    notices.Add("(network " + rest + ")");
                    break;
                default:
                    notices.Add("(" + Help + ")");
                    break;
            }
            return Settle();
        }

        /// <summary>
        /// Taps the number that stands last before the text, on the first line of the screen that
        /// holds it.
        /// </summary>
        public string Tap(string text)
        {
            var line = Shown.Split('\n').First(l => l.Contains(text));
            var before = line.Substring(0, line.IndexOf(text) + text.Length);
            return Do("tap " + Regex.Matches(before, "\\[(\\d+)\\]").Cast<Match>().Last().Groups[1].Value);
        }

        internal void StartActivity(Intent intent)
        {
            Loop.Post(_ => ((Activity)Activator.CreateInstance(intent.Type)).PerformCreate(null), null);
        }

        internal void LoadApplication(Application app)
        {
            application = app;
        }

        internal void Close()
        {
            Closed = true;
        }

        /// <summary>
        /// Waits until the app has done what it started, tells pages when they appear, and prints
        /// the screen with what the device opened since the last print.
        /// </summary>
        string Settle()
        {
            Loop.Settle(Quiet, Limit);
            var page = application?.MainPage is MasterDetailPage main ? main.Detail : application?.MainPage;
            if (page != shownPage)
            {
                Loop.Post(_ =>
                {
                    shownPage?.SendDisappearing();
                    page?.SendAppearing();
                }, null);
                shownPage = page;
                Loop.Settle(Quiet, Limit);
            }
            var drawn = "";
            Loop.Send(_ => drawn = application?.MainPage == null ? "(nothing shown)" : screen.Draw(application.MainPage), null);
            Shown = string.Join(Environment.NewLine, notices.Append(drawn)) + Environment.NewLine + "----";
            notices.Clear();
            return Shown;
        }

        static IEnumerable<Element> Descendants(Element root)
        {
            if (root == null)
            {
                yield break;
            }
            yield return root;
            foreach (var descendant in root.LogicalChildren.SelectMany(Descendants))
            {
                yield return descendant;
            }
        }
    }
}
