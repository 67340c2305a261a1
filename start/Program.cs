using System;
using System.IO;
using BraneRa;
using CloudLibrary.Windows;
using LorleVel;
using MDPlattformAdapter;
using SketchChim.PlatformAdapter;
using SketchChim.SCViewModel;
using SketchChim.Wpf.PlattformUtilities;
using SketchChim.Wpf.PlattformAdapter;
using Xamarin.Forms;

namespace SketchChim.Start
{
    /// <summary>
    /// The program's start on a machine without WPF: does what the WPF host (App and OnStartup)
    /// does, on the headless Xamarin.Forms platform, and shows the object list on the console.
    /// Usage: mono SketchChim.Start.exe [start file, e.g. .../100002/data.sc, or an object number]
    /// </summary>
    public static class Program
    {
        public static int Main(string[] args)
        {
            try
            {
                new ConsoleDispatcher().Run(async () =>
                {
                    var host = Start(args);
                    if (host == null)
                        return;
                    await host.ObjektList.Shown;
                    // A start file opens its object: the program is busy loading it.
                    var views = (ConsoleViewDependency)DependencyService.Get<IViewDependency>();
                    if (await views.WaitWhileBusy(BUSYCIRCLEID.LOAD_OBJEKT, TimeSpan.FromMinutes(1)) && SketchDataObjekt.Dbrh?.GetPreparedObjekt() != null)
                        Console.WriteLine($"Objekt {SketchDataObjekt.Dbrh.GetPreparedObjekt().Nummer} geöffnet: {SketchDataObjekt.GetRecordsAsList()?.Count ?? 0} Datensätze");
                });
                SingletonProvider<MhErrorLogger>.Instance.SaveToFile();
                return 0;
            }
            catch (Exception e)
            {
                // The program's own message, e.g. a missing configuration in the registry.
                while (e.InnerException != null)
                    e = e.InnerException;
                Console.Error.WriteLine(e.Message);
                return 1;
            }
        }

        /// <summary>
        /// App(): the platform adapter (configuration from the registry and the ini, the
        /// database), the view generator, the controller, the view model and the Xamarin
        /// application; then OnStartup: the start file preselects its object, the clouds get their
        /// owner, and the object list is shown. Null when the program has closed itself meanwhile
        /// (the alert of a failed internet check).
        /// </summary>
        public static ViewGeneratorSketchChimStart Start(string[] args)
        {
            Xamarin.Forms.Platform.Headless.Forms.Init();
            DependencyService.Register<IViewDependency, ConsoleViewDependency>();

            var targetversion = SingletonProvider<SCPlattformAdapterBeldadex>.Instance;
            // A configuration or database that fails ends the start with its own message.
            SingletonProvider<SCPlattformAdapterBeldadex>.CheckInitialization();
            var vg = new ViewGeneratorSketchChimStart();
            var cs = new ControllerSketchChim(targetversion, vg);

            var data = new SketchDataObjekt();
            vg.Data = data;
            data.Init(cs, new WinImageHelper(), null);
            new SketchChim.App(cs, data, null);

            ErrorLogger.StartCrashReporter("SketchChim WPF");
            if (args.Length > 0)
            {
                // "-arg..." names a configuration; ".../<number>/data.sc" is the sketch of the
                // folder's object; any other file names its object.
                if (args[0].StartsWith("-arg"))
                    data.Startfile = null;
                else if (Path.GetFileNameWithoutExtension(args[0]) == "data")
                    data.Startfile = Path.GetFileName(Path.GetDirectoryName(args[0]));
                else
                    data.Startfile = Path.GetFileNameWithoutExtension(args[0]);
                if (data.Startfile != null)
                    SketchDataObjekt.Dbrh.SetPreselectedObjekt(data.Startfile);
            }

            if (!WindowsDriveConnect.CheckConnection())
            {
                DependencyService.Get<IViewDependency>().Alert("Initialisierung nicht möglich",
                    "Es besteht keine Internetverbindung.", false, ALERTID.INETCONNECTION, new ErrorReceiver(), null);
            }
            else
            {
                DependencyService.Get<DropboxLibrary.IDropboxConnect>().SetOwner(data.VMmain);
                DependencyService.Get<CloudLibrary.IGoogleDriveConnect>().SetOwner(data.VMmain);
            }
            // The alert is answered at once, and the answer closes the program (ErrorReceiver,
            // CloseApp): the start ends here, as the host ends on that answer.
            if (((ConsoleViewDependency)DependencyService.Get<IViewDependency>()).Closed)
                return null;

            SketchDataObjekt.Controller.HandleAction(ConstSCViewType.OBJEKTLIST, null);
            return vg;
        }
    }
}
