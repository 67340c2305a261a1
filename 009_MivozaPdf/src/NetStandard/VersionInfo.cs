/*
 * Holds the file, product and assembly version strings as compile-time constants.
 */
namespace Mivoza.Pdf.NetStandard
{
    internal class VersionInfo
    {
        internal const string FileVersion = "8.3.3.1";

        private const string ProductVersion = "8.3.3";

        internal const string AssemblyVersion = "8.3.3";
    }
}
