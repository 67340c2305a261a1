/*
 * Bindable view-model base that also implements ICloudProgressManager, so a BaseCloudConnect can
 * use it as owner. It mirrors CloudViewModelBase member for member, except that the remote path
 * property is DropboxFilePath and CloudName is fixed to an empty string instead of being abstract.
 * The transfer, status, login, redirect and secret callbacks all remain abstract for subclasses.
 */
using System.ComponentModel;
using System.Threading.Tasks;

using Google.Apis.Auth.OAuth2;

namespace CloudLibrary
{
    public abstract class DropboxViewModelBase : INotifyPropertyChanged, ICloudProgressManager
    {
        public abstract string AppName { get; }

        public abstract ObservableDictionary<CloudType, CloudConnectionStatus> CurrentCloudConnectionStatus { get; set; }

        /// <summary>
        /// Fixed empty string, so this base reports no cloud name; CloudViewModelBase leaves it
        /// abstract instead.
        /// </summary>
        public string CloudName => "";

        protected string toastInfo = "Info: ";
        protected string dropboxFilePath = "DropboxTest/Test.txt";
        protected string contentText = "Dropbox Text";

        protected string downloadedContentText = "";

        /// <summary>
        /// Virtual, unlike the other properties; each setter raises PropertyChanged on every
        /// assignment, even with an unchanged value.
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

        public string DropboxFilePath
        {
            get { return dropboxFilePath; }
            set
            {
                dropboxFilePath = value;
                OnPropertyChanged("DropboxFilePath");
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
            // With no subscribers no event is raised and no exception occurs.
            PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propertyName));
        }

        /// <summary>
        /// Forwards to the abstract AppName, which BaseCloudConnect.SCPath also reads for the local
        /// folder.
        /// </summary>
        public string GetApplicationName()
        {
            return AppName;
        }

        /// <summary>
        /// Gets whole-number percentages, because the progress handlers truncate before converting.
        /// </summary>
        public abstract Task OnProgress(CloudType ct, double percent, int transferid);

        public abstract Task OnFinish(CloudType ct, int transferid);

        public abstract Task OnFailure(CloudType ct, int transferid);

        public abstract Task DisplayToastAsync(string msg, int duration = 5000);

        public abstract Task OnLogin(CloudType ct);

        public abstract Task OnFailedLogin(CloudType ct);

        public abstract string GetRedirectUrl(CloudType ct);

        public abstract string GetUser();

        public abstract ClientSecrets GetClientSecret(CloudType ct);

        public abstract CloudConnectionStatus GetCurrentCloudConnectionStatus(CloudType ct);

        /// <summary>
        /// Target of BaseCloudConnect.SetConnected, which passes Connected or Disconnected after
        /// each change of the connection flag.
        /// </summary>
        public abstract void SetCurrentCloudConnectionStatus(CloudType ct, CloudConnectionStatus ccs);
    }
}
