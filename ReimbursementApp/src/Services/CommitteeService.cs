/*
 * Fetches the member institution list from the mobile API, in a blocking form and an async form.
 * Each method checks for internet access first. When offline it returns a ConnectivityIssue
 * response with null data. Otherwise it builds the URL through the base class and hands it to a
 * base fetch helper.
 */
using System;
using System.Collections.Generic;
using ReimbursementApp.Model;
using ReimbursementApp.Services.Implementation;
using System.Threading.Tasks;
using System.Web;

using System.Net;
using System.Net.Http;
using Newtonsoft.Json;


namespace ReimbursementApp.Services
{
    public class CommitteeService : MobileAPIServiceBase
    {
        public MobileAPIResponse<List<MemberInstitution>> GetMemberInstitutionList()
        {

            // This checks Xamarin.Essentials directly, so only full Internet access passes;
            // ConstrainedInternet or Local access returns ConnectivityIssue.
            if (Xamarin.Essentials.Connectivity.NetworkAccess == Xamarin.Essentials.NetworkAccess.Internet)
            {
                string endPointUrl = GetEndpointUrl("/api/Committee/GetListOfCommittee");
                // GetResource already catches download errors and reports them as Exception.
                return GetResource<List<MemberInstitution>>(endPointUrl);
            }
            return new MobileAPIResponse<List<MemberInstitution>>(null, Status.ConnectivityIssue, "");

        }

        public async Task<MobileAPIResponse<List<MemberInstitution>>> GetAllMemberInstitutionsAsync()
        {
            try
            {

                if (Model.Connection.IsInternetEnabled())
                {
                    string endPointUrl = GetEndpointUrl("/api/Common/GetAllMemberInstitutions");
                    return await GetResourceAsync<List<MemberInstitution>>(endPointUrl);
                }
                else
                {
                    return new MobileAPIResponse<List<MemberInstitution>>(null, Status.ConnectivityIssue, "");
                }
            }
            catch (Exception ex)
            {

                // This handles exceptions thrown outside the fetch, such as by the connectivity
                // check or URL building, because GetResourceAsync already returns download and
                // parse failures as Status.Exception. The error is reported to App Center with
                // page and method tags, and the method returns UnknownIssue.
                Microsoft.AppCenter.Crashes.Crashes.TrackError(ex, new System.Collections.Generic.Dictionary<string, string>  {
                               { "Page", "CommitteeService" },
                               { "Where", "GetAllMemberInstitutionsAsync" }
                               });
                return new MobileAPIResponse<List<MemberInstitution>>(null, Status.UnknownIssue, "");
            }
        }
    }
}
