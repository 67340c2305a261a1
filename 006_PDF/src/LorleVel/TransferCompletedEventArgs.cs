using System;

namespace LorleVel
{
    /// <summary>
    /// Raised by a transfer channel when a download has been completed.
    /// </summary>
    public class TransferCompletedEventArgs : EventArgs
    {
    }
}
