using System;
using System.Collections.Generic;
using Mivoza.Pdf.Actions;
using Mivoza.Pdf.NetStandard;

namespace Mivoza.Pdf.Graphics.FormattedContent
{
    /// <summary>
    /// Class representing a block of formatted text.
    /// </summary>
    public class PdfFormattedTextBlock : PdfFormattedBlock
    {
        /// <summary>
        /// Layout width set from outside through LayoutWidth. It is not computed from the font.
        /// </summary>
        double m_LayoutWidth;
        protected string text;
        private PdfFont m_Font;
        private PdfBrush m_TextColor;
        private PdfBrush m_BackgroundColor;
        private double m_BackgroundBaselineOffset;
        private PdfAction m_Action;
        private List<PdfFormattedTextBlock> m_Superscript;
        private List<PdfFormattedTextBlock> m_Subscript;

        /// <summary>
        /// Default constructor.Default font settings (Helvetica, 10pt),
        /// Text color = Black.
        /// </summary>
        public PdfFormattedTextBlock()
            : this("")
        { }

        /// <summary>
        /// Initializes a new instance of PdfFormattedTextBlock class with the
        /// specified  and default font settings (Helvetica, 10pt).
        /// </summary>
        /// <param name="text">Block text contents.</param>
        public PdfFormattedTextBlock(string text)
        {
            // A null text is stored as "", so text is never null in this class, and ToString, the
            // space test and the split can rely on it.
            this.text = text ?? "";
            m_Font = new PdfStandardFont(PdfStandardFontFace.Helvetica, 10);
            m_TextColor = new PdfBrush(PdfRgbColor.Black);
            m_Superscript = new List<PdfFormattedTextBlock>();
            m_Subscript = new List<PdfFormattedTextBlock>();
        }

        /// <summary>
        /// Initializes a new instance of PdfFormattedTextBlock class with the
        /// specified  and font settings .
        /// </summary>
        /// <param name="text">Block text contents.</param>
        /// <param name="font">Font for text drawing.</param>
        public PdfFormattedTextBlock(string text, PdfFont font)
        {
            this.text = text ?? "";
            // Unlike the Font setter, this constructor accepts a null font. The measuring members
            // then return 0 instead of throwing.
            m_Font = font;
            m_TextColor = new PdfBrush(PdfRgbColor.Black);
            m_Superscript = new List<PdfFormattedTextBlock>();
            m_Subscript = new List<PdfFormattedTextBlock>();
        }

        /// <summary>
        /// Copies the styling. The superscript and subscript lists are new lists, but their blocks
        /// are shared with the source by reference.
        /// </summary>
        internal PdfFormattedTextBlock(PdfFormattedTextBlock source)
        {
            text = source.Text;
            m_Font = source.Font;
            m_TextColor = source.TextColor;
            m_BackgroundColor = source.BackgroundColor;
            m_BackgroundBaselineOffset = source.m_BackgroundBaselineOffset;
            m_Action = source.Action;
            m_Superscript = new List<PdfFormattedTextBlock>();
            m_Superscript.AddRange(source.Superscript);
            m_Subscript = new List<PdfFormattedTextBlock>();
            m_Subscript.AddRange(source.Subscript);
        }

        internal override double Height
        {
            get
            {
                // Returns 0 when there is no font, so a block built with a null font measures as
                // empty.
                return m_Font != null ? m_Font.LineHeight : 0;
            }
        }

        internal override double Ascent
        {
            get
            {
                return m_Font != null ? m_Font.ScaledAscent : 0;
            }
        }

        internal override double Width
        {
            get
            {
                double width = 0;
                if (m_Font != null && text != null)
                {
                    width = m_Font.GetTextWidth(text);
                }

                // Superscripts and subscripts are stacked above and below the same point, so only
                // the wider of the two adds to the width. For example, a superscript 6 wide and a
                // subscript 4 wide add 6.
                width += Math.Max(SuperscriptWidth, SubscriptWidth);
                return width;
            }
        }

        internal double SuperscriptWidth
        {
            get
            {
                double width = 0;
                for (int i = 0; i < m_Superscript.Count; ++i)
                {
                    width += m_Superscript[i].Width;
                }
                return width;
            }
        }

        internal double SuperscriptBaseline
        {
            get
            {
                double maxHeight = 0;
                for (int i = 0; i < m_Superscript.Count; ++i)
                {
                    maxHeight = Math.Max(m_Superscript[i].Ascent, maxHeight);
                }
                // The superscript baseline is the block's own value minus 0.65 of the tallest
                // superscript. For example, 10 - 0.65*6 = 6.1. With no superscripts the result is
                // just the block's own value.
                return Ascent - 0.65 * maxHeight;
            }
        }

        internal double SubscriptWidth
        {
            get
            {
                double width = 0;
                for (int i = 0; i < m_Subscript.Count; ++i)
                {
                    width += m_Subscript[i].Width;
                }
                return width;
            }
        }

        internal double SubscriptOffset
        {
            get
            {
                double maxHeight = 0;
                for (int i = 0; i < m_Subscript.Count; ++i)
                {
                    maxHeight = Math.Max(m_Subscript[i].Ascent, maxHeight);
                }
                // The subscript offset is -0.3 of the tallest subscript. For example, a tallest
                // subscript of 10 gives -3. With no subscripts it is 0.
                return -1 * 0.3 * maxHeight;
            }
        }

        internal override double LayoutWidth
        {
            get
            {
                return m_LayoutWidth;
            }
            set
            {
                m_LayoutWidth = value;
            }
        }

        internal override bool IsStretchable
        {
            get
            {
                // True if the text has any plain space. Tabs and newlines do not count.
                for (int i = 0; i < text.Length; ++i)
                {
                    if (text[i] == ' ') return true;
                }
                return false;
            }
        }

        /// <summary>
        /// Gets or sets a string block content.
        /// </summary>
        public string Text
        {
            get { return text; }
            set { text = value ?? ""; }
        }

        /// <summary>
        /// Gets or sets font of the text block.
        /// </summary>
        public PdfFont Font
        {
            get
            {
                return m_Font;
            }
            set
            {
                if (value == null)
                {
                    throw new ArgumentNullException("Font");
                }
                m_Font = value;
            }
        }

        /// <summary>
        /// Gets or sets color of the text drawing.
        /// </summary>
        public PdfBrush TextColor
        {
            get { return m_TextColor; }
            set { m_TextColor = value; }
        }

        /// <summary>
        /// Gets or sets text background color.
        /// </summary>
        public PdfBrush BackgroundColor
        {
            get { return m_BackgroundColor; }
            set { m_BackgroundColor = value; }
        }

        /// <summary>
        /// Gets or sets the nonnegative value specifying the distance that the line drawn as background of the text will be extended in font rendering.
        /// </summary>
        public double BackgroundBaselineOffset
        {
            get { return m_BackgroundBaselineOffset; }
            set { m_BackgroundBaselineOffset = value; }
        }

        /// <summary>
        /// Gets or sets additional action for this text block.Currently only PdfUriAction is supported.
        /// Limitation: Adding actions with font scaling can result incorrect highlight area.
        /// </summary>
        public PdfAction Action
        {
            get { return m_Action; }
            set { m_Action = value; }
        }

        /// <summary>
        /// List of text blocks to be shown as superscript.
        /// </summary>
        public List<PdfFormattedTextBlock> Superscript
        {
            get { return m_Superscript; }
        }

        /// <summary>
        /// List of text blocks to be shown as subscript.
        /// </summary>
        public List<PdfFormattedTextBlock> Subscript
        {
            get { return m_Subscript; }
        }

        /// <summary>
        /// Returns the string representation of the object.
        /// </summary>
        /// <returns>A String representation of a text block.</returns>
        public override string ToString()
        {
            return text;
        }

        /// <summary>
        /// Copies the styling for a piece of the text without the superscripts and subscripts, so a
        /// split block does not repeat them on every piece. Throws when startIndex or len fall
        /// outside the text.
        /// </summary>
        internal virtual PdfFormattedTextBlock CopyPiece(int startIndex, int len)
        {
            PdfFormattedTextBlock textBlock = new PdfFormattedTextBlock(this);
            textBlock.Text = Text.Substring(startIndex, len);
            textBlock.Superscript.Clear();
            textBlock.Subscript.Clear();
            return textBlock;
        }

        /// <summary>
        /// Splits the text into word pieces. Each piece keeps its trailing spaces, and also a
        /// newline that directly follows them. For example, "ab  cd\nx" gives "ab  ", "cd\n" and
        /// "x".
        /// </summary>
        internal List<PdfFormattedTextBlock> SplitIntoWords()
        {
            List<PdfFormattedTextBlock> splittedTextBlocks = new List<PdfFormattedTextBlock>();
            PdfFormattedTextBlock subTextBlock = null;
            int offset = 0, startIndex = 0, endIndex = -1;
            // Carriage returns are dropped and each tab becomes four spaces before splitting, so a
            // piece can be longer than the matching part of Text.
            string text = this.text.Replace("\r", "");
            text = text.Replace("\t", "    ");
            // Builds a styled copy that holds the cleaned text. The pieces are then cut from this
            // copy instead of from Text, whose indices no longer match.
            PdfFormattedTextBlock formattedTextBlock = CopyPiece(0, Text.Length);
            formattedTextBlock.Text = text;
            char[] sectChar = new char[] { ' ', '\n' };
            // The loop ends when no separator remains. The last piece then sets endIndex equal to
            // offset. Text that ends in a separator also stops here, without adding an empty
            // piece.
            while (offset != endIndex)
            {
                endIndex = text.IndexOfAny(sectChar, offset);
                if (endIndex == -1)
                {
                    subTextBlock = formattedTextBlock.CopyPiece(offset, (text.Length - offset));
                    endIndex = offset;
                }
                else
                {
                    while (endIndex < text.Length && text[endIndex] == ' ')
                    {
                        ++endIndex;
                    }
                    // If the run of spaces is not followed by '\n', step back so the piece ends on
                    // its last space and the next piece starts at the next word.
                    if (endIndex >= text.Length || text[endIndex] != '\n')
                    {
                        --endIndex;
                    }
                    subTextBlock = formattedTextBlock.CopyPiece(offset, endIndex - offset + 1);
                    offset = endIndex + 1;
                }
                splittedTextBlocks.Add(subTextBlock);
            }
            // Superscripts and subscripts go only on the last piece, so they are drawn after the
            // final word of the block.
            if (splittedTextBlocks.Count > 0)
            {
                splittedTextBlocks[splittedTextBlocks.Count - 1].Superscript.AddRange(m_Superscript);
                splittedTextBlocks[splittedTextBlocks.Count - 1].Subscript.AddRange(m_Subscript);
            }

            return splittedTextBlocks;
        }

        internal override bool CanMerge(PdfFormattedBlock source)
        {
            bool result = false;
            if (source is PdfFormattedTextBlock)
            {
                PdfFormattedTextBlock sourceFormattedBlock = source as PdfFormattedTextBlock;
                // Blocks may merge only when font, colours and action are the same objects,
                // compared by reference. Equal but separate brushes do not merge.
                result = m_Font == sourceFormattedBlock.Font && m_TextColor == sourceFormattedBlock.TextColor && m_BackgroundColor == sourceFormattedBlock.BackgroundColor && m_Action == sourceFormattedBlock.Action;
                // Merging is refused if either block has superscripts, or this block has
                // subscripts. The second check repeats the source superscript test.
                result &= (m_Superscript.Count == 0 && m_Subscript.Count == 0 && sourceFormattedBlock.m_Superscript.Count == 0);
                result &= (sourceFormattedBlock.m_Superscript.Count == 0);
            }

            // A ContextInvoker source is never merged, whatever its styling.
            if (source is ContextInvoker)
            {
                result = false;
            }

            return result;
        }

        /// <summary>
        /// Appends the source text and its scripts to this block. A source that is not a text block
        /// is ignored.
        /// </summary>
        internal override void Merge(PdfFormattedBlock source)
        {
            PdfFormattedTextBlock sourceText = source as PdfFormattedTextBlock;
            if (sourceText != null)
            {
                text += sourceText.Text;
                m_Superscript.AddRange(sourceText.m_Superscript);
                m_Subscript.AddRange(sourceText.m_Subscript);
            }
        }
    }
}
