/*
 * Starts the app on the onboarding page after naming the MonkeyCache store, and shares one
 * LocalDatabase through LocalDB.
 */
using ReimbursementApp.Pages;
using System;
using System.IO;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using MonkeyCache.FileStore;
using ReimbursementApp.DB;

namespace ReimbursementApp
{
	public partial class App : Application
	{
        public App ()
		{
			InitializeComponent();
            // Set before any Barrel call, since MonkeyCache needs an application id.
            Barrel.ApplicationId = "ReimbursementApp";
            MainPage = new OnboardingPage();
        }

		protected override void OnStart ()
		{
		}

		protected override void OnSleep ()
		{
		}

		protected override void OnResume ()
		{
		}

        private static LocalDatabase database;
        public static LocalDatabase LocalDB
        {
            get
            {
                // Created on first access in the local application data folder, then reused.
                if (database == null)
                {
                    database = new LocalDatabase(Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData), "ReimbursementLocalDB.db3"));
                }
                return database;
            }
        }
    }
}
