/*
 * True only when Xamarin.Essentials reports full internet access; local, limited or no access
 * count as offline.
 */
using Xamarin.Essentials;

namespace ReimbursementApp.Model
{
    /// <summary>
    /// 網路連線狀態
    /// </summary>
    public static class Connection
    {
        public static bool IsInternetEnabled()
        {
            return Connectivity.NetworkAccess == NetworkAccess.Internet;
        }
    }
}
