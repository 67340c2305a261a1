using System;
using System.IO;
using MeldaVex.DBConnection;
using SharedChim.SPShared.SPSingleton.Interfaces;

namespace SharedChim.SPShared.SPSingleton
{
    /// <summary>
    /// IXamarinUnitSdkHelper for the desktop: error logs go to the user's local application data
    /// folder, no crash-report service is used, and the entity generator comes from the factory
    /// the host hands in (the database module's generator).
    /// </summary>
    public class XamarinUnitSdkHelper : IXamarinUnitSdkHelper
    {
        private readonly Func<IDataConnection, IEntityGenerator> entityGeneratorFactory;

        public XamarinUnitSdkHelper(Func<IDataConnection, IEntityGenerator> entityGeneratorFactory = null)
        {
            this.entityGeneratorFactory = entityGeneratorFactory;
        }

        public bool UseMicrosoftAppCenter()
        {
            return false;
        }

        public DirectoryInfo GetErrorDirectory(string folder)
        {
            return new DirectoryInfo(Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData),
                string.IsNullOrEmpty(folder) ? "SketchChim" : folder, "ERR"));
        }

        public IEntityGenerator GetEntityGenerator(IDataConnection conn)
        {
            return entityGeneratorFactory?.Invoke(conn);
        }
    }
}
