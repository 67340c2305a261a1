/*
 * Settable holder for a Google API upload's status, bytes sent and error.
 */
using System;
using Google.Apis.Upload;

namespace CloudLibrary
{
    public class MyUploadProgress : IUploadProgress
    {
        public UploadStatus Status { get; set; }

        public long BytesSent { get; set; }

        public Exception Exception { get; set; }
    }
}
