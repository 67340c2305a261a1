using System;
using System.IO;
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

            var config = (BeldadexConfiguration)adapter.Configuration;
            Assert.EndsWith("sketchchim.fdb", config.DbParams.DbFile);
            Assert.Equal("SKETCHCHIM", config.DbParams.Username);
            var loader = (IDbLoaderBeldadex)adapter.DevInfo.DbLoader;
            Assert.Equal("SERVER", loader.DieserAnwender.Name);
            Assert.True(loader.IsServer);
            Assert.Equal(30200, loader.DbVersion.DbVersion);

            using (var conn = adapter.DbConn.OpenDataConnection())
            using (var trans = conn.GetDataTransaction())
                Assert.Equal(3, Convert.ToInt32(trans.ExecuteScalar("SELECT COUNT(*) FROM OBJEKT")));
        }

        [Fact]
        public void WithoutAConfigurationInTheRegistryTheStartEndsInTheProgramsMessage()
        {
            // Mono reads the registry's folder (MONO_REGISTRY_PATH) once per application domain:
            // this domain has read it already, a new one reads an empty registry.
            Microsoft.Win32.Registry.LocalMachine.OpenSubKey("SOFTWARE");
            var emptyRegistry = Directory.CreateDirectory(Path.Combine(Path.GetTempPath(), Path.GetRandomFileName())).FullName;
            var domain = AppDomain.CreateDomain("ohne Konfiguration", null, AppDomain.CurrentDomain.SetupInformation);
            Environment.SetEnvironmentVariable("MONO_REGISTRY_PATH", emptyRegistry);
            try
            {
                domain.DoCallBack(StartWithoutConfiguration);
                Assert.StartsWith("Kein Standard/MobileSync-Eintrag in der Registry!", (string)domain.GetData("message"));
            }
            finally
            {
                Environment.SetEnvironmentVariable("MONO_REGISTRY_PATH", null);
                AppDomain.Unload(domain);
            }
        }

        private static void StartWithoutConfiguration()
        {
            try
            {
                new PlattformAdapterBeldadex();
            }
            catch (Exception e)
            {
                AppDomain.CurrentDomain.SetData("message", e.Message);
            }
        }
    }
}
