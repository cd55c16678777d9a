// Resource ids of the layouts in Resources/layout, as the Android build generates them.
namespace ReimbursementApp.Droid
{
    public partial class Resource
    {
        public partial class Layout
        {
            // aapt resource id 0x7f030000
            public const int Tabbar = 2130903040;

            // aapt resource id 0x7f030001
            public const int Toolbar = 2130903041;
        }
    }
}
