using System.Collections.Generic;
using System.IO;
using System.Threading;

namespace SketchChim.FileSync
{
    /// <summary>
    /// Waits for a file that an ISCFileHelper loads: it names the files to try (FileInfos, the
    /// first that loads wins), takes the stream and is told whether the load worked. The
    /// semaphore lets one load run at a time.
    /// </summary>
    public interface ISCFileReceiver
    {
        List<SCFileInfo> FileInfos { get; set; }
        SemaphoreSlim Semaphore { get; }

        bool FillFileContainer(Stream file, FILETYPE from = FILETYPE.FROMURL);
        bool GetAssemblyFileStream(string file);
        void SetStatus(bool loaded, bool inProgress = false);
    }
}
