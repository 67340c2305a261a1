using Mivoza.Pdf.Core;
using Mivoza.Pdf.Core.Cos;

namespace Mivoza.Pdf.Graphics
{
    /// <summary>
    /// A tiling pattern: a cell of the given size, drawn through Graphics and repeated over the
    /// painted area.
    /// </summary>
    public abstract class PdfTilingPattern : PdfPattern
    {
        private PdfFormXObject cell;

        protected PdfTilingPattern(double width, double height)
        {
            cell = new PdfFormXObject(width, height);
            PdfCosDictionaryContainer dictionary = cell.ContentStreamContainer;
            dictionary[PdfNames.Type] = new PdfCosName("/Pattern");
            dictionary.RemoveKey("/Subtype");
            dictionary["/PatternType"] = new PdfCosNumber(1);
            dictionary[PdfNames.PaintType] = new PdfCosNumber(1);
            dictionary["/TilingType"] = new PdfCosNumber(1);
            dictionary["/XStep"] = new PdfCosNumber(width);
            dictionary["/YStep"] = new PdfCosNumber(height);
        }

        /// <summary>
        /// Gets the cell width.
        /// </summary>
        public double Width
        {
            get { return cell.Width; }
        }

        /// <summary>
        /// Gets the cell height.
        /// </summary>
        public double Height
        {
            get { return cell.Height; }
        }

        /// <summary>
        /// Gets the graphics that draw the cell content.
        /// </summary>
        public PdfGraphics Graphics
        {
            get { return cell.Graphics; }
        }

        /// <summary>
        /// The pattern stream with its resources.
        /// </summary>
        internal PdfContentStreamContainer PatternContainer
        {
            get { return cell; }
            set { cell = (PdfFormXObject)value; }
        }

        internal override PdfCosObject PatternObject
        {
            get { return cell.ContentStreamContainer; }
        }
    }
}
