/*
 * Plain data holder with no logic of its own: a local path, a server path, an upload flag, a
 * progress manager and a reset event, each exposed through a get/set property over a private
 * field.
 */
using System.Threading;

namespace CloudLibrary
{
    public class CloudTransferInfo : ICloudTransferInfo
    {
        private string localPath;
        private string serverPath;
        private ICloudProgressManager cpm;
        bool upload;
        ManualResetEventSlim waitForFinish;

        public ICloudProgressManager Cpm { get => cpm; set => cpm = value; }
        public bool Upload { get => upload; set => upload = value; }
        public string LocalPath { get => localPath; set => localPath = value; }
        public string ServerPath { get => serverPath; set => serverPath = value; }
        public ManualResetEventSlim WaitForFinish { get => waitForFinish; set => waitForFinish = value; }
    }
}
