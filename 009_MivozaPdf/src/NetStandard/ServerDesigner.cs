using Mivoza.Pdf.Core;
using Mivoza.Pdf.Core.Cos;

namespace Mivoza.Pdf.NetStandard
{
    /// <summary>
    /// Holds two flags on top of the dictionary wrapper from ContentParserContext; neither is written to
    /// the dictionary by this class.
    /// </summary>
    internal class ServerDesigner : ContentParserContext
    {
        private bool propStoreHeader;
        private bool activeWrapper;

        internal ServerDesigner(PdfCosDictionary firstWindow) : base(firstWindow)
        {

        }

        internal bool ResolveDisk
        {
            get { return this.propStoreHeader; }
            set { this.propStoreHeader = value; }
        }

        internal bool RegisterOptions
        {
            get { return this.activeWrapper; }
            set { this.activeWrapper = value; }
        }

    }
}
