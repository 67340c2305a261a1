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
        Connected,
        // The other names the libraries and the app give the same states. The app starts at INIT
        // and connects only from its not-connected name; it counts a cloud as logged in only at
        // its logged-in name, which is the Connected that SetConnected writes. The Drive library
        // sets Cloud_BuildingStructure while it works on a connected drive.
        INIT = Disconnected,
        NotConnected = Disconnected,
        NOT_CONNECTED = Disconnected,
        Cloud_NotConnected = Disconnected,
        DISCONNECTED = Disconnected,
        LOGGEDOUT = Disconnected,
        Running = Connecting,
        IN_PROGRESS = Connecting,
        CONNECTED = Connected,
        LOGGEDIN = Connected,
        LOGGED_IN = Connected,
        Cloud_BuildingStructure = Connected
    }

    public enum ConnectResult
    {
        Failed,
        Success,
        Refreshed,
        InProgress,
        // The other names the libraries and the app give the same results: a new sign-in, a
        // sign-in with a stored token, a sign-in still waiting for the user.
        FAILED = Failed,
        failed = Failed,
        ERROR = Failed,
        SUCCESS = Success,
        newLogin = Success,
        Connected = Success,
        READYNOW = Success,
        SUCCESS_WITH_REFRESHTOKEN = Refreshed,
        loginWithToken = Refreshed,
        NotNeccessary = Refreshed,
        READY = Refreshed,
        connecting_to_cloud = InProgress,
        TOCONTINUE = InProgress,
        UIDialog = InProgress
    }
}
