/*
 * Builds the environment the Part006 tests share: a per-run temp folder, an adapter whose
 * configuration routes its paths there, and a DbController with a view generator that creates no
 * views. The connection module comes from a factory given to the constructor, NoDatabaseModul by
 * default, and the adapter calls it with its own configuration. Initialize runs on the adapter
 * before the controller is built on it.
 */
using System;
using System.Data;
using System.IO;
using LorleVel;
using MeldaVex.DBConnection;
using MeldaVex.DBLoader;

namespace SketchChim.Tests.Part006
{
   /// <summary>
   /// Test host for the 006 framework: a DbController on a platform adapter with the program's
   /// DbLoader. Without a database module from the host, the connection module cannot connect,
   /// so the loader falls back to its placeholder user.
   /// </summary>
   internal class Part006Host
   {
      /// <summary>
      /// Computed once per test process from a new GUID, so separate runs do not share files while
      /// all tests in one run do.
      /// </summary>
      internal static readonly string TempDir = Path.Combine(Path.GetTempPath(), "SketchChim.Part006." + Guid.NewGuid().ToString("N"));

      public Part006Host(Func<IDbConfiguration, IDbConnectionModul> createModul = null)
      {
         Directory.CreateDirectory(TempDir);
         Adapter = new HostAdapter(createModul ?? (c => new NoDatabaseModul(c)));
         Adapter.Initialize();
         Controller = new DbController(Adapter, new HostViewGenerator());
      }

      public HostAdapter Adapter { get; }

      public DbController Controller { get; }

      internal class HostConfiguration : DbConfiguration
      {
         protected override void ReadConfiguration()
         {
            // Marks the device as a PC and sends the ini, data and temp paths into TempDir. TESTPC
            // is the device name that FrameworkTests expects on the loader's placeholder user.
            SetIsPc(true);
            SetIniPath(TempDir);
            SetDataPath(TempDir);
            SetTempPath(TempDir);
            SetDeviceName("TESTPC");
            SetApplicationName("SketchChim.Tests");
         }
      }

      internal class HostAdapter : PlattformAdapterDb
      {
         private readonly Func<IDbConfiguration, IDbConnectionModul> createModul;

         public HostAdapter(Func<IDbConfiguration, IDbConnectionModul> createModul)
         {
            this.createModul = createModul;
         }

         protected override IConfiguration CreateConfiguration() => new HostConfiguration();

         /// <summary>
         /// Passes the adapter's own Configuration to the factory.
         /// </summary>
         protected override IDbConnectionModul CreateDbConnectionModul() => createModul(Configuration);

         protected override IDbLoader CreateDbLoader() => new DbLoader();
      }

      internal class HostViewGenerator : ViewGeneratorBase
      {
         /// <summary>
         /// Returns null for every view type.
         /// </summary>
         protected override IViewBase InternalCreateView(ControllerBase contr, int viewType) => null;

         public override void RunApplication(object dm)
         {
         }
      }

      /// <summary>
      /// A connection module for tests that need no database: opening a connection fails.
      /// </summary>
      private class NoDatabaseModul : DbConnectionModulBase
      {
         public NoDatabaseModul(IDbConfiguration configuration) : base(configuration)
         {
         }

         /// <summary>
         /// The command and parameter factories all throw NotSupportedException, so anything that
         /// tries to build SQL on this module fails.
         /// </summary>
         public override IDbCommand CreateDbCommand(string commandText) => throw new NotSupportedException();

         public override IDbCommand CreateDbCommand(TableDescription td, StatementType st) => throw new NotSupportedException();

         public override IDataParameter CreateDbParameter(string parameterName, DbType type, int size) => throw new NotSupportedException();

         /// <summary>
         /// This connection string is never used for a connection, because CreateDbConnection
         /// throws with "Keine Datenbank".
         /// </summary>
         protected override string GetConnectionString(DbParams login) => "";

         protected override IDbConnection CreateDbConnection(string connectionString) => throw new NotSupportedException("Keine Datenbank");
      }
   }
}
