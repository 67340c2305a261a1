using MHPlattformAdapter;

using BraneRa;

using LorleVel;
using static LorleVel.UnitTypeDefs;
using MeldaVex.DBConnection;
using MeldaVex.DBLoader;

using JALVORO.Config;

/// <summary>
/// Namespace for Plattform Adapter.
/// </summary>
namespace MHPlattformAdapter
{
  /// <summary>
  /// A Plattform Adapter for Beldadex WinForm Client-Tools
  /// </summary>
  public class PlattformAdapterBeldadex : PlattformAdapterDb, IWinPlattformAdapter
  {
    /// <summary>
    /// Constructor for creation with default IConfiguration instance.
    /// </summary>
    public PlattformAdapterBeldadex()
    {
      Initialize();
    }

    /// <summary>
    /// Initialize instance.
    /// </summary>
    public sealed override void Initialize()
    {
      base.Initialize();
    }

    /// <summary>
    /// creates base configuration
    /// </summary>
    /// <returns>a configuration object</returns>
    protected override IConfiguration CreateConfiguration()
    {
      // BeldadexConfiguration reads the registry, INI and licence in its constructor. Creating it
      // throws when no Beldadex registry configuration exists.
      return new BeldadexConfiguration();
    }

    /// <summary>
    /// Creates DbConnectionModul
    /// </summary>
    /// <returns>ein DbConnectionModul</returns>
    protected override IDbConnectionModul CreateDbConnectionModul()
    {
      return new DbConnModul(Configuration);
    }

    /// <summary>
    /// Creates DbLoader
    /// </summary>
    /// <returns>ein DbLoader</returns>
    protected override IDbLoader CreateDbLoader()
    {
      // The loader gets the configuration cast to IBeldadexConfiguration. If CreateConfiguration
      // returned any other type, the loader would receive null.
      return new DbLoaderBeldadex(Configuration as IBeldadexConfiguration);
    }

    /// <summary>
    /// Checks whether a process of this name runs and acts on it as the option says: starts the
    /// program at path when none runs, kills the running ones, or only reports.
    /// </summary>
    /// <returns>true when a process of this name ran</returns>
    public bool CheckRunningProcess(string processName, StartingOption option, string path)
    {
      var running = System.Diagnostics.Process.GetProcessesByName(processName);
      if (option == StartingOption.KillProcess)
      {
        foreach (var process in running)
          process.Kill();
      }
      else if (running.Length == 0 && !string.IsNullOrEmpty(path) &&
               (option == StartingOption.StartIfNotRunning || option == StartingOption.StartOrShowProcess))
      {
        System.Diagnostics.Process.Start(path);
      }
      return running.Length > 0;
    }

    public bool CheckRunningProcess(string processName, StartingOption option)
    {
      return CheckRunningProcess(processName, option, null);
    }
  }
}
