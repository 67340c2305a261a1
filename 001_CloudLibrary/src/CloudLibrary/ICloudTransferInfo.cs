/*
 * One transfer's local and server paths, Upload flag, progress manager and an event signalling its
 * end.
 */
using System.Collections.Concurrent;
using System.Threading;

namespace CloudLibrary
{
    public interface ICloudTransferInfo
    {
        string LocalPath { get; set; }

        string ServerPath { get; set; }

        ICloudProgressManager Cpm { get; set; }

        bool Upload { get; set; }

        ManualResetEventSlim WaitForFinish { get; set; }
    }
}
