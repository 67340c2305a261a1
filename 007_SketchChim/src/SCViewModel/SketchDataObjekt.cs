/*
 * Holds the app-wide state that the screens share: view models created on first use, a
 * per-provider cloud login status, an internet flag, and cloud settings kept as JSON under the
 * local application data folder. Init must run first, with the controller and context objects,
 * because it sets the static Controller and Dbrh that the static record accessors and the internet
 * polling loop read. StartReconnecter sets the internet flag once and then polls on a background
 * thread every five seconds. When the state changes, it calls OnDisconnect or OnReconnect on the
 * controller's current view model. CSettings and SaveCloudSettings share one static lock, and
 * saving drops the cached copy so the next read loads it again from disk.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.IO;
using System.Threading;
using System.Threading.Tasks;
using CloudLibrary;
using DropboxLibrary;
using MDPlattformAdapter;
using BraneRa;
using Newtonsoft.Json;
using Plugin.FilePicker;
using SketchChim.FileSync;
using SketchChim.Menus;
using SketchChim.PlatformAdapter;
using SketchChim.SCDrawables;
using SketchChim.SCEngine;
using SketchChim.SCProperties;
using SketchChim.SCViewData;
using SketchChim.Settings;
using SketchChim.Records;
using LorleVel;
using Xamarin.Forms;

namespace SketchChim.SCViewModel
{
    public class SketchDataObjekt : INotifyPropertyChanged
    {
        /// <summary>
        /// Set by Init from the controller's data provider under the key "DataBaseRecordHolder";
        /// because of the `as` cast it is null if that module is missing or of another type, and
        /// the static record accessors then return null.
        /// </summary>
        public static DataBaseRecordHolder Dbrh;
        VMMain vmmain;
        VMOverview vmoverview;
        VMCloudConnect vmcc;
        CloudSettings cSettings;
        VMObjektList vmol;
        VMSettings vmsettings;
        VMPropertySettings vmpropsettings;
        /// <summary>
        /// Starts as an empty list in the constructor.
        /// </summary>
        public List<PAGES> OpenedPages;
        public static string ApplicationName => "SketchChim";
        public ISCFileHelper FileHelper;
        public bool FirstInternetCheck;
        /// <summary>
        /// Milliseconds between two internet checks, so 5000 means one check every 5 seconds.
        /// </summary>
        const int checkInternetRefreshRate = 5000;

        /// <summary>
        /// Maps a cloud type to the name of its client-secret asset file; DROPBOX gets its own file
        /// and every other value falls through to the Google Drive file.
        /// </summary>
        public static string GetClientSecretAsset(CloudType ct) => ct switch
        {
            CloudType.DROPBOX => "cs_DropBox.json",
            _ => "cs_GoogleDrive.json"
        };

        public event PropertyChangedEventHandler PropertyChanged;

        /// <summary>
        /// Returns null while Dbrh is unset.
        /// </summary>
        public static List<ISCDrawRecord> GetRecordsAsList()
        {
            return Dbrh?.GetRecordsAsList()!;
        }
        public static IEnumerable<ISCDrawRecord> GetRecordsOfType(StaticPropInfo spi)
        {
            return Dbrh?.GetRecordsOfType(spi);
        }

        public static ControllerSketchChim Controller { get; set; }

        /// <summary>
        /// Maps a view-type constant to its view model, which the lazy getters create on first use;
        /// TESTER shares the main sketch view model and an unknown id yields null.
        /// </summary>
        public ISCViewModel GetViewModel(int id)
        {
            switch (id)
            {
                case ConstSCViewType.SKETCH:
                    return VMmain;
                case ConstSCViewType.OBJEKTLIST:
                    return VMol;
                case ConstSCViewType.OVERVIEW:
                    return VMoverview;
                case ConstSCViewType.SETTINGS:
                    return VMsettings;
                case ConstSCViewType.TESTER:
                    return VMmain;
                case ConstSCViewType.PROPERTY:
                    return VMpropsettings;
                default:
                    return null;
            }
        }

        public string Icon { get; set; }

        /// <summary>
        /// True only when online and the Dropbox status is LOGGEDIN.
        /// </summary>
        public bool DropboxLoggedIn
        {
            get
            {
                if (HasInternet && CurrentCloudConnectionStatus[CloudType.DROPBOX] == CloudConnectionStatus.LOGGEDIN)
                {
                    return true;
                }
                else
                {
                    return false;
                }
            }
        }

        /// <summary>
        /// This is not just the negation of DropboxLoggedIn: being offline makes it true whatever
        /// the status, and an INIT status counts as logged out.
        /// </summary>
        public bool DropboxLoggedOut
        {
            get
            {
                if (!HasInternet || CurrentCloudConnectionStatus[CloudType.DROPBOX] == CloudConnectionStatus.LOGGEDOUT || CurrentCloudConnectionStatus[CloudType.DROPBOX] == CloudConnectionStatus.INIT)
                {
                    return true;
                }
                else
                {
                    return false;
                }
            }
        }

        public bool GoogleDriveLoggedIn
        {
            get
            {
                if (HasInternet && CurrentCloudConnectionStatus[CloudType.GOOGLEDRIVE] == CloudConnectionStatus.LOGGEDIN)
                {
                    return true;
                }
                else
                {
                    return false;
                }
            }
        }

        /// <summary>
        /// Same rule as DropboxLoggedOut, applied to the Google Drive entry.
        /// </summary>
        public bool GoogleDriveLoggedOut
        {
            get
            {
                if (!HasInternet || CurrentCloudConnectionStatus[CloudType.GOOGLEDRIVE] == CloudConnectionStatus.LOGGEDOUT || CurrentCloudConnectionStatus[CloudType.GOOGLEDRIVE] == CloudConnectionStatus.INIT)
                {
                    return true;
                }
                else
                {
                    return false;
                }
            }
        }

        /// <summary>
        /// Both providers start with the status INIT, so the indexers in the login flags always
        /// find their key, and both LoggedOut flags are true until a status changes.
        /// </summary>
        ObservableDictionary<CloudType, CloudConnectionStatus> currentCloudConnectionStatus = new ObservableDictionary<CloudType, CloudConnectionStatus>() {
            {CloudType.GOOGLEDRIVE, CloudConnectionStatus.INIT },
            {CloudType.DROPBOX, CloudConnectionStatus.INIT }
        };

        bool hasInternet;

        /// <summary>
        /// The setter also raises change events for the four login flags, because each of them
        /// reads HasInternet; it raises them even when the value is unchanged.
        /// </summary>
        public bool HasInternet
        {
            get => hasInternet;
            set
            {
                hasInternet = value;
                OnPropertyChanged(nameof(HasInternet));
                OnPropertyChanged(nameof(DropboxLoggedOut));
                OnPropertyChanged(nameof(DropboxLoggedIn));
                OnPropertyChanged(nameof(GoogleDriveLoggedOut));
                OnPropertyChanged(nameof(GoogleDriveLoggedIn));
            }
        }

        public ObservableDictionary<CloudType, CloudConnectionStatus> CurrentCloudConnectionStatus => currentCloudConnectionStatus;

        /// <summary>
        /// Google Drive wins if both services are logged in, and Dropbox is asked only when Google
        /// Drive is not; the result is null if neither is logged in. The status is read from each
        /// service's Owner, not from this instance's dictionary.
        /// </summary>
        public static ICloudConnect GetConnectedCloud()
        {
            ICloudConnect connected = null;
            ICloudConnect googleDrive = DependencyService.Get<IGoogleDriveConnect>();
            if (googleDrive?.Owner != null && googleDrive.Owner.GetCurrentCloudConnectionStatus(CloudType.GOOGLEDRIVE) == CloudConnectionStatus.LOGGEDIN)
            {
                connected = googleDrive;
            }
            else
            {
                ICloudConnect dropbox = DependencyService.Get<IDropboxConnect>();
                if (dropbox?.Owner != null && dropbox.Owner.GetCurrentCloudConnectionStatus(CloudType.DROPBOX) == CloudConnectionStatus.LOGGEDIN)
                {
                    connected = dropbox;
                }
            }
            return connected;
        }

        /// <summary>
        /// Created on first read; the setter can replace the instance or clear it, and after a null
        /// is set the next read creates a fresh one.
        /// </summary>
        public VMMain VMmain
        {
            get
            {
                if (vmmain == null)
                {
                    vmmain = new VMMain();
                }
                return vmmain;
            }

            set
            {
                vmmain = value;
            }
        }
        public VMOverview VMoverview
        {
            get
            {
                if (vmoverview == null)
                {
                    vmoverview = new VMOverview();
                }
                return vmoverview;
            }

            set
            {
                vmoverview = value;
            }
        }
        public VMObjektList VMol
        {
            get
            {
                if (vmol == null)
                {
                    vmol = new VMObjektList();
                }
                return vmol;
            }

            set
            {
                vmol = value;
            }
        }
        public VMCloudConnect VMcc
        {
            get
            {
                if (vmcc == null)
                {
                    vmcc = new VMCloudConnect();
                }
                return vmcc;
            }

            set
            {
                vmcc = value;
            }
        }
        /// <summary>
        /// Loaded on first read, under cSettingsLock, from &lt;LocalApplicationData&gt;/&lt;app
        /// name&gt;/CloudSettings.json. A missing file, or JSON that deserializes to null, leaves a
        /// default CloudSettings in place; the setter assigns without taking the lock.
        /// </summary>
        public CloudSettings CSettings
        {
            get
            {
                lock (cSettingsLock)
                {
                    if (cSettings == null)
                    {
                        string dir = Path.Combine(Path.Combine(
                                Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData),
                                DependencyService.Get<ISCPlatformAdapter>().GetAppName()), "CloudSettings.json");

                        cSettings = new CloudSettings();
                        if (File.Exists(dir))
                        {
                            CloudSettings stmp = JsonConvert.DeserializeObject<CloudSettings>(File.ReadAllText(dir));
                            if (stmp != null)
                            {
                                cSettings = stmp;
                            }
                        }
                    }
                }
                return cSettings;
            }

            set
            {
                cSettings = value;
            }
        }
        public VMSettings VMsettings
        {
            get
            {
                if (vmsettings == null)
                {
                    vmsettings = new VMSettings();
                }
                return vmsettings;
            }

            set
            {
                vmsettings = value;
            }
        }
        public VMPropertySettings VMpropsettings
        {
            get
            {
                if (vmpropsettings == null)
                {
                    vmpropsettings = new VMPropertySettings();
                }
                return vmpropsettings;
            }

            set
            {
                vmpropsettings = value;
            }
        }
        public string Startfile { get; set; }

        /// <summary>
        /// Only prepares OpenedPages; Init supplies the controller and records.
        /// </summary>
        public SketchDataObjekt()
        {
            OpenedPages = new List<PAGES>();
        }

        /// <summary>
        /// Reads the internet state once on the calling thread, so HasInternet is set before the
        /// first poll. The polling thread is a background thread, so it does not keep the process
        /// alive.
        /// </summary>
        public void StartReconnecter()
        {
            HasInternet = DependencyService.Get<ISCPlatformAdapter>().CheckInternet();
            Thread thr = new Thread(async () =>
            {
                await PeriodicallyCheckInternetStatus();
            })
            { IsBackground = true, Name = "CheckInternetStatus" };
            thr.Start();
        }

        /// <summary>
        /// Static lock shared by the CSettings getter and SaveCloudSettings, so a load and a save
        /// cannot interleave.
        /// </summary>
        public static object cSettingsLock { get; set; } = new object();

        /// <summary>
        /// Saves nothing if the settings were never loaded. After writing, it clears the cache, so
        /// the next CSettings read reloads the file that was just written.
        /// </summary>
        public void SaveCloudSettings()
        {
            lock (cSettingsLock)
            {
                if (cSettings == null)
                {
                    return;
                }

                string dir = Path.Combine(Path.Combine(
                    Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData),
                    DependencyService.Get<ISCPlatformAdapter>().GetAppName()), "CloudSettings.json");

                string serialized = JsonConvert.SerializeObject(cSettings);
                File.WriteAllText(dir, serialized);
                cSettings = null;
            }
        }

        /// <summary>
        /// Loops for as long as the thread runs, and acts only on a change of state: online to
        /// offline calls OnDisconnect, offline to online calls OnReconnect. An exception in a pass
        /// is logged and the loop goes on.
        /// </summary>
        public async Task PeriodicallyCheckInternetStatus()
        {
            while (true)
            {
                try
                {
                    ISCViewModel viewmodel = Controller.GetCurrentViewModel();
                    // Example: HasInternet is true and the check now returns false, so HasInternet
                    // becomes false and the current view model gets OnDisconnect; a second false
                    // check does nothing more.
                    if (HasInternet && !DependencyService.Get<ISCPlatformAdapter>().CheckInternet())
                    {
                        HasInternet = false;
                        await viewmodel?.OnDisconnect();
                    }
                    else if (!HasInternet && DependencyService.Get<ISCPlatformAdapter>().CheckInternet())
                    {
                        HasInternet = true;
                        await viewmodel?.OnReconnect();
                    }
                }
                catch (Exception ex)
                {
                    MhErrorLogger.Instance.Add(ex);
                }
                // Set after the first pass whatever its outcome, including a pass that threw.
                if (!FirstInternetCheck)
                {
                    FirstInternetCheck = true;
                }
                // Blocks the polling thread for checkInternetRefreshRate milliseconds between
                // passes.
                Thread.Sleep(checkInternetRefreshRate);
            }
        }
        /// <summary>
        /// cont must be a ControllerSketchChim and androidContext must implement IDropboxContext,
        /// or the casts throw. The file helper is handed to the platform adapter before the view
        /// models are initialised.
        /// </summary>
        public void Init(ControllerBase cont, ISCFileHelper imgHelper,object androidContext)
        {
            Controller = (ControllerSketchChim)cont;
            Dbrh = cont.DataProvider.GetDataModul("DataBaseRecordHolder") as DataBaseRecordHolder;
            FileHelper = imgHelper;
            DependencyService.Get<ISCPlatformAdapter>().InitFileHelper(FileHelper);
            VMmain.Init(cont);
            VMol.SetDropboxContext((IDropboxContext)androidContext);
            VMol.Init(cont);
            VMoverview.Init(cont);
        }

        /// <summary>
        /// A failure in a handler is logged, not rethrown; with no subscribers, the invocation
        /// throws NullReferenceException, which is caught and logged the same way.
        /// </summary>
        protected void OnPropertyChanged(string name)
        {
            try
            {
                PropertyChanged(this, new PropertyChangedEventArgs(name));
            }
            catch (Exception ex)
            {
                MhErrorLogger.Instance.Add(ex);
            }

        }
    }
}
