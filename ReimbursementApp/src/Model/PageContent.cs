using System;

namespace ReimbursementApp.Model
{
    /// <summary>
    /// 靜態內容 (HTML) of one page id.
    /// </summary>
    public class PageContent
    {
        public int ItemDictionaryId { get; set; }

        public string Text { get; set; }

        public DateTime? LastUpdated { get; set; }
    }

    /// <summary>
    /// 網站設定值
    /// </summary>
    public class SiteConfiguration
    {
        public string Value { get; set; }
    }
}
