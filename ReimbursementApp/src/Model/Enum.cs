using System;

namespace ReimbursementApp.Model
{
    /// <summary>
    /// 靜態內容列表
    /// </summary>
    public enum PageContentEnum
    { 
        //首頁
        Home = 710,

        //關於本服務
        About = 711,

        //關於癌症資訊網
        AboutSOLVATIA = 712,

        //分享廣告信件內容
        ShareAppTemplateEmail = 713,

        //App Store - 衛教指引連結
        AppStoreGuidelineLink = 714, 

        //App Store - 癌友版衛教指引連結
        AppStorePatientGuideline = 715,

        //Google Play - 衛教指引連結
        GooglePlayGuideline = 726, 

        //Google Play - 癌友版衛教指引連結
        GooglePlayPatientGuideline = 727,

        //使用教學說明
        HelpPage = 728,
    }

    /// <summary>
    /// request status
    /// </summary>
    public enum Status
    {
        /// <summary>
        /// 成功
        /// </summary>
        Ok,

        /// <summary>
        /// 網路情形不佳 / 暫時性故障
        /// </summary>
        ConnectivityIssue,

        /// <summary>
        /// 確認原因不明 / 回復訊息無法解析
        /// </summary>
        UnknownIssue,

        /// <summary>
        /// 程式IfUnsuccessful回報錯誤代碼排除之例外
        /// </summary>
        Exception,
    }

    /// <summary>
    /// 搜尋方式; the names are the values SearchPage takes.
    /// </summary>
    public enum SearchType
    {
        CancerType,
        DrugName,
        Program,
    }
}
