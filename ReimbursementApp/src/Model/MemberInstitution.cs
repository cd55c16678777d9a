namespace ReimbursementApp.Model
{
    /// <summary>
    /// 會員機構
    /// </summary>
    public class MemberInstitution
    {
        public int GroupId { get; set; }

        public string Name { get; set; }
    }

    /// <summary>
    /// One row of the member institutions list, with its profile link.
    /// </summary>
    public class MemberInstitutionListItem
    {
        public string Name { get; set; }

        public int GroupId { get; set; }

        public string Uri { get; set; }

        public double RowHeight { get; set; }
    }
}
