/*
 * Sets up the WPF application: the constructor attaches crash handlers, builds the controller from
 * the platform adapter singleton and the WPF view generator, initializes Xamarin.Forms and the
 * popup plugin, and stores the shared SketchDataObjekt under the resource key "vm". Startup then
 * turns the first command-line argument into a start file and blocks until a background check for
 * a browser and an internet connection has run. If both checks pass, the main view model is handed
 * to the Dropbox and Google Drive connectors, and the controller is then asked to show the object
 * list. Unhandled exceptions on the UI thread or any other thread are logged, reported to the user
 * and end the application.
 */
using Google.Apis.Drive.v3;
using BraneRa;
using SharedChim.ViewUtility;
using SketchChim.FileSync;
using SketchChim.PlatformAdapter;
using SketchChim.Wpf.PlattformAdapter;
using SketchChim.Wpf.PlattformUtilities;
using SketchChim.SCViewModel;
using SketchChim.SCViewData;
using System;
using System.IO;
using System.Threading.Tasks;
using System.Windows;
using TCD.Controls;
using LorleVel;
using Google.Apis.Drive.v3.Data;
using MDPlattformAdapter;
using Microsoft.AppCenter.Crashes;
using Xamarin.Forms;
using System.Net.Security;
using System.Net;
using DropboxLibrary;
using Microsoft.Toolkit.Wpf.UI.Controls;
using SkiaSharp.Views.Desktop;
using Xamarin.Forms.Platform.WPF;
using System.Windows.Threading;
using AutoUpdaterDotNET;
using SketchChim.SCData;
using SharedChim.Extensions;
using SketchChim.Pages;
using System.Windows.Interop;
using Rg.Plugins.Popup;
using CloudLibrary.Windows;
using System.Threading;
using Dropbox.Api.Users;
using Dropbox.Api.Files;
using Google.Apis.Download;
using System.Net.Http.Headers;

namespace SketchChim.Wpf
{
    /// <summary>
    /// Interaction logic for App.xaml
    /// </summary>
    public partial class App : System.Windows.Application
    {
        private const string UploadFileName = "UnfindableObjekte.json";

        public DriveService driveService;

        /// <summary>
        /// Writes only the current thread's name; CurrentDomainUnhandledException is registered on
        /// the same event by the constructor and does the logging and shutdown.
        /// </summary>
        private static void CurrentDomain_UnhandledException(object sender, UnhandledExceptionEventArgs e)
        {
            Console.WriteLine(Thread.CurrentThread.Name + " Exception");
        }

        protected override void OnStartup(StartupEventArgs e)
        {
            AppDomain.CurrentDomain.UnhandledException += CurrentDomain_UnhandledException;
            ErrorLogger.StartCrashReporter("SketchChim WPF");
            Crashes.SetEnabledAsync(true);
            // Only the first argument is used. A leading "-arg" clears the start file. A path
            // whose file name is "data" takes the name of its folder, so "...\Haus1\data.json"
            // gives "Haus1". Any other path takes its own file name without extension, so
            // "...\Haus2.skc" gives "Haus2".
            if (e.Args.Length > 0)
            {
                var sketchdata = ((SketchDataObjekt)Current.Resources["vm"]);
                if (e.Args[0].StartsWith("-arg"))
                {
                    sketchdata.Startfile = null ;
                }
                else if (System.IO.Path.GetFileNameWithoutExtension(e.Args[0]) == "data")
                {
                    sketchdata.Startfile = System.IO.Path.GetFileName(System.IO.Path.GetDirectoryName(e.Args[0]));
                }
                else
                {
                    sketchdata.Startfile = System.IO.Path.GetFileNameWithoutExtension(e.Args[0]);
                }
                var startfile = sketchdata.Startfile;
                var dbrh = SketchDataObjekt.Dbrh;
                // A null start file, or one beginning with "-arg", leaves the preselection unset.
                if (startfile != null && !startfile.StartsWith("-arg"))
                    dbrh.SetPreselectedObjekt(startfile);
            }

            // Wait() blocks startup until the checks finish, so the connectors get their owner
            // before the object list opens. A missing browser or connection shows an alert and
            // returns before the owners are set. Any exception is logged, and startup continues
            // either way.
            Task.Run(async () =>
            {
                try
                {
                    if(!DependencyService.Get<IViewDependency>().IsBrowserInstalled())
                    {
                        DependencyService.Get<IViewDependency>().Alert("Initialisierung nicht möglich", "SketchChim konnte keinen Webbrowser finden oder öffnen.", false, ALERTID.BROWSER, new ErrorReceiver());
                        return;
                    }

                    if (!WindowsDriveConnect.CheckConnection())
                    {
                        DependencyService.Get<IViewDependency>().Alert("Initialisierung nicht möglich",
                            "Es besteht keine Internetverbindung.",   false,  ALERTID.INETCONNECTION, new ErrorReceiver());
                        return;

                    }

                    await Task.CompletedTask;

                    DependencyService.Get<DropboxLibrary.IDropboxConnect>().SetOwner(((SketchDataObjekt)Current.Resources["vm"]).VMmain);
                    DependencyService.Get<CloudLibrary.IGoogleDriveConnect>().SetOwner(((SketchDataObjekt)Current.Resources["vm"]).VMmain);
                }
                catch (Exception ex)
                {
                    SingletonProvider<MhErrorLogger>.Instance.Add(ex, MhLogEntry.MessageStatus.Error, null);
                }
            }).Wait();
            base.OnStartup(e);
            // Opens the first view. The controller and the "vm" resource it relies on were created
            // in the constructor, which runs before OnStartup.
            SketchDataObjekt.Controller.HandleAction(ConstSCViewType.OBJEKTLIST,null);
            ServicePointManager.ServerCertificateValidationCallback += ValidateCertificate;
        }

        /// <summary>
        /// Accepts a server certificate only when the SSL policy reports no errors of any kind.
        /// </summary>
        private static bool ValidateCertificate(
          object sender,
          System.Security.Cryptography.X509Certificates.X509Certificate certificate,
          System.Security.Cryptography.X509Certificates.X509Chain chain,
          SslPolicyErrors errors)
        {
            return errors == SslPolicyErrors.None;
        }

        public static string[] Scopes = { DriveService.Scope.Drive };

        /// <summary>
        /// Order matters here: the exception handlers are attached before anything else can fail,
        /// and the "vm" resource must exist before Init is called on it and before OnStartup reads
        /// it. The error log is saved to file once RunApplication returns.
        /// </summary>
        public App()
        {
            this.Dispatcher.UnhandledException += this.ApplicationThreadException;
            AppDomain.CurrentDomain.UnhandledException += this.CurrentDomainUnhandledException;
            ShutdownMode = ShutdownMode.OnLastWindowClose;
            var targetversion = SingletonProvider<SCPlattformAdapterBeldadex>.Instance;
            var vg = new ViewGeneratorSketchChimWPF();

            ControllerSketchChim cs = new ControllerSketchChim(targetversion, vg);

            AutoUpdater.Start("http://updates.example/files/LiveUpdate/UpdateInfo_SketchChim.xml");

            Forms.Init();
            Rg.Plugins.Popup.Popup.Init();
            Resources.Add("vm", new SketchDataObjekt());

            ((SketchDataObjekt)Current.Resources["vm"]).Init(cs, new WinImageHelper());

            cs.RunApplication(true);
            SingletonProvider<MhErrorLogger>.Instance.SaveToFile();
        }

        /// <summary>
        /// Handles exceptions from any thread: it logs the exception, tells the user and shuts down
        /// in finally, so the application ends even when logging or the message box throws.
        /// </summary>
        private void CurrentDomainUnhandledException(object sender, UnhandledExceptionEventArgs args)
        {
            try
            {
                var exc = (Exception)args.ExceptionObject;
                var i = SingletonProvider<SCPlattformAdapterBeldadex>.Instance;
                SingletonProvider<MhErrorLogger>.Instance.Add(exc, MhLogEntry.MessageStatus.Error, null);
                System.Windows.MessageBox.Show("Es ist ein Fehler aufgetreten und das Programm muss beendet werden.", "Kritischer Fehler");
            }
            finally
            {
                Current?.Shutdown();
            }
        }

        /// <summary>
        /// Same steps as CurrentDomainUnhandledException, for exceptions raised on the UI
        /// dispatcher.
        /// </summary>
        private void ApplicationThreadException(object sender, DispatcherUnhandledExceptionEventArgs args)
        {
            try
            {
                var exc = args.Exception;
                var i = SingletonProvider<SCPlattformAdapterBeldadex>.Instance;
                SingletonProvider<MhErrorLogger>.Instance.Add(exc, MhLogEntry.MessageStatus.Error, null);
                MessageBox.Show("Es ist ein Fehler aufgetreten und das Programm muss beendet werden.", "Kritischer Fehler");
            }
            finally
            {
                Current?.Shutdown();
            }            
        }
    }
}
