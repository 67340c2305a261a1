/*
 * Logs the app in and out of Dropbox and Google Drive, reports cloud transfer results as toasts,
 * and copies Dropbox content over to Google Drive. Login flags, connection status and cloud
 * settings all live on the shared SketchDataObjekt stored under the "vm" application resource;
 * this class reads and writes them there and raises property-change notifications so bound views
 * refresh. The constructor's commands call the connect and disconnect methods, and successful
 * connects go through OnLogin, which sets the auto-connect flags and saves settings, while
 * failures go through OnFailedLogin. The platform connectors receive this object through SetOwner
 * and call back into it for redirect URIs, client secrets, connection status and transfer results.
 */
using CloudLibrary;
using DriveLibrary.Xamarin;
using Google.Apis.Auth.OAuth2;
using MDPlattformAdapter;
using BraneRa;
using SketchChim.Annotations;
using SketchChim.Menus;
using SketchChim.PlatformAdapter;
using SketchChim.Pages;
using SketchChim.SCViewData;
using System;
using System.ComponentModel;
using System.IO;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using System.Windows.Input;
using Xamarin.Auth;
using Xamarin.Auth.Presenters;
using Xamarin.Essentials;
using Xamarin.Forms;
using Mivoza.Pdf.Graphics;

namespace SketchChim.SCViewModel
{
    /// <summary>
    /// Implements the callback interfaces of both cloud libraries, so one instance serves as owner
    /// and progress manager for Dropbox and Google Drive transfers alike.
    /// </summary>
    public class VMCloudConnect : INotifyPropertyChanged, IFileWatcher, LorleVel.ISCViewModel, LorleVel.IViewModel, DropboxLibrary.IDropboxProgressManager, ICloudProgressManager
    {
        /// <summary>
        /// Set only through SetDropboxContext and null until then; returned by GetCloudContext and
        /// passed as context to finish toasts and busy circles.
        /// </summary>
        private DropboxLibrary.IDropboxContext dropboxContext;
        
        /// <summary>
        /// Reads and writes the settings object held by the shared view data, so changes made here
        /// are persisted only when SaveCloudSettings is called.
        /// </summary>
        private Settings.CloudSettings cSettings
        {
            get => ((SketchDataObjekt)Application.Current.Resources["vm"]).CSettings;
            set => ((SketchDataObjekt)Application.Current.Resources["vm"]).CSettings = value;
        }
        protected ISCViewBase window { get; set; }
        private LorleVel.ControllerBase ctrl;
        public bool GoogleDriveLoggedIn => ((SketchDataObjekt) Application.Current.Resources["vm"]).GoogleDriveLoggedIn;
        /// <summary>
        /// True only when Drive is logged in and Dropbox is not, because DropboxDriveLoggedIn
        /// requires both.
        /// </summary>
        public bool ExclusiveGoogleDriveLoggedIn => ((SketchDataObjekt)Application.Current.Resources["vm"]).GoogleDriveLoggedIn && !DropboxDriveLoggedIn;
        /// <summary>
        /// Reduces to Dropbox logged in and Google Drive not: with both logged in,
        /// DropboxDriveLoggedIn is true and this is false.
        /// </summary>
        public bool ExclusiveDropboxLoggedIn => ((SketchDataObjekt)Application.Current.Resources["vm"]).DropboxLoggedIn && !DropboxDriveLoggedIn;
        public bool DropboxLoggedIn => ((SketchDataObjekt)Application.Current.Resources["vm"]).DropboxLoggedIn;

        public bool GoogleDriveLoggedOut => ((SketchDataObjekt)Application.Current.Resources["vm"]).GoogleDriveLoggedOut;

        public bool DropboxLoggedOut => ((SketchDataObjekt)Application.Current.Resources["vm"]).DropboxLoggedOut;
        /// <summary>
        /// Both services logged in at once; ImportFromDropboxDrive does nothing unless this holds.
        /// </summary>
        public bool DropboxDriveLoggedIn => GoogleDriveLoggedIn && DropboxLoggedIn;
        
        public bool NothingLoggedIn => !GoogleDriveLoggedIn && !DropboxLoggedIn;

        public string CloudName => SketchDataObjekt.ApplicationName;
        public ICommand DisconnectDropboxCommand { get; private set; }
        public ICommand ConnectDropboxCommand { get; private set; }
        
        public ICommand ConnectDriveCommand { get; private set; }
        public ICommand DisconnectDriveCommand { get; private set; }
        /// <summary>
        /// Backing store for GetCurrentCloudConnectionStatus and SetCurrentCloudConnectionStatus;
        /// ConnectGoogleDrive also indexes it directly.
        /// </summary>
        public ObservableDictionary<CloudType, CloudConnectionStatus> CurrentCloudConnectionStatus => ((SketchDataObjekt)Application.Current.Resources["vm"])?.CurrentCloudConnectionStatus;
        public string AppName => DependencyService.Get<ISCPlatformAdapter>().GetAppName();

        public bool ClosingMainView { get; set; }

        public event PropertyChangedEventHandler PropertyChanged;

        public object ActionParam => null;

        /// <summary>
        /// Drive auto-connect wins: with AutoDropboxConnect and AutoDriveConnect both set, only
        /// Google Drive is connected. Dropbox is tried only when its migration has not been
        /// recorded. Both paths pass true, so a Running status is not reset.
        /// </summary>
        public async Task AutoLogin()
        {
            if (cSettings != null && cSettings.AutoDropboxConnect && !cSettings.DropboxDriveMigrated && !cSettings.AutoDriveConnect)
            {
                await ConnectDropbox(true);
            }
            else if (cSettings != null && cSettings.AutoDriveConnect)
            {
                await ConnectGoogleDrive(true);
            }
        }

        public async Task DisconnectDropbox()
        {
            // The cloud context settings are reset before the connector disconnects;
            // GetCloudContext returns dropboxContext, so SetDropboxContext must have been called
            // first.
            await (await GetCloudContext()).ResetSettingAsync();
            DependencyService.Get<DropboxLibrary.IDropboxConnect>().Disconnect();
            DependencyService.Get<IViewDependency>().ToastMessage(null, "Von Dropbox ausgeloggt", ToastDuration.Long);
            OnPropertyChanged("NothingLoggedIn");
            // Clearing the flag and saving keeps AutoLogin from reconnecting Dropbox on the next
            // start.
            cSettings.AutoDropboxConnect = false;
            ((SketchDataObjekt)Xamarin.Forms.Application.Current.Resources["vm"]).SaveCloudSettings();
        }

        public VMCloudConnect()
        {
            // DisconnectDropbox already saves settings; this command saves once more after it.
            DisconnectDropboxCommand = new Command(async () =>
            {
                await DisconnectDropbox();
                ((SketchDataObjekt)Xamarin.Forms.Application.Current.Resources["vm"]).SaveCloudSettings();
            });
            ConnectDropboxCommand = new Command(async () =>
            {
                await ConnectDropbox();
            });
            DisconnectDriveCommand = new Command(() =>
            {
                DisconnectGoogleDrive();
                ((SketchDataObjekt)Application.Current.Resources["vm"]).SaveCloudSettings();
            });
            ConnectDriveCommand = new Command(async () =>
            {
                await ConnectGoogleDrive();
            });
        }

        /// <summary>
        /// Stores the controller that GetController later returns.
        /// </summary>
        public void Init(LorleVel.ControllerBase cont)
        {
            try
            {
                ctrl = cont;
            }
            catch (Exception e)
            {
                SingletonProvider<MhErrorLogger>.Instance.Add(e);
            }
        }

        /// <summary>
        /// Alert and image callbacks take no action in this view model.
        /// </summary>
        public void AlertYes(ALERTID id, object alertparams)
        {
        }
        public void AlertNo(ALERTID id, object alertparams)
        {
        }
        public void AlertOk(ALERTID id, object alertparams)
        {
        }

        public void ImageWall(ALERTID id, object alertparams)
        {
        }

        public void ImageDialog(ALERTID id, object alertparams)
        {
        }

        public void OnReceiveFileSuccess(string filename, object data)
        {
        }
        public async void OnReceiveFileFailure(string filename)
        {
            await Task.CompletedTask;
        }

        /// <summary>
        /// Connectivity callbacks only show a toast.
        /// </summary>
        public async Task OnReconnect()
        {
            DependencyService.Get<IViewDependency>().ToastMessage(null, "Internetverbindung konnte wiederhergestellt werden.", ToastDuration.Long);
            await Task.CompletedTask;
        }

        public async Task OnDisconnect()
        {
            DependencyService.Get<IViewDependency>().ToastMessage(null, "Es besteht keine Internetverbindung!", ToastDuration.Long);
            await Task.CompletedTask;
        }

        public LorleVel.ControllerBase GetController()
        {
            return ctrl;
        }

        public void NotifyFileArrival(string name)
        {
        }

        /// <summary>
        /// A user-started connect (onlyReconnect false) resets a Running status to NotConnected so
        /// a stuck earlier attempt cannot block it; on reconnect a Running status makes the call do
        /// nothing. Results other than READY, READYNOW and ERROR start no follow-up here.
        /// </summary>
        public async Task ConnectDropbox(bool onlyReconnect = false)
        {
            if (GetCurrentCloudConnectionStatus(CloudType.Dropbox) == CloudConnectionStatus.Running && !onlyReconnect)
            {
                SetCurrentCloudConnectionStatus(CloudType.Dropbox, CloudConnectionStatus.NotConnected);
            }
            if (GetCurrentCloudConnectionStatus(CloudType.Dropbox) == CloudConnectionStatus.NotConnected)
            {
                var dropboxC = DependencyService.Get<DropboxLibrary.IDropboxConnect>();
                dropboxC.SetOwner(this);
                dropboxC.InitAuthorization();
                CancellationTokenSource tokenSource = new CancellationTokenSource();
                ConnectResult result = await dropboxC.Connect(onlyReconnect);
                if (result == ConnectResult.READY || result == ConnectResult.READYNOW)
                {
                    await OnLogin(CloudType.Dropbox);
                }
                else if (result == ConnectResult.ERROR)
                {
                    // The connector is disconnected before the failure toast so its partial state
                    // is dropped.
                    dropboxC.Disconnect();
                    await OnFailedLogin(CloudType.Dropbox);
                }
            }
        }
        /// <summary>
        /// Unlike ConnectDropbox, a Running status is never reset here, so while Drive is Running
        /// further calls do nothing.
        /// </summary>
        public async Task ConnectGoogleDrive(bool onlyReconnect = false)
        {
            var googleC = DependencyService.Get<IGoogleDriveConnect>();
            googleC.SetOwner(this);
            CancellationTokenSource tokenSource = new CancellationTokenSource();
       
            if (CurrentCloudConnectionStatus[CloudType.GoogleDrive] == CloudConnectionStatus.NotConnected)
            {
                ConnectResult result = await googleC.Connect(onlyReconnect);
                // TOCONTINUE means an interactive OAuth login is needed: the status is set to
                // Running before the presenter opens the authenticator, and the login result is
                // handled outside this method. If presenting throws, the error is logged and the
                // status stays Running.
                if (result == ConnectResult.TOCONTINUE)
                {
                    try
                    {
                        CurrentCloudConnectionStatus[CloudType.GoogleDrive] = CloudConnectionStatus.Running;
                        OAuthLoginPresenter oAuthPresenter = new OAuthLoginPresenter();
                        oAuthPresenter.Login(XamarinBaseDriveConnect.OAuth2Authenticator);
                    }
                    catch (Exception exc)
                    {
                        googleC.LogError(exc);
                    }
                }
                else if (result == ConnectResult.ERROR)
                {
                    await OnFailedLogin(CloudType.GoogleDrive);
                }
                else if (result == ConnectResult.READYNOW)
                {
                    await OnLogin(CloudType.GoogleDrive);
                }
                else if (result == ConnectResult.READY)
                {
                    await OnLogin(CloudType.GoogleDrive);
                }
            }
        }

        /// <summary>
        /// Clears AutoDriveConnect and saves it; unlike DisconnectDropbox it resets no cloud
        /// context.
        /// </summary>
        public void DisconnectGoogleDrive()
        {
            DependencyService.Get<IGoogleDriveConnect>().Disconnect();
            DependencyService.Get<IViewDependency>().ToastMessage(null, "Von Google Drive ausgeloggt", ToastDuration.Long);
            OnPropertyChanged("NothingLoggedIn");
            cSettings.AutoDriveConnect = false;
            ((SketchDataObjekt)Xamarin.Forms.Application.Current.Resources["vm"]).SaveCloudSettings();
        }

        /// <summary>
        /// Progress updates are accepted and ignored.
        /// </summary>
        public Task OnProgress(CloudType ct, double percent, int transferid)
        {
            return Task.CompletedTask;
        }
        
        /// <summary>
        /// Looks the transfer up by id on the connected cloud to learn its direction and local
        /// path; a LocalPath of /x/a.pdf yields a toast starting with a.pdf. Any exception, such as
        /// an unknown id, is logged and the method still completes.
        /// </summary>
        public Task OnFinish(CloudType ct, int transferid)
        {
            try
            {
                var ct2 = SketchDataObjekt.GetConnectedCloud().GetTransfer(transferid);
                if (ct2.Upload)
                {
                    if (ct == CloudType.GoogleDrive)
                    {
                        DependencyService.Get<IViewDependency>().ToastMessage(dropboxContext, Path.GetFileName(ct2.LocalPath) + "-Upload erfolgreich.", ToastDuration.Long);
                    }
                    if (ct == CloudType.Dropbox)
                    {
                        DependencyService.Get<IViewDependency>().ToastMessage(dropboxContext, Path.GetFileName(ct2.LocalPath) + "-Upload erfolgreich.", ToastDuration.Long);
                    }
                }
                else
                {
                    if (ct == CloudType.GoogleDrive)
                    {
                        DependencyService.Get<IViewDependency>().ToastMessage(dropboxContext, Path.GetFileName(ct2.LocalPath) + "-Download erfolgreich.", ToastDuration.Long);
                    }
                    if (ct == CloudType.Dropbox)
                    {
                        DependencyService.Get<IViewDependency>().ToastMessage(dropboxContext, Path.GetFileName(ct2.LocalPath) + "-Download erfolgreich.", ToastDuration.Long);
                    }
                }
            }
            catch (Exception e)
            {
                SingletonProvider<MhErrorLogger>.Instance.Add(e);
            }
            return Task.CompletedTask;
        }
        
        /// <summary>
        /// Needs SetView to have been called. After closing, a null property name tells VMol's
        /// bindings that all properties changed, then its objects are reloaded.
        /// </summary>
        public async Task Close()
        {
            window.Close();
            ((SketchDataObjekt)Application.Current.Resources["vm"]).VMol.OnPropertyChanged(null);
            await ((SketchDataObjekt)Application.Current.Resources["vm"]).VMol.RefreshObjekte(true);
        }

        /// <summary>
        /// Only failed uploads produce a toast; failed downloads pass silently. Unlike OnFinish, a
        /// failing transfer lookup is not caught here.
        /// </summary>
        public Task OnFailure(CloudType ct, int transferid)
        {
            if (SketchDataObjekt.GetConnectedCloud().GetTransfer(transferid).Upload)
            {
                if (ct == CloudType.GoogleDrive)
                {
                    DependencyService.Get<IViewDependency>().ToastMessage(null, "Google Drive-Upload Fehler!.", ToastDuration.Long);
                }
                if (ct == CloudType.Dropbox)
                {
                    DependencyService.Get<IViewDependency>().ToastMessage(null, "Dropbox-Upload Fehler!.", ToastDuration.Long);
                }
            }
            return Task.CompletedTask;
        }

        /// <summary>
        /// The duration argument is not used; every toast uses the long duration.
        /// </summary>
        public Task DisplayToastAsync(string msg, int duration = 5000)
        {
            DependencyService.Get<IViewDependency>().ToastMessage(null, msg, ToastDuration.Long);            
            return Task.CompletedTask;
        }

        /// <summary>
        /// For Dropbox the migration marker is checked first; if it exists, DropboxDriveMigrated is
        /// set and Dropbox is disconnected, which also clears AutoDropboxConnect. The notifications
        /// and the save at the end run in every branch.
        /// </summary>
        public async Task OnLogin(CloudType ct)
        {
            if (ct == CloudType.GoogleDrive)
            {
                cSettings.AutoDriveConnect = true;
                DependencyService.Get<IViewDependency>().ToastMessage(null, "Google Drive Login erfolgreich.", ToastDuration.Long);
                OnPropertyChanged("GoogleDriveLoggedIn");
                OnPropertyChanged("GoogleDriveLoggedOut");
            }
            else if (ct == CloudType.Dropbox)
            {
                // A null result (Dropbox not logged in) falls through to the normal login branch.
                bool? wasMigrated = await WasDropboxMigrated();
                if (wasMigrated.HasValue && wasMigrated.Value)
                {
                    cSettings.DropboxDriveMigrated = true;
                    await this.DisconnectDropbox();
                    DependencyService.Get<IViewDependency>().ToastMessage(null, "Migration von Dropbox auf Google Drive bereits erfolgt! Bitte verwenden Sie Google Drive.", ToastDuration.Long);
                }
                else
                {
                    cSettings.AutoDropboxConnect = true;
                    DependencyService.Get<IViewDependency>().ToastMessage(null, "Dropbox Login erfolgreich.", ToastDuration.Long);
                    OnPropertyChanged("DropboxLoggedIn");
                    OnPropertyChanged("DropboxLoggedOut");
                }
            }
            OnPropertyChanged("ExclusiveDropboxLoggedIn");
            OnPropertyChanged("ExclusiveGoogleDriveLoggedIn");
            OnPropertyChanged("NothingLoggedIn");
            ((SketchDataObjekt)Application.Current.Resources["vm"]).SaveCloudSettings();
        }
        /// <summary>
        /// Returns null when Dropbox is not logged in, false when the root listing has no entry
        /// named migration_completed in any letter case, and true when such an entry exists or the
        /// listing is null. The Migration_completed folder that ImportFromDropboxDrive creates
        /// matches after lowercasing.
        /// </summary>
        private async Task<bool?> WasDropboxMigrated()
        {
            if (this.DropboxLoggedIn)
            {
                var folders = await DependencyService.Get<DropboxLibrary.IDropboxConnect>().GetFolders("");
                if (folders != null)
                {
                    if (folders.FirstOrDefault(x => x.Filename.ToLower() == "migration_completed") == null)
                    {
                        return false;
                    }
                }
                return true;
            }
            return null;
        }
        /// <summary>
        /// Only shows a toast; no status or settings change here.
        /// </summary>
        public Task OnFailedLogin(CloudType ct)
        {
            if (ct == CloudType.GoogleDrive)
            {
                DependencyService.Get<IViewDependency>().ToastMessage(null, "Google Drive Login nicht erfolgreich!", ToastDuration.Long);
            }
            else if (ct == CloudType.Dropbox)
            {
                DependencyService.Get<IViewDependency>().ToastMessage(null, "Dropbox Login nicht erfolgreich!", ToastDuration.Long);
            }            
            return Task.CompletedTask;
        }

        /// <summary>
        /// Redirect URI, application name and client secret are handed to the connectors for their
        /// OAuth setup.
        /// </summary>
        public string GetRedirectUrl(CloudType ct)
        {
            return DependencyService.Get<ISCPlatformAdapter>().GetRedirectUri(ct);
        }

        public string GetApplicationName()
        {
            return SketchDataObjekt.ApplicationName;
        }

        public ClientSecrets GetClientSecret(CloudType ct)
        {
            return DependencyService.Get<IAssetLoader>().GetClientSecret(SketchDataObjekt.GetClientSecretAsset(ct));
        }
        
        /// <summary>
        /// Connectors call these to read and set the shared per-cloud status.
        /// </summary>
        public CloudConnectionStatus GetCurrentCloudConnectionStatus(CloudType ct)
        {
            return CurrentCloudConnectionStatus[ct];
        }

        public void SetCurrentCloudConnectionStatus(CloudType ct, CloudConnectionStatus ccs)
        {
            CurrentCloudConnectionStatus[ct] = ccs;
            OnPropertyChanged(null); // because can not use keyval.Value.OnPropertyChanged()
        }

        /// <summary>
        /// Must be called before Close, which closes this window.
        /// </summary>
        public void SetView(ISCViewBase cloudConnectView)
        {
            window = cloudConnectView;
        }

        public void SetDropboxContext(DropboxLibrary.IDropboxContext dropboxContext)
        {
            this.dropboxContext = dropboxContext;
        }

        public async Task<DropboxLibrary.IDropboxContext> GetCloudContext()
        {
            return await Task.FromResult(dropboxContext);
        }

        /// <summary>
        /// The second connect stage runs on the thread pool; afterwards authorization is marked
        /// complete and the shared semaphore is released to wake the waiting connect. A null code
        /// does nothing here.
        /// </summary>
        public void AfterWebLogin(string code)
        {
            if (code != null)
            {
                Task t = Task.Run(async () =>
                {
                    await DependencyService.Get<DropboxLibrary.IDropboxConnect>().Stage2Connect(code);
                    DropboxLibrary.AuthorizationBase.IsAuthorizationComplete = true;
                    DropboxLibrary.AuthorizationBase.Semaphore.Release();
                });
            }
        }
        /// <summary>
        /// The semaphore is released before it is disposed so a waiting connect wakes; setting it
        /// to null makes later cancels skip this block. Errors closing the browser are logged.
        /// </summary>
        public void CanceledLogin()
        {
            if (DropboxLibrary.AuthorizationBase.Semaphore != null)
            {
                DropboxLibrary.AuthorizationBase.Semaphore.Release();
                DropboxLibrary.AuthorizationBase.Semaphore.Dispose();
                DropboxLibrary.AuthorizationBase.Semaphore = null;
            }
            try
            {
                DependencyService.Get<DropboxLibrary.IDropboxContext>().CloseBrowser();
            }
            catch (Exception e)
            {
                SingletonProvider<MhErrorLogger>.Instance.Add(e);
            }
        }
        /// <summary>
        /// Runs only when both services are logged in. Without the marker, the whole Dropbox root
        /// is downloaded into the Import folder under the app's cloud path, that folder is uploaded
        /// to the Drive root, and a Migration_completed folder is created so later checks see the
        /// migration as done. Returns true on every path that does not throw.
        /// </summary>
        public async Task<bool> ImportFromDropboxDrive()
        {
            bool result = true;
            if (DropboxDriveLoggedIn)
            {
                try
                {
                    var dropbox = DependencyService.Get<DropboxLibrary.IDropboxConnect>();
                    var folders = await dropbox.GetFolders("");
                    // A null listing goes to the already-migrated toast as well.
                    if (folders != null && folders.FirstOrDefault(x => x.Filename.ToLower() == "migration_completed") == null)
                    {
                        DependencyService.Get<IViewDependency>().StartBusyCircle(this.dropboxContext, BUSYCIRCLEID.IMPORT_DROPBOX, "Kopiere Dateien von Dropbox auf Ihr Gerät!");
                        var localPath = Path.Combine(SketchDataObjekt.GetConnectedCloud().GetSCPath(), "Import");
                        Directory.CreateDirectory(localPath);

                        // Download all Building
                        await dropbox.DownloadFolder("", localPath, ++BaseCloudConnect.TransferId, this);

                        // The busy circle is stopped and restarted under the same id to change its
                        // message between the two steps.
                        DependencyService.Get<IViewDependency>().StopBusyCircle(BUSYCIRCLEID.IMPORT_DROPBOX);
                        DependencyService.Get<IViewDependency>().StartBusyCircle(this.dropboxContext, BUSYCIRCLEID.IMPORT_DROPBOX, "Kopiere Dateien von Ihrem Gerät auf Google Drive!");
                        await DependencyService.Get<IGoogleDriveConnect>().UploadFolder(localPath, "", ++BaseCloudConnect.TransferId, this);
                        await dropbox.CreateFolder("Migration_completed");
                    }
                    else
                    {
                        DependencyService.Get<IViewDependency>().ToastMessage(null, "Migration wurde schon durchgeführt!", ToastDuration.Long);
                    }
                }
                finally
                {
                    // Runs whether the import succeeded, was skipped or threw, so the busy circle
                    // always closes and Dropbox is always logged out afterwards; exceptions still
                    // propagate to the caller.
                    DependencyService.Get<IViewDependency>().StopBusyCircle(BUSYCIRCLEID.IMPORT_DROPBOX);
                    await DisconnectDropbox();
                }
            }
            return result;
        }
        
        [NotifyPropertyChangedInvocator]
        protected void OnPropertyChanged(string name)
        {
            try
            {
                DependencyService.Get<IViewDependency>()?.Dispatch(() => DispatchPropertyChanged(name));
            }
            catch (Exception e)
            {
                SingletonProvider<MhErrorLogger>.Instance.Add(e);
            }
        }
        private void DispatchPropertyChanged(string name)
        {
            try
            {
                PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(name));
            }
            catch (Exception e)
            {
                SingletonProvider<MhErrorLogger>.Instance.Add(e);
            }
        }

        public string GetUser()
        {
            // Returns null if any link in the chain, from the controller to the user, is missing.
            return SketchDataObjekt.Controller?.DevInfo?.DbLoader?.DieserAnwender?.Name;
        }
    }
}
