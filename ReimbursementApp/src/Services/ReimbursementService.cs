/*
 * Fetches reimbursement and asset lists from the mobile API through the base class's blocking
 * GetResource, with each URL built by GetEndpointUrl so it carries the configured access key. When
 * the device is offline, every method falls back to the "ReimbursementData" cache entry and
 * returns its contents only while that entry has not expired. Offline results always have
 * Status.ConnectivityIssue, with or without data. This class only reads that cache entry and never
 * writes it. Three of the four methods wrap their work in a try/catch that logs to App Center
 * Crashes and returns UnknownIssue; GetReimbursementList has no such wrapper.
 */
using System;
using System.Collections.Generic;
using ReimbursementApp.Model;
using ReimbursementApp.Services.Implementation;
using System.Web;

using System.Net;
using System.Net.Http;
using Newtonsoft.Json;


namespace ReimbursementApp.Services
{
    /// <summary>
    /// Creating an instance runs the base constructor, which throws InvalidOperationException when
    /// the API URL or access key setting is missing.
    /// </summary>
    public class ReimbursementService : MobileAPIServiceBase
    {
        /// <summary>
        /// Online results come straight from the base class, keeping its Exception status; offline
        /// it falls back to the cache.
        /// </summary>
        public MobileAPIResponse<List<Reimbursement>> GetReimbursementList()
        {
            // There is no try/catch here, so an exception from the connectivity check or the cache
            // calls reaches the caller, unlike the other three methods.
            if (Connection.IsInternetEnabled())
            {
                string endpointUrl = GetEndpointUrl("/api/Reimbursement/GetListOfReimbursementPlans");
                return GetResource<List<Reimbursement>>(endpointUrl);
            }
            else
            {
                // Offline, cached data is returned only while the "ReimbursementData" entry has
                // not expired, and the status is still ConnectivityIssue so callers know it is not
                // fresh.
                var cachedData = MonkeyCache.FileStore.Barrel.Current.Get<List<Reimbursement>>("ReimbursementData");
                // The cached value is read before the expiry check, so an expired entry is still
                // loaded and then thrown away.
                if (!MonkeyCache.FileStore.Barrel.Current.IsExpired("ReimbursementData"))
                {
                    return new MobileAPIResponse<List<Reimbursement>>(cachedData, Status.ConnectivityIssue, "");
                }
                else
                {
                    // An expired entry gives null data under ConnectivityIssue, so callers must
                    // handle a null list even when the status is not Exception.
                    return new MobileAPIResponse<List<Reimbursement>>(null, Status.ConnectivityIssue, "");
                }
                
            }
           
        }

        /// <summary>
        /// Offline, this reads the same "ReimbursementData" entry as the plan list, so it returns
        /// whatever list was cached there rather than drug-specific data.
        /// </summary>
        public MobileAPIResponse<List<Reimbursement>> GetReimbursementByDrugs()
        {
            try
            {
                if (Connection.IsInternetEnabled())
                {
                    string endpointUrl = GetEndpointUrl("/api/Reimbursement/GetListOfReimbursementByDrugs");
                    // Returns the base class response unchanged, so a failed download keeps its
                    // Exception status.
                    return GetResource<List<Reimbursement>>(endpointUrl);
                }
                else
                {
                    var cachedData = MonkeyCache.FileStore.Barrel.Current.Get<List<Reimbursement>>("ReimbursementData");
                    if (!MonkeyCache.FileStore.Barrel.Current.IsExpired("ReimbursementData"))
                    {
                        return new MobileAPIResponse<List<Reimbursement>>(cachedData, Status.ConnectivityIssue, "");
                    }
                    else
                    {
                        return new MobileAPIResponse<List<Reimbursement>>(null, Status.ConnectivityIssue, "");
                    }

                }
            }
            catch (Exception ex)
            {
                // Download errors are already caught inside GetResource, so only failures outside
                // it reach here, such as those from the connectivity check or cache access.
                Microsoft.AppCenter.Crashes.Crashes.TrackError(ex, new System.Collections.Generic.Dictionary<string, string>  {
                               { "Page", "ReimbursementService" },
                               { "Where", "GetReimbursementByDrugs" }
                               });
                // UnknownIssue lets callers tell a local failure apart from being offline
                // (ConnectivityIssue) and from a failed download (Exception).
                return new MobileAPIResponse<List<Reimbursement>>(null, Status.UnknownIssue, "");
            }

        }

        /// <summary>
        /// Same online and offline rules as GetReimbursementByDrugs, against the asset listing
        /// endpoint.
        /// </summary>
        public MobileAPIResponse<List<Reimbursement>> GetReimbursementDiseaseList()
        {

            try
            {
                if (Connection.IsInternetEnabled())
                {
                    string endpointUrl = GetEndpointUrl("/api/Reimbursement/GetListOfReimbursementAsset");
                    // A failed download is returned here as Status.Exception with null data and
                    // never reaches the catch block below.
                    return GetResource<List<Reimbursement>>(endpointUrl);
                }
                else
                {
                    var cachedData = MonkeyCache.FileStore.Barrel.Current.Get<List<Reimbursement>>("ReimbursementData");
                    if (!MonkeyCache.FileStore.Barrel.Current.IsExpired("ReimbursementData"))
                    {
                        return new MobileAPIResponse<List<Reimbursement>>(cachedData, Status.ConnectivityIssue, "");
                    }
                    else
                    {
                        return new MobileAPIResponse<List<Reimbursement>>(null, Status.ConnectivityIssue, "");
                    }
                }
            }
            catch (Exception ex)
            {
                Microsoft.AppCenter.Crashes.Crashes.TrackError(ex, new System.Collections.Generic.Dictionary<string, string>  {
                               { "Page", "ReimbursementService" },
                               { "Where", "GetReimbursementDiseaseList" }
                               });
                return new MobileAPIResponse<List<Reimbursement>>(null, Status.UnknownIssue, "");
            }

        }
        public MobileAPIResponse<List<Asset>> GetAssetList()
        {
            try
            {

                // As in the other methods, the connectivity test runs once per call, and nothing
                // is cached after a successful online fetch.
                if (Connection.IsInternetEnabled())
                {
                    string endpointUrl = GetEndpointUrl("/api/Reimbursement/GetListOfPublishAssets");
                    return GetResource<List<Asset>>(endpointUrl);
                }
                else
                {
                    // Reads the same "ReimbursementData" key as the reimbursement lists but as a
                    // List of Asset, so the result depends on which shape was stored under that
                    // key.
                    var cachedData = MonkeyCache.FileStore.Barrel.Current.Get<List<Asset>>("ReimbursementData");
                    if (!MonkeyCache.FileStore.Barrel.Current.IsExpired("ReimbursementData"))
                    {
                        return new MobileAPIResponse<List<Asset>>(cachedData, Status.ConnectivityIssue, "");
                    }
                    else
                    {
                        return new MobileAPIResponse<List<Asset>>(null, Status.ConnectivityIssue, "");
                    }

                }
            }
            catch (Exception ex)
            {
                // The tag values name this class and method, so logged errors can be traced to
                // this call.
                Microsoft.AppCenter.Crashes.Crashes.TrackError(ex, new System.Collections.Generic.Dictionary<string, string>  {
                               { "Page", "ReimbursementService" },
                               { "Where", "GetAssetList" }
                               });
                // Any failure, including a cached value under "ReimbursementData" that cannot be
                // read as a list of Asset, ends here with null data.
                return new MobileAPIResponse<List<Asset>>(null, Status.UnknownIssue, "");
            }

        }

    }
}
