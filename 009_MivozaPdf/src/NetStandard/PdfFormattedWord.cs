/*
 * Groups one or more text blocks into a single word, whose text is the concatenation of its pieces
 * and whose width is the sum of their widths.
 */
using System.Collections.Generic;
using Mivoza.Pdf.Graphics.FormattedContent;

namespace Mivoza.Pdf.NetStandard
{
    internal class PdfFormattedWord : PdfFormattedBlock
    {
        private List<PdfFormattedTextBlock> m_TextBlocks;

        internal PdfFormattedWord()
        {
            m_TextBlocks = new List<PdfFormattedTextBlock>();
        }

        internal List<PdfFormattedTextBlock> TextBlocks
        {
            get { return m_TextBlocks; }
        }

        internal string Text
        {
            get
            {
                string text = "";
                // A single piece's text is returned as it is; with no pieces, the result stays the
                // empty string.
                if (m_TextBlocks.Count == 1)
                {
                    text = m_TextBlocks[0].Text;
                }
                else
                {
                    for (int i = 0; i < m_TextBlocks.Count; ++i)
                    {
                        text += m_TextBlocks[i].Text;
                    }
                }
                return text;
            }
        }

        internal override double Width
        {
            get
            {
                double width = 0;
                // For example, pieces 12.5 and 7.5 wide give 20; each piece's Width already adds
                // its own superscript or subscript allowance.
                for (int i = 0; i < m_TextBlocks.Count; ++i)
                {
                    width += m_TextBlocks[i].Width;
                }
                return width;
            }
        }

        /// <summary>
        /// Being virtual, this can be overridden in a subclass; the base version returns Text.
        /// </summary>
        public virtual string GetText()
        {
            return this.Text;
        }
    }
}
