/*
 * Shows the list of objects kept in the shared SketchDataObjekt.Dbrh store. For each one it works
 * out whether a sketch exists in the connected cloud's folder listing or as a local zip file, and
 * sets an icon to match. Picking an object checks the internet connection and may raise an alert;
 * a background thread then prepares the object, and the controller is asked on the UI thread to
 * open the sketch view. The class also connects and disconnects Dropbox and Google Drive, writes
 * the auto-connect and migration flags into the cloud settings held by the "vm" application
 * resource, and turns cloud transfer callbacks into toasts. Init must run before selection or
 * navigation because it stores the controller and starts loading the icons. Change notifications
 * are marshalled to the UI thread through IViewDependency.Dispatch.
 */
using MDPlattformAdapter;
using MhEntityFramework;
using SCRecords.EntityEnhanced;
using Newtonsoft.Json;
using SketchChim.Annotations;
using SketchChim.FileSync;
using SketchChim.Menus;
using SketchChim.PlatformAdapter;
using SketchChim.SCDrawables;
using SketchChim.SCDrawables.Images;
using SketchChim.Settings;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Threading;
using System.Threading.Tasks;
using System.Windows.Input;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using SketchChim.SCViewData;
using Google.Apis.Auth.OAuth2;
using LorleVel;
using BraneRa;
using Plugin.FilePicker;
using System.Collections.ObjectModel;
using DropboxLibrary;
using CloudLibrary;
using Xamarin.Auth.Presenters;
using DriveLibrary.Xamarin;

namespace SketchChim.SCViewModel
{
    public class VMObjektList : INotifyPropertyChanged, IAlertReceiver, IFileWatcher, ISCViewModel, IViewModel, IDropboxProgressManager, ICloudProgressManager
    {
        #region Properties
        /// <summary>
        /// Reads and writes straight through to the CloudSettings of the shared "vm" resource, so
        /// every change made here is visible app-wide; it is persisted only when SaveCloudSettings
        /// is called.
        /// </summary>
        private CloudSettings cSettings
        {
            get { return ((SketchDataObjekt)Application.Current.Resources["vm"]).CSettings; }
            set { ((SketchDataObjekt)Application.Current.Resources["vm"]).CSettings = value; }
        }

        /// <summary>
        /// Each login flag is read fresh from the shared resource on every get, so bound views see
        /// a change only after the matching OnPropertyChanged.
        /// </summary>
        public bool GoogleDriveLoggedIn
        {
            get
            {
                return ((SketchDataObjekt)Application.Current.Resources["vm"]).GoogleDriveLoggedIn;
            }
        }

        /// <summary>
        /// True only when Drive is logged in and Dropbox is not, because DropboxDriveLoggedIn is
        /// true only when both are.
        /// </summary>
        public bool ExclusiveGoogleDriveLoggedIn
        {
            get
            {
                return ((SketchDataObjekt)Application.Current.Resources["vm"]).GoogleDriveLoggedIn && !DropboxDriveLoggedIn;
            }
        }

        /// <summary>
        /// True only when Dropbox is logged in and Drive is not.
        /// </summary>
        public bool ExclusiveDropboxLoggedIn
        {
            get
            {
                return ((SketchDataObjekt)Application.Current.Resources["vm"]).DropboxLoggedIn && !DropboxDriveLoggedIn;
            }
        }

        public bool DropboxLoggedIn
        {
            get
            {
                return ((SketchDataObjekt)Application.Current.Resources["vm"]).DropboxLoggedIn;
            }
        }

        /// <summary>
        /// True when both clouds are logged in at once; LoadObjekt refuses to open objects and
        /// RefreshObjekte stops early in this state.
        /// </summary>
        public bool DropboxDriveLoggedIn
        {
            get
            {
                return GoogleDriveLoggedIn && DropboxLoggedIn;
            }
        }

        public bool NothingLoggedIn
        {
            get
            {
                return !GoogleDriveLoggedIn && !DropboxLoggedIn;
            }
        }
        bool expertMode;
        public bool ExpertMode
        {
            get { return expertMode; }
            set
            {
                expertMode = value;
                OnPropertyChanged(nameof(ExpertMode));
            }
        }
        string versionString = "";
        public string VersionString
        {
            get { return "v" + versionString; }
            set
            {
                versionString = value;
                OnPropertyChanged(nameof(VersionString));
            }
        }

        public string CloudName
        {
            get
            {
                return SketchDataObjekt.ApplicationName;
            }
        }

        public ICommand DisconnectDropboxCommand { get; private set; }
        public ICommand DisconnectDriveCommand { get; private set; }
        public ICommand ConnectDriveCommand { get; private set; }
        #endregion

        #region SCViewModel-Implementation
        /// <summary>
        /// Init subscribes SelectObjekt here, so calling the action loads whatever object it is
        /// given; each Init call adds one more subscription.
        /// </summary>
        Action<object> keyAvailableAction;
        public Action<object> KeyAvailableAction
        {
            get
            {
                return keyAvailableAction;
            }
        }

        public string AppName
        {
            get
            {
                return DependencyService.Get<ISCPlatformAdapter>().GetAppName();
            }
        }

        /// <summary>
        /// Returns the object most recently passed to SelectionChanged, and null until then.
        /// </summary>
        public object ActionParam
        {
            get
            {
                return selectedObjekt;
            }
        }

        public bool ClosingMainView { get; set; }
        /// <summary>
        /// Icon receivers of 30x30 images filled asynchronously by Init; RefreshObjekte attaches
        /// one of them to each object to show where its sketch was found.
        /// </summary>
        SketchChim.SCDrawables.Images.ImageFileReceiver SCFile;
        SketchChim.SCDrawables.Images.ImageFileReceiver DriveFile;
        SketchChim.SCDrawables.Images.ImageFileReceiver dropboxFile;
        SketchChim.SCDrawables.Images.ImageFileReceiver lCFile;
        SketchChim.SCDrawables.Images.SCEObjekt selectedObjekt;
        SketchChim.SCDrawables.Images.SCEObjekt visuallySelectedObjekt;
        /// <summary>
        /// Raises a change only when a different instance is set, so setting the same object twice
        /// notifies once.
        /// </summary>
        public SketchChim.SCDrawables.Images.SCEObjekt VisuallySelectedObjekt
        {
            get
            {
                return visuallySelectedObjekt;
            }
            set
            {
                if (value != visuallySelectedObjekt)
                {
                    visuallySelectedObjekt = value;
                    OnPropertyChanged(nameof(VisuallySelectedObjekt));
                }
            }
        }
        ObservableCollection<SketchChim.SCDrawables.Images.SCEObjekt> jahresObjekte;

        /// <summary>
        /// Built lazily on first read by wrapping each record of Dbrh.Jahresobjekte in an
        /// SCEObjekt; after that the same collection instance is reused, and FilterObjekte refills
        /// it in place.
        /// </summary>
        public ObservableCollection<SketchChim.SCDrawables.Images.SCEObjekt> Jahresobjekte
        {
            get
            {
                try
                {
                    if (jahresObjekte == null)
                    {
                        jahresObjekte = new ObservableCollection<SketchChim.SCDrawables.Images.SCEObjekt>();
                        for (int i = 0; i < SketchDataObjekt.Dbrh.Jahresobjekte.Count(); i++)
                        {
                            SCObjekt s = SketchDataObjekt.Dbrh.Jahresobjekte[i];
                            jahresObjekte.Add(new SCEObjekt(s));
                        }
                    }
                }
                catch (Exception ex)
                {
                    SingletonProvider<MhErrorLogger>.Instance.Add(ex, MhLogEntry.MessageStatus.Error);
                }
                return jahresObjekte;
            }
        }
        IDropboxContext dropboxContext;
        ControllerBase ctrl;
        public event PropertyChangedEventHandler PropertyChanged;

        /// <summary>
        /// Dropbox is connected only if auto-connect is on, the Dropbox-to-Drive migration is not
        /// recorded and Drive auto-connect is off. Otherwise Drive is connected if its flag is set.
        /// Example: both auto flags on means only Drive is tried.
        /// </summary>
        public async Task AutoLogin()
        {
            if (cSettings != null && cSettings.AutoDropboxConnect && !cSettings.DropboxDriveMigrated && !cSettings.AutoDriveConnect)
            {
                await ConnectDropbox(true);
            }
            else
            {
                if (cSettings != null && cSettings.AutoDriveConnect)
                {
                    await ConnectGoogleDrive(true);
                }
            }
        }

        /// <summary>
        /// Re-scans file availability after the sketch view closes, then clears the highlighted row
        /// and resets ClosingMainView.
        /// </summary>
        public async Task ComingBackFromMainView()
        {
            await RefreshObjekte();
            VisuallySelectedObjekt = null;
            ClosingMainView = false;
        }

        /// <summary>
        /// Opens the preselected object from the store if there is one. The controller must be a
        /// ControllerSketchChim for the cast below; any failure is logged.
        /// </summary>
        public void StartPredefinedObjekt()
        {
            try
            {
                var vm = (SketchDataObjekt)Application.Current.Resources["vm"];
                if (SketchDataObjekt.Dbrh?.PreselectedObjekt != null)
                {
                    LoadObjekt(SketchDataObjekt.Dbrh?.PreselectedObjekt);
                    ((ControllerSketchChim)ctrl).CloseBeforeWindow();
                }
            }
            catch (Exception ex)
            {
                SingletonProvider<MhErrorLogger>.Instance.Add(ex, MhLogEntry.MessageStatus.Error);
            }
        }
        #endregion
        #region Methods
        public VMObjektList()
        {
            // Each disconnect command also saves the cloud settings after the disconnect, so the
            // cleared auto-connect flag is persisted.
            DisconnectDropboxCommand = new Command(async () =>
            {
                await DisconnectDropbox();
                ((SketchDataObjekt)Application.Current.Resources["vm"]).SaveCloudSettings();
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
        /// Must be called once the view is ready: it stores the controller used by every navigation
        /// method, wires the key action and starts the icon loads.
        /// </summary>
        public void Init(ControllerBase cont)
        {
            try
            {
                ctrl = cont;
                keyAvailableAction += SelectObjekt;
                var v = Assembly.GetExecutingAssembly().GetName().Version;
                VersionString = v.ToString(3);
                SCFileInfo fiDF = (new SCFileInfo(FILETYPE.FROMRESOURCES, "DriveFile.png"));
                // Each receiver reports back through NotifyFileArrival with its field name as the
                // key, so the nameof strings passed here must match the names checked there.
                DriveFile = new SketchChim.SCDrawables.Images.ImageFileReceiver(30, 30);
                if (fiDF != null)
                {
                    DriveFile.StartLoadFileAsync(DependencyService.Get<ISCPlatformAdapter>().FileHelper, this, nameof(DriveFile), new List<SCFileInfo>() { fiDF }, SketchDataObjekt.GetConnectedCloud());
                }
                SCFileInfo fiDB = (new SCFileInfo(FILETYPE.FROMRESOURCES, "DropboxFile.png"));
                dropboxFile = new SketchChim.SCDrawables.Images.ImageFileReceiver(30, 30);
                if (fiDB != null)
                {
                    dropboxFile.StartLoadFileAsync(DependencyService.Get<ISCPlatformAdapter>().FileHelper, this, nameof(dropboxFile), new List<SCFileInfo>() { fiDB }, SketchDataObjekt.GetConnectedCloud());
                }
                SCFileInfo fi1 = (new SCFileInfo(FILETYPE.FROMRESOURCES, "SCFile.png"));
                SCFile = new SketchChim.SCDrawables.Images.ImageFileReceiver(30, 30);
                if (fi1 != null)
                {
                    SCFile.StartLoadFileAsync(DependencyService.Get<ISCPlatformAdapter>().FileHelper, this, nameof(SCFile), new List<SCFileInfo>() { fi1 }, SketchDataObjekt.GetConnectedCloud());
                }
                // The local-file icon name comes from the platform's IViewDependency, and it is
                // loaded with a null cloud because it is never fetched from a cloud.
                SCFileInfo fi2 = (new SCFileInfo(FILETYPE.FROMRESOURCES, DependencyService.Get<IViewDependency>()?.LocalFileIcon));
                lCFile = new SketchChim.SCDrawables.Images.ImageFileReceiver(30, 30);
                if (fi2 != null)
                {
                    lCFile.StartLoadFileAsync(DependencyService.Get<ISCPlatformAdapter>().FileHelper, this, nameof(lCFile), new List<SCFileInfo>() { fi2 }, null);
                }
            }
            catch (Exception ex)
            {
                SingletonProvider<MhErrorLogger>.Instance.Add(ex, MhLogEntry.MessageStatus.Error);
            }
        }

        private void SelectObjekt(object obj)
        {
            LoadObjekt((SCEObjekt)obj);
        }

        /// <summary>
        /// Without internet, an alert is shown and loading waits for the user; the last argument
        /// carries the object, and AlertYes or AlertOk then loads it. The two alerts differ by
        /// whether a sketch file already exists and by the third flag. With internet the object
        /// loads at once.
        /// </summary>
        public void SelectionChanged(SketchChim.SCDrawables.Images.SCEObjekt obj)
        {
            try
            {
                selectedObjekt = obj;
                if (!DependencyService.Get<ISCPlatformAdapter>().CheckInternet() && !obj.SCFileAvailable)
                {
                    DependencyService.Get<IViewDependency>().Alert("Achtung!", "Es besteht keine Internetverbindung. Dadurch kann die entstehende Skizze nicht mit Dropbox synchronisiert werden.", false, ALERTID.CONTINUE_WITHOUT_INTERNET, this, obj);
                }
                else
                  if (!DependencyService.Get<ISCPlatformAdapter>().CheckInternet() && obj.SCFileAvailable)
                {
                    DependencyService.Get<IViewDependency>().Alert("Achtung!", "Es besteht keine Internetverbindung. Die bestehende Skizze ist möglicherweise nicht aktuell. Wollen Sie sie trotzdem öffnen. Erfolgte Änderungen können ohne Internetverbindung nicht mit der Dropbox synchronisiert werden.", true, ALERTID.CONTINUE_WITHOUT_INTERNET, this, obj);
                }
                else
                {
                    LoadObjekt(obj);
                }
            }
            catch (Exception ex)
            {
                SingletonProvider<MhErrorLogger>.Instance.Add(ex, MhLogEntry.MessageStatus.Error);
            }
        }

        /// <summary>
        /// Only one load runs at a time: nothing starts while VMmain is missing, VMSkiaBase.InLoad
        /// is set, or the LOAD_OBJEKT busy circle is already spinning.
        /// </summary>
        private void LoadObjekt(SCObjekt obj)
        {
            try
            {
                // Because DropboxDriveLoggedIn already implies both logins, this fires when both
                // clouds are connected; a toast tells the user to migrate or log out of one
                // service first.
                if (GoogleDriveLoggedIn && DropboxDriveLoggedIn)
                {
                    DependencyService.Get<IViewDependency>().ToastMessage(null, "Führen Sie die Migration von Dropbox auf Google Drive durch oder melden Sie sich von einem der Clouddienste ab, bevor Sie ein Objekt öffnen.", ToastDuration.Long);
                    return;
                }

                if (((SketchDataObjekt)Application.Current.Resources["vm"])?.VMmain != null && !VMSkiaBase.InLoad && !DependencyService.Get<IViewDependency>().IsBusyCircleActive(BUSYCIRCLEID.LOAD_OBJEKT))
                {
                    DependencyService.Get<IViewDependency>().StartBusyCircle(null, BUSYCIRCLEID.LOAD_OBJEKT, "...Lade Objekt...", 40);
                    // Preparation runs on a background thread, so the UI stays responsive behind
                    // the busy circle that was just started.
                    Thread t = new Thread(() => LoadObjektThread(obj))
                    {
                        IsBackground = true,
                        Name = nameof(LoadObjektThread)
                    };
                    t.Start();
                }
            }
            catch (Exception ex)
            {
                SingletonProvider<MhErrorLogger>.Instance.Add(ex, MhLogEntry.MessageStatus.Error);
            }
        }

        /// <summary>
        /// Runs off the UI thread. If another object is already prepared, it resets InLoad and
        /// stops. Otherwise it loads the settings and dispatches StartMain to the UI thread.
        /// </summary>
        public void LoadObjektThread(SCRecords.EntityEnhanced.SCObjekt obj)
        {
            try
            {
                if (!ObjektSelected(obj))
                {
                    VMSkiaBase.InLoad = false;
                    return;
                }
                var vm = (SketchDataObjekt)Application.Current.Resources["vm"];
                vm.VMsettings.LoadSettings();
                DependencyService.Get<IViewDependency>().Dispatch(() =>
                {
                    StartMain();
                });
            }
            catch (Exception ex)
            {
                SingletonProvider<MhErrorLogger>.Instance.Add(ex, MhLogEntry.MessageStatus.Error);
            }
        }

        /// <summary>
        /// Needs a context set through SetDropboxContext, because ResetSettingAsync is called on it
        /// directly. The method clears the stored Dropbox session, disconnects, refreshes the login
        /// bindings, turns off auto-connect and saves the settings.
        /// </summary>
        public async Task DisconnectDropbox()
        {
            var ctx = await GetCloudContext();
            await ctx.ResetSettingAsync();
            DependencyService.Get<IDropboxConnect>().Disconnect();
            DependencyService.Get<IViewDependency>().ToastMessage(null, "Von Dropbox ausgeloggt", ToastDuration.Long);
            OnPropertyChanged("NothingLoggedIn");
            OnPropertyChanged("DropboxLoggedIn");
            cSettings.AutoDropboxConnect = false;
            ((SketchDataObjekt)Application.Current.Resources["vm"]).SaveCloudSettings();
        }

        /// <summary>
        /// Navigation to the sketch view goes through the controller and expects the prepared
        /// object set by ObjektSelected.
        /// </summary>
        private void StartMain()
        {
            try
            {
                ctrl.HandleAction(ConstSCViewType.SKETCH, null);
            }
            catch (Exception ex)
            {
                SingletonProvider<MhErrorLogger>.Instance.Add(ex, MhLogEntry.MessageStatus.Error);
            }
        }

        /// <summary>
        /// Acts as a one-slot gate: it stores a SimpleSCObjekt copy as the prepared object only
        /// when none is pending, and returns false otherwise.
        /// </summary>
        public bool ObjektSelected(SCObjekt objekt)
        {
            if (SketchDataObjekt.Dbrh.GetPreparedObjekt() != null)
                return false;
            SketchDataObjekt.Dbrh.SetPreparedObjekt(new SimpleSCObjekt(objekt));
            return true;
        }

        /// <summary>
        /// Notifies every property first by passing null. It then builds a cloud folder listing and
        /// checks each object in turn against that listing and the local zip folder. The fresh
        /// argument is not read.
        /// </summary>
        public async Task RefreshObjekte(bool fresh = false)
        {
            try
            {
                OnPropertyChanged(null);
                if (DropboxDriveLoggedIn)
                {
                    return;
                }
                // Local sketches are stored as zip files in the SketchChim folder under local
                // application data; CreateDirectory also returns the folder when it already
                // exists.
                var f1 = Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData);
                DirectoryInfo di1 = Directory.CreateDirectory(Path.Combine(f1, "SketchChim"));
                try
                {
                    // Starts as an empty list, so when no cloud is connected only the local zip
                    // check can mark a file. If both clouds report CONNECTED, the Dropbox listing
                    // replaces the Drive one.
                    List<ServerFile> cloudFolders = new List<ServerFile>();
                    try
                    {
                        if (SketchDataObjekt.GetConnectedCloud() != null)
                        {
                            if (DependencyService.Get<IGoogleDriveConnect>()?.Owner != null && DependencyService.Get<IGoogleDriveConnect>().Owner.GetCurrentCloudConnectionStatus(CloudType.GOOGLEDRIVE) == CloudConnectionStatus.CONNECTED)
                            {
                                cloudFolders = await DependencyService.Get<IGoogleDriveConnect>()?.GetFolders(DependencyService.Get<IGoogleDriveConnect>().GetBaseDirectoryName());
                            }
                            if (DependencyService.Get<IDropboxConnect>()?.Owner != null && DependencyService.Get<IDropboxConnect>().Owner.GetCurrentCloudConnectionStatus(CloudType.DROPBOX) == CloudConnectionStatus.CONNECTED)
                            {
                                cloudFolders = await DependencyService.Get<IDropboxConnect>()?.GetFolders(DependencyService.Get<IDropboxConnect>().GetBaseDirectoryName());
                            }
                        }
                    }
                    catch (Exception ex)
                    {
                        SingletonProvider<MhErrorLogger>.Instance.Add(ex, MhLogEntry.MessageStatus.Error);
                    }
                    var files = di1.GetFiles().ToList();
                    foreach (var obj in Jahresobjekte)
                    {
                        try
                        {
                            if (obj == null)
                            {
                                continue;
                            }
                            // Object numbers become file names by turning '/' into '_' and '.'
                            // into '+'. Example: number "24/10.3" maps to folder name "24_10+3"
                            // and local file "24_10+3.zip"; the same mapped name is compared
                            // against the cloud listing.
                            string zipFilepath = string.IsNullOrEmpty(obj.Nummer) ? null : Path.Combine(di1.FullName, obj.Nummer.Replace('/', '_').Replace('.', '+')) + ".zip";
                            if (!string.IsNullOrEmpty(obj.Nummer))
                            {
                                // The checks run in priority order: the Drive icon if Drive is the
                                // connected cloud and lists the folder, the Dropbox icon if
                                // Dropbox is, then the generic cloud icon on any listing match,
                                // then the local zip icon. Only when nothing matches is the object
                                // marked unavailable with no icon.
                                if (SketchDataObjekt.GetConnectedCloud() is DriveLibrary.GoogleDriveConnect && cloudFolders != null)
                                {
                                    if (cloudFolders.FirstOrDefault(x => x.Filename == obj.Nummer.Replace('/', '_').Replace('.', '+')) != null)
                                    {
                                        obj.SCFileAvailable = true;
                                        obj.SetIcon(DriveFile);
                                        continue;
                                    }
                                }
                                if (SketchDataObjekt.GetConnectedCloud() is DropboxLibrary.DropboxCloudConnect && cloudFolders != null)
                                {
                                    if (cloudFolders.FirstOrDefault(x => x.Filename == obj.Nummer.Replace('/', '_').Replace('.', '+')) != null)
                                    {
                                        obj.SCFileAvailable = true;
                                        obj.SetIcon(dropboxFile);
                                        continue;
                                    }
                                }
                                if (cloudFolders != null)
                                {
                                    if (cloudFolders.FirstOrDefault(x => x.Filename == obj.Nummer.Replace('/', '_').Replace('.', '+')) != null)
                                    {
                                        obj.SCFileAvailable = true;
                                        obj.SetIcon(SCFile);
                                        continue;
                                    }
                                }
                                if (File.Exists(zipFilepath))
                                {
                                    obj.SCFileAvailable = true;
                                    obj.SetIcon(lCFile);
                                    continue;
                                }
                                // SCFileAvailable set here decides which internet alert
                                // SelectionChanged shows for this object.
                                obj.SCFileAvailable = false;
                                obj.SetIcon(null);
                            }
                            else
                            {
                                obj.SCFileAvailable = false;
                                obj.SetIcon(null);
                            }
                        }
                        catch (Exception ex)
                        {
                            SingletonProvider<MhErrorLogger>.Instance.Add(ex, MhLogEntry.MessageStatus.Error);
                        }
                    }
                }
                catch (Exception ex)
                {
                    SingletonProvider<MhErrorLogger>.Instance.Add(ex, MhLogEntry.MessageStatus.Error);
                }
                // Raised after the scan so bindings pick up the changed icons and availability
                // flags.
                OnPropertyChanged(nameof(Jahresobjekte));
            }
            catch (Exception ex)
            {
                SingletonProvider<MhErrorLogger>.Instance.Add(ex, MhLogEntry.MessageStatus.Error);
            }
        }

        public void OpenCloudView()
        {
            ctrl.HandleAction(ConstSCViewType.CLOUDCONNECT, null);
        }

        /// <summary>
        /// Does nothing if the overview page is already open, so a second tap does not push it
        /// twice; settings are reloaded before navigating.
        /// </summary>
        public void OpenOverview()
        {
            try
            {
                var vm = (SketchDataObjekt)Application.Current.Resources["vm"];
                if (vm.OpenedPages.Contains(PAGES.Überblick))
                {
                    return;
                }
                vm.VMsettings.LoadSettings();
                ctrl.HandleAction(ConstSCViewType.OVERVIEW, null);
            }
            catch (Exception ex)
            {
                SingletonProvider<MhErrorLogger>.Instance.Add(ex, MhLogEntry.MessageStatus.Error);
            }
        }

        /// <summary>
        /// Runs the search in the store, then clears and refills the existing collection so bound
        /// views keep their reference. The collection must have been built by an earlier read of
        /// Jahresobjekte. Icons are then recomputed.
        /// </summary>
        public async Task FilterObjekte(string nummer, string name, string adresse)
        {
            try
            {
                SketchDataObjekt.Dbrh.SearchObjekt(nummer, name, adresse);
                jahresObjekte.Clear();
                foreach (var s in SketchDataObjekt.Dbrh.Jahresobjekte)
                {
                    jahresObjekte.Add(new SketchChim.SCDrawables.Images.SCEObjekt(s));
                }
                await RefreshObjekte();
            }
            catch (Exception ex)
            {
                SingletonProvider<MhErrorLogger>.Instance.Add(ex, MhLogEntry.MessageStatus.Error);
            }
        }

        public void OpenSettings()
        {
            ctrl.HandleAction(ConstSCViewType.SETTINGS, null);
        }

        /// <summary>
        /// Marshals the event onto the UI thread through Dispatch; if no IViewDependency is
        /// registered, no event is raised. A null name tells bindings that all properties changed.
        /// </summary>
        [NotifyPropertyChangedInvocator]
        public void OnPropertyChanged(string name)
        {
            try
            {
                DependencyService.Get<IViewDependency>()?.Dispatch(() =>
                {
                   DispatchPropertyChanged(name);
                });
            }
            catch (Exception ex)
            {
                SingletonProvider<MhErrorLogger>.Instance.Add(ex, MhLogEntry.MessageStatus.Error);
            }
        }
        void DispatchPropertyChanged(string name)
        {
            try
            {
                PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(name));
            }
            catch (Exception ex)
            {
                SingletonProvider<MhErrorLogger>.Instance.Add(ex, MhLogEntry.MessageStatus.Error);
            }
        }

        /// <summary>
        /// A positive answer to the no-internet alert loads the object passed along with the alert;
        /// AlertOk does the same, so both alert styles continue the load.
        /// </summary>
        public void AlertYes(ALERTID id, object alertparams)
        {
            try
            {
                if (id == ALERTID.CONTINUE_WITHOUT_INTERNET)
                {
                    LoadObjekt((SCEObjekt)alertparams);
                }
            }
            catch (Exception ex)
            {
                SingletonProvider<MhErrorLogger>.Instance.Add(ex, MhLogEntry.MessageStatus.Error);
            }
        }

        public void AlertNo(ALERTID id, object alertparams)
        {
        }

        public void AlertOk(ALERTID id, object alertparams)
        {
            try
            {
                if (id == ALERTID.CONTINUE_WITHOUT_INTERNET)
                {
                    LoadObjekt((SCEObjekt)alertparams);
                }
            }
            catch (Exception ex)
            {
                SingletonProvider<MhErrorLogger>.Instance.Add(ex, MhLogEntry.MessageStatus.Error);
            }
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
        /// Once the connection is back, availability is re-scanned so cloud icons reappear.
        /// </summary>
        public async Task OnReconnect()
        {
            DependencyService.Get<IViewDependency>().ToastMessage(null, "Internetverbindung konnte wiederhergestellt werden.", ToastDuration.Long);
            await RefreshObjekte();
        }

        public async Task OnDisconnect()
        {
            DependencyService.Get<IViewDependency>().ToastMessage(null, "Es besteht keine Internetverbindung!", ToastDuration.Long);
            await Task.CompletedTask;
        }

        public ControllerBase GetController()
        {
            return ctrl;
        }

        /// <summary>
        /// Only the arrivals of the generic cloud icon and the local icon make rows refresh;
        /// arrivals of the Drive and Dropbox icons do not trigger a refresh here.
        /// </summary>
        public void NotifyFileArrival(string name)
        {
            if (name == nameof(SCFile) || name == nameof(lCFile))
            {
                for (int i = 0; i < Jahresobjekte.Count(); i++)
                {
                    Jahresobjekte[i]?.RefreshIcon();
                }
            }
        }

        /// <summary>
        /// Runs only when Dropbox is NOT_CONNECTED. It registers this view model as owner for
        /// callbacks, and onlyReconnect is passed on to Connect. Connected or NotNeccessary counts
        /// as a login; Failed disconnects first so no half-open session remains. Any other result
        /// does nothing.
        /// </summary>
        public async Task ConnectDropbox(bool onlyReconnect = false)
        {
            if (GetCurrentCloudConnectionStatus(CloudType.DROPBOX) == CloudConnectionStatus.NOT_CONNECTED)
            {
                IDropboxConnect dropboxC = DependencyService.Get<IDropboxConnect>();
                dropboxC.SetOwner(this);
                dropboxC.InitAuthorization();
                CancellationTokenSource cts = new CancellationTokenSource();
                var token = cts.Token;
                ConnectResult cr = await dropboxC.Connect(onlyReconnect);
                if (cr == ConnectResult.Connected || cr == ConnectResult.NotNeccessary)
                {
                    await OnLogin(CloudType.DROPBOX);
                }
                else if (cr == ConnectResult.Failed)
                {
                    dropboxC.Disconnect();
                    await OnFailedLogin(CloudType.DROPBOX);
                }
            }
        }

        /// <summary>
        /// Runs only when Drive is NOT_CONNECTED. A UIDialog result marks the status IN_PROGRESS
        /// and shows the OAuth login page, and the method returns without calling OnLogin. Failed
        /// and Connected go to the failure and login handlers.
        /// </summary>
        public async Task ConnectGoogleDrive(bool onlyReconnect = false)
        {
            IGoogleDriveConnect googleC = DependencyService.Get<IGoogleDriveConnect>();
            googleC.SetOwner(this);
            CancellationTokenSource cts = new CancellationTokenSource();
            var token = cts.Token;
            if (CurrentCloudConnectionStatus[CloudType.GOOGLEDRIVE] == CloudConnectionStatus.NOT_CONNECTED)
            {
                ConnectResult cr = await googleC.Connect(onlyReconnect);
                if (cr == ConnectResult.UIDialog)
                {
                    try
                    {
                        CurrentCloudConnectionStatus[CloudType.GOOGLEDRIVE] = CloudConnectionStatus.IN_PROGRESS;
                        OAuthLoginPresenter presenter = new OAuthLoginPresenter();
                        presenter.Login(XamarinBaseDriveConnect.OAuth2Authenticator);
                    }
                    catch (Exception ex)
                    {
                        googleC.LogError(ex);
                    }
                }
                else
                if (cr == ConnectResult.Failed)
                {
                    await OnFailedLogin(CloudType.GOOGLEDRIVE);
                }
                else
               if (cr == ConnectResult.Connected)
                {
                    await OnLogin(CloudType.GOOGLEDRIVE);
                }
            }
        }

        /// <summary>
        /// Mirrors DisconnectDropbox for Drive: it disconnects, refreshes the login bindings, turns
        /// off auto-connect and saves the settings. No cloud context is needed.
        /// </summary>
        public void DisconnectGoogleDrive()
        {
            DependencyService.Get<IGoogleDriveConnect>().Disconnect();
            DependencyService.Get<IViewDependency>().ToastMessage(null, "Von Google Drive ausgeloggt", ToastDuration.Long);
            OnPropertyChanged("NothingLoggedIn");
            OnPropertyChanged("GoogleDriveLoggedIn");
            cSettings.AutoDriveConnect = false;
            ((SketchDataObjekt)Application.Current.Resources["vm"]).SaveCloudSettings();
        }
        public Task OnProgress(CloudType ct, double percent, int transferid)
        {
            return Task.CompletedTask;
        }
        /// <summary>
        /// Looks up the finished transfer on the connected cloud and shows the file name with an
        /// upload or download success toast; both cloud types get the same text. Errors, including
        /// a failed lookup, are logged.
        /// </summary>
        public Task OnFinish(CloudType ct, int transferid)
        {
            try
            {
                ICloudTransferInfo info = SketchDataObjekt.GetConnectedCloud().GetTransfer(transferid);
                if (info.Upload)
                {
                    if (ct == CloudType.GOOGLEDRIVE)
                    {
                        DependencyService.Get<IViewDependency>().ToastMessage(dropboxContext, Path.GetFileName(info.LocalPath) + "-Upload erfolgreich.", ToastDuration.Long);
                    }
                    if (ct == CloudType.DROPBOX)
                    {
                        DependencyService.Get<IViewDependency>().ToastMessage(dropboxContext, Path.GetFileName(info.LocalPath) + "-Upload erfolgreich.", ToastDuration.Long);
                    }
                }
                else
                {
                    if (ct == CloudType.GOOGLEDRIVE)
                    {
                        DependencyService.Get<IViewDependency>().ToastMessage(dropboxContext, Path.GetFileName(info.LocalPath) + "-Download erfolgreich.", ToastDuration.Long);
                    }
                    if (ct == CloudType.DROPBOX)
                    {
                        DependencyService.Get<IViewDependency>().ToastMessage(dropboxContext, Path.GetFileName(info.LocalPath) + "-Download erfolgreich.", ToastDuration.Long);
                    }
                }
            }
            catch (Exception ex)
            {
                SingletonProvider<MhErrorLogger>.Instance.Add(ex, MhLogEntry.MessageStatus.Error);
            }
            return Task.CompletedTask;
        }

        /// <summary>
        /// Only upload failures produce a toast; a failed download returns without notice.
        /// </summary>
        public Task OnFailure(CloudType ct, int transferid)
        {
            if (SketchDataObjekt.GetConnectedCloud().GetTransfer(transferid).Upload)
            {
                if (ct == CloudType.GOOGLEDRIVE)
                {
                    DependencyService.Get<IViewDependency>().ToastMessage(null, "Google Drive-Upload Fehler!.", ToastDuration.Long);
                }
                if (ct == CloudType.DROPBOX)
                {
                    DependencyService.Get<IViewDependency>().ToastMessage(null, "Dropbox-Upload Fehler!.", ToastDuration.Long);
                }
            }
            return Task.CompletedTask;
        }

        /// <summary>
        /// The duration argument is not used; the toast always uses the long duration.
        /// </summary>
        public Task DisplayToastAsync(string msg, int duration = 5000)
        {
            DependencyService.Get<IViewDependency>().ToastMessage(null, msg, ToastDuration.Long);
            return Task.CompletedTask;
        }

        /// <summary>
        /// Drive logins simply turn on auto-connect. A Dropbox login first looks for the migration
        /// marker: if the account was already moved to Drive, the migrated flag is stored and
        /// Dropbox is disconnected again, so AutoLogin will no longer pick it. Settings are saved
        /// and the list re-scanned in every case.
        /// </summary>
        public async Task OnLogin(CloudType ct)
        {
            if (ct == CloudType.GOOGLEDRIVE)
            {
                cSettings.AutoDriveConnect = true;
                DependencyService.Get<IViewDependency>().ToastMessage(null, "Google Drive Login erfolgreich.", ToastDuration.Long);
                OnPropertyChanged("GoogleDriveLoggedIn");
				OnPropertyChanged("GoogleDriveLoggedOut");
            }
            else
            if (ct == CloudType.DROPBOX)
            {
                bool? migrated = await WasDropboxMigrated();
                if (migrated.HasValue && migrated.Value)
                {
                    cSettings.DropboxDriveMigrated = true;
                    await DisconnectDropbox();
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
            await RefreshObjekte(true);
        }

        /// <summary>
        /// Returns null when Dropbox is not logged in. It returns false only when the root listing
        /// exists and has no entry named "migration_completed", compared in lower case. A null
        /// listing counts as migrated.
        /// </summary>
        private async Task<bool?> WasDropboxMigrated()
        {
            if (DropboxLoggedIn)
            {
                var files = await DependencyService.Get<IDropboxConnect>().GetFolders("");
                if (files != null)
                {
                    var m = files.FirstOrDefault(x => x.Filename.ToLower() == "migration_completed");
                    if (m == null)
                    {
                        return false;
                    }
                }
                return true;
            }
            return null;
        }

        public Task OnFailedLogin(CloudType ct)
        {
            if (ct == CloudType.GOOGLEDRIVE)
            {
                DependencyService.Get<IViewDependency>().ToastMessage(null, "Google Drive Login nicht erfolgreich!", ToastDuration.Long);
            }
            else
            if (ct == CloudType.DROPBOX)
            {
                DependencyService.Get<IViewDependency>().ToastMessage(null, "Dropbox Login nicht erfolgreich!", ToastDuration.Long);
            }
            return Task.CompletedTask;
        }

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
        /// The status dictionary lives in the shared "vm" resource, so every view model reads and
        /// writes the same per-cloud state; it is null if that resource is missing.
        /// </summary>
        public ObservableDictionary<CloudType, CloudConnectionStatus> CurrentCloudConnectionStatus
        {
            get
            {
                return ((SketchDataObjekt)Application.Current.Resources["vm"])?.CurrentCloudConnectionStatus;
            }
        }
        public CloudConnectionStatus GetCurrentCloudConnectionStatus(CloudType ct)
        {
            return CurrentCloudConnectionStatus[ct];
        }

        /// <summary>
        /// Notifies all properties after a status change because several login-dependent bindings
        /// derive from it.
        /// </summary>
        public void SetCurrentCloudConnectionStatus(CloudType ct, CloudConnectionStatus ccs)
        {
            CurrentCloudConnectionStatus[ct] = ccs;
            OnPropertyChanged(null);
        }

        public void SetDropboxContext(IDropboxContext dropboxContext)
        {
            this.dropboxContext = dropboxContext;
        }

        /// <summary>
        /// Wraps the stored context in a completed task; it is null until SetDropboxContext is
        /// called.
        /// </summary>
        public async Task<IDropboxContext> GetCloudContext()
        {
            return await Task.FromResult<IDropboxContext>(dropboxContext);
        }

        /// <summary>
        /// A non-null authorization code finishes the Dropbox login on the thread pool. After that
        /// it marks authorization complete and releases the shared semaphore so the waiting connect
        /// logic can continue. A null code does nothing.
        /// </summary>
        public void AfterWebLogin(string code)
        {
            if (code != null)
            {
                _ = Task.Run(async () =>
                {
                    await DependencyService.Get<IDropboxConnect>().Stage2Connect(code);
                    AuthorizationBase.IsAuthorizationComplete = true;
                    AuthorizationBase.Semaphore.Release();
                });
            }
        }

        /// <summary>
        /// Releases the semaphore before disposing and clearing it so a waiter is not left blocked
        /// on a cancelled login. The login browser is then closed, and errors there are logged.
        /// </summary>
        public void CanceledLogin()
        {
            if (AuthorizationBase.Semaphore != null)
            {
                AuthorizationBase.Semaphore.Release();
                AuthorizationBase.Semaphore.Dispose();
                AuthorizationBase.Semaphore = null;
            }
            try
            {
                DependencyService.Get<IDropboxContext>().CloseBrowser();
            }
            catch (Exception ex)
            {
                SingletonProvider<MhErrorLogger>.Instance.Add(ex, MhLogEntry.MessageStatus.Error);
            }
        }

        /// <summary>
        /// Walks the controller's device info to the current user's name and returns null if any
        /// link in the chain is missing.
        /// </summary>
        public string GetUser()
        {
            return SketchDataObjekt.Controller?.DevInfo?.DbLoader?.DieserAnwender?.Name;
        }
        #endregion
    }
}
