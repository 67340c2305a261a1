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

    /// <summary>
    /// Aliases share values, so LOGGEDIN == Connected is true and ToString may return any alias. A
    /// switch cannot list two names of one state.
    /// </summary>
    public enum CloudConnectionStatus
    {
        Disconnected,
        Connecting,
        Connected,
        // The other names the app gives the same states. The app starts at INIT and connects only
        // from its not-connected name; it counts a cloud as logged in only at its logged-in name,
        // which is the Connected that SetConnected writes.
        INIT = Disconnected,
        NotConnected = Disconnected,
        NOT_CONNECTED = Disconnected,
        LOGGEDOUT = Disconnected,
        Running = Connecting,
        IN_PROGRESS = Connecting,
        CONNECTED = Connected,
        LOGGEDIN = Connected,
        LOGGED_IN = Connected
    }

    /// <summary>
    /// Aliases share values, so Connected == Success is true. ToString on such a value may return
    /// any of its names.
    /// </summary>
    public enum ConnectResult
    {
        Failed,
        Success,
        Refreshed,
        InProgress,
        // The other names the app gives the same results: a new sign-in, a sign-in with a stored
        // token, a sign-in still waiting for the user.
        ERROR = Failed,
        SUCCESS = Success,
        Connected = Success,
        READYNOW = Success,
        NotNeccessary = Refreshed,
        READY = Refreshed,
        TOCONTINUE = InProgress,
        UIDialog = InProgress
    }
}
