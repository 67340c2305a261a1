/*
 * Exposes the system clock as a Google IClock so stored tokens can be checked for expiry.
 */
using Google.Apis.Util;
using System;

namespace CloudLibrary.Windows
{
    public class MyClock : IClock
    {
        public DateTime Now
        {
            get
            {
                return DateTime.Now;
            }
        }

        public DateTime UtcNow
        {
            get
            {
                return DateTime.UtcNow;
            }
        }
    }
}
