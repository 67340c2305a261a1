using System;
using System.Diagnostics;
using System.IO;
using Xunit;

namespace SketchChim.Tests.Part008
{
    /// <summary>
    /// The start program (start/SketchChim.Start.exe, built with the solution) run with mono, as
    /// the README starts it.
    /// </summary>
    public class StartProgramTests
    {
        private static readonly Lazy<string> StartExe = new Lazy<string>(() =>
        {
            // Beside the tests when they reference the start, else in its own output, which
            // `dotnet test` does not build by itself.
            var exe = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "SketchChim.Start.exe");
            if (File.Exists(exe))
                return exe;
            var project = Path.GetFullPath(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "..", "..", "..", "..", "..", "start"));
            using (var build = Process.Start(new ProcessStartInfo("dotnet", "build \"" + project + "\" -v q") { UseShellExecute = false }))
                build.WaitForExit();
            return Path.Combine(project, "bin", "Debug", "net48", "SketchChim.Start.exe");
        });

        private static string Run(string arguments, out int exitCode, string registry = null, bool online = true)
        {
            var exe = StartExe.Value;
            var info = new ProcessStartInfo("mono", "\"" + exe + "\" " + arguments) { UseShellExecute = false, RedirectStandardOutput = true, RedirectStandardError = true };
            // The internet check opens the start program's own file, or, offline, a file that is
            // not there.
            info.EnvironmentVariables["SKETCHCHIM_CONNECTION_CHECK_URL"] = new Uri(online ? exe : exe + ".offline").AbsoluteUri;
            if (registry != null)
                info.EnvironmentVariables["MONO_REGISTRY_PATH"] = registry;
            using (var process = Process.Start(info))
            {
                var error = process.StandardError.ReadToEndAsync();
                var output = process.StandardOutput.ReadToEnd();
                process.WaitForExit();
                exitCode = process.ExitCode;
                return output + error.Result;
            }
        }

        [Fact]
        public void TheStartShowsTheObjectListAndOpensTheStartFilesObject()
        {
            var output = Run("/tmp/SketchChim/100002/data.sc", out var exitCode);

            Assert.Equal(0, exitCode);
            Assert.DoesNotContain("Internetverbindung", output);
            Assert.Contains("100001     AnnaHuber", output);
            Assert.Contains("100003     MariaBauer", output);
            Assert.Matches("Objekt 100002 geöffnet: [1-9][0-9]* Datensätze", output);
        }

        [Fact]
        public void OfflineTheStartEndsWithItsAlert()
        {
            var output = Run("100002", out var exitCode, online: false);

            // Acknowledged, the alert closes the program: no list, no object, no cloud after it.
            Assert.Equal(0, exitCode);
            Assert.EndsWith("Es besteht keine Internetverbindung. -> Ok" + Environment.NewLine + "close" + Environment.NewLine, output);
        }

        [Fact]
        public void WithoutAConfigurationInTheRegistryTheStartEndsInTheProgramsMessage()
        {
            var emptyRegistry = Directory.CreateDirectory(Path.Combine(Path.GetTempPath(), Path.GetRandomFileName())).FullName;

            var output = Run("", out var exitCode, emptyRegistry);

            Assert.Equal(1, exitCode);
            Assert.StartsWith("Kein Standard/MobileSync-Eintrag in der Registry!", output);
        }
    }
}
