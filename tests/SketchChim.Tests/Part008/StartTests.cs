/*
 * Builds the platform adapter with no arguments and checks what it picked up: the database file
 * and user, the loader's own user and server role, the schema version, and then the number of
 * OBJEKT rows read over a fresh connection.
 */
using System;
using JALVORO.Config;
using MHPlattformAdapter;
using Xunit;

namespace SketchChim.Tests.Part008
{
    /// <summary>
    /// The start on the database that .ci/run sets up (008_SketchChim/db/setup.sh).
    /// </summary>
    public class StartTests
    {
        [Fact]
        public void TheConfigurationFromRegistryAndIniLogsIntoTheDatabase()
        {
            var adapter = new PlattformAdapterBeldadex();

            // The cast throws, failing the test, if the adapter carries a configuration of another
            // type.
            var config = (BeldadexConfiguration)adapter.Configuration;
            Assert.EndsWith("sketchchim.fdb", config.DbParams.DbFile);
            Assert.Equal("SKETCHCHIM", config.DbParams.Username);
            var loader = (IDbLoaderBeldadex)adapter.DevInfo.DbLoader;
            Assert.Equal("SERVER", loader.DieserAnwender.Name);
            Assert.True(loader.IsServer);
            Assert.Equal(30200, loader.DbVersion.DbVersion);

            // The connection and transaction are disposed in reverse order. ExecuteScalar returns
            // a boxed provider number, so Convert.ToInt32 is used, since an unboxing cast to int
            // would fail on any other numeric type.
            using (var conn = adapter.DbConn.OpenDataConnection())
            using (var trans = conn.GetDataTransaction())
                Assert.Equal(3, Convert.ToInt32(trans.ExecuteScalar("SELECT COUNT(*) FROM OBJEKT")));
        }
    }
}
