using System;
using System.IO;
using System.Collections.Generic;
using System.Text;
using System.Xml.Serialization;

using Microsoft.Win32;

using BraneRa;

using LorleVel;
using MeldaVex.DBLoader;
using MeldaVex.GZip;
using MeldaVex.PlattformExtensions;

namespace JALVORO.Config
{
  /// <summary>
  /// Konfiguration für die Datenbankzugriff für Beldadex
  /// </summary>
  public class BeldadexConfiguration : DbConfiguration, IBeldadexConfiguration
  {
    #region Constants
    private const string KO_PWLICENCE = "YOUR_LICENCE_KEY";
    private const string WRSSETTINGS = "jalvoro.xml";
    #endregion Constants

    #region Private members
    private JalvoroSettings settings;
    private bool useRemoteLap;
    private readonly DbParams blobParams;
    #endregion Private members

    /// <summary>
    /// a value allowing the use of a terminal as a slave
    /// </summary>
    public bool UseRemoteLap => useRemoteLap;

    /// <summary>
    /// Is the current Beldadex progam installed on a terminal or locally on PC
    /// </summary>
    public bool IsPcClient { get; private set; }

    /// <summary>
    /// Parameters for BLOB-DB-Connections
    /// </summary>
    public DbParams BlobParams => blobParams;

    /// <summary>
    /// BELDADEX DATEN directory
    /// </summary>
    public string BeldadexDatenDir { get; private set; }

    /// <summary>
    /// BELDADEX PROGRAMM directory
    /// </summary>
    public string BeldadexProgDir { get; private set; }

    /// <summary>
    /// Constructor for Configuration
    /// </summary>
    public BeldadexConfiguration()
    {
      // blobParams must exist before ReadConfiguration, because the BLOBDATA INI entry writes into
      // it.
      blobParams = new DbParams();

      ReadConfiguration();
      ReadBeldadexLicense();

      // Only the blob file from the INI is kept. Server, user, password and role are copied from
      // the main parameters after they have been fully read.
      var wkFile = blobParams.DbFile;
      blobParams.Clone(DbParams);
      blobParams.DbFile = wkFile;
    }

    /// <summary>
    /// Loads the last known Configuration
    /// </summary>
    public override void ReloadConfiguration()
    {
      ReadConfiguration();
    }

    private readonly Dictionary<string, string> licences = new Dictionary<string, string>();

    /// <summary>
    /// Gets value of a licenced product-name
    /// </summary>
    /// <param name="moduleName">Name of module</param>
    /// <returns>value of licence-key or null</returns>
    public string GetLicence(string moduleName)
    {
      // Keys are stored upper-cased, so module names match regardless of case. A null moduleName
      // throws.
      if (licences.TryGetValue(moduleName.ToUpper(), out string lic))
        return lic?.Trim();
      return null;
    }

    /// <summary>
    /// Prüft ob licenciert
    /// </summary>
    /// <param name="moduleName">Bezeichnung des Moduls</param>
    /// <param name="isIncludedInAllIn">testet auch, wenn in der Lizenz ALLIN</param>
    /// <param name="cnt">Wert für numerische Lizenz prüfen (default = 1)</param>
    /// <returns>null</returns>
    public bool IsLicenced(string moduleName, bool isIncludedInAllIn, int cnt = 1)
    {
      // Order matters: ALLIN (only when allowed) and TEST grant everything before the module entry
      // is checked. VOLL grants fully. A number grants when it is at least cnt: "3" passes with
      // cnt 2 and fails with cnt 4. Anything else is false.
      var borderLic = GetLicence("LIZENZ");

      if (isIncludedInAllIn) 
      {
        if ("ALLIN".Equals(borderLic))
          return true;
      }

      if ("TEST".Equals(borderLic))
        return true;

      var lic = GetLicence(moduleName);
      if (string.IsNullOrEmpty(lic))
        return false;

      if (lic.Equals("VOLL"))
        return true;

      try
      {
        return int.Parse(lic) >= cnt;
      }
      catch
      {
        return false;
      }
    }

    /// <summary>
    /// Overrides an abstract method
    /// </summary>
    /// <returns>ISettings</returns>
    protected override ISettings GetSettings()
    {
      return settings;
    }

    /// <summary>
    /// Gets the suitable Registry-Key
    /// </summary>
    /// <param name="configurationName">configuration name</param>
    /// <returns>Registry Key</returns>
    protected virtual RegistryKey GetRegistryKey(out string configurationName)
    {
      // args[0] is the executable, so args[1] is the first real argument and names the
      // configuration. The lookup falls back from the named key to Standard and then to
      // MobileSync. configurationName stays the argument even when Standard was used as the
      // fallback.
      string[] args = Environment.GetCommandLineArgs();

      var key = (args.Length > 1) ?
        Registry.LocalMachine.Open32Key(@"SOFTWARE\Beldadex\Config\" + args[1]) :
        Registry.LocalMachine.Open32Key(@"SOFTWARE\Beldadex\Config\Standard");

      configurationName = (args.Length > 1) ? args[1] : "Standard";

      if (key == null)
        key = Registry.LocalMachine.Open32Key(@"SOFTWARE\Beldadex\Config\Standard");

      if (key == null)
      {
        configurationName = "MobileSync";
        key = Registry.LocalMachine.Open32Key(@"SOFTWARE\Beldadex\Config\MobileSync");
      }
      return key;
    }


    /// <summary>
    /// Reads configuration
    /// </summary>
    protected override void ReadConfiguration()
    {
      // The order is INI, program paths, folder checks, device name, then MEISTER.xml and jalvoro.xml.
      // Account values from MEISTER.xml override the INI credentials only when they are non-empty.
      SetIsPc(true);

      RegistryKey key = GetRegistryKey(out string configurationName);

      SetUserProperty("RegistryConfiguration", configurationName);

      if (key != null)
      {
        SetIniPath($"{key.GetValue("IniPath")}".EnsureDelimiter());

        var file = Path.Combine(IniPath, "Beldadex.ini");
        // The reader is created only for its side effect of calling ReadIniEntry for each entry.
        new MhIniReader(file, ReadIniEntry);

        // Without the ProgData key, both BeldadexProgDir and BeldadexDatenDir remain the Beldadex.ini
        // file path.
        var progKey = Registry.LocalMachine.Open32Key(@"SOFTWARE\Beldadex\ProgData");
        if (progKey != null)
          file = $"{progKey.GetValue("ProgPath")}";

        BeldadexProgDir = file;

        // A PDAPFAD entry from the INI takes precedence. Otherwise DATA under the program path is
        // used.
        if (string.IsNullOrEmpty(DataPath))
        {
          SetDataPath(Path.Combine(file, "DATA").EnsureDelimiter());
        }

        if (progKey != null)
          file = $"{progKey.GetValue("DataPath")}";

        BeldadexDatenDir = file;

        // This runs before the device name and account are read, so a missing MEISTER.xml can
        // first be copied from its default.
        CheckStartupConfiguration();

        // The device name is LOCALHOST when the server is empty or LOCALHOST. Otherwise it is this
        // machine's name.
        if (string.IsNullOrEmpty(DeviceName))
        {
          SetDeviceName(
            (string.IsNullOrEmpty(DbParams.Server) ||
            DbParams.Server.Equals("LOCALHOST", StringComparison.CurrentCultureIgnoreCase))
              ? "LOCALHOST" : Environment.MachineName);
        }

        SetApplicationName("BeldadexRemoteService");

        //lädt username und password
        var xml = new AccountBase(Path.Combine(IniPath, "MEISTER.xml"), UnitLogin.GetPw(""));
        if (!string.IsNullOrEmpty(xml.Account?.Username))
        {
          DbParams.Username = xml.Account.Username;
          DbParams.Clientname = xml.Account.Username;
        }

        if (!string.IsNullOrEmpty(xml.Account?.Role))
        {
          DbParams.Role = xml.Account.Role;
        }

        if (!string.IsNullOrEmpty(xml.Account?.Password))
        {
          DbParams.Password = xml.Account.Password;
        }

        LoadSettings();
      }

      else
      {
        // Reached only when none of the named, Standard or MobileSync keys exists.
        throw new Exception("Kein Standard/MobileSync-Eintrag in der Registry! - Fehler beim Lesen der Konfiguration");
      }
    }

    /// <summary>
    /// Checks Files and Paths and creates them if not exists.
    /// </summary>
    protected virtual void CheckStartupConfiguration()
    {
      if (string.IsNullOrEmpty(IniPath))
      {
        throw new Exception("Ini-Pfad wurde nicht gefunden!");
      }

      if (string.IsNullOrEmpty(DataPath))
      {
        throw new Exception("DATA-Pfad wurde nicht gefunden!");
      }

      //Default FTP / MEISTER
      try
      {
        // Missing ftp.xml and MEISTER.xml are copied from defaults beside the application. Copy
        // failures are only logged, so startup continues.
        if (!File.Exists(Path.Combine(IniPath, @"ftp.xml")))
        {
          var file = new FileInfo(Path.Combine(MHWinExtensions.GetApplicationPath(), @"Default_ftp.xml"));
          file.CopyTo(Path.Combine(IniPath, @"ftp.xml"));
        }

        if (!File.Exists(Path.Combine(IniPath, @"MEISTER.xml")))
        {
          var file = new FileInfo(Path.Combine(MHWinExtensions.GetApplicationPath(), @"Default_MEISTER.xml"));
          file.CopyTo(Path.Combine(IniPath, @"MEISTER.xml"));
        }
      }
      catch (Exception ex)
      {
        SingletonProvider<MhErrorLogger>.Instance.Add(ex);
      }

      // Every working subfolder is created on demand. DAT must exist before DAT\TMP is checked.
      if (!Directory.Exists(DataPath))
      {
        Directory.CreateDirectory(DataPath);
      }

      if (!Directory.Exists(Path.Combine(DataPath, "LOG")))
      {
        Directory.CreateDirectory(Path.Combine(DataPath, "LOG"));
      }

      if (!Directory.Exists(Path.Combine(DataPath, "BAK")))
      {
        Directory.CreateDirectory(Path.Combine(DataPath, "BAK"));
      }

      if (!Directory.Exists(Path.Combine(DataPath, "TMP")))
      {
        Directory.CreateDirectory(Path.Combine(DataPath, "TMP"));
      }

      if (!Directory.Exists(Path.Combine(DataPath, "ERR")))
      {
        Directory.CreateDirectory(Path.Combine(DataPath, "ERR"));
      }

      if (!Directory.Exists(Path.Combine(DataPath, "SDF")))
      {
        Directory.CreateDirectory(Path.Combine(DataPath, "SDF"));
      }

      if (!Directory.Exists(Path.Combine(DataPath, "INF")))
      {
        Directory.CreateDirectory(Path.Combine(DataPath, "INF"));
      }

      if (!Directory.Exists(Path.Combine(DataPath, "UPD")))
      {
        Directory.CreateDirectory(Path.Combine(DataPath, "UPD"));
      }

      if (!Directory.Exists(Path.Combine(DataPath, "EXC")))
      {
        Directory.CreateDirectory(Path.Combine(DataPath, "EXC"));
      }

      if (!Directory.Exists(Path.Combine(DataPath, "DAT")))
      {
        Directory.CreateDirectory(Path.Combine(DataPath, "DAT"));
      }

      if (!Directory.Exists(Path.Combine(DataPath, "DAT", "TMP")))
      {
        Directory.CreateDirectory(Path.Combine(DataPath, "DAT", "TMP"));
      }
    }

    /// <summary>
    /// Callback-Methode to read Beldadex.ini
    /// </summary>
    /// <param name="name">param name</param>
    /// <param name="value">param value</param>
    protected virtual void ReadIniEntry(string name, string value)
    {
      // Names are compared case-sensitively, and unknown names are ignored.
      if (name.Equals("DATENBANK"))
      {
        DbParams.SetConnection(value, Environment.MachineName);
      }
      else if (name.Equals("USERNAME"))
      {
        DbParams.Username = value;
      }
      else if (name.Equals("PASSWORT"))
      {
        DbParams.Password = value;
      }
      else if (name.Equals("ROLLE"))
      {
        DbParams.Role = value;
      }
      else if (name.Equals("BLOBDATA"))
      {
        BlobParams.SetConnection(value, Environment.MachineName);
      }
      else if (name.Equals("PDAPFAD"))
      {
        SetDataPath(value.EnsureDelimiter());
      }
      else if (name.Equals("REMOTELAP"))
      {
        // Only JA, in any case, enables the remote terminal. A missing value disables it.
        useRemoteLap = (value != null) && value.Equals("JA", StringComparison.InvariantCultureIgnoreCase);
      }
      else if (name.Equals("ISTSERVER"))
      {
        // ISTSERVER=NEIN marks a PC client and turns on database file checking. Any other value,
        // including none, means server.
        DbParams.CheckDbFile = (value != null) && value.Equals("NEIN", StringComparison.InvariantCultureIgnoreCase);
        IsPcClient = DbParams.CheckDbFile;
      }
      else if (name.Equals("TEMP"))
      {
        SetTempPath(value.EnsureDelimiter());
      }
      else if (name.Equals("ERECHNUNG"))
      {
        SetUserProperty(name, value);
      }
      else if (name.Equals("DEVICENAME"))
      {
        SetUserProperty("DeviceName", value);
      }
    }

    /// <summary>
    /// Readet Lizenz-File
    /// </summary>
    private void ReadBeldadexLicense()
    {
      try
      {
        using (FileStream fs = new FileStream(Path.Combine(MHWinExtensions.GetBeldadexPath(),"Beldadex.lic"), FileMode.Open, FileAccess.Read))
        {
          // The decrypted text is ASCII lines of name=value. Text after a second '=' is dropped.
          // Any error, including a missing file or a duplicate name, ends reading silently and
          // leaves only the entries added so far. With no entries, IsLicenced grants nothing.
          byte[] bytes = fs.ReadToArray();
          var crypt = new CryptoService(KO_PWLICENCE);
          var buffer = crypt.Decrypt(bytes);
          if (buffer != null)
          {
            string wk = Encoding.ASCII.GetString(buffer);
            foreach (var r in wk.Split('\n'))
            {
              if (!string.IsNullOrEmpty(r) && r.Contains("="))
              {
                var entry = r.Split('=');
                licences.Add(entry[0].ToUpper(), entry[1]);
                if (entry[0].Equals("USER", StringComparison.CurrentCultureIgnoreCase))
                  SetUserId(entry[1].Trim());
              }
            }
          }
        }
      }
      catch
      {

      }
    }

    /// <summary>
    /// Load Settings
    /// </summary>
    private void LoadSettings()
    {
      var file = Path.Combine(IniPath, WRSSETTINGS);

      // A missing jalvoro.xml yields default settings. XmlFileName is set either way, so the settings
      // stay bound to the file under IniPath.
      if (!File.Exists(file))
      {
        settings = new JalvoroSettings();
      }
      else
      {
        using (StreamReader sr = new StreamReader(file))
        {
          XmlSerializer ser = new XmlSerializer(typeof(JalvoroSettings));
          settings = (JalvoroSettings)ser.Deserialize(sr);
        }
      }
      settings.XmlFileName = file;
    }
  }

  /// <summary>
  /// Einstellungen für Beldadex-Dll
  /// </summary>
  [Serializable]
  public class JalvoroSettings : BaseSettings
  {
    /// <summary>
    /// Wartezeit der Synchronisation für Mobile
    /// </summary>
    public int MobileTimeIntervall { get; set; }

    /// <summary>
    /// Wartezeit der Synchronisation für Google
    /// </summary>
    public int GoogleTimeIntervall { get; set; }

    /// <summary>
    /// The file the settings were read from and are stored to
    /// </summary>
    [XmlIgnore]
    public string XmlFileName { get; set; }

    public override void StoreSettings()
    {
      using (StreamWriter sw = new StreamWriter(XmlFileName))
        new XmlSerializer(typeof(JalvoroSettings)).Serialize(sw, this);
    }
  }
}
