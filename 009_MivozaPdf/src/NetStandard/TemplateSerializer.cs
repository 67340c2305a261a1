// Stand-in: part of the JPEG 2000 (JPXDecode) decoder engine, which this library does not hold.
// It keeps the members JpxDecoder calls; decoding JPEG 2000 data is refused (see SolutionManager).
namespace Mivoza.Pdf.NetStandard
{
    /// <summary>
    /// Inverse wavelet transform stage.
    /// </summary>
    internal class TemplateSerializer
    {
        /// <summary>Resolution level to reconstruct.</summary>
        internal int LoadDevice;

        internal static TemplateSerializer ResolveFunction(TemplateScope source, Partition decoderSpec)
        {
            return new TemplateSerializer();
        }
    }
}
