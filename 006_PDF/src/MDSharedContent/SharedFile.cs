namespace MDSharedContent
{
    /// <summary>
    /// A file shared by another app that is being received.
    /// </summary>
    public class SharedFile
    {
        public SharedFileData ReceivingData { get; } = new SharedFileData();
    }
}
