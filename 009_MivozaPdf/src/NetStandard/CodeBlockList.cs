// Stand-in: part of the JPEG 2000 (JPXDecode) decoder engine, which this library does not hold.
// It keeps the members its callers name; decoding JPEG 2000 data is refused (see Jp2StreamReader).
namespace Mivoza.Pdf.NetStandard
{
    /// <summary>
    /// The code-blocks of one subband of a tile component.
    /// </summary>
    internal class CodeBlockList
    {
    }
}
