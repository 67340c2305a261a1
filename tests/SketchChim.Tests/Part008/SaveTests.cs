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
        public void SaveWritesTheSketchsRowDataScTheZipAndTheDropboxUpload()
        {
            // A local data folder of its own: the object opens from the database, as the first time.
            var run = new OnlineDataFolder();
            var folder = run.Folder;
            var app = Path.Combine(folder, "SketchChim");
            var start = DateTime.Now.AddSeconds(-1);
            Environment.SetEnvironmentVariable("SKETCHCHIM_DROPBOX_ROOT", Path.Combine(folder, "dropbox"));
            try
            {
                StartedProgram.Run(new[] { "100002" }, async host =>
                {
                    host.Data.VMol.OpenCloudView();
                    await host.Data.VMcc.ConnectDropbox();
                    await host.Data.VMcc.Close();
                    Assert.NotNull(SketchDataObjekt.GetConnectedCloud());

                    // Chimney 61 (18 in the database) changed as its property panel sets it.
                    SketchDataObjekt.GetRecordsAsList().OfType<SCRauchfangRecord>().Single(r => r.GetId() == 61).GetProperty("Durchmesser1").Value = "21";
                    var page = host.Views.OfType<MainPage>().Single();
                    ((IButtonController)page.FindByName<Button>("btnSave")).SendClicked();
                    var end = DateTime.Now.AddMinutes(1);
                    while ((!Directory.EnumerateFiles(Environment.GetEnvironmentVariable("SKETCHCHIM_DROPBOX_ROOT"), "100002.zip", SearchOption.AllDirectories).Any() || host.Data.VMmain.InSave) && DateTime.Now < end)
                        await Task.Delay(200);
                    Assert.False(VMMain.UnsavedChanges);
                });

                // The sketch's own row, which the object had not yet.
                Assert.Equal(1, Convert.ToInt32(Scalar("SELECT COUNT(*) FROM SKETCH WHERE OBJEKTNR = @O", "100002")));
                // The changed value, and the floor keeps its building.
                Assert.Equal(21m, Convert.ToDecimal(Scalar("SELECT DURCHMESSER1 FROM RAUCHFANG WHERE ID = @ID", 61)));
                Assert.Equal(31, Convert.ToInt32(Scalar("SELECT GEBAEUDEID FROM STOCKWERK WHERE ID = @ID", 41)));
                Assert.True(File.GetLastWriteTime(Path.Combine(app, "100002", "data.sc")) > start);
                Assert.True(File.GetLastWriteTime(Path.Combine(app, "100002.zip")) > start);
                Assert.Single(Directory.EnumerateFiles(Path.Combine(folder, "dropbox"), "100002.zip", SearchOption.AllDirectories));
            }
            finally
            {
                Environment.SetEnvironmentVariable("SKETCHCHIM_DROPBOX_ROOT", null);
                run.Dispose();
                // The demo data as the other tests read it: the chimney's diameter, the floors and
                // the chimney group of the building, no floors or sketch that the save added.
                Execute("UPDATE RAUCHFANG SET DURCHMESSER1 = @D WHERE ID = @ID", 18, 61);
                Execute("UPDATE STOCKWERK SET GEBAEUDEID = @G WHERE ID = @A OR ID = @B", 31, 41, 42);
                Execute("UPDATE RAUCHFANGGRUPPE SET GEBAEUDEID = @G WHERE ID = @ID", 31, 51);
                Execute("DELETE FROM STOCKWERK WHERE GEBAEUDEID = @G AND ID <> @A AND ID <> @B", 31, 41, 42);
                Execute("DELETE FROM SKETCH WHERE OBJEKTNR = @O", "100002");
            }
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
