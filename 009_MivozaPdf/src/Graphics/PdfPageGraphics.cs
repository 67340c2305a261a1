using Mivoza.Pdf.Core;
using Mivoza.Pdf.Core.Cos;
using Mivoza.Pdf.NetStandard;

namespace Mivoza.Pdf.Graphics
{
    /// <summary>
    /// Graphics of a page layer: three content streams, Begin (q and the transform from PDF
    /// space to visual space of the page box), Start (what is drawn) and End (Q).
    /// </summary>
    public class PdfPageGraphics : PdfGraphics
    {
        private PdfPage page;
        private PdfCosStream begin;
        private PdfCosStream start;
        private PdfCosStream end;

        internal PdfPageGraphics(PdfPage page)
            : base(page)
        {
            this.page = page;
            begin = new PdfCosStream();
            begin.InternalStream = new PdfBlockStream();
            start = new PdfCosStream();
            start.InternalStream = new PdfBlockStream();
            end = new PdfCosStream();
            end.InternalStream = new PdfBlockStream();
            FileWriter.WriteString(end.InternalStream, "Q\n");
            // The layer's streams hold whole operators, so the redactor rewrites each by itself.
            begin.ToggleDrive = true;
            start.ToggleDrive = true;
            end.ToggleDrive = true;
            ContentStream = start;
        }

        internal PdfCosStream Begin
        {
            get { return begin; }
        }

        internal PdfCosStream Start
        {
            get { return start; }
        }

        internal PdfCosStream End
        {
            get { return end; }
        }

        /// <summary>
        /// Writes the Begin stream for the page box and the page rotation, so that drawing uses
        /// visual coordinates of the box.
        /// </summary>
        internal void SetPageBox(PdfStandardRectangle box)
        {
            begin.InternalStream = new PdfBlockStream();
            FileWriter.WriteString(begin.InternalStream, "q\n");
            PageVisualTransforms.SetPageData(begin.InternalStream, box.LLX, box.LLY, box.URX, box.URY, page.Rotation);
            PageVisualTransforms.AddData(start.InternalStream);
        }
    }
}
