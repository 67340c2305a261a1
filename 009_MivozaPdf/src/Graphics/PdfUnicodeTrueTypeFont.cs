using Mivoza.Pdf.Core.Cos;
using Mivoza.Pdf.Graphics.Fonts.TrueType;
using System.IO;

namespace Mivoza.Pdf.Graphics
{
    /// <summary>
    /// Represents unicode PDF TrueType font.
    /// </summary>
    public class PdfUnicodeTrueTypeFont : PdfTrueTypeFont
    {
        /// <summary>
        /// Passes init through unchanged; the base class decides what it does.
        /// </summary>
        internal PdfUnicodeTrueTypeFont(PdfCosDictionary fontDictionary, bool init)
            :base(fontDictionary, init)
        {
        }

        /// <summary>
        /// Creates new PdfUnicodeTrueTypeFont instance whose built-in font file read from specified stream object with specified size.
        /// </summary>
        /// <param name="stream">Stream contains font file.</param>
        /// <param name="size">Size of the font.</param>
        /// <param name="embed">Specifies whether to embed font file into PDF document.</param>
        public PdfUnicodeTrueTypeFont(Stream stream, double size, bool embed)
            : base(stream, size, embed, true)
        {
        }

        /// <summary>
        /// Creates new PdfUnicodeTrueTypeFont instance whose built-in font file read from specified stream object with specified size.
        /// </summary>
        /// <param name="stream">Stream contains font file.</param>
        /// <param name="index">Index of font in TTC font (if font file is TrueType collection).</param>
        /// <param name="size">Size of the font.</param>
        /// <param name="embed">Specifies whether to embed font file into PDF document.</param>
        public PdfUnicodeTrueTypeFont(Stream stream, int index, double size, bool embed) : base(stream, index, size, embed, true)
        {
        }

        /// <summary>
        /// Creates copy of PdfUnicodeTrueTypeFont instance.
        /// </summary>
        /// <param name="font">PdfUnicodeTrueTypeFont instance to copy.</param>
        public PdfUnicodeTrueTypeFont(PdfUnicodeTrueTypeFont font) : base(font)
        {
        }

        /// <summary>
        /// Creates copy of PdfUnicodeTrueTypeFont instance with another size.
        /// </summary>
        /// <param name="font">PdfUnicodeTrueTypeFont instance to copy.</param>
        /// <param name="size">New size of font that will be <see cref="PdfUnicodeTrueTypeFont"/> instance.</param>
        public PdfUnicodeTrueTypeFont(PdfUnicodeTrueTypeFont font, double size) : this(font)
        {
            // Assigned after the copy constructor has run, so this size overrides the size taken
            // from the source font.
            Size = size;
        }

        /// <summary>
        /// Gets or sets whether text drawn with this font object inside content of the page can be copied.
        /// </summary>
        public bool EnableTextCopy
        {
            // Wraps the enableTextCopy field, which is inherited because this class does not
            // declare it. Values are stored without validation.
            get
            {
                return enableTextCopy;
            }
            set
            {
                enableTextCopy = value;
            }
        }
    }
}
