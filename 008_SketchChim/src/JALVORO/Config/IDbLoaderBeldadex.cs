using LorleVel;
using MeldaVex.DBLoader;

namespace JALVORO.Config
{
  /// <summary>
  /// Database loader of Beldadex: the users of the database and the logins of its archive
  /// databases.
  /// </summary>
  public interface IDbLoaderBeldadex : IDbLoaderAnwender
  {
    /// <summary>
    /// Login of the archive database with this id; 0 is the blob database of the configuration.
    /// </summary>
    DbParams GetArchivLogin(int archivId);
  }
}
