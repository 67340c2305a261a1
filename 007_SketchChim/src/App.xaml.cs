/*
 * Sets up the Xamarin.Forms app: it binds or initializes the "vm" data object, starts the
 * controller and shows the controller's navigation page. A background thread then polls
 * connectivity every five seconds, stores the result in HasInternet and tells the current view
 * model only when the state changes between online and offline.
 */
using BraneRa;
using SketchChim.SCViewData;
using SketchChim.SCViewModel;
using System;
using System.Threading;
using LorleVel;
using Xamarin.Forms;

namespace SketchChim
{
    public partial class App : Application
    {
        private const int checkInternetRefreshRate = 5000; // 5 Sekunden

        /// <summary>
        /// Kept so RefreshMainPage can rebuild the main page after construction.
        /// </summary>
        private ControllerSketchChim csc;

        public App(ControllerSketchChim ctrl, object resources, object context)
        {
            InitializeComponent();
            csc = ctrl;

            // A supplied object replaces the "vm" entry; otherwise the existing entry is cast to
            // SketchDataObjekt and initialized in place.
            if (resources != null)
            {
                Application.Current.Resources["vm"] = resources;
            }
            else
            {
                (Application.Current.Resources["vm"] as SketchDataObjekt).Init(ctrl, new FileSync.XamarinImageHelper(), context);
            }

            ctrl.RunApplication();

            (Application.Current.Resources["vm"] as SketchDataObjekt).HasInternet = DependencyService.Get<ISCPlatformAdapter>().CheckInternet();

            // internet verbindung checken
            var checkThread = new Thread(async () => { await PeriodicallyCheckInternetStatus(); })
            {
                // A background thread does not keep the process alive, so the endless polling loop
                // does not block shutdown.
                IsBackground = true,
                Name = "CheckInternetStatus"
            };
            checkThread.Start();

            MainPage = ctrl.GetNavigation();
        }
        public async System.Threading.Tasks.Task PeriodicallyCheckInternetStatus()
        {
            while (true)
            {
                try
                {
                    ISCViewModel scViewModel = SketchDataObjekt.Controller.GetCurrentViewModel();

                    // Callbacks fire only on transitions: online and the check fails gives
                    // HasInternet false and OnDisconnect; offline and the check succeeds gives
                    // true and OnReconnect; an unchanged state does nothing.
                    if ((Application.Current.Resources["vm"] as SketchDataObjekt).HasInternet && !DependencyService.Get<ISCPlatformAdapter>().CheckInternet())
                    {
                        // von online zu offline
                        (Application.Current.Resources["vm"] as SketchDataObjekt).HasInternet = false;
                        if (scViewModel != null)
                            await scViewModel.OnDisconnect();
                    }
                    else if (!(Application.Current.Resources["vm"] as SketchDataObjekt).HasInternet && DependencyService.Get<ISCPlatformAdapter>().CheckInternet())
                    {
                        // von offline zu online
                        (Application.Current.Resources["vm"] as SketchDataObjekt).HasInternet = true;
                        if (scViewModel != null)
                            await scViewModel.OnReconnect();
                    }
                }
                catch (Exception e)
                {
                    // Errors are logged and swallowed so polling continues.
                    MhErrorLogger.Instance.Add(e);
                }
                // Waits 5000 ms between polls, also after an error.
                Thread.Sleep(checkInternetRefreshRate);
            }
        }
        public void RefreshMainPage()
        {
            MainPage = csc.GetNavigation();
        }
        protected override void OnStart()
        {

        }

        protected override void OnSleep()
        {

        }

        protected override void OnResume()
        {
            // Handle when your app resumes
        }

    }
}
