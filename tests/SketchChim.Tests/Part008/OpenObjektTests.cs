using System;
using System.IO;
using System.Linq;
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
            try
            {
                // No sketch: the records are built from the database's rows, then a note is
                // added on the site plan and the sketch kept as data.sc in its zip.
                StartedProgram.Run(new[] { "100001" }, async host =>
                {
                    var records = SketchDataObjekt.GetRecordsAsList();
                    Assert.Equal("100001", records.OfType<SCObjektRecord>().Single().GetProperty("Nummer").Value);
                    Assert.NotEmpty(records.OfType<SCGebaeudeRecord>());
                    Assert.Empty(records.OfType<SCNotizRecord>());
                    await SketchTests.Show(host);
                    await SketchTests.Step(host, "Notiz", typeof(SCNotizRecord), new SCPoint(-300, 300));
                    KeepSketch();
                });
                Assert.True(File.Exists(Path.Combine(folder, "SketchChim", "100001.zip")));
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

                    host.Data.VMol.SelectionChanged(host.Data.VMol.Jahresobjekte.Single(o => o.Nummer == "100001"));
                    await Task.Delay(500);
                    Assert.True(await ((ConsoleViewDependency)DependencyService.Get<IViewDependency>()).WaitWhileBusy(BUSYCIRCLEID.LOAD_OBJEKT, TimeSpan.FromMinutes(1)));
                    Assert.Single(SketchDataObjekt.GetRecordsAsList().OfType<SCNotizRecord>());
                    Assert.True(File.Exists(Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData), "SketchChim", "100001.zip")));
                });
            }
            finally
            {
                Environment.SetEnvironmentVariable("SKETCHCHIM_DRIVE_ROOT", null);
                run.Dispose();
            }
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
