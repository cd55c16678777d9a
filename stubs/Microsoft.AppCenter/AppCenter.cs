// Stand-in for Microsoft App Center (core, Analytics, Crashes, Push), which no registry here
// serves: nothing is sent anywhere; a tracked error is written to standard error so it is seen.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;

namespace Microsoft.AppCenter
{
    public static class AppCenter
    {
        public static void Start(string appSecret, params Type[] services)
        {
        }
    }
}

namespace Microsoft.AppCenter.Analytics
{
    public class Analytics
    {
    }
}

namespace Microsoft.AppCenter.Push
{
    public class Push
    {
    }
}

namespace Microsoft.AppCenter.Crashes
{
    public class Crashes
    {
        public static void TrackError(Exception exception, IDictionary<string, string> properties = null)
        {
            var details = properties == null ? "" : " {" + string.Join(", ", properties.Select(p => p.Key + ": " + p.Value)) + "}";
            Console.Error.WriteLine($"App Center error: {exception.GetType().Name}: {exception.Message}{details}");
        }

        /// <summary>
        /// No session has crashed here, so there is no report.
        /// </summary>
        public static Task<ErrorReport> GetLastSessionCrashReportAsync()
        {
            return Task.FromResult<ErrorReport>(null);
        }
    }

    public class ErrorReport
    {
    }
}
