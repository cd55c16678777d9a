/*
 * Holds the support text read from the cache key "Support" when the instance is created; later
 * cache changes are not picked up.
 */
using MonkeyCache.FileStore;
using Xamarin.Forms;

namespace ReimbursementApp.ViewModels
{
    public class HelpViewModel : ContentView
    {
        private string _Help = Barrel.Current.Get<string>(key: "Support");
        public string Help
        {
            set
            {
                _Help = value;
            }

            get
            {
                return this._Help;
            }
        }
    }
}
