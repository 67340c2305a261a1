using Xamarin.Auth;

namespace DriveLibrary.Xamarin
{
    /// <summary>
    /// Base of the platform Google Drive connections of the Xamarin app. A platform whose connect
    /// needs the user's sign-in page leaves its authenticator here, and the app presents it.
    /// </summary>
    public abstract class XamarinBaseDriveConnect : GoogleDriveConnect
    {
        public static OAuth2Authenticator OAuth2Authenticator { get; protected set; }
    }
}
