using System;

namespace LorleVel
{
    /// <summary>
    /// Raised by a transfer channel when one file has been transferred.
    /// </summary>
    public class FileTransferCompletedEventArgs : EventArgs
    {
    }
}
