// Stand-in for Microsoft.AppCenter (the App Center crash-report and analytics service, not
// served here and not reachable): only the members the project calls. Nothing is sent anywhere.
using System;

namespace Microsoft.AppCenter
{
    public static class AppCenter
    {
        /// <summary>
        /// Records that the service was started; no connection is made.
        /// </summary>
        public static void Start(string appSecret, params Type[] services)
        {
            Configured = !string.IsNullOrEmpty(appSecret);
        }

        public static void SetUserId(string userId)
        {
        }

        internal static bool Configured { get; private set; }
    }
}
