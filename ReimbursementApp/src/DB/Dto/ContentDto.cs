using System;
namespace ReimbursementApp.DB.Dto
{
    /// <summary>
    /// 靜態內容
    /// </summary>
    public class ContentDto
    {
        /// <summary>
        /// 資料庫編號
        /// </summary>
        [SQLite.PrimaryKey, SQLite.AutoIncrement]
        public int Id { get; set; }

        /// <summary>
        /// 靜態內容編號
        /// </summary>
        public int PageId { get; set; }

        /// <summary>
        /// 內容
        /// </summary>
        public string Text { get; set; }

        /// <summary>
        /// 最後更新日期
        /// </summary>
        public DateTime? LastUpdated { get; set; }
    }
}
