/*
 * Cloud types, and the callbacks an app supplies to cloud connections. These cover connection
 * status per cloud, login and transfer events keyed by cloud type and transfer id, toasts, and the
 * client secret, application name, redirect URL and user each connection asks for.
 */
using Google.Apis.Auth.OAuth2;
using Newtonsoft.Json;
using System.Collections.Concurrent;
using System.Threading.Tasks;

namespace CloudLibrary
{
    public enum CloudType
    {
        GoogleDrive,
        Dropbox,
        FTPServer,
        // The other names the libraries and the app give the same clouds.
        GOOGLEDRIVE = GoogleDrive,
        GOOGLE = GoogleDrive,
        DRIVE = GoogleDrive,
        DROPBOX = Dropbox,
        DropBox = Dropbox
    }

    public interface ICloudProgressManager
    {
        string AppName { get; }

        string CloudName { get; }

        CloudConnectionStatus GetCurrentCloudConnectionStatus(CloudType ct);

        void SetCurrentCloudConnectionStatus(CloudType ct, CloudConnectionStatus ccs);

        Task OnLogin(CloudType ct);

        Task OnFailedLogin(CloudType ct);

        Task OnProgress(CloudType ct, double percent, int transferid);

        Task OnFinish(CloudType ct, int transferid);

        Task OnFailure(CloudType ct, int transferid);

        Task DisplayToastAsync(string msg, int duration = 5000);

        ClientSecrets GetClientSecret(CloudType ct);

        string GetApplicationName();

        string GetRedirectUrl(CloudType cloudType);

        string GetUser();
    }
}
