// Stand-in for Microsoft.AppCenter (the App Center crash-report and analytics service, not
// served here and not reachable): only the members the project calls. Nothing is sent anywhere.
using System;

namespace Microsoft.AppCenter
{
    public static class AppCenter
    {
        /// <summary>
        /// Accepts the app secret and services; no connection is made.
        /// </summary>
        public static void Start(string appSecret, params Type[] services)
        {
        }

        public static void SetUserId(string userId)
        {
        }
    }
}
