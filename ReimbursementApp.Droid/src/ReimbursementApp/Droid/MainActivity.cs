/*
 * Starts the Xamarin.Forms Android app by setting the tab and toolbar layouts, initialising Forms,
 * loading app settings once, starting App Center analytics, crash and push services with a key
 * from those settings, then loading the shared App.
 */
using PCLAppConfig;
using PCLAppConfig.FileSystemStream;
using Android.App;
using Android.Content.PM;
using Android.OS;
using Microsoft.AppCenter;
using Microsoft.AppCenter.Analytics;
using Microsoft.AppCenter.Crashes;
using Microsoft.AppCenter.Push;
using Xamarin.Essentials;
using Xamarin.Forms;
using Xamarin.Forms.Platform.Android;

namespace ReimbursementApp.Droid
{
    [Activity(Label = "ReimbursementApp", Icon = "@drawable/App_Icon", Theme = "@style/MainTheme", MainLauncher = false, ConfigurationChanges = ConfigChanges.ScreenSize | ConfigChanges.Orientation, ScreenOrientation = ScreenOrientation.Portrait)]

    public class MainActivity : FormsAppCompatActivity
    {
        protected override void OnCreate(Bundle savedInstanceState)
        {
            // These layouts are set before base.OnCreate runs, in the usual Forms activity order.
            TabLayoutResource = Resource.Layout.Tabbar;
            ToolbarResource = Resource.Layout.Toolbar;


            base.OnCreate(savedInstanceState);
            Forms.Init(this, savedInstanceState);
            if (ConfigurationManager.AppSettings == null)
            {
                // Only needs to be done once in the app
                ConfigurationManager.Initialise(PortableStream.Current);
            }
            // The AppCenterAndroid setting must exist in the settings loaded above, and App Center
            // is started before the shared App loads.
            AppCenter.Start(ConfigurationManager.AppSettings["AppCenterAndroid"],
            typeof(Analytics), typeof(Crashes), typeof(Push));
            Crashes.GetLastSessionCrashReportAsync();
            LoadApplication(new App());
        }

    }


}
