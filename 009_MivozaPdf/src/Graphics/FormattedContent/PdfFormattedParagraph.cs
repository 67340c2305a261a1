using System;
using System.Collections.Generic;
using System.Text;
using Mivoza.Pdf.NetStandard;

namespace Mivoza.Pdf.Graphics.FormattedContent
{
    /// <summary>
    /// Represents a paragraph of formatted content.
    /// </summary>
    public class PdfFormattedParagraph
    {
        /// <summary>
        /// Holds the paragraph's blocks in order. The bullet is kept apart from this list and is
        /// not a member of it.
        /// </summary>
        PdfFormattedBlockCollection m_Blocks;

        /// <summary>
        /// Initializes a new instance of the PdfFormattedParagraph class.
        /// </summary>
        public PdfFormattedParagraph()
        {
            // Every constructor chains to this one, so the block list is never null, alignment
            // defaults to Left and line spacing to Single.
            m_Blocks = new PdfFormattedBlockCollection();
            m_HorizontalAlign = PdfStringHorizontalAlign.Left;
            m_LineSpacingMode = PdfFormattedParagraphLineSpacing.Single;
        }

        /// <summary>
        /// Initializes a new instance of PdfFormattedParagraph with the specified  content
        /// and formatting options.
        /// </summary>
        /// <param name="text">Formatted text.</param>
        public PdfFormattedParagraph(string text) : this()
        {
            // A null text is stored as an empty block by the PdfFormattedTextBlock constructor, so
            // this overload never throws on null.
            m_Blocks.Add(new PdfFormattedTextBlock(text));
        }

        /// <summary>
        /// Initializes a new instance of PdfFormattedParagraph with the specified  content
        /// and formatting options.
        /// </summary>
        /// <param name="blocks">Collection of PdfFormattedBlock objects.</param>
        public PdfFormattedParagraph(params PdfFormattedBlock[] blocks)
            : this()
        {
            if (blocks == null)
            {
                throw new ArgumentNullException("blocks");
            }

            // Null entries are skipped, so an array of only nulls gives a paragraph with no
            // blocks.
            for (int i = 0; i < blocks.Length; i++)
            {
                if (blocks[i] != null)
                {
                    m_Blocks.Add(blocks[i]);
                }
            }
        }

        /// <summary>
        /// Copy constructor.
        /// </summary>
        public PdfFormattedParagraph(PdfFormattedParagraph source)
            : this()
        {
            if (source == null)
            {
                throw new ArgumentNullException("source");
            }

            // Each setting is copied one by one. The bullet and background brush are shared with
            // the source by reference.
            m_HorizontalAlign = source.m_HorizontalAlign;
            m_LineSpacingMode = source.m_LineSpacingMode;
            m_LineSpacing = source.m_LineSpacing;
            m_SpacingBefore = source.m_SpacingBefore;
            m_SpacingAfter = source.m_SpacingAfter;
            m_FirstLineIndent = source.m_FirstLineIndent;
            m_LeftIndentation = source.m_LeftIndentation;
            m_RightIndentation = source.m_RightIndentation;
            m_Bullet = source.m_Bullet;
            m_BackgroundColor = source.m_BackgroundColor;
            m_BackgroundBaselineOffset = source.m_BackgroundBaselineOffset;

            // The blocks are shared with the source by reference, so editing one block's text
            // changes both paragraphs.
            for (int i = 0; i < source.Blocks.Count; i++)
            {
                if (source.Blocks[i] != null)
                {
                    m_Blocks.Add(source.Blocks[i]);
                }
            }
        }

        /// <summary>
        /// Gets collection of formatted blocks.
        /// </summary>
        public PdfFormattedBlockCollection Blocks
        {
            get { return m_Blocks; }
        }

        /// <summary>
        /// Gets or sets horizontal alignment of text in the paragraph.
        /// </summary>
        public PdfStringHorizontalAlign HorizontalAlign
        {
            get { return m_HorizontalAlign; }
            set { m_HorizontalAlign = value; }
        }

        /// <summary>
        /// Gets or sets line spacing mode for the paragraph.
        /// Default value is single.
        /// </summary>
        public PdfFormattedParagraphLineSpacing LineSpacingMode
        {
            get { return m_LineSpacingMode; }
            set { m_LineSpacingMode = value; }
        }

        /// <summary>
        /// Get or sets custom lines spacing value for paragraph.
        /// Use this property when LineSpacingMode = Custom.
        /// </summary>
        public double LineSpacing
        {
            get { return m_LineSpacing; }
            set { m_LineSpacing = value; }
        }

        /// <summary>
        /// Gets or sets additional space to be added before paragraph.
        /// </summary>
        public double SpacingBefore
        {
            get { return m_SpacingBefore; }
            set { m_SpacingBefore = value; }
        }

        /// <summary>
        /// Gets or sets additional space to be added after paragraph.
        /// </summary>
        public double SpacingAfter
        {
            get { return m_SpacingAfter; }
            set { m_SpacingAfter = value; }
        }

        /// <summary>
        /// Gets or sets an indentation for the first line of paragraph.
        /// </summary>
        public double FirstLineIndent
        {
            get { return m_FirstLineIndent; }
            set { m_FirstLineIndent = value; }
        }

        /// <summary>
        /// Gets or sets left indentation for paragraph.
        /// </summary>
        public double LeftIndentation
        {
            get { return m_LeftIndentation; }
            set { m_LeftIndentation = value; }
        }

        /// <summary>
        /// Gets or sets right indentation for paragraph.
        /// </summary>
        public double RightIndentation
        {
            get { return m_RightIndentation; }
            set { m_RightIndentation = value; }
        }

        /// <summary>
        /// Gets or sets bullet shown at the left of the paragraph.
        /// Limitations: No bullets are shown when the height of the formatted text rectangle is not sufficient for displaying paragraph.
        /// No bullets are shown when first line of the text in the paragraph is blank.
        /// </summary>
        public PdfFormattedBlock Bullet
        {
            get { return m_Bullet; }
            set { m_Bullet = value; }
        }

        /// <summary>
        /// Gets or sets paragraph background color.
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
        /// Returns the string representation of the object.
        /// </summary>
        /// <returns>A String representation of a text block.</returns>
        public override string ToString()
        {
            StringBuilder text = new StringBuilder();
            for (int i = 0; i < m_Blocks.Count; i++)
            {
                text.Append(m_Blocks[i].ToString());
            }
            return text.ToString();
        }

        /// <summary>
        /// Splits every block into word pieces and groups them into PdfFormattedWord words. A word can
        /// join pieces from neighbouring blocks with different styles. Every block is cast to
        /// PdfFormattedTextBlock, so a block of any other type gives a null reference here.
        /// </summary>
        internal List<PdfFormattedWord> Words
        {
            get
            {
                List<PdfFormattedWord> lineBlocks = new List<PdfFormattedWord>();
                if (m_Blocks.Count > 0)
                {
                    for (int i = 0; i < m_Blocks.Count; i++)
                    {
                        List<PdfFormattedTextBlock> splitBlocks = (m_Blocks[i] as PdfFormattedTextBlock).SplitIntoWords();
                        if (splitBlocks.Count > 0)
                        {
                            int j = 0;
                            // A word may continue across a block boundary. For example, "Hel"
                            // followed by "lo world" gives the words "Hello " and "world", because
                            // neither side has a space or newline at the join.
                            if (lineBlocks.Count > 0)
                            {
                                string old_text = lineBlocks[lineBlocks.Count - 1].TextBlocks[lineBlocks[lineBlocks.Count - 1].TextBlocks.Count - 1].Text;
                                // The end of the previous piece is tested for space or newline
                                // only. The start of the new piece is also tested for '\r'.
                                bool old_text_has_end_space = old_text.EndsWith(" ") || old_text.EndsWith("\n");
                                string new_test = splitBlocks[0].Text;
                                bool new_test_has_start_space = new_test.StartsWith(" ") || new_test.StartsWith("\n") || new_test.StartsWith("\r");
                                if (!old_text_has_end_space && !new_test_has_start_space)
                                {
                                    lineBlocks[lineBlocks.Count - 1].TextBlocks.Add(splitBlocks[0]);
                                    // The first piece has been merged into the previous word, so
                                    // the loop below starts at the second piece.
                                    ++j;
                                }
                            }

                            // Each remaining piece starts a new word holding one piece.
                            for (; j < splitBlocks.Count; ++j)
                            {
                                PdfFormattedWord lineBlock = new PdfFormattedWord();
                                lineBlocks.Add(lineBlock);
                                lineBlock.TextBlocks.Add(splitBlocks[j]);
                            }
                        }
                    }
                }
                // Returns an empty list when the paragraph has no blocks.
                return lineBlocks;
            }
        }

        private PdfStringHorizontalAlign m_HorizontalAlign;
        private PdfFormattedParagraphLineSpacing m_LineSpacingMode;
        private double m_LineSpacing;
        private double m_SpacingBefore;
        private double m_SpacingAfter;
        private double m_FirstLineIndent;
        private double m_LeftIndentation;
        private double m_RightIndentation;
        private PdfFormattedBlock m_Bullet;
        private PdfBrush m_BackgroundColor;
        private double m_BackgroundBaselineOffset;
    }
}
