using Mivoza.Pdf.Core;
using Mivoza.Pdf.Core.Cos;

namespace Mivoza.Pdf.NetStandard
{
    /// <summary>
    /// Holds two flags on top of the dictionary wrapper from ContentParserContext; neither is written to
    /// the dictionary by this class.
    /// </summary>
    internal class GraphicsExtractionContext : ContentParserContext
    {
        private bool includeImageData;
        private bool keepGraphicContainers;

        internal GraphicsExtractionContext(PdfCosDictionary resources) : base(resources)
        {

        }

        internal bool IncludeImageData
        {
            get { return this.includeImageData; }
            set { this.includeImageData = value; }
        }

        internal bool KeepGraphicContainers
        {
            get { return this.keepGraphicContainers; }
            set { this.keepGraphicContainers = value; }
        }

    }
}
