namespace ReimbursementApp.DB.Dto
{
    /// <summary>
    /// 系統設定
    /// </summary>
    public class CustomerDto
    {
        /// <summary>
        /// This has no key attribute, so the table has no primary key.
        /// </summary>
        public int Id { get; set; }

        /// <summary>
        /// 客戶型態
        /// </summary>
        public string CustomerType { get; set; }
    }
}
