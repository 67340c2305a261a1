using System;
using System.Collections.Concurrent;
using System.IO;
using System.Linq;
using System.Net;
using System.Threading.Tasks;
using CloudLibrary;
using Google.Apis.Auth.OAuth2.Responses;
using Google.Apis.Util.Store;
using MDPlattformAdapter;
using Newtonsoft.Json;
using SketchChim.FileSync;
using SketchChim.PlatformAdapter;
using SketchChim.Records;
using SketchChim.SCDrawables;
using SketchChim.SCViewModel;
using SketchChim.Start;
using Xamarin.Forms;
using Xunit;

namespace SketchChim.Tests.Part008
{
    /// <summary>
    /// Job: an object opens in the started program from the database when it has no sketch, from
    /// its local zip (data.sc) when it has one, and from its zip in Google Drive (the stand-in's
    /// folder) when the user is signed in there. Each run keeps its own local data folder.
    /// </summary>
    [Collection("Cloud")]
    public class OpenObjektTests
    {
        [Fact]
        public void AnObjectOpensFromTheDatabaseFromItsLocalZipAndFromTheCloudsZip()
        {
            var run = new OnlineDataFolder();
            var folder = run.Folder;
            Environment.SetEnvironmentVariable("SKETCHCHIM_DRIVE_ROOT", Path.Combine(folder, "drive"));
            // The map service and geocoder on this machine, knowing nothing.
            var requests = new ConcurrentQueue<string>();
            var listener = Listener(requests);
            foreach (var setting in new[] { "SKETCHCHIM_NOMINATIM_URL", "SKETCHCHIM_GOOGLE_MAPS_URL", "SKETCHCHIM_HERE_MAPS_URL" })
                Environment.SetEnvironmentVariable(setting, listener.Prefixes.Single());
            try
            {
                // No sketch: the records are built from the database's rows, with the object's
                // address and coordinates; its building's corners are looked up, then a note is
                // added on the site plan and the sketch kept as data.sc in its zip.
                StartedProgram.Run(new[] { "100001" }, async host =>
                {
                    var records = SketchDataObjekt.GetRecordsAsList();
                    var objekt = records.OfType<SCObjektRecord>().Single();
                    Assert.Equal(new object[] { "100001", "Rauchfangkehrergasse", "12", "Wien", 48.2082, 16.3738 }, new[] { "Nummer", "Strasse", "Hnr", "Ort", "Latitude", "Longitude" }.Select(n => objekt.GetProperty(n).Value));
                    Assert.NotEmpty(records.OfType<SCGebaeudeRecord>());
                    Assert.Empty(records.OfType<SCNotizRecord>());
                    await SketchTests.Show(host);
                    await SketchTests.Tap(host, new SCPoint(-60, -60));
                    await SketchTests.Step(host, "Gebäude Eckpunkte herunterladen", null);
                    Assert.True(await ((ConsoleViewDependency)DependencyService.Get<IViewDependency>()).WaitWhileBusy(BUSYCIRCLEID.LOAD_CORNERS, TimeSpan.FromMinutes(1)));
                    await SketchTests.Step(host, "Abbrechen", null);
                    await SketchTests.Step(host, "Notiz", typeof(SCNotizRecord), new SCPoint(-300, 300));
                    KeepSketch();
                });
                Assert.True(File.Exists(Path.Combine(folder, "SketchChim", "100001.zip")));
                // The map and the building's corners asked for by the object's address.
                Assert.Contains(requests, r => r.StartsWith("/mia/1.6/mapview?") && r.Contains("&ci=Wien&zi=1010&s=Rauchfangkehrergasse&n=12&"));
                Assert.Contains(requests, r => r.StartsWith("/search?q=Rauchfangkehrergasse,+12,+Wien,+1010+&"));
                Directory.Delete(Path.Combine(folder, "SketchChim", "100001"), true);

                // The zip: its data.sc brings the note back.
                StartedProgram.Run(new[] { "100001" }, host =>
                {
                    var records = SketchDataObjekt.GetRecordsAsList();
                    Assert.Single(records.OfType<SCNotizRecord>());
                    Assert.Equal("100001", records.OfType<SCObjektRecord>().Single().GetProperty("Nummer").Value);
                    Assert.True(File.Exists(Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData), "SketchChim", "100001", "data.sc")));
                    return Task.CompletedTask;
                });

                // The zip in Google Drive only: signed in, the user picks the object in the list.
                File.Move(Path.Combine(folder, "SketchChim", "100001.zip"), Path.Combine(folder, "100001.zip"));
                Directory.Delete(Path.Combine(folder, "SketchChim", "100001"), true);
                StartedProgram.Run(new string[0], async host =>
                {
                    host.Data.VMol.OpenCloudView();
                    var drive = DependencyService.Get<IGoogleDriveConnect>();
                    await new FileDataStore(drive.GetSCPath(), true).StoreAsync(host.Data.VMcc.GetUser(), new TokenResponse { AccessToken = "a", RefreshToken = "r", TokenType = "Bearer", ExpiresInSeconds = 3600, IssuedUtc = DateTime.UtcNow });
                    await host.Data.VMcc.ConnectGoogleDrive();
                    await host.Data.VMcc.Close();
                    var zip = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData), "100001.zip");
                    await SketchDataObjekt.GetConnectedCloud().UploadFile(zip, Path.Combine(SketchDataObjekt.GetConnectedCloud().GetBaseDirectoryName(), "100001", "100001.zip"));

                    // The list's object with its address and coordinates from the database.
                    var listed = host.Data.VMol.Jahresobjekte.Single(o => o.Nummer == "100001");
                    Assert.Equal(new object[] { "Rauchfangkehrergasse", 12, "Wien", 48.2082, 16.3738 }, new object[] { listed.Strasse, listed.Hnr, listed.Ort, listed.Latitude, listed.Longitude });
                    host.Data.VMol.SelectionChanged(listed);
                    await Task.Delay(500);
                    Assert.True(await ((ConsoleViewDependency)DependencyService.Get<IViewDependency>()).WaitWhileBusy(BUSYCIRCLEID.LOAD_OBJEKT, TimeSpan.FromMinutes(1)));
                    Assert.Single(SketchDataObjekt.GetRecordsAsList().OfType<SCNotizRecord>());
                    Assert.True(File.Exists(Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData), "SketchChim", "100001.zip")));
                });
            }
            finally
            {
                Environment.SetEnvironmentVariable("SKETCHCHIM_DRIVE_ROOT", null);
                foreach (var setting in new[] { "SKETCHCHIM_NOMINATIM_URL", "SKETCHCHIM_GOOGLE_MAPS_URL", "SKETCHCHIM_HERE_MAPS_URL" })
                    Environment.SetEnvironmentVariable(setting, null);
                listener.Stop();
                run.Dispose();
            }
        }

        /// <summary>
        /// A web service on this machine that notes each request's path and query and answers
        /// with an empty list.
        /// </summary>
        private static HttpListener Listener(ConcurrentQueue<string> requests)
        {
            var socket = new System.Net.Sockets.TcpListener(IPAddress.Loopback, 0);
            socket.Start();
            var listener = new HttpListener();
            listener.Prefixes.Add("http://127.0.0.1:" + ((IPEndPoint)socket.LocalEndpoint).Port + "/");
            socket.Stop();
            listener.Start();
            Task.Run(async () =>
            {
                while (listener.IsListening)
                {
                    var context = await listener.GetContextAsync();
                    requests.Enqueue(context.Request.RawUrl);
                    var bytes = System.Text.Encoding.UTF8.GetBytes("[]");
                    context.Response.OutputStream.Write(bytes, 0, bytes.Length);
                    context.Response.Close();
                }
            });
            return listener;
        }

        /// <summary>
        /// The sketch as the program keeps it: its records in data.sc (the serializer settings its
        /// save uses) in the object's folder, zipped beside it.
        /// </summary>
        private static void KeepSketch()
        {
            SketchDataObjekt.GetRecordsAsList().ForEach(r => r.PrepareSave());
            var json = JsonConvert.SerializeObject(SketchDataObjekt.Dbrh.RecordHolder, Formatting.Indented, new JsonSerializerSettings
            {
                TypeNameHandling = TypeNameHandling.Auto,
                PreserveReferencesHandling = PreserveReferencesHandling.Objects,
                TypeNameAssemblyFormatHandling = TypeNameAssemblyFormatHandling.Simple,
                SerializationBinder = new TypeNameSerializationBinder()
            });
            var objekt = Directory.CreateDirectory(Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData), "SketchChim", "100001"));
            File.WriteAllText(Path.Combine(objekt.FullName, "data.sc"), json);
            ZipHelper.ZipFile(objekt.FullName, objekt.FullName + ".zip");
        }
    }
}
