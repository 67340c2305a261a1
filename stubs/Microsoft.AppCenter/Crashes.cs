// Stand-in for Microsoft.AppCenter.Crashes: error reports are accepted and dropped, as no
// crash-report service can be reached here.
using System;
using System.Collections.Generic;

namespace Microsoft.AppCenter.Crashes
{
    public class Crashes
    {
        public static void TrackError(Exception exception, IDictionary<string, string> properties = null)
        {
        }
    }
}
