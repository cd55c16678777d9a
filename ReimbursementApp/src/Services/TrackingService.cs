/*
 * Posts a usage tracking record as JSON to the tracking API and parses the reply into a
 * TrackingResult. It returns null when there is no full internet access or when the reply has a
 * status other than 200 or 500.
 */
using System;
using ReimbursementApp.Model;
using ReimbursementApp.Services.Implementation;
using System.Net.Http;
using System.Text;
using Newtonsoft.Json;
using System.Threading.Tasks;
using System.Net;

namespace ReimbursementApp.Services
{
    public class TrackingService : TrackingAPIServiceBase
    {
        public async Task<TrackingResult> SetTracking(Tracking _tracking)
        {
            if (Xamarin.Essentials.Connectivity.NetworkAccess == Xamarin.Essentials.NetworkAccess.Internet)
            {
                var requestUri = GetEndpointUrl("/api/Tracking/SetReimbursementTracker");

                var _request = new HttpRequestMessage(HttpMethod.Post, requestUri);
                _request.Content = new StringContent(JsonConvert.SerializeObject(_tracking), Encoding.UTF8, "application/json");

                // The one shared client, so each call does not leave a connection behind.
                HttpResponseMessage response = await client.SendAsync(_request);
                // The bodies of 200 and 500 replies are both parsed as a TrackingResult, so a
                // server error can still yield a result object. Any other status code falls
                // through to the null return.
                switch (response.StatusCode)
                {
                    case (HttpStatusCode.OK): return JsonConvert.DeserializeObject<TrackingResult>(await response.Content.ReadAsStringAsync());
                    case (HttpStatusCode.InternalServerError): return JsonConvert.DeserializeObject<TrackingResult>(await response.Content.ReadAsStringAsync());
                    default: break;
                }
            }


            return null;

        }
    }
}
