/*
 * A launcher activity shows the splash theme, starts MainActivity, then finishes itself so it does
 * not stay on the back stack.
 */
using Android.App;
using Android.Content;
using Xamarin.Forms.Platform.Android;

[Activity(Label = "SOLVATIA Reimbursement Resource App", Theme = "@style/SplashTheme", MainLauncher = true)]
public class SplashActivity : FormsAppCompatActivity
{
    protected override void OnCreate(Android.OS.Bundle savedInstanceState)
    {
        base.OnCreate(savedInstanceState);
        Intent intent = new Intent(this, typeof(ReimbursementApp.Droid.MainActivity));
        // ClearTop together with SingleTop reuses a running MainActivity rather than stacking
        // another.
        intent.AddFlags(ActivityFlags.ClearTop);
        intent.AddFlags(ActivityFlags.SingleTop);
        StartActivity(intent);
        Finish();
    }
}
