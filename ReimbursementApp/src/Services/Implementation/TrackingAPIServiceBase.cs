/*
 * Builds URLs for a mobile API and fetches JSON resources from it. The constructor reads the API
 * root URL and access key from app settings and throws InvalidOperationException if either is
 * missing or empty. GetEndpointUrl adds a resource path and the key to the root URL.
 * GetTrackingResource and GetResource download a URL with a new WebClient on each call and
 * deserialize the JSON body into TResult. Any exception during a fetch produces default(TResult).
 */
using Newtonsoft.Json;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Net;
using System.Net.Http;
using System.Net.Http.Headers;
using System.Text;

namespace ReimbursementApp.Services.Implementation
{
    public abstract class TrackingAPIServiceBase
    {
        protected static HttpClient client = new HttpClient();

        /// <summary>
        /// Joined directly to the resource endpoint, with no separator inserted between them.
        /// </summary>
        private readonly string _rootUrl;

        /// <summary>
        /// Holds the common parameter values joined by "/". With only the access key present, this
        /// is the key itself.
        /// </summary>
        private readonly string _commonQueryString;

        protected TrackingAPIServiceBase()
        {
            
                var mobileApiUrl = PCLAppConfig.ConfigurationManager.AppSettings["MobileApiUrl"];
                if (string.IsNullOrEmpty(mobileApiUrl))
                {
                    throw new InvalidOperationException("Login Auth Services API url is not defined.");
                }

                var mobileAppsApiKey = PCLAppConfig.ConfigurationManager.AppSettings["MobileAppsApiKey"];
                if (string.IsNullOrEmpty(mobileAppsApiKey))
                {
                    throw new InvalidOperationException("Login Auth Services API key is not defined.");
                }

                // ToQueryString keeps only the value, so the name "accessKey" never appears in the
                // URL.
                var queryParameters = new System.Collections.Generic.Dictionary<string, string>
                {
                    { "accessKey", mobileAppsApiKey }
                };

                _rootUrl = mobileApiUrl;
                _commonQueryString = ToQueryString(queryParameters);
          
        }

        /// <summary>
        /// With root R, endpoint E and key K, the result is R + E + "/K". Any slash between R and E
        /// must come from the arguments.
        /// </summary>
        protected string GetEndpointUrl(string resourceEndpoint)
        {
                var endpointUrl = new StringBuilder();
                endpointUrl.Append(_rootUrl);
                endpointUrl.Append(resourceEndpoint);
                endpointUrl.AppendFormat("/{0}", _commonQueryString);
                return endpointUrl.ToString();
        }

        /// <summary>
        /// Only the DeviceType entry is read from queryParameters. Other entries are not added to
        /// url, and no other headers are set.
        /// </summary>
        public TResult GetTrackingResource<TResult>(string url, Dictionary<string, string> queryParameters = null)
        {
            using (var httpClient = new WebClient())
            {
                try
                {
                    // Gives null when the dictionary is null or has no DeviceType key.
                    var deviceType = queryParameters?.Where(x => x.Key == "DeviceType").Select(x => x.Value).FirstOrDefault();

                    // The Basic credential is the Base64 of the DeviceType value alone, with no
                    // user:password pair; "ios" is sent as "Basic aW9z". Without a DeviceType no
                    // credential is sent.
                    if (deviceType != null)
                    {
                        var plainTextBytes = Encoding.ASCII.GetBytes(deviceType);
                        httpClient.Headers[HttpRequestHeader.Authorization] = $"Basic {Convert.ToBase64String(plainTextBytes)}";
                    }

                    string result = httpClient.DownloadString(url);
                    return JsonConvert.DeserializeObject<TResult>(result);
                }
                catch (Exception)
                {
                    // The message is plain text, not JSON, so a failure gives the default result.
                    return default(TResult);
                }                    
            }
        }
        /// <summary>
        /// Works like GetTrackingResource but never sends an Authorization header.
        /// </summary>
        public TResult GetResource<TResult>(string url)
        {
            using (var httpClient = new WebClient())
            {
                try
                {
                    string result = httpClient.DownloadString(url);
                    return JsonConvert.DeserializeObject<TResult>(result);
                }
                catch (Exception)
                {
                    // The message is plain text, not JSON, so a failure gives the default result.
                    return default(TResult);
                }
            }
        }
        /// <summary>
        /// Keys are dropped and values are joined with "/" in enumeration order. An empty
        /// dictionary gives an empty string.
        /// </summary>
        private string ToQueryString(Dictionary<string, string> queryParameters)
        {
            return string.Join("/", queryParameters.Select(p => p.Value));
        }

     
    }
}
