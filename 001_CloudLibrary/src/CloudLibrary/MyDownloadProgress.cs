/*
 * Settable holder for a Google API download's status, bytes downloaded and error.
 */
using System;
using Google.Apis.Download;

namespace CloudLibrary
{
    public class MyDownloadProgress : IDownloadProgress
    {
        public DownloadStatus Status { get; set; }
        public long BytesDownloaded { get; set; }
        public Exception Exception { get; set; }
    }
}
