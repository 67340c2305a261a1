// Stand-in: part of the JPEG 2000 (JPXDecode) decoder engine, which this library does not hold.
// It keeps the members its callers name; decoding JPEG 2000 data is refused (see Jp2StreamReader).
namespace Mivoza.Pdf.NetStandard
{
    /// <summary>
    /// A block of samples of one image component; Jp2IntDataBlock holds integer samples.
    /// </summary>
    internal abstract class Jp2DataBlock
    {
    }
}
