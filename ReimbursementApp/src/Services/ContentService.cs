/*
 * Reads page content from the API, either as a raw string by page id in blocking form or as a
 * PageContent item asynchronously. Both check connectivity first and return ConnectivityIssue with
 * null data when offline. The async method also reports unexpected exceptions to App Center,
 * tagged with the page id.
 */
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using ReimbursementApp.Model;
using ReimbursementApp.Services.Implementation;


namespace ReimbursementApp.Services
{
    public class ContentService : MobileAPIServiceBase
    {
        public MobileAPIResponse<string> GetPageContent(int pageId)
        {

            if (Xamarin.Essentials.Connectivity.NetworkAccess == Xamarin.Essentials.NetworkAccess.Internet)
            {
                string endPointUrl = GetEndpointUrl("/api/PageContent/GetPageContent");
                // The query string is appended by hand after the access key segment, so pageId 5
                // gives ".../GetPageContent/{accessKey}?pageid=5". This is the same shape
                // GetEndpointUrl builds from a dictionary.
                endPointUrl = string.Format("{0}?pageid={1}", endPointUrl, pageId);
                return GetResource<String>(endPointUrl);
            }
            else
            {
                return new MobileAPIResponse<string>(null, Status.ConnectivityIssue, "");

            }
        }

        public async Task<MobileAPIResponse<PageContent>> GetPageContentItemByIdAsync(int pageId)
        {
            try
            {

                if (Model.Connection.IsInternetEnabled())
                {
                    Dictionary<string, string> queryParameters = new Dictionary<string, string>();
                    queryParameters.Add("pageId", Convert.ToString(pageId));
                    string endPointUrl = GetEndpointUrl("/api/PageContent/GetPageContentItemById", queryParameters);
                    return await GetResourceAsync<PageContent>(endPointUrl);
                }
                else
                {
                    return new MobileAPIResponse<PageContent>(null, Status.ConnectivityIssue, "");
                }
            }
            catch (Exception ex)
            {

                // The page id is sent as a tag alongside the page and method names. The status
                // returned here is ConnectivityIssue, the same as in the offline branch.
                Microsoft.AppCenter.Crashes.Crashes.TrackError(ex, new System.Collections.Generic.Dictionary<string, string>  {
                               { "Page", "ContentService" },
                               { "Where", "GetPageContentItemByIdAsync" },
                               {"pageId",Convert.ToString(pageId) }
                               });
                return new MobileAPIResponse<PageContent>(null, Status.ConnectivityIssue, "");
            }


        }
    }
}
