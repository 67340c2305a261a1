/*
 * Collects and reports exceptions in two layers. ErrorLogger sends an exception to App Center when
 * the platform helper enables it, and appends it with a timestamp to a daily text file.
 * MhErrorLogger keeps a locked, de-duplicated list of logged messages that can be returned as a
 * text summary or saved as XML. StartCrashReporter has to run first, because it stores the folder
 * name that every log path is built from. Platform details come from an IXamarinUnitSdkHelper
 * resolved through the Xamarin.Forms DependencyService. Two generic singleton helpers each build
 * one lazily created instance per type and keep any construction exception for
 * CheckInitialization.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Xml.Serialization;
using Microsoft.AppCenter;
using Microsoft.AppCenter.Analytics;
using Microsoft.AppCenter.Crashes;
using SharedChim.SPShared.SPSingleton.Interfaces;
using MeldaVex.DBConnection;
using Xamarin.Forms;

namespace BraneRa
{
  /// <summary>
  /// Statische Klasse für die Erfassung und Anzeige von Exceptions.
  /// </summary>
  public static class ErrorLogger
    {
    /// <summary>
    /// Folder name that GetLogFilePath hands to UnitSdkHelper.GetErrorDirectory; only
    /// StartCrashReporter sets it.
    /// </summary>
    private static string _folder = "";

    /// <summary>
    /// Startet die App-Center Anaalyse.
    /// muss am Start aufgerufen werden und benötigt den Namen des Projekts für die Exceptions IDs.
    /// </summary>
    /// <param name="appIdentifier">Projektname als Bezugsangabe für den Bezug auf die ID-Numemrn.</param>
    public static void StartCrashReporter(string appIdentifier)
    {
      bool isTrialLizenz = false;
      // Stored before the App Center check, so the file log still finds its folder when App Center
      // is off.
      _folder = appIdentifier;
      if (!UseAppCenter())
      {
        return;
      }

      // The identifier is compared exactly and case-sensitively against the known project names,
      // and any other name starts App Center with the default key. Any exception from Start is
      // discarded, and the method returns normally either way.
      try
        {
        //At installation time, call Start once from your app's main entry point.
        if (appIdentifier == "JALVORO")
        {
          AppCenter.Start("<APP_SECRET_JALVORO>", typeof(Analytics), typeof(Crashes));
        }
        else if (appIdentifier == "EibRechnung")
        {
          AppCenter.Start("<APP_SECRET_EIBRECHNUNG>", typeof(Analytics), typeof(Crashes));
        }
        else if (appIdentifier == "FtpTransfer")
        {
          AppCenter.Start("<APP_SECRET_FTPTRANSFER>", typeof(Analytics), typeof(Crashes));
        }
        else if (appIdentifier == "SyncToGoogle")
        {
          AppCenter.Start("<APP_SECRET_SYNCTOGOOGLE>", typeof(Analytics), typeof(Crashes));
        }
        else if (appIdentifier == "HdbSync")
        {
          AppCenter.Start("<APP_SECRET_HDBSYNC>", typeof(Analytics), typeof(Crashes));
        }
        else if (appIdentifier == "KesaSync")
        {
          AppCenter.Start("<APP_SECRET_KESASYNC>", typeof(Analytics), typeof(Crashes));
        }
        else if (appIdentifier == "MailSender")
        {
          AppCenter.Start("<APP_SECRET_MAILSENDER>", typeof(Analytics), typeof(Crashes));
        }
        else if (appIdentifier == "FillPdf")
        {
          AppCenter.Start("<APP_SECRET_FILLPDF>", typeof(Analytics), typeof(Crashes));
        }
        else if (appIdentifier == "PdfManager")
        {
          AppCenter.Start("<APP_SECRET_PDFMANAGER>", typeof(Analytics), typeof(Crashes));
        }
        else if (appIdentifier == "SketchChim Android")
        {
          if (isTrialLizenz)
          {
            // The Android entries use the platform-prefixed "android=...;" form of the App Center
            // key.
            AppCenter.Start("android=<APP_SECRET_SKETCH_ANDROID_TRIAL>;", typeof(Analytics), typeof(Crashes));
          }
          else
          {
            AppCenter.Start("android=<APP_SECRET_SKETCH_ANDROID>;", typeof(Analytics), typeof(Crashes));
          }
        }
        else if (appIdentifier == "SketchChim WPF")
        {
          if (isTrialLizenz)
          {
            AppCenter.Start("<APP_SECRET_SKETCH_WPF_TRIAL>", typeof(Analytics), typeof(Crashes));
          }
          else
          {
            AppCenter.Start("<APP_SECRET_SKETCH_WPF>", typeof(Analytics), typeof(Crashes));
          }
        }
        else if (appIdentifier == "AppChim")
        {
          if (isTrialLizenz)
          {
            AppCenter.Start("<APP_SECRET_APP_TRIAL>", typeof(Analytics), typeof(Crashes));
          }
          else
          {
            AppCenter.Start("<APP_SECRET_APP>", typeof(Analytics), typeof(Crashes));
          }
        }
        else if (appIdentifier == "GoogleDriveTestApp Android")
        {
          AppCenter.Start("<APP_SECRET_GOOGLEDRIVETEST_ANDROID>", typeof(Analytics), typeof(Crashes));
        }
        else if (appIdentifier == "GoogleDriveTestApp WPF")
        {
          AppCenter.Start("<APP_SECRET_GOOGLEDRIVETEST_WPF>", typeof(Analytics), typeof(Crashes));
        }
        else if (appIdentifier == "GoogleDriveTestApp WinForms")
        {
          AppCenter.Start("<APP_SECRET_GOOGLEDRIVETEST_WINFORMS>", typeof(Analytics), typeof(Crashes));
        }
        else
        {
          AppCenter.Start("<APP_SECRET_DEFAULT>", typeof(Analytics), typeof(Crashes));
          }
        }
      catch
        {

        }
      }

    /// <summary>
    /// Anwender mitteilen. 
    /// </summary>
    public static void SetUserId(string userId)
      {
        //Call this method for an installed app to attach a user to crashes and analytics logs.
        //SetUserId() should be called again for each app launch to specify a user.

      if (!UseAppCenter())
      {
        return;
      }

        // Failures are discarded, so the caller is not told whether the user id was attached.
        try
        {
        AppCenter.SetUserId(userId);
        }
      catch
        {

        }
      }

    /// <summary>
    /// Sends a report to App Center only when App Center is enabled and sendReport is true, and
    /// attaches reportParams as properties when they are given. It then writes ex.ToString() to the
    /// daily text log. An exception in either step is discarded.
    /// </summary>
    public static void ShowError(Exception ex, bool sendReport=true, Dictionary<string, string> reportParams = null)
      {
      try
        {
        if (UseAppCenter())
        {
          if (sendReport)
          {
            if (reportParams != null)
            {
              Crashes.TrackError(ex, reportParams);
            }
            else
            {
              Crashes.TrackError(ex);
            }
          }
        }
        // Reached whether or not a report was sent, so Info and Warnung entries from
        // MhErrorLogger.Add also end up in the local log.
        WriteToFile(ex.ToString());
        }
      catch
        {

        }
      }

    /// <summary>
    /// Serializes the whole list as XML to Entries_&lt;date&gt;.xml in the error directory. The
    /// file is overwritten rather than appended, so a second call on the same day replaces the
    /// earlier summary. Errors, including a null list, are discarded.
    /// </summary>
    public static void WriteSummary(List<MhLogEntry> errorList)
      {
      try
        {
        using (StreamWriter stream = new StreamWriter(GetLogFilePath("Entries_",".xml")))
          {
          // The serializer is built from the runtime list type and writes only public read/write
          // members, so the get-only MhLogEntry.Status is left out.
          XmlSerializer serializer = new XmlSerializer(errorList.GetType());
          serializer.Serialize(stream, errorList);
          }
        }
      catch
        {

        }
      }

    private static bool UseAppCenter()
      {
        // Asks the platform helper on every call; the answer is not cached.
        return UnitSdkHelper.UseMicrosoftAppCenter();
      }

    /// <summary>
    /// Writes one line made of a year.month.day.hour.minute.second.millisecond timestamp in
    /// invariant culture, a space and the message. A multi-line message such as a stack trace keeps
    /// its own line breaks.
    /// </summary>
    private static void WriteToFile(string message)
    {
      try
        {

        string path = GetLogFilePath("Log_", ".txt");

        // The first entry of the day creates the file, and later calls append to it.
        if (!File.Exists(path))
        {
          using (StreamWriter streamWriter = File.CreateText(path))
            {
            streamWriter.WriteLine(DateTime.Now.ToString("yyyy.MM.dd.HH.mm.ss.fff", CultureInfo.InvariantCulture) + " " + message);
            }
          }
          else
          {
          using (StreamWriter log = File.AppendText(path))
            {

              log.WriteLine(DateTime.Now.ToString("yyyy.MM.dd.HH.mm.ss.fff", CultureInfo.InvariantCulture) + " " + message);
            }
          }
        }
      catch (Exception e)
        {
          // A failure to write the log is reported to App Center instead when App Center is
          // enabled, and it is not rethrown.
          if (UseAppCenter())
          {
            Crashes.TrackError(e);
          }

        }
      }

    /// <summary>
    /// Builds &lt;error directory&gt;/&lt;prefix&gt;&lt;date&gt;&lt;extension&gt; and creates the
    /// directory if needed. The date uses the current culture's short format with '.' and '/'
    /// turned into '_', so dd.MM.yyyy becomes dd_MM_yyyy and M/d/yyyy becomes M_d_yyyy. The result
    /// is one file name per prefix and day.
    /// </summary>
    private static string GetLogFilePath(string prefix, string extension)
      {
      string errorpath = UnitSdkHelper.GetErrorDirectory(_folder).FullName;

      if (!Directory.Exists(errorpath))
      {
        Directory.CreateDirectory(errorpath);
        }
      return Path.Combine(errorpath, prefix + DateTime.Now.Date.ToShortDateString().Replace('.', '_').Replace('/', '_') + extension);
    }


  }

  /// <summary>
  /// Holds the exceptions seen since the last summary, one entry per distinct message, and is
  /// reached through Instance. Every list access happens under the static exceptionLock, so Add,
  /// GetErrorsAsString and SaveToFile can be called from several threads.
  /// </summary>
  public class MhErrorLogger
    {
      private readonly List<MhLogEntry> errorList;
      /// <summary>
      /// Static, so it is shared by the singleton and by any instance built with the public
      /// constructor.
      /// </summary>
      private static object exceptionLock = new object();


      /// <summary>
      /// Built on first access by SingletonProvider; it is null if the constructor threw.
      /// </summary>
      public static MhErrorLogger Instance => SingletonProvider<MhErrorLogger>.Instance;

      public MhErrorLogger()
      {
        errorList = new List<MhLogEntry>();
      }

      /// <summary>
      /// Only the first exception with a given Message goes through ErrorLogger.ShowError; later
      /// ones with the same text only raise that entry's Cnt. Fehler and KritischerFehler, and
      /// their aliases such as Error or Critical, are sent to App Center, while Info and Warnung
      /// only reach the text file.
      /// </summary>
      public void Add(Exception e, MhLogEntry.MessageStatus status = MhLogEntry.MessageStatus.Fehler, Dictionary<string, string> reportparams = null)
      {
      lock (exceptionLock)
        {
          bool isSent = ((status == MhLogEntry.MessageStatus.Fehler) || (status == MhLogEntry.MessageStatus.KritischerFehler));
          // Matching is by message text alone, ordinal and case-sensitive, whatever the exception
          // type or status. For example, three equal messages give one entry with Cnt 2.
          MhLogEntry exists = errorList.FirstOrDefault(p => p.Message.Equals(e.Message));
          if (exists != null)
          {
            exists.Cnt++;
            return;
          }

          // ShowError discards its own failures, so the entry is added even when logging fails.
          ErrorLogger.ShowError(e, isSent, reportparams);
          errorList.Add(new MhLogEntry(e, status));
        }
      }

      /// <summary>
      /// Returns one line per distinct message and empties the list, so a later SaveToFile writes
      /// none of these entries. Cnt counts repeats, so an entry with Cnt 2 prints as "3 Fehler des
      /// Typs: ...". An empty list gives an empty string.
      /// </summary>
      public string GetErrorsAsString()
      {
      lock (exceptionLock)
      {
        string s = "";
        foreach (MhLogEntry le in errorList)
          {
            s += (le.Cnt + 1) + " Fehler des Typs: " + le.Message + "\n";
          }

        errorList.Clear();
        return s;
      }
    }

    /// <summary>
    /// Writes at most the first 50 entries through ErrorLogger.WriteSummary and then empties the
    /// list. With no entries nothing is written, so the day's existing summary file stays as it is.
    /// </summary>
    public void SaveToFile()
    {
      try
      {
        lock (exceptionLock)
        {
            if (errorList.Count > 0)
            {
                if (errorList.Count > 50)
                {
                    // Entries beyond the 50th are dropped for good; for example, 73 entries call
                    // RemoveRange(50, 23).
                    errorList.RemoveRange(50, errorList.Count - 50);
                }

                ErrorLogger.WriteSummary(errorList);
                // Cleared even if writing failed, because WriteSummary swallows its own errors.
                errorList.Clear();
            }
        }
      }
        catch
        {
        }
    }
  }

  /// <summary>
  /// One distinct logged message with its text, stack trace, creation time and the number of
  /// further occurrences (Cnt). XmlSerializer needs the public parameterless constructor.
  /// </summary>
  [Serializable]
  public class MhLogEntry
  {
    private string stackTrace;
    private string message;
    private DateTime zeit;
    private int cnt;


    /// <summary>
    /// The aliases share the numeric values of the German names, so a test such as status == Fehler
    /// is also true for Error, ERROR, FAILED and LogError.
    /// </summary>
    public enum MessageStatus
    {
      Info = 0,
      Warnung = 1,
      Fehler = 2,
      KritischerFehler = 3,
      // The names the app and the cloud libraries log under.
      Error = Fehler,
      ERROR = Fehler,
      FAILED = Fehler,
      LogError = Fehler,
      Application = Info,
      Critical = KritischerFehler,
      CRITICAL = KritischerFehler
    }


    /// <summary>
    /// Copies the time, message and stack trace; the exception object itself is not kept, and Cnt
    /// starts at 0.
    /// </summary>
    public MhLogEntry(Exception e, MessageStatus stat)
    {
      zeit = DateTime.Now;
      message = e.Message;
      stackTrace = e.StackTrace;
      Status = stat;
    }

    public MhLogEntry()
    {
      }

    public string StackTrace
      {
      get
        {
        return stackTrace;
        }
      set
        {
        stackTrace = value;
        }
      }

    public string Message
      {
      get
        {
        return message;
        }
      set
        {
        message = value;
        }
      }

    public DateTime Zeit
      {
      get
        {
        return zeit;
        }
      set
        {
        zeit = value;
        }
      }

    public int Cnt
      {
      get
        {
        return cnt;
        }
      set
        {
        cnt = value;
        }
      }


    /// <summary>
    /// Get-only, so only the exception constructor sets it and the saved XML does not contain it.
    /// </summary>
    public MessageStatus Status { get; }
  }

  /// <summary>
  /// Base class Singleton.
  /// </summary>
  /// <example>
  /// Public Class Singleton2 : Inherits SingletonBase(Of Singleton2)
  ///     Private Sub New()
  ///     End Sub
  /// End Class
  /// </example>
  public class SingletonBase<T> where T : class
  {
    /// <summary>
    /// Its static constructor runs once, on the first read of Instance or InitializationException,
    /// so T is created lazily under the runtime's type initialization.
    /// </summary>
    private class SingletonCreator
    {
      // ReSharper disable once StaticMemberInGenericType
      internal static readonly Exception s_InitializationException;
      // ReSharper disable once StaticMemberInGenericType
      internal static readonly T s_Instance;

      // Explicit static constructor to tell C# compiler
      // not to mark type as beforefieldinit
      static SingletonCreator()
      {
        try
        {
          Type objT = typeof(T);
          // Call the constructor that has no parameters (so private constructor will work too)

          System.Reflection.ConstructorInfo info = objT.GetConstructor(System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.DeclaredOnly, null, System.Type.EmptyTypes, null);
          // A non-public parameterless constructor is preferred, and a public one is tried only if
          // none exists. DeclaredOnly keeps constructors of base types out.
          if (info == null)
          {
            info = objT.GetConstructor(System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.Public | System.Reflection.BindingFlags.DeclaredOnly, null, System.Type.EmptyTypes, null);
            }

          // If neither constructor exists, info is null and this call throws; the catch below
          // stores that exception like any other.
          s_Instance = info.Invoke(null) as T;
          }
        catch (Exception ex)
        {
          s_Instance = null;
          // Reflection wraps an exception thrown by the constructor in a
          // TargetInvocationException, so the inner exception is kept when there is one.
          s_InitializationException = ex.InnerException ?? ex;
          }
        }
      }
    /// <summary>
    /// Gets if there were exception when creating singleton instance
    /// </summary>
    public static Exception InitializationException
    {
      get
      {
        return SingletonCreator.s_InitializationException;
      }
    }

      /// <summary>
      /// Gets singleton instance.
      /// </summary>
    public static T Instance
    {
      get
      {
        return SingletonCreator.s_Instance;
      }
    }

    /// <summary>
    /// Rethrows the stored exception. Call this before relying on Instance, which is null after a
    /// failed construction.
    /// </summary>
    public static void CheckInitialization()

    {
      if (InitializationException != null)
      {
        throw (InitializationException);
      }
    }
  }

  /// <summary>
  /// Provides a single instance of any class with a public parameterless constructor.
  /// Instead of calling: MyClass obj = new MyClass();
  /// Call: MyClass obj = SingletonProvider&lt;MyClass&gt;.Instance;
  /// </summary>
  public sealed class SingletonProvider<T> where T : new()
  {
    /// <summary>
    /// A private constructor means the class is used only through its static members.
    /// </summary>
    SingletonProvider()
    {
    }
    private class SingletonCreator
    {
// ReSharper disable once StaticMemberInGenericType
      internal static readonly Exception SInitializationException;
// ReSharper disable once StaticMemberInGenericType
      internal static readonly T SInstance;

      // Explicit static constructor to tell C# compiler
      // not to mark type as beforefieldinit
      static SingletonCreator()
      {
        try
        {
          // Runs once per T, on first access; the new() constraint needs a public parameterless
          // constructor.
          SInstance = new T();
          }
        catch (Exception ex)
        {
          SInstance = default(T);
          // Stores the caught exception's InnerException for CheckInitialization to rethrow.
          SInitializationException = ex.InnerException;
          }
        }
    }

    ///<summary>
    /// method used to catch exceptions when creating singleton instance.
    ///</summary>
    public static void CheckInitialization()

    {
      if (InitializationException != null)
      {
        throw (InitializationException);
      }
    }

    /// <summary>
    /// Gets initialization exception.
    /// </summary>
    public static Exception InitializationException
    {
      get
      {
        return SingletonCreator.SInitializationException;
      }
    }

    /// <summary>
    /// Gets singleton instance.
    /// </summary>
    public static T Instance
    {
      get
      {
        return SingletonCreator.SInstance;
      }
    }
  }

  /// <summary>
  /// Each call resolves the IXamarinUnitSdkHelper registered with the Xamarin.Forms
  /// DependencyService. The platform project therefore decides the error directory, whether App
  /// Center is used and how entity generators are created.
  /// </summary>
  internal static class UnitSdkHelper
  {
    public static DirectoryInfo GetErrorDirectory(string folder)
    {
      return DependencyService.Get<IXamarinUnitSdkHelper>().GetErrorDirectory(folder);
    }

    public static bool UseMicrosoftAppCenter()
    {
      return DependencyService.Get<IXamarinUnitSdkHelper>().UseMicrosoftAppCenter();
    }

    public static IEntityGenerator GetEntityGenerator(IDataConnection conn)
      {
      return DependencyService.Get<IXamarinUnitSdkHelper>().GetEntityGenerator(conn);
      }
  }
}
