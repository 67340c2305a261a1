// Stand-in: part of the JPEG 2000 (JPXDecode) decoder engine, which this library does not hold.
// It keeps the members ViewToken calls; decoding JPEG 2000 data is refused (see SolutionManager).
namespace Mivoza.Pdf.NetStandard
{
    /// <summary>
    /// Bit stream reader stage.
    /// </summary>
    internal class EmulatorType
    {
        /// <summary>Resolution level to decode.</summary>
        internal int SaveToolbox;

        internal static EmulatorType DetachToolbox(PageEventArgs input, ToolboxResolver header, ResourceList parameters, Partition decoderSpec, bool codestreamInfo, IconSet headerInfo)
        {
            return new EmulatorType();
        }
    }
}
