using System;
using System.Threading.Tasks;
using MDPlattformAdapter;
using SketchChim.PlatformAdapter;
using SketchChim.SCViewModel;
using SketchChim.Start;
using Xamarin.Forms;

namespace SketchChim.Tests.Part008
{
    /// <summary>
    /// The program started as the start (start/Program.cs) starts it, each time in an application
    /// domain of its own, so that every run begins with the program's own fresh state: the start
    /// file or object number given, the object list shown and a preselected object opened, then
    /// the run drives the program on its UI thread (the start's ConsoleDispatcher).
    /// </summary>
    public class StartedProgram : MarshalByRefObject
    {
        /// <summary>
        /// Starts the program with args in a new domain and runs the run there; a failure in it
        /// fails the caller with its message. The run must capture nothing (it crosses domains).
        /// </summary>
        public static void Run(string[] args, Func<ViewGeneratorSketchChimStart, Task> run)
        {
            // The map services and geocoders are on this machine; a test that needs answers
            // points them at its own listener.
            foreach (var setting in new[] { "SKETCHCHIM_NOMINATIM_URL", "SKETCHCHIM_GOOGLE_MAPS_URL", "SKETCHCHIM_HERE_MAPS_URL" })
                if (Environment.GetEnvironmentVariable(setting) == null)
                    Environment.SetEnvironmentVariable(setting, "http://localhost:1/");
            // The internet check passes on a file of this machine (this assembly) unless a test
            // gives its own.
            if (Environment.GetEnvironmentVariable("SKETCHCHIM_CONNECTION_CHECK_URL") == null)
                Environment.SetEnvironmentVariable("SKETCHCHIM_CONNECTION_CHECK_URL", new Uri(typeof(StartedProgram).Assembly.Location).AbsoluteUri);
            var domain = AppDomain.CreateDomain("SketchChim " + Guid.NewGuid(), null, AppDomain.CurrentDomain.SetupInformation);
            try
            {
                var program = (StartedProgram)domain.CreateInstanceAndUnwrap(typeof(StartedProgram).Assembly.FullName, typeof(StartedProgram).FullName);
                var failure = program.RunHere(args, run);
                if (failure != null)
                    throw new Exception(failure);
            }
            finally
            {
                AppDomain.Unload(domain);
            }
        }

        private string RunHere(string[] args, Func<ViewGeneratorSketchChimStart, Task> run)
        {
            try
            {
                new ConsoleDispatcher().Run(async () =>
                {
                    var host = Program.Start(args);
                    await host.ObjektList.Shown;
                    await ((ConsoleViewDependency)DependencyService.Get<IViewDependency>()).WaitWhileBusy(BUSYCIRCLEID.LOAD_OBJEKT, TimeSpan.FromMinutes(1));
                    await run(host);
                });
                return null;
            }
            catch (Exception ex)
            {
                return ex.ToString();
            }
        }

        /// <summary>
        /// The object the program has open.
        /// </summary>
        public static string OpenObjekt => SketchDataObjekt.Dbrh?.GetPreparedObjekt()?.Nummer;
    }
}
