using MeldaVex.DBConnection;

namespace LorleVel
{
    /// <summary>
    /// Diese Schnittstelle muss vom Hauptprogramm implementiert werden und am
    /// ApplicationAdapter leicht zugänglich gemacht werden.
    /// </summary>
    public interface IDataModulProvider
    {
        /// <summary>
        /// wird vom ApplicationAdapter hier gesetzt
        /// </summary>
        IDataModul UsedDataModul { get; set; }

        /// <summary>
        /// GetDataModul looks a modul up by name, and CreateDataModul builds one.
        /// </summary>
        IDataModul GetDataModul(string modulName);


        IDataModul CreateDataModul(string moduleName);
    }

}
