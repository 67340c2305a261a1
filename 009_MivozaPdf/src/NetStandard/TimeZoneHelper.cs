using System;

namespace Mivoza.Pdf.NetStandard
{
    /// <summary>
    /// Time zone helper for PDF and XMP dates.
    /// </summary>
    internal static class TimeZoneHelper
    {
        /// <summary>
        /// The offset from UTC of the local time zone at the given time.
        /// </summary>
        internal static TimeSpan GetUtcOffset(DateTime value)
        {
            if (value.Kind == DateTimeKind.Utc)
            {
                return TimeSpan.Zero;
            }
            return TimeZoneInfo.Local.GetUtcOffset(value);
        }
    }
}
