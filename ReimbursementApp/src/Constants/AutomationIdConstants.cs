namespace ReimbursementApp.Constants
{
    /// <summary>
    /// 元件編號
    /// </summary>
    public static class AutomationIdConstants
    {
        /// <summary>
        /// 搜尋 - 癌別
        /// </summary>
        public const string Homepage_SearchCancerType = "Homepage_SearchCancerType";

        /// <summary>
        /// 搜尋 - 藥品名稱
        /// </summary>
        public const string Homepage_SearchDrugName= "Homepage_SearchDrugName";

        /// <summary>
        /// 搜尋 - 給付規定
        /// </summary>
        public const string Homepage_SearchReimbursement = "Homepage_SearchReimbursement";

        /// <summary>
        /// 前往 - 癌症資訊網
        /// </summary>
        public const string Homepage_GoSOLVATIA = "Homepage_GoSOLVATIA";

        /// <summary>
        /// 前往 - 癌友版
        /// </summary>
        public const string Homepage_GoPatient = "Homepage_GoPatient";

        /// <summary>
        /// 前往 - 癌友版衛教指引    
        /// </summary>
        public const string Homepage_GoPatientGuidelines= "Homepage_GoPatientGuidelines";
    }
}
