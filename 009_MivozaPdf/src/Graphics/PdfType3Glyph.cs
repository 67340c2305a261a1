using Mivoza.Pdf.Core;
using Mivoza.Pdf.Core.Cos;
using Mivoza.Pdf.NetStandard;

namespace Mivoza.Pdf.Graphics
{
    ///<summary>
    /// Represents Type3 font glyph.
    ///</summary>
    public class PdfType3Glyph : PdfContentStreamContainer
    {
        private byte m_Code;

        /// <summary>
        /// Creates instance of PdfType3Glyph class.
        /// </summary>
        /// <param name="code">The code of the glyph.</param>
        public PdfType3Glyph(byte code)
            : this(code, null)
        {
        }

        /// <summary>
        /// Creates instance of PdfType3Glyph class.
        /// </summary>
        /// <param name="code">The code of the glyph.</param>        
        /// <param name="size">The size of the glyph.</param>
        public PdfType3Glyph(byte code, PdfSize size)
            : this(code, size, null)
        {
        }

        /// <summary>
        /// Creates instance of PdfType3Glyph class.
        /// </summary>
        /// <param name="code">The code of the glyph.</param>         
        /// <param name="size">The size of the glyph.</param>
        /// <param name="bbox">bbox parameter specifies the glyph bounding box, exactly as in the BBox entry in the font's characteristics.</param>
        public PdfType3Glyph(byte code, PdfSize size, PdfStandardRectangle bbox)
            : this(code, size, bbox, false)
        {

        }

        /// <summary>
        /// Creates instance of PdfType3Glyph class.
        /// </summary>
        /// <param name="code">The code of the glyph.</param>   
        /// <param name="size">The size of the glyph.</param>
        /// <param name="bbox">Represents glyph bounding box.</param>
        /// <param name="coloredGlyph">Specify whether the glyph is a colored.</param>
        public PdfType3Glyph(byte code, PdfSize size, PdfStandardRectangle bbox, bool coloredGlyph)
            : base(new PdfCosStream())
        {
            m_Code = code;

            // A missing size means zero width and height.
            if (size == null)
                size = new PdfSize(0, 0);

            m_Size = size;

            // A missing box uses an empty rectangle in the d1 operands.
            if (bbox == null)
                bbox = new PdfStandardRectangle();

            m_Graphics = new PdfGraphics(this);
            m_Graphics.ContentStream = contentStreamContainer as PdfCosStream;
            m_Graphics.ContentStream.InternalStream = new PdfBlockStream();

            if (coloredGlyph)
            {
                PdfTokenWriter.WriteNumbers(m_Graphics.ContentStream.InternalStream, new double[] { size.Width });
                PdfTokenWriter.WriteString(m_Graphics.ContentStream.InternalStream, " 0 d0\n");
            }
            else
            {
                PdfTokenWriter.WriteNumbers(m_Graphics.ContentStream.InternalStream, new double[] { size.Width, 0, bbox.LLX, bbox.LLY, bbox.URX, bbox.URY });
                PdfTokenWriter.WriteString(m_Graphics.ContentStream.InternalStream, " d1\n");
            }

            // Runs after the d0 or d1 operator, which must come first in a glyph stream.
            ContentStreamWriter.PageRotationTransform(m_Graphics.ContentStream.InternalStream, 0, 0, size.Width, size.Height, 0);
        }

        internal byte Code
        {
            get { return m_Code; }
        }

        private PdfGraphics m_Graphics;
        /// <summary>
        /// Gets the PdfGraphics.
        /// </summary>
        public PdfGraphics Graphics
        {
            get { return m_Graphics; }
        }

        private PdfSize m_Size;
        /// <summary>
        /// Gets the size of the glyph.
        /// </summary>
        public PdfSize Size
        {
            get { return m_Size; }
        }
    }
}
