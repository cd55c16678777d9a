namespace ReimbursementApp.Constants
{
    /// <summary>
    /// 頁面標題
    /// </summary>
    public static class PageTitleConstants
    {
        /// <summary>
        /// 首頁
        /// </summary>
        public const string HomePage = "HomePage";
    }
}
