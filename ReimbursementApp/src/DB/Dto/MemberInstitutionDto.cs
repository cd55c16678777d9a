namespace ReimbursementApp.DB.Dto
{
    /// <summary>
    /// 會員機構
    /// </summary>
    public class MemberInstitutionDto
    {
        /// <summary>
        /// 資料庫編號
        /// </summary>
        [SQLite.PrimaryKey, SQLite.AutoIncrement]
        public int GroupId { get; set; }

        /// <summary>
        /// 會員機構名稱
        /// </summary>
        public string Name { get; set; }     

    }
}
