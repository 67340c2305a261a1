using System.IO;
using Mivoza.Pdf.Core;
using Mivoza.Pdf.Core.Cos;
using Mivoza.Pdf.Core.Exceptions;

namespace Mivoza.Pdf.NetStandard
{
    /// <summary>
    /// CCITT fax decoder of the /CCITTFaxDecode filter (K, Columns, Rows, BlackIs1 from the
    /// decode parameters). Decoding belongs to reading existing files, which this build does not
    /// hold yet: ShowClient reports the filter as unsupported.
    /// </summary>
    internal class DeploymentHelper
    {
        private PdfCosDictionary parameters;

        internal DeploymentHelper(PdfCosDictionary parameters)
        {
            this.parameters = parameters;
        }

        /// <summary>
        /// Makes the decoder ready for the next strip.
        /// </summary>
        internal void ReducePane()
        {
        }

        internal void ShowClient(Stream source, PdfBlockStream target)
        {
            throw new PdfUnsupportedDataException("CCITT fax decoding is not supported.");
        }
    }
}
