using System;
using System.Data;
using System.IO;
using System.Linq;
using System.Threading.Tasks;
using MeldaVex.DBConnection;
using MHPlattformAdapter;
using SketchChim.Menus;
using SketchChim.Records;
using SketchChim.SCDrawables;
using SketchChim.SCViewData;
using SketchChim.SCViewModel;
using SketchChim.Start;
using Xamarin.Forms;
using Xunit;

namespace SketchChim.Tests.Part008
{
    /// <summary>
    /// Job: Cancel puts back the snapshot a menu took; Save writes the database rows, data.sc, the
    /// zip and the cloud upload.
    /// </summary>
    [Collection("Cloud")]
    public class SaveTests
    {
        [Fact]
        public void CancellingARedrawnOutlineRestoresTheBuildingWithoutDuplicates()
        {
            StartedProgram.Run(new[] { "100002" }, async host =>
            {
                var vm = host.Data.VMmain;
                var building = SketchDataObjekt.GetRecordsAsList().OfType<SCGebaeudeRecord>().Single();
                var corners = string.Join(";", building.GetPath(ViewType.Grundriss, out _).Select(p => p.X + "," + p.Y));
                var count = SketchDataObjekt.GetRecordsAsList().Count;

                // The building's menu in the site plan, as its view property makes it.
                var previous = new SCMGGebaeude(null, "GebauedeGrundrissMenu", null);
                previous.Init(building);
                vm.SelectedMenu = previous;
                var redraw = previous.InnerMenus.OfType<SCMGGebaeudeRedraw>().Single();
                vm.SelectedMenu = redraw;
                await vm.SelectMenu(new SCMenuEventParams { PreviousSelected = previous });
                vm.ClickWithActiveMenu(new SCPoint(5, 5), new SCMenuEventParams());
                vm.ClickWithActiveMenu(new SCPoint(90, 5), new SCMenuEventParams());
                vm.SelectedMenu = redraw.InnerMenus.OfType<SCMGebaeudeCancel>().Single();
                await vm.SelectMenu(new SCMenuEventParams { PreviousSelected = redraw });

                var records = SketchDataObjekt.GetRecordsAsList();
                Assert.Equal(count, records.Count);
                Assert.Empty(records.GroupBy(r => r.GetId()).Where(g => g.Count() > 1).Select(g => g.Key));
                var restored = records.OfType<SCGebaeudeRecord>().Single();
                Assert.Equal(corners, string.Join(";", restored.GetPath(ViewType.Grundriss, out _).Select(p => p.X + "," + p.Y)));
                // The menus' dispatched repaints run before the program ends.
                await Task.Delay(500);
            });
        }

        [Fact]
        public void SaveWritesTheRowsDataScTheZipAndTheDropboxUploadEachTime()
        {
            // A local data folder of its own: the objects open from the database, as the first time.
            var run = new OnlineDataFolder();
            Environment.SetEnvironmentVariable("SKETCHCHIM_DROPBOX_ROOT", Path.Combine(run.Folder, "dropbox"));
            try
            {
                StartedProgram.Run(new[] { "100002" }, async host =>
                {
                    await ConnectDropbox(host);
                    // Chimney 61 (18 in the database) changed as its property panel sets it.
                    SketchDataObjekt.GetRecordsAsList().OfType<SCRauchfangRecord>().Single(r => r.GetId() == 61).GetProperty("Durchmesser1").Value = "21";
                    await Save(host, "21");
                });
                // The sketch's own row, which the object had not yet.
                Assert.Equal(1, Convert.ToInt32(Scalar("SELECT COUNT(*) FROM SKETCH WHERE OBJEKTNR = @O", "100002")));
                // The changed value; the floor keeps its building, F2 and FS2 their floor (1. OG).
                Assert.Equal(21m, Convert.ToDecimal(Scalar("SELECT DURCHMESSER1 FROM RAUCHFANG WHERE ID = @ID", 61)));
                Assert.Equal(31, Convert.ToInt32(Scalar("SELECT GEBAEUDEID FROM STOCKWERK WHERE ID = @ID", 41)));
                Assert.Equal(42, Convert.ToInt32(Scalar("SELECT STOCKWERKID FROM RAUCHFANG WHERE ID = @ID", 62)));
                Assert.Equal(42, Convert.ToInt32(Scalar("SELECT STOCKWERKID FROM FEUERSTAETTE WHERE ID = @ID", 72)));

                // 100003 has no building: the program adds one, new to the database. Saved with a
                // chimney group and chimney in it, then again after changes.
                StartedProgram.Run(new[] { "100003" }, async host =>
                {
                    await ConnectDropbox(host);
                    await SketchTests.Show(host);
                    await SketchTests.Tap(host, new SCPoint(-60, -60));
                    await SketchTests.Step(host, "Rauchfanggruppe", typeof(SCRauchfangGruppeRecord), new SCPoint(30, 30));
                    await SketchTests.Step(host, "Rauchfang", null);
                    await SketchTests.Step(host, "Rauchfang Öl/Rund", typeof(SCRauchfangRecord), new SCPoint(50, 50));
                    var chimney = SketchDataObjekt.GetRecordsAsList().OfType<SCRauchfangRecord>().Single();
                    chimney.GetProperty("Durchmesser1").Value = "21";
                    await Save(host, "21");
                    Assert.Equal(1, Convert.ToInt32(Scalar("SELECT COUNT(*) FROM GEBAEUDE WHERE OBJEKTNR = @O", "100003")));
                    Assert.Equal(1, Convert.ToInt32(Scalar("SELECT COUNT(*) FROM RAUCHFANG WHERE OBJEKT = @O", "100003")));

                    // The chimney's diameter changed and another chimney group with a chimney: a tap
                    // beside the building, then on it.
                    chimney.GetProperty("Durchmesser1").Value = "23";
                    await SketchTests.Tap(host, new SCPoint(0, 600));
                    await SketchTests.Tap(host, new SCPoint(-60, -60));
                    await SketchTests.Step(host, "Rauchfanggruppe", typeof(SCRauchfangGruppeRecord), new SCPoint(-40, 40));
                    await SketchTests.Step(host, "Rauchfang", null);
                    await SketchTests.Step(host, "Rauchfang Öl/Rund", typeof(SCRauchfangRecord), new SCPoint(-30, 60));
                    await Save(host, "23");
                    Assert.Equal(1, Convert.ToInt32(Scalar("SELECT COUNT(*) FROM GEBAEUDE WHERE OBJEKTNR = @O", "100003")));
                    Assert.Equal(2, Convert.ToInt32(Scalar("SELECT COUNT(*) FROM RAUCHFANG WHERE OBJEKT = @O", "100003")));
                    Assert.Equal(23m, Convert.ToDecimal(Scalar("SELECT DURCHMESSER1 FROM RAUCHFANG WHERE ID = @ID", chimney.GetId())));
                });
            }
            finally
            {
                Environment.SetEnvironmentVariable("SKETCHCHIM_DROPBOX_ROOT", null);
                run.Dispose();
                // The demo data as the other tests read it: the chimney's diameter and floor, the
                // fireplace's floor, the floors and the chimney group of the building, no floors,
                // sketches or other rows that the saves added.
                Execute("UPDATE RAUCHFANG SET DURCHMESSER1 = @D WHERE ID = @ID", 18, 61);
                Execute("UPDATE RAUCHFANG SET STOCKWERKID = @S WHERE ID = @ID", 42, 62);
                Execute("UPDATE FEUERSTAETTE SET STOCKWERKID = @S WHERE ID = @ID", 42, 72);
                Execute("UPDATE STOCKWERK SET GEBAEUDEID = @G WHERE ID = @A OR ID = @B", 31, 41, 42);
                Execute("UPDATE RAUCHFANGGRUPPE SET GEBAEUDEID = @G WHERE ID = @ID", 31, 51);
                Execute("DELETE FROM STOCKWERK WHERE GEBAEUDEID = @G AND ID <> @A AND ID <> @B", 31, 41, 42);
                Execute("DELETE FROM SKETCH WHERE OBJEKTNR = @O OR OBJEKTNR = @P", "100002", "100003");
                Execute("DELETE FROM RAUCHFANG WHERE OBJEKT = @O", "100003");
                Execute("DELETE FROM RAUCHFANGGRUPPE WHERE GEBAEUDEID IN (SELECT ID FROM GEBAEUDE WHERE OBJEKTNR = @O)", "100003");
                Execute("DELETE FROM STOCKWERK WHERE GEBAEUDEID IN (SELECT ID FROM GEBAEUDE WHERE OBJEKTNR = @O)", "100003");
                Execute("DELETE FROM GEBAEUDE WHERE OBJEKTNR = @O", "100003");
            }
        }

        private static async Task ConnectDropbox(ViewGeneratorSketchChimStart host)
        {
            host.Data.VMol.OpenCloudView();
            await host.Data.VMcc.ConnectDropbox();
            await host.Data.VMcc.Close();
            Assert.NotNull(SketchDataObjekt.GetConnectedCloud());
        }

        /// <summary>
        /// Save, as its button starts it, until it has uploaded the zip and ended: data.sc, the zip
        /// and its Dropbox upload are written anew, data.sc with the diameter given.
        /// </summary>
        private static async Task Save(ViewGeneratorSketchChimStart host, string diameter)
        {
            var start = DateTime.Now.AddSeconds(-1);
            var objekt = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData), "SketchChim", StartedProgram.OpenObjekt);
            Func<DateTime> uploaded = () => Directory.EnumerateFiles(Environment.GetEnvironmentVariable("SKETCHCHIM_DROPBOX_ROOT"), StartedProgram.OpenObjekt + ".zip", SearchOption.AllDirectories).Select(File.GetLastWriteTime).DefaultIfEmpty().Max();
            ((IButtonController)host.Views.OfType<MainPage>().Single().FindByName<Button>("btnSave")).SendClicked();
            for (int i = 0; i < 300 && (uploaded() < start || host.Data.VMmain.InSave); i++)
                await Task.Delay(200);
            Assert.False(VMMain.UnsavedChanges);
            Assert.True(File.GetLastWriteTime(Path.Combine(objekt, "data.sc")) > start);
            Assert.Contains("\"Value\": " + diameter + ".0", File.ReadAllText(Path.Combine(objekt, "data.sc")));
            Assert.True(File.GetLastWriteTime(objekt + ".zip") > start);
            Assert.True(uploaded() > start);
        }

        private static object Scalar(string sql, params object[] values)
        {
            using (var conn = new PlattformAdapterBeldadex().DbConn.OpenDataConnection())
            using (var trans = conn.GetDataTransaction())
            {
                var table = new TableDescription("CHECK") { SqlSelect = sql };
                foreach (var p in Parameters(sql, values))
                    table.Parameters.Add(p);
                return trans.ExecuteScalar(table);
            }
        }

        private static void Execute(string sql, params object[] values)
        {
            using (var conn = new PlattformAdapterBeldadex().DbConn.OpenDataConnection())
            using (var trans = conn.GetDataTransaction())
            {
                var command = new SqlCommand(sql);
                command.Parameters.AddRange(Parameters(sql, values));
                Assert.True(trans.ExecuteCommand(command));
            }
        }

        private static SqlParameterData[] Parameters(string sql, object[] values)
        {
            var names = System.Text.RegularExpressions.Regex.Matches(sql, "@[A-Z]+").Cast<System.Text.RegularExpressions.Match>().Select(m => m.Value).ToArray();
            return names.Select((n, i) => new SqlParameterData(n, values[i] is string ? DbType.String : DbType.Int32, values[i])).ToArray();
        }
    }
}
