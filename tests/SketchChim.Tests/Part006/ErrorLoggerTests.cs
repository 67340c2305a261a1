/*
 * Starts the crash reporter on a test log folder and logs the same exception message twice. It
 * checks that the log files hold one line with the message while the error summary counts it
 * twice.
 */
using System;
using System.IO;
using System.Linq;
using BraneRa;
using SharedChim.SPShared.SPSingleton.Interfaces;
using SketchChim.Wpf.PlattformAdapter;
using Xamarin.Forms;
using Xunit;

namespace SketchChim.Tests.Part006
{
   public class ErrorLoggerTests
   {
      [Fact]
      public void AnErrorIsKeptOnceCountedAndWrittenToTheLogFile()
      {
         Xamarin.Forms.Platform.Headless.Forms.Init();
         DependencyService.RegisterSingleton<IXamarinUnitSdkHelper>(new XamarinWindowsUnitSdkHelper());
         var folder = Path.Combine(Part006Host.TempDir, "Log");
         ErrorLogger.StartCrashReporter(folder);
         // The GUID makes the message unique, so lines left in the log folder by other tests
         // cannot match it.
         var message = "Rauchfang nicht gefunden " + Guid.NewGuid();

         MhErrorLogger.Instance.Add(new Exception(message));
         // The second Add passes the Warnung status. The log files still hold the message on a
         // single line, and the summary reports both as "2 Fehler des Typs".
         MhErrorLogger.Instance.Add(new Exception(message), MhLogEntry.MessageStatus.Warnung);

         var logText = string.Join("\n", Directory.GetFiles(folder, "Log_*.txt").Select(File.ReadAllText));
         Assert.Single(logText.Split('\n'), l => l.Contains(message));
         Assert.Contains("2 Fehler des Typs: " + message, MhErrorLogger.Instance.GetErrorsAsString());
      }
   }
}
