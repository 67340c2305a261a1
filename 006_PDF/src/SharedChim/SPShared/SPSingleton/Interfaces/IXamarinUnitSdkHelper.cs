/*
 * Platform helper that says whether Microsoft App Center is used, gives an error directory and
 * creates an entity generator.
 */
using System.IO;
using MeldaVex.DBConnection;

namespace SharedChim.SPShared.SPSingleton.Interfaces
{
    public interface IXamarinUnitSdkHelper
    {
        bool UseMicrosoftAppCenter();

        DirectoryInfo GetErrorDirectory(string folder);

        IEntityGenerator GetEntityGenerator(IDataConnection conn);
    }
}
