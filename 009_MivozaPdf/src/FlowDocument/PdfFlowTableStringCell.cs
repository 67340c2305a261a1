/*
 * Measures, splits and draws text in a flow table cell, either as one line whose height is the
 * font size or as wrapped text handled by PdfTextEngine. GetHeight caches the measured height per
 * width. Split divides wrapped text at what fits the remaining height and moves single-line cells
 * whole. DrawContent paints the background and borders, then places the text with alignment. The
 * Multiline setting changes both measuring and drawing: wrapped text is laid out in a box, while a
 * single line is drawn at an anchor point.
 */
using Mivoza.Pdf.Graphics;
using Mivoza.Pdf.Graphics.Text;

namespace Mivoza.Pdf.FlowDocument
{
    /// <summary>
    /// Provide functionality for PDF default flow table cell.
    /// </summary>
    public class PdfFlowTableStringCell : PdfFlowTableCell
    {
        private string text;
        /// <summary>
        /// Switches GetHeight, Split and DrawContent between single-line and wrapped handling.
        /// </summary>
        private bool isMultiline;
        /// <summary>
        /// Passed to PdfTextEngine when measuring and splitting, and to the layout when drawing
        /// wrapped text.
        /// </summary>
        private bool forceLongWordsWrap;
        private PdfBrush textBrush;
        private PdfFont font;
        /// <summary>
        /// Starts with empty text, a single line, Helvetica 10 and a black brush.
        /// </summary>
        public PdfFlowTableStringCell() : this("") { }

        /// <summary>
        /// Create new instance of PdfFlowTableStringCell class.
        /// </summary>
        /// <param name="content">Set content for the new table cell.</param>
        public PdfFlowTableStringCell(string content) : this(content, false) { }

        /// <summary>
        /// Create new instance of PdfFlowTableStringCell class.
        /// </summary>
        /// <param name="content">Set content for the new table cell.</param>
        /// <param name="multiline">Set value, that determines whether multiline is enabled.</param>
        public PdfFlowTableStringCell(string content, bool multiline)
        {
            text = content;
            isMultiline = multiline;
            // Each cell built here gets its own default font and brush; the copy constructor takes
            // the source's instead.
            font = new Mivoza.Pdf.Graphics.PdfStandardFont(Mivoza.Pdf.Graphics.PdfStandardFontFace.Helvetica, 10);
            textBrush = new Mivoza.Pdf.Graphics.PdfBrush(Mivoza.Pdf.Graphics.PdfRgbColor.Black);
        }

        /// <summary>
        /// Used by Copy and Split. Margins and borders are rebuilt from the source's, and alignment
        /// values are kept while their Set flags are cleared.
        /// </summary>
        public PdfFlowTableStringCell(PdfFlowTableStringCell source)
        {
            text = source.text;
            isMultiline = source.isMultiline;
            forceLongWordsWrap = source.forceLongWordsWrap;
            Background = source.Background;
            textBrush = source.textBrush;
            font = source.font;
            InnerMargins = new PdfFlowContentMargins(source.InnerMargins);
            if (source.Borders != null)
            {
                Borders = new PdfFlowContentBorders(source.Borders);
                BordersSet = source.BordersSet;
            }

            HorizontalAlign = source.HorizontalAlign;
            HorizontalAlignSet = false;
            VerticalAlign = source.VerticalAlign;
            VerticalAlignSet = false;
            ColSpan = source.ColSpan;
            RowSpan = source.RowSpan;
        }

        /// <summary>
        /// Gets or sets text content.
        /// </summary>
        public string Content
        {
            get
            {
                return text;
            }

            set
            {
                text = value;
            }
        }

        /// <summary>
        /// Gets or sets PDF string multiline.
        /// </summary>
        public bool Multiline
        {
            get
            {
                return isMultiline;
            }

            set
            {
                isMultiline = value;
            }
        }

        /// <summary>
        /// Gets or sets PDF text force long words wrap.
        /// </summary>
        public bool ForceLongWordsWrap
        {
            get
            {
                return forceLongWordsWrap;
            }

            set
            {
                forceLongWordsWrap = value;
            }
        }

        /// <summary>
        /// Gets or sets PDF text color brush.
        /// </summary>
        public Mivoza.Pdf.Graphics.PdfBrush Color
        {
            get
            {
                return textBrush;
            }

            set
            {
                textBrush = value;
            }
        }

        /// <summary>
        /// Gets or sets PDF text font.
        /// </summary>
        public Mivoza.Pdf.Graphics.PdfFont Font
        {
            get
            {
                return font;
            }

            set
            {
                font = value;
            }
        }

        internal override PdfFlowTableCell Copy()
        {
            return new PdfFlowTableStringCell(this);
        }

        /// <summary>
        /// Keeps styling, margins and spans through Copy and blanks only the text.
        /// </summary>
        internal override PdfFlowTableCell CopyWithoutContent()
        {
            PdfFlowTableStringCell cell = Copy() as PdfFlowTableStringCell;
            cell.text = "";
            return cell;
        }

        /// <summary>
        /// Recomputed only for a new width. The result is the vertical margins plus half the top
        /// and bottom pens plus the text height. With margins 2 and 2, pens of width 1 and font
        /// size 10 on one line, that is 2 + 2 + 0.5 + 0.5 + 10 = 15.
        /// </summary>
        internal override double GetHeight(double width)
        {
            if (widthForCellHeight != width)
            {
                widthForCellHeight = width;
                cellHeight = 0;
                double topBorderWidth = GetTopPen() != null ? GetTopPen().Width / 2 : 0;
                double rightBorderWidth = GetRightPen() != null ? GetRightPen().Width / 2 : 0;
                double bottomBorderWidth = GetBottomPen() != null ? GetBottomPen().Width / 2 : 0;
                double leftBorderWidth = GetLeftPen() != null ? GetLeftPen().Width / 2 : 0;
                if (!string.IsNullOrEmpty(text) && font != null)
                {
                    cellHeight = InnerMargins.Top + InnerMargins.Bottom + topBorderWidth + bottomBorderWidth;
                    if (isMultiline)
                    {
                        // Wrapped text is measured over the content width: cell width minus side
                        // margins and half the side pens.
                        cellHeight += PdfTextEngine.GetStringHeight(text, font, width - InnerMargins.Left - InnerMargins.Right - leftBorderWidth - rightBorderWidth, forceLongWordsWrap);
                    }
                    else
                    {
                        cellHeight += font.Size;
                    }
                }
                else
                {
                    // Null or empty text, or no font, uses the base class height.
                    cellHeight = base.GetHeight(width);
                }
            }
            return cellHeight;
        }

        /// <summary>
        /// Returns the part kept on the current page and the part carried to the next one.
        /// </summary>
        internal override PdfFlowTableCell[] Split(double width, double availableHeight)
        {
            PdfFlowTableStringCell cell = null;
            PdfFlowTableStringCell cell2 = this;
            if (isMultiline)
            {
                double topBorderWidth = GetTopPen() != null ? GetTopPen().Width / 2 : 0;
                double leftBorderWidth = GetLeftPen() != null ? GetLeftPen().Width / 2 : 0;
                double rightBorderWidth = GetRightPen() != null ? GetRightPen().Width / 2 : 0;
                // The box width is the content width. The box height is availableHeight minus the
                // top margin and top half border only, which matches the first part's bottom
                // margin being set to 0.
                string currentContent = PdfTextEngine.GetStringInBox(text, font, width - InnerMargins.Left - InnerMargins.Right - leftBorderWidth - rightBorderWidth, availableHeight - InnerMargins.Top - topBorderWidth, forceLongWordsWrap);
                // The second part takes the characters after the returned text's length, so the
                // returned string has to be a prefix of text. If "one two three" yields "one two "
                // (8 characters), the rest is "three".
                if (currentContent != "")
                {
                    cell = new PdfFlowTableStringCell(this);
                    cell.text = currentContent;
                    cell.InnerMargins.Bottom = 0;
                    cell.ColSpan = ColSpan;
                    cell.RowSpan = RowSpan;
                    cell2 = new PdfFlowTableStringCell(this);
                    cell2.text = text.Substring(currentContent.Length);
                    cell2.InnerMargins.Top = 0;
                    cell2.ColSpan = ColSpan;
                    cell2.RowSpan = RowSpan;
                }
                else
                {
                    // Nothing fits: the first part is empty and Suppressed, and the full text
                    // moves to the second part.
                    cell = new PdfFlowTableStringCell(this);
                    cell.text = "";
                    cell.InnerMargins.Bottom = 0;
                    cell.ColSpan = ColSpan;
                    cell.RowSpan = RowSpan;
                    cell.Suppressed = true;

                    cell2 = new PdfFlowTableStringCell(this);
                    cell2.InnerMargins.Top = 0;
                    cell2.ColSpan = ColSpan;
                    cell2.RowSpan = RowSpan;
                }
            }
            else if (GetHeight(width) < availableHeight)
            {
                // Single-line text is never cut. It stays whole when the cell height is strictly
                // below availableHeight, leaving a suppressed empty second part. Otherwise it
                // moves whole to the next page.
                cell = new PdfFlowTableStringCell(this);
                cell.InnerMargins.Bottom = 0;
                cell.ColSpan = ColSpan;
                cell.RowSpan = RowSpan;
                cell2 = new PdfFlowTableStringCell(this);
                cell2.text = "";
                cell2.InnerMargins.Top = 0;
                cell2.ColSpan = ColSpan;
                cell2.RowSpan = RowSpan;
                cell2.Suppressed = true;
            }
            else
            {
                cell = new PdfFlowTableStringCell(this);
                cell.text = "";
                cell.InnerMargins.Bottom = 0;
                cell.ColSpan = ColSpan;
                cell.RowSpan = RowSpan;
                cell.Suppressed = true;
                cell2 = new PdfFlowTableStringCell(this);
                cell2.InnerMargins.Top = 0;
                cell2.ColSpan = ColSpan;
                cell2.RowSpan = RowSpan;
            }


            return new PdfFlowTableCell[] { cell, cell2 };
        }

        /// <summary>
        /// Background and borders cover the whole cell box; the text is placed inside after margins
        /// and half the pens.
        /// </summary>
        internal override void DrawContent(PdfGraphics graphics, int cellIndex, double left, double top, double width, double height)
        {
            DrawBackground(graphics, cellIndex, left, top, width, height);
            double topBorderWidth = GetTopPen() != null ? GetTopPen().Width / 2 : 0;
            double rightBorderWidth = GetRightPen() != null ? GetRightPen().Width / 2 : 0;
            double bottomBorderWidth = GetBottomPen() != null ? GetBottomPen().Width / 2 : 0;
            double leftBorderWidth = GetLeftPen() != null ? GetLeftPen().Width / 2 : 0;
            DrawBorders(graphics, GetTopPen(), GetRightPen(), GetBottomPen(), GetLeftPen(), left, top, width, height);
            // Empty text still reaches DrawString; only a null text, font or brush skips drawing.
            if (text != null && font != null && textBrush != null)
            {
                PdfStringAppearanceOptions appearance = new PdfStringAppearanceOptions();
                appearance.Brush = textBrush;
                appearance.Font = font;
                PdfStringLayoutOptions layout = new PdfStringLayoutOptions();
                layout.X = left + InnerMargins.Left + leftBorderWidth;
                layout.Y = top + InnerMargins.Top + topBorderWidth;
                // UncheckNode's result for this cell index selects the horizontal text alignment.
                Mivoza.Pdf.Graphics.PdfGraphicAlign horizontalAlign = UncheckNode(cellIndex);
                switch (horizontalAlign)
                {
                    case Mivoza.Pdf.Graphics.PdfGraphicAlign.Near:
                        layout.HorizontalAlign = PdfStringHorizontalAlign.Left;
                        break;
                    case Mivoza.Pdf.Graphics.PdfGraphicAlign.Center:
                        layout.HorizontalAlign = PdfStringHorizontalAlign.Center;
                        // A single line is anchored at the cell's middle and aligned to it: left
                        // 10 and width 200 give x 110. Wrapped text keeps the left origin and is
                        // centered within the box width set below.
                        if (!isMultiline)
                        {
                            layout.X = left + width / 2;
                        }
                        break;
                    case Mivoza.Pdf.Graphics.PdfGraphicAlign.Far:
                        layout.HorizontalAlign = PdfStringHorizontalAlign.Right;
                        if (!isMultiline)
                        {
                            // A single line is anchored at the inner right edge and right-aligned
                            // to it.
                            layout.X = left + width - InnerMargins.Right - rightBorderWidth;
                        }
                        break;
                }

                Mivoza.Pdf.Graphics.PdfGraphicAlign verticalAlign = GetVerticalAlign(cellIndex);
                switch (verticalAlign)
                {
                    case Mivoza.Pdf.Graphics.PdfGraphicAlign.Near:
                        layout.VerticalAlign = PdfStringVerticalAlign.Top;
                        break;
                    case Mivoza.Pdf.Graphics.PdfGraphicAlign.Center:
                        layout.VerticalAlign = PdfStringVerticalAlign.Middle;
                        if (!isMultiline)
                        {
                            // Single-line vertical centering anchors at the middle of the full
                            // cell height, ignoring margins.
                            layout.Y = top + height / 2;
                        }
                        break;
                    case Mivoza.Pdf.Graphics.PdfGraphicAlign.Far:
                        layout.VerticalAlign = PdfStringVerticalAlign.Bottom;
                        if (!isMultiline)
                        {
                            // The anchor is at the inner bottom edge: top 0, height 30, margin 2
                            // and half pen 0.5 give y 27.5.
                            layout.Y = top + height - InnerMargins.Bottom - bottomBorderWidth;
                        }
                        break;
                }
                // Only wrapped text gets a layout box, sized to the cell minus margins and half
                // pens, along with the long-word wrap setting.
                if (isMultiline)
                {
                    layout.Width = width - InnerMargins.Left - InnerMargins.Right - leftBorderWidth - rightBorderWidth;
                    layout.Height = height - InnerMargins.Top - InnerMargins.Bottom - topBorderWidth - bottomBorderWidth;
                    layout.ForceLongWordsWrap = forceLongWordsWrap;
                }
                graphics.DrawString(text, appearance, layout);
            }
        }
    }
}
