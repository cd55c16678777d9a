namespace ReimbursementApp.DB.Dto
{
    /// <summary>
    /// 最愛
    /// </summary>
    public class BookmarksDto
    {
        /// <summary>
        /// 最愛編號
        /// </summary>
        [SQLite.PrimaryKey, SQLite.AutoIncrement]
        public int BookmarkId { get; set; }

        /// <summary>
        /// 用藥編號
        /// </summary>
        public int AssetId { get; set; }
    }
}
