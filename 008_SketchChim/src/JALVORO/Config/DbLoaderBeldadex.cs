/*
 * Loads the Beldadex database settings and, in the same pass, the list of archive databases from
 * the ARCHIVDB table. Each archive login is built from the main connection parameters, with the
 * archive's own server and path set on top. GetArchivLogin can only find archives once
 * LoadDbSettings has filled the list. When the loader checks whether a user record belongs to this
 * device, it starts a database session for a PC client whose id range does not match. It also
 * starts one for a new database when the current user is known.
 */
using System;
using System.Data;

using BraneRa;

using MeldaVex.DBConnection;
using MeldaVex.DBLoader;

using LorleVel;
using System.Linq;
using QuaneNo.Base;

namespace JALVORO.Config
{
  /// <summary>
  /// Klasse zum Laden der Datenbank-Parameter aus den DBSetting-Tabellen.
  /// </summary>
  public class DbLoaderBeldadex : DbLoader, IDbLoaderBeldadex
  {
    #region Private Member
    private readonly RecordList<RecordArchivDb> archivDbs;
    #endregion Private Member

    /// <summary>
    /// Without a transaction the base handles the id. With a transaction, queuing is switched off
    /// around the GET_ID call, and the scalar it returns is parsed as an int.
    /// </summary>
    public override int GetNextId(IDataTransaction trans)
    {
      if (trans == null)
      {
        return base.GetNextId(null);
      }

      trans.DisableQueuing();
      var scalar = trans.ExecuteScalar("EXECUTE PROCEDURE GET_ID");
      trans.EnableQueuing(true);
      return Int32.Parse(scalar.ToString());
    }


    /// <summary>
    /// Id 0 returns the configuration's BLOB parameters. Any other id is looked up in the archive
    /// list, which gives null when nothing matches or when no settings have been loaded yet.
    /// </summary>
    public DbParams GetArchivLogin(int archivId)
    {
      if (archivId == 0 && config != null)
        return config.BlobParams;

      return archivDbs.FirstOrDefault(p => p.Id == archivId)?.Login;
    }

    public override void InitializeNewDatabase(IDataTransaction trans)
    {
      if (DieserAnwender == null)
        return;
      StarteSitzung(trans, DieserAnwender);
    }

    #region Construktor
    private readonly IBeldadexConfiguration config;

    /// <summary>
    /// Constructor
    /// </summary>
    public DbLoaderBeldadex(IBeldadexConfiguration configuration)
    {
      config = configuration;
      archivDbs = new RecordList<RecordArchivDb>();
    }
    #endregion

    #region Protected Member
    /// <summary>
    /// Loads settings for Database connection.
    /// </summary>
    /// <param name="dataTrans">Transaction</param>
    /// <param name="configuration">IConfiguration Object</param>
    protected sealed override void LoadDbSettings(IDataTransaction dataTrans, IDbConfiguration configuration)
    {
      base.LoadDbSettings(dataTrans, configuration);

      // The list is cleared before it is refilled, so loading again does not add duplicate
      // archives.
      archivDbs.Clear();
      var ts = new TablesSettings();
      dataTrans.Fill(ts.GetTableDescription("ARCHIVDB"), archivDbs);
      foreach (var archiv in archivDbs)
      {
        // Server and DbFile are set after Clone, so each archive keeps its own location while
        // sharing the main credentials.
        archiv.Login.Clone(configuration.DbParams);
        archiv.Login.Server = archiv.Server;
        archiv.Login.DbFile = archiv.Pfad;
      }
    }

    /// <summary>
    /// prüft auf Eignung des angemeldeten Anwenders
    /// </summary>
    /// <param name="dataTrans">Transaction</param>
    /// <param name="configuration">Konfiguration</param>
    /// <param name="anw">Anwender</param>
    /// <returns>boolean</returns>
    protected override bool IsThisDevice(IDataTransaction dataTrans, IConfiguration configuration, RecordAnwender anw)
    {
      // On a terminal the device name is not compared. A user matches when the id range computed
      // from Gid equals Idrange and Typ is "2".
      if (!config.IsPcClient)
        return EAnwender.IdRangeFromId(anw.Gid) == anw.Idrange && "2".Equals(anw.Typ);

      bool device = anw.Name.Equals(configuration.DeviceName, StringComparison.InvariantCultureIgnoreCase);
      // On a PC the match is on the device name, ignoring case. A mismatched id range starts a
      // session, but the result is still the name match.
      if (config.IsPc && device)
      {
        if (EAnwender.IdRangeFromId(anw.Gid) != anw.Idrange)
        {
          StarteSitzung(dataTrans, anw);
        }
      }

      return device;
    }

    private void StarteSitzung(IDataTransaction dataTrans, RecordAnwender anw)
    {
      try
      {
        var cmd = new SqlCommand(SQL_STARTESITZUNG);
        cmd.Parameters.Add(new SqlParameterData("@DeviceName", DbType.String, 40));
        // The device name is sent upper-cased. Any failure is logged and not rethrown, so callers
        // carry on.
        cmd.Parameters[0].Value = anw.Name.ToUpperInvariant();
        dataTrans.ExecuteCommand(cmd, false);
      }
      catch (Exception ex)
      {
        SingletonProvider<MhErrorLogger>.Instance.Add(ex);
      }
    }

    private string SQL_STARTESITZUNG = "EXECUTE PROCEDURE STARTESITZUNG(@DeviceName, 0)";

    #endregion

    #region IDbLoaderAnwender members
    /// <summary>
    /// Explicit interface members pass the base loader's current user and user list through.
    /// </summary>
    RecordAnwender IDbLoaderAnwender.DieserAnwender
    {
      get
      {
        return DieserAnwender;
      }
    }

    RecordList<RecordAnwender> IDbLoaderAnwender.Anwender
    {
      get
      {
        return Anwender;
      }
    }

    #endregion
  }
}
