/*
 * Runs record operations against a live database through a DbController built from the platform
 * adapter and the Part006 host's view generator. The operations cover the login data, loading,
 * inserting, changing and deleting rows of ORT, the CHANGES entry written when a transaction
 * opened with true commits, a detail table of completed appointments, and refreshing a sub-record.
 * Each test opens its own connection and transaction, and new row ids come from
 * DbLoader.GetNextId. All but one test roll back. The committing test deletes its rows again in a
 * second committed transaction. The ORT table must already hold St. Pölten, 3100.
 */
using System.Linq;
using MeldaVex.DBConnection;
using MeldaVex.DBLoader;
using MHPlattformAdapter;
using QuaneNo.Base;
using Xunit;

namespace SketchChim.Tests.Part006
{
   /// <summary>
   /// Records on the Firebird database that .ci/run sets up (008_SketchChim/db/setup.sh), through
   /// the program's Beldadex platform adapter.
   /// </summary>
   public class RecordsOnFirebirdTests
   {
      /// <summary>
      /// A new controller for each test, so no controller state carries over between tests.
      /// </summary>
      private static DbController CreateController() => new DbController(new PlattformAdapterBeldadex(), new Part006Host.HostViewGenerator());

      [Fact]
      public void LoginFindsThisDevicesUserAndTheDatabaseVersion()
      {
         // DevInfo must describe this device as the server with user SERVER on database version
         // 30200. The config's UserId reads "SKETCHCHIM/SERVER".
         var devInfo = CreateController().DevInfo;

         Assert.True(devInfo.IsServer);
         Assert.Equal("SERVER", devInfo.DbLoader.DieserAnwender.Name);
         Assert.Equal(30200, devInfo.DbLoader.DbVersion.DbVersion);
         Assert.Equal("SKETCHCHIM/SERVER", devInfo.Config.UserId);
      }

      [Fact]
      public void RecordListLoadsInsertsChangesAndDeletesInATransaction()
      {
         var controller = CreateController();
         var dbVersion = controller.DevInfo.DbLoader.DbVersion;
         using (var conn = controller.DbConnection.OpenDataConnection())
         using (var trans = conn.GetDataTransaction())
         {
            // Loads the ORT rows for this database version inside the open transaction.
            var orte = new RecordList<EOrt>(trans, TableFactory.GetTableOrt(dbVersion));
            Assert.Contains(orte, o => o.Ort == "St. Pölten" && o.Plz == "3100");

            var neu = new EOrt { Id = controller.DevInfo.DbLoader.GetNextId(trans), Plz = "4020", Staat = "A", Ort = "Linz" };
            orte.Add(neu);
            // Post writes the pending insert. The change and the delete below each need a Post of
            // their own.
            Assert.True(orte.Post(trans));
            orte.Items.First(o => o.Id == neu.Id).Ort = "Linz an der Donau";
            Assert.True(orte.Post(trans));
            // A fresh list read in the same transaction sees the updated name.
            Assert.Equal("Linz an der Donau", new RecordList<EOrt>(trans, TableFactory.GetTableOrt(dbVersion)).Single(o => o.Id == neu.Id).Ort);

            orte.DeleteItem(orte.Single(o => o.Id == neu.Id));
            Assert.True(orte.Post(trans));
            Assert.DoesNotContain(new RecordList<EOrt>(trans, TableFactory.GetTableOrt(dbVersion)), o => o.Id == neu.Id);
            // Rolling back undoes the insert, the update and the delete together.
            trans.Rollback();
         }
      }

      [Fact]
      public void ACommittedTransactionWithCommandQueueLogsItsStatementsInChanges()
      {
         var controller = CreateController();
         var loader = controller.DevInfo.DbLoader;
         int id;
         using (var conn = controller.DbConnection.OpenDataConnection())
         using (var trans = conn.GetDataTransaction(true))
         {
            id = loader.GetNextId(trans);
            // The list is built on the connection but posted through the transaction opened with
            // true. Committing that transaction is what the CHANGES lookup below depends on.
            var orte = new RecordList<EOrt>(controller.DbConnection, TableFactory.GetTableOrt(loader.DbVersion)) { new EOrt { Id = id, Plz = "8010", Staat = "A", Ort = "Graz" } };
            Assert.True(orte.Post(trans));
            Assert.True(trans.Commit());
         }

         using (var conn = controller.DbConnection.OpenDataConnection())
         using (var trans = conn.GetDataTransaction())
         {
            // CONTAINING is Firebird's case-insensitive substring match. The log row must hold
            // both the town and the new id.
            var changes = new TableDescription("CHANGES") { SqlSelect = "SELECT DATA FROM CHANGES WHERE DATA CONTAINING @Ort AND DATA CONTAINING @Id" };
            changes.Parameters.Add(new SqlParameterData("@Ort", System.Data.DbType.String, "Graz"));
            changes.Parameters.Add(new SqlParameterData("@Id", System.Data.DbType.String, id.ToString()));
            var data = trans.ExecuteScalar(changes)?.ToString();
            Assert.Contains("INSERT INTO ORT", data);
            // The cleanup runs in a transaction that commits. It removes the town row, then its
            // log entries, reusing the @Ort parameter.
            Assert.True(trans.ExecuteCommand(new SqlCommand("DELETE FROM ORT WHERE ID = @Id") { Parameters = { new SqlParameterData("@Id", System.Data.DbType.Int32, (object)id) } }));
            Assert.True(trans.ExecuteCommand(new SqlCommand("DELETE FROM CHANGES WHERE DATA CONTAINING @Ort") { Parameters = { changes.Parameters[0] } }));
            Assert.True(trans.Commit());
         }
      }

      [Fact]
      public void ATasksDetailTableLoadsItsCompletedAppointments()
      {
         var controller = CreateController();
         var loader = controller.DevInfo.DbLoader;
         using (var conn = controller.DbConnection.OpenDataConnection())
         using (var trans = conn.GetDataTransaction())
         {
            // Two fresh ids, one for the task the appointment belongs to and one for the completed
            // appointment itself.
            int task = loader.GetNextId(trans), done = loader.GetNextId(trans);
            Assert.True(trans.ExecuteCommand(new SqlCommand("INSERT INTO TERMINERLEDIGT (ID, OBJEKT, AUFGABENID, DATUM) VALUES (@Id, '100001', @Task, CURRENT_TIMESTAMP)")
            { Parameters = { new SqlParameterData("@Id", System.Data.DbType.Int32, (object)done), new SqlParameterData("@Task", System.Data.DbType.Int32, (object)task) } }));

            // The object-task table's TERMINERLEDIGT detail is filtered by @Objekt and by the
            // task's @Id. With both set, it must load only the inserted row.
            var detail = PDF.Records.TableEnhanced.TableFactoryPdf.GetTableObjAufgaben(loader.DbVersion).GetDetailTable("TERMINERLEDIGT");
            detail.GetParameterByName("@Objekt").Value = "100001";
            detail.GetParameterByName("@Id").Value = task;
            Assert.Equal(new int?[] { done }, new RecordList<PDF.Records.EntityEnhanced.PTerminErledigt>(trans, detail).Select(t => t.Id));
            trans.Rollback();
         }
      }

      [Fact]
      public void ARefreshedRecordTakesItsSubRecordsNewValues()
      {
         var controller = CreateController();
         var loader = controller.DevInfo.DbLoader;
         using (var conn = controller.DbConnection.OpenDataConnection())
         using (var trans = conn.GetDataTransaction())
         try
         {
            // The try sits inside both using blocks, so the rollback in finally runs before the
            // transaction is disposed.
            int done = loader.GetNextId(trans);
            // Fixed id 31001 for the appointment type. The rollback removes it again.
            Assert.True(trans.ExecuteCommand(new SqlCommand("INSERT INTO TERMINTYPEN (ID, KATEGORIE) VALUES (31001, 'Kehrung')")));
            Assert.True(trans.ExecuteCommand(new SqlCommand("INSERT INTO TERMINERLEDIGT (ID, OBJEKT, TERMINTYP, DATUM) VALUES (@Id, '100001', 31001, CURRENT_TIMESTAMP)")
            { Parameters = { new SqlParameterData("@Id", System.Data.DbType.Int32, (object)done) } }));
            var table = PDF.Records.TableEnhanced.TableFactoryPdf.GetTableObjErledigt(loader.DbVersion);
            table.GetParameterByName("@Objekt").Value = "100001";
            var erledigt = new RecordList<PDF.Records.EntityEnhanced.PTerminErledigt>(trans, table).Single(t => t.Id == done);

            Assert.True(trans.ExecuteCommand(new SqlCommand("UPDATE TERMINTYPEN SET KATEGORIE = 'Messung' WHERE ID = 31001")));
            // After the type's category changes in the database, Refresh must reload the
            // sub-record TERMINTYP, so Kategorie reads Messung. The typed STermintyp must still
            // point back to this record as its master.
            Assert.True(erledigt.Refresh(trans));
            Assert.Equal("Messung", erledigt.SubRecords["TERMINTYP"].GetValue("Kategorie"));
            Assert.Same(erledigt, erledigt.STermintyp.MasterRecord);
         }
         finally
         {
            // Disposing commits, so a failed assertion must not leave the rows behind.
            trans.Rollback();
         }
      }
   }
}
