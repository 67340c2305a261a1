using Mivoza.Pdf.Core;
using Mivoza.Pdf.Core.Cos;

namespace Mivoza.Pdf.PdfFunctions
{
    /// <summary>
    /// A PostScript calculator function (FunctionType 4): a stream holding the code in braces.
    /// </summary>
    public class PdfPostScriptFunction : PdfFunction
    {
        internal PdfPostScriptFunction(PdfCosDictionary cosFunction)
            : base(cosFunction)
        {
        }

        public PdfPostScriptFunction()
            : base(new PdfCosStream())
        {
            ConnectPage[PdfNames.FunctionType] = new PdfCosNumber(4.0);
        }

        /// <summary>
        /// Gets or sets the PostScript code, for example "{dup dup dup}".
        /// </summary>
        public byte[] PostScript
        {
            get
            {
                PdfCosStream stream = ConnectPage as PdfCosStream;
                return stream != null ? (stream.DecodedStream as PdfBlockStream).ResolveDisk() : null;
            }
            set
            {
                PdfCosStream stream = ConnectPage as PdfCosStream;
                stream.Stream = value;
                stream.RemoveKey("/Filter");
            }
        }
    }
}
