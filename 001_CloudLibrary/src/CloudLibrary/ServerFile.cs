namespace CloudLibrary
{
    public enum SERVERFILETYPE { FOLDER, FILE }

    public class ServerFile
    {
        public string Id { get; set; }
        public string Filename { get; set; }
        public string FilePath { get; set; }
        public long? Size { get; set; }
        public SERVERFILETYPE FileType { get; set; }
        public string ParentId { get; set; }
        public bool IsShared { get; set; }
    }

    public enum CloudConnectionStatus
    {
        Disconnected,
        Connecting,
        Connected
    }

    public enum ConnectResult
    {
        Failed,
        Success,
        Refreshed,
        InProgress
    }
}
