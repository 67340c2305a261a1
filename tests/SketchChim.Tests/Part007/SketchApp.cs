using System;
using System.Threading.Tasks;
using LorleVel;
using MhEntityFramework;
using MDPlattformAdapter;
using MHPlattformAdapter;
using SketchChim.FileSync;
using SketchChim.Interfaces.IPlatformAdapters;
using SketchChim.Menus;
using SketchChim.PlatformAdapter;
using SketchChim.Records;
using SketchChim.SCEngine;
using SketchChim.SCViewData;
using SketchChim.SCViewModel;
using SkiaSharp.Views.Forms;
using Xamarin.Forms;

namespace SketchChim.Tests.Part007
{
    /// <summary>
    /// The app as the host joins it, once for all tests: the headless platform, the app's own
    /// platform adapter (XamarinSkiaHelper on an offscreen canvas), the host's content receiver
    /// (new ids from the database), the controller on the database that .ci/run sets up, and the
    /// view model with its record holder.
    /// </summary>
    public class SketchApp
    {
        private static readonly Lazy<SketchApp> instance = new Lazy<SketchApp>(() => new SketchApp());

        public static SketchApp Instance => instance.Value;

        public SKCanvasView Canvas { get; } = new SKCanvasView { WidthRequest = 800, HeightRequest = 600 };

        public SketchDataObjekt Data { get; }

        private SketchApp()
        {
            Xamarin.Forms.Platform.Headless.Forms.Init();
            DependencyService.RegisterSingleton<IViewDependency>(new QuietViewDependency());
            DependencyService.RegisterSingleton<MDSharedContent.IContentReceiver>(WindowsContentReceiver.Instance);
            var files = new XamarinImageHelper();
            DependencyService.RegisterSingleton<ISCPlatformAdapter>(new XamarinSkiaHelper(Canvas, files));
            var controller = new ControllerSketchChim(new PlattformAdapterBeldadex(), new NoViews());
            Data = new SketchDataObjekt();
            Data.Init(controller, files, null);
            // What App.xaml gives the app: the view model as the "vm" resource.
            Application.Current = new Application();
            Application.Current.Resources["vm"] = Data;
        }

        /// <summary>
        /// Chimney group record <paramref name="id"/> of object 100001, loaded from the database
        /// and initialised, as opening the object loads its records.
        /// </summary>
        public SCRauchfangGruppeRecord LoadGroup(int id)
        {
            var dbrh = SketchDataObjekt.Dbrh;
            dbrh.SetPreparedObjekt(new SimpleSCObjekt { Nummer = "100001" });
            dbrh.SetMainHolder();
            dbrh.PushLoadType(DataBaseRecordHolder.LoadingType.FROMDB);
            var group = new SCRauchfangGruppeRecord(id);
            dbrh.PopLoadType();
            group.InitRecord();
            return group;
        }

        /// <summary>
        /// The host's view layer for the tests: no windows; an alert is answered with yes.
        /// </summary>
        private class QuietViewDependency : IViewDependency
        {
            public bool IgnoreNotifications { get; set; }
            public string LocalFileIcon => null;
            public void StartBusyCircle(object caller, BUSYCIRCLEID id, string additionalText = null, int timeout = 40) { }
            public void StopBusyCircle(BUSYCIRCLEID id = BUSYCIRCLEID.NONE, bool timeout = false) { }
            public bool IsBusyCircleActive(BUSYCIRCLEID id = BUSYCIRCLEID.NONE) => false;
            public void PrintDialog(string path) { }
            public void RenewTime(BUSYCIRCLEID id) { }
            public void Dispatch(Action action) => action();
            public void ToastMessage(object caller, string msg, ToastDuration duration = ToastDuration.Long) { }
            public bool IsBrowserInstalled() => false;
            public void Alert(string title, string text, bool yesno, ALERTID id, IAlertReceiver iar, object alertparams)
            {
                if (yesno) iar?.AlertYes(id, alertparams); else iar?.AlertOk(id, alertparams);
            }
            public Task<object> OnUpload() => Task.FromResult<object>(null);
            public ISCClosableView GetView(string v) => null;
            public ISCVisibleMenu GetPlatformDependentMenu(ISCActionMenu parent, string name) => null;
            public void ReturnToCaller() { }
            public void CloseApp() { }
        }

        /// <summary>
        /// No views either: the navigation page the app shows holds an empty page.
        /// </summary>
        private class NoViews : ViewGeneratorBase, ISCViewGenerator
        {
            public NavigationPage NavPage { get; set; } = new NavigationPage(new ContentPage());
            protected override IViewBase InternalCreateView(ControllerBase contr, int viewType) => null;
            public override void RunApplication(object dm) { }
            public ISCMainWindow GetMainWindow() => null;
            public void PopPage() { }
            public void CloseWindow() { }
        }
    }
}
