/*
 * Holds product, file and assembly version strings as constants, and declares an attribute type
 * whose constructor takes one string.
 */
namespace Mivoza.Pdf.Render.NetStandard
{
    internal class VersionInfo
    {
        // Fields
        private const string ProductVersion = "8.3.3";
        internal const string FileVersion = "8.3.3.1";
        internal const string AssemblyVersion = "8.3.3";

        // Methods
        public VersionInfo()
        {
        }
    }

    internal class AssemblyInfoAttribute : System.Attribute
    {
        // Methods
        public AssemblyInfoAttribute(string str)
        {
        }
    }
}
