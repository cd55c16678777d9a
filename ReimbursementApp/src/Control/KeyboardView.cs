using Xamarin.Forms;
using Xamarin.Forms.Xaml;


namespace ReimbursementApp.Control
{
    /// <summary>
    /// KeyboardView
    /// </summary>
    public class KeyboardView : Grid
    {
        /// <summary>
        /// Constructor
        /// </summary>
        public KeyboardView()
        {
        }
    }
}
