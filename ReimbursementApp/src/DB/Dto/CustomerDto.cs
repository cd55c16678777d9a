namespace ReimbursementApp.DB.Dto
{
    /// <summary>
    /// 系統設定
    /// </summary>
    public class CustomerDto
    {
        /// <summary>
        /// The key, so InsertOrReplaceAsync replaces the one customer row instead of adding another.
        /// </summary>
        [SQLite.PrimaryKey]
        public int Id { get; set; }

        /// <summary>
        /// 客戶型態
        /// </summary>
        public string CustomerType { get; set; }
    }
}
