using System;
using System.Threading.Tasks;
using ReimbursementApp.Model;
using ReimbursementApp.Services;

namespace ReimbursementApp.Handlers
{
    /// <summary>
    /// Tasks shared by several pages.
    /// </summary>
    public static class CommonTasks
    {
        /// <summary>
        /// Downloads the member institutions map named by the site setting into the documents
        /// folder, where the pages look for solvatiaMapDynamic.png.
        /// </summary>
        public static async Task GetMemberInstitutionsMap()
        {
            CommonService commonService = new CommonService();
            MobileAPIResponse<SiteConfiguration> mapFileId = await commonService.GetSiteConfigValueByName("MemberInstitutionsMapFileId");
            if (mapFileId.Status == Status.Ok && mapFileId.Data != null)
            {
                await commonService.GetFileFromFileManagerAsync(Convert.ToInt32(mapFileId.Data.Value));
            }
        }
    }
}
