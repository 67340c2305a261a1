/*
 * Bindable view-model base that also serves as the ICloudProgressManager a BaseCloudConnect
 * reports to. Its abstract members are the callbacks that connection code invokes for progress,
 * finish, failure, toasts and connection status, plus the app name used for local paths and the
 * current user. The concrete part holds a few text properties with sample defaults, each raising
 * PropertyChanged under its own name.
 */
using System.ComponentModel;
using System.Threading.Tasks;


using Google.Apis.Auth.OAuth2;

namespace CloudLibrary
{
    public abstract class CloudViewModelBase : INotifyPropertyChanged, ICloudProgressManager
    {
        public string GetApplicationName()
        {
            return AppName;
        }


        protected string toastInfo = "Info: ";
        protected string drivefilePath = "Test/Test.txt";
        protected string contentText = "Testtext";

        protected string downloadedContentText = "";

        /// <summary>
        /// Virtual, unlike the other properties; each setter raises PropertyChanged on every
        /// assignment, even when the value is unchanged.
        /// </summary>
        public virtual string ToastInfo
        {
            get { return toastInfo; }
            set
            {
                toastInfo = value;
                OnPropertyChanged("ToastInfo");
            }
        }

        public string DriveFilePath
        {
            get { return drivefilePath; }
            set
            {
                drivefilePath = value;
                OnPropertyChanged("DriveFilePath");
            }
        }

        public string ContentText
        {
            get { return contentText; }
            set
            {
                contentText = value;
                OnPropertyChanged("ContentText");
            }
        }

        public string DownloadedContentText
        {
            get { return downloadedContentText; }
            set
            {
                downloadedContentText = value;
                OnPropertyChanged("DownloadedContentText");
            }
        }

        public event PropertyChangedEventHandler PropertyChanged;

        protected void OnPropertyChanged(string propertyName)
        {
            // The null-conditional invoke means raising with no subscribers does nothing.
            PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propertyName));
        }

        public abstract CloudConnectionStatus GetCurrentCloudConnectionStatus(CloudType ct);

        /// <summary>
        /// Called by BaseCloudConnect.SetConnected and UploadFolder with the connection's own cloud
        /// type.
        /// </summary>
        public abstract void SetCurrentCloudConnectionStatus(CloudType ct, CloudConnectionStatus ccs);

        /// <summary>
        /// Receives whole-number percentages, since the upload and download progress handlers
        /// truncate before converting.
        /// </summary>
        public abstract Task OnProgress(CloudType ct, double percent, int transferid);

        public abstract Task OnFinish(CloudType ct, int transferid);

        public abstract Task OnFailure(CloudType ct, int transferid);

        public abstract Task DisplayToastAsync(string msg, int duration = 5000);

        public abstract ClientSecrets GetClientSecret(CloudType ct);

        public abstract Task OnLogin(CloudType ct);

        public abstract Task OnFailedLogin(CloudType ct);

        public abstract string GetRedirectUrl(CloudType ct);

        /// <summary>
        /// BaseCloudConnect.SCPath joins this name onto local application data, so it ends up as a
        /// folder name.
        /// </summary>
        public abstract string AppName { get; }

        public abstract string CloudName { get; }

        public abstract string GetUser();

        public abstract ObservableDictionary<CloudType, CloudConnectionStatus> CurrentCloudConnectionStatus { get; set; }
    }
}
