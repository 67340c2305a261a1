using System;
using System.IO;
using MeldaVex.DBConnection;
using SharedChim.SPShared.SPSingleton.Interfaces;

namespace SketchChim.Wpf.PlattformAdapter
{
    /// <summary>
    /// The Windows side of the shared library's platform services: crash reports through App
    /// Center, the error log folder and the Firebird entity generator.
    /// </summary>
    public class XamarinWindowsUnitSdkHelper : IXamarinUnitSdkHelper
    {
        public bool UseMicrosoftAppCenter()
        {
            return true;
        }

        /// <summary>
        /// The folder of the error logs of one application, under the local application data.
        /// </summary>
        public DirectoryInfo GetErrorDirectory(string folder)
        {
            return new DirectoryInfo(Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData), "SketchChim", "ERR", folder ?? ""));
        }

        public IEntityGenerator GetEntityGenerator(IDataConnection conn)
        {
            return new EntityGenerator(conn);
        }
    }
}
