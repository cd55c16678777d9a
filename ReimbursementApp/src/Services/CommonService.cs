/*
 * Wraps two common API calls: reading one site configuration entry by name, and downloading a
 * file-manager file to the device. Both return ConnectivityIssue when Model.Connection reports no
 * internet. Otherwise they pass the built URL to the base class helpers, which report failures as
 * Status.Exception.
 */
using System;
using System.Collections.Generic;
using ReimbursementApp.Model;
using ReimbursementApp.Services.Implementation;
using System.Threading.Tasks;

using System.Net.Http;
using Newtonsoft.Json;
using Xamarin.Forms;

namespace ReimbursementApp.Services
{
    public class CommonService : MobileAPIServiceBase
    {
        public async Task<MobileAPIResponse<SiteConfiguration>> GetSiteConfigValueByName(string name)
        {
            if (Model.Connection.IsInternetEnabled())
            {
                Dictionary<string, string> queryParameters = new Dictionary<string, string>();
                queryParameters.Add("name",name);
                // With name "Theme" the URL ends in
                // "/api/Common/GetSiteConfigValueByName/{accessKey}?name=Theme"; the name goes in
                // as given.
                string endPointUrl = GetEndpointUrl("/api/Common/GetSiteConfigValueByName", queryParameters);
                return await GetResourceAsync<SiteConfiguration>(endPointUrl);
            }
            else
            {
                return new MobileAPIResponse<SiteConfiguration>(null, Status.ConnectivityIssue, "");
            }
        }

        public async Task<MobileAPIFileResponse<byte[]>> GetFileFromFileManagerAsync(int fileManagerId)
        {

            if (Model.Connection.IsInternetEnabled())
            {
                Dictionary<string, string> queryParameters = new Dictionary<string, string>();
                queryParameters.Add("fileManagerId", Convert.ToString(fileManagerId));
                string endPointUrl = GetEndpointUrl("/api/Common/GetFileFromFileManager", queryParameters);
                // The base helper writes the file to the documents folder, and the response data
                // stays null. Only the status and message tell whether the file was saved in full.
                return await GetFileResourceAsync<byte[]>(endPointUrl);
            }
            else
            {
                return new MobileAPIFileResponse<byte[]>(null, Status.ConnectivityIssue, "");
            }
        }
            
    }
}
