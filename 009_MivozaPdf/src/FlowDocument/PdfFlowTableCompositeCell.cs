/*
 * A table cell that holds a list of flow content blocks stacked top to bottom. It reports its
 * height for a given width, splits itself into a fitting part and a remainder when a row crosses a
 * height limit, and draws its background, borders and blocks. Each of the three layout paths first
 * takes half of each border pen's width and the inner margins away from the cell's box, then works
 * in the space that is left. GetHeight caches its result in base-class fields, and DrawContent
 * calls it for vertical alignment.
 */
namespace Mivoza.Pdf.FlowDocument
{
    public class PdfFlowTableCompositeCell : PdfFlowTableCell
    {
        /// <summary>
        /// Block list, in drawing order; it is created empty by the constructor and exposed through
        /// Content.
        /// </summary>
        private PdfFlowContentCollection contents;
        public PdfFlowTableCompositeCell()
        {
            contents = new PdfFlowContentCollection();
        }

        /// <summary>
        /// Keeps the formatting, spans and the content blocks in their existing order. BordersSet
        /// is taken only when the source has borders. HorizontalAlignSet and VerticalAlignSet are always
        /// reset to false.
        /// </summary>
        public PdfFlowTableCompositeCell(PdfFlowTableCompositeCell source)
            : this()
        {
            Background = source.Background;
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

            // Adds the same block objects rather than copies, so the source and the new cell share
            // them.
            for (int a = 0; a < source.contents.Count; a++)
            {
                contents.Add(source.contents[a]);
            }
        }

        public PdfFlowContentCollection Content
        {
            get
            {
                return contents;
            }
        }

        internal override PdfFlowTableCell Copy()
        {
            return new PdfFlowTableCompositeCell(this);
        }

        internal override PdfFlowTableCell CopyWithoutContent()
        {
            // Copying and then clearing empties only the new cell's collection; the source keeps
            // its blocks.
            PdfFlowTableCompositeCell resultCell = Copy() as PdfFlowTableCompositeCell;
            resultCell.contents.Clear();
            return resultCell;
        }

        internal override double GetHeight(double width)
        {
            // The result is cached by width, so a repeat call with the same width returns the
            // stored height without laying the blocks out again.
            if (widthForCellHeight != width)
            {
                widthForCellHeight = width;
                cellHeight = 0;
                var borderTop = GetTopPen();
                double borderTopWidth = borderTop == null ? 0 : borderTop.Width / 2;
                // Only the sum of the left and right pen halves is used, so which pen goes into
                // which local does not change the result.
                var borderLeft = GetRightPen();
                double borderLeftWidth = borderLeft == null ? 0 : borderLeft.Width / 2;
                var borderBottom = GetBottomPen();
                double borderBottomWidth = borderBottom == null ? 0 : borderBottom.Width / 2;
                var borderRight = GetLeftPen();
                double borderRightWidth = borderRight == null ? 0 : borderRight.Width / 2;
                // The height is both margins plus the top and bottom pen halves, plus each block's
                // height at the inner width; for example, margins of 5 and 5, pens of width 2 and
                // two blocks of 30 and 40 give 5+5+1+1+30+40 = 82.
                cellHeight += (InnerMargins.Top + InnerMargins.Bottom + borderTopWidth + borderBottomWidth);
                double windowWidth = width - InnerMargins.Left - InnerMargins.Right - borderRightWidth - borderLeftWidth;
                for (int a = 0; a < contents.Count; a++)
                {
                    contents[a].BeginLayout();
                    cellHeight += contents[a].GetContentHeight(windowWidth);
                }
            }
            return cellHeight;
        }

        /// <summary>
        /// Returns two cells: the first holds what fits within height and the second holds the
        /// remainder.
        /// </summary>
        internal override PdfFlowTableCell[] Split(double width, double height)
        {
            PdfFlowTableCompositeCell resultCell = null;
            PdfFlowTableCompositeCell resultCell_ = this;
            var borderTop = GetTopPen();
            double borderTopWidth = borderTop == null ? 0 : borderTop.Width / 2;
            var borderLeft = GetBottomPen();
            double borderLeftWidth = borderLeft == null ? 0 : borderLeft.Width / 2;
            var borderBottom = GetLeftPen();
            double borderBottomWidth = borderBottom == null ? 0 : borderBottom.Width / 2;
            var borderRight = GetRightPen();
            double borderRightWidth = borderRight == null ? 0 : borderRight.Width / 2;
            // The width loses both margins and half of the left and right pens. The height loses
            // the top margin and half of the top and bottom pens, but not the bottom margin; the
            // first part's bottom margin is set to zero below.
            double windowWidth = width - InnerMargins.Left - InnerMargins.Right - borderBottomWidth - borderRightWidth;
            double windowHeight = height - InnerMargins.Top - borderTopWidth - borderLeftWidth;
            double treeHeight = 0;
            double contentHeight = 0;
            int a = 0;
            // The loop stops at the first block that would overflow, so a is that block's index,
            // or Count if all fit; for example, with 100 of space and blocks of 40, 50 and 30, the
            // loop stops at a = 2 with treeHeight 90, leaving 10 for the split.
            for (a = 0; a < contents.Count; a++)
            {
                contentHeight = contents[a].GetContentHeight(windowWidth);
                if (treeHeight + contentHeight > windowHeight) break;
                treeHeight += contentHeight;
            }
            // When the margins and borders alone exceed the space, the first part is an empty,
            // suppressed copy and the whole cell is carried on.
            if (windowHeight < 0)
            {
                resultCell = (PdfFlowTableCompositeCell)CopyWithoutContent();
                resultCell.Suppressed = true;
                resultCell_ = this;
            }
            else
            {
                if (a < contents.Count)
                {
                    PdfFlowContent[] managerContents = contents[a].Split(windowWidth, windowHeight - treeHeight);
                    // If not even part of the first block fits, the split is treated in the same
                    // way as the no-room case.
                    if (managerContents[0] == null && a == 0)
                    {
                        resultCell = (PdfFlowTableCompositeCell)CopyWithoutContent();
                        resultCell.Suppressed = true;
                        resultCell_ = this;
                    }
                    else
                    {
                        resultCell = (PdfFlowTableCompositeCell)CopyWithoutContent();
                        // The margin between the two parts is dropped, so the first part has no
                        // bottom margin and the remainder has no top margin.
                        resultCell.InnerMargins.Bottom = 0;
                        resultCell_ = (PdfFlowTableCompositeCell)CopyWithoutContent();
                        resultCell_.InnerMargins.Top = 0;
                        // The first part gets the blocks that fit plus the leading piece of the
                        // split block; the remainder gets its trailing piece and all later blocks.
                        for (int b = 0; b < a; b++)
                        {
                            resultCell.Content.Add(contents[b]);
                        }
                        if (managerContents[0] != null)
                        {
                            resultCell.Content.Add(managerContents[0]);
                        }
                        if (managerContents[1] != null)
                        {
                            resultCell_.Content.Add(managerContents[1]);
                        }
                        for (int b = a + 1; b < contents.Count; b++)
                        {
                            resultCell_.Content.Add(contents[b]);
                        }
                    }
                }
                else
                {
                    // When every block fits, the first part is a full copy and the remainder is an
                    // empty copy.
                    resultCell = (PdfFlowTableCompositeCell)Copy();
                    resultCell.InnerMargins.Bottom = 0;
                    resultCell_ = (PdfFlowTableCompositeCell)CopyWithoutContent();
                }
            }
            return new PdfFlowTableCell[] { resultCell, resultCell_ };
        }

        internal override void DrawContent(Graphics.PdfGraphics graphics, int index, double left, double top, double width, double height)
        {
            DrawBackground(graphics, index, left, top, width, height);
            var borderTop = GetTopPen();
            double borderTopWidth = borderTop == null ? 0 : borderTop.Width / 2;
            var borderLeft = GetRightPen();
            double borderLeftWidth = borderLeft == null ? 0 : borderLeft.Width / 2;
            var borderBottom = GetBottomPen();
            double borderBottomWidth = borderBottom == null ? 0 : borderBottom.Width / 2;
            var borderRight = GetLeftPen();
            double borderRightWidth = borderRight == null ? 0 : borderRight.Width / 2;
            double windowWidth = width - InnerMargins.Left - InnerMargins.Right - borderRightWidth - borderLeftWidth;
            double windowHeight = height - InnerMargins.Top - InnerMargins.Bottom - borderTopWidth - borderBottomWidth;
            // Borders are drawn before the blocks, so the content is painted over them.
            DrawBorders(graphics, borderTop, borderLeft, borderBottom, borderRight, left, top, width, height);
            var contentLeft = left + InnerMargins.Left + borderRightWidth;
            var contentTop = top + InnerMargins.Top + borderTopWidth;
            switch (VerticalAlign)
            {
                case Graphics.PdfGraphicAlign.Center:
                    // GetHeight already includes the margins and pen halves, so the free space is
                    // centred and the top inset is added back. For example, height 200, content
                    // height 120, margin 5 and pen half 1 give top + 40 + 6; Far gives top + 80 +
                    // 6.
                    contentTop = top + (height - GetHeight(width)) / 2 + InnerMargins.Top + borderTopWidth;
                    break;
                case Graphics.PdfGraphicAlign.Far:
                    contentTop = top + height - GetHeight(width) + InnerMargins.Top + borderTopWidth;
                    break;
            }
            double contentHeight = 0;
            // LayoutNext fills these three rectangles and contentHeight for each block; the first
            // starts at the cell's corner with zero size.
            Graphics.PdfVisualRectangle[] rectangles = new Graphics.PdfVisualRectangle[] { new Graphics.PdfVisualRectangle(left, top, 0, 0),
                    new Graphics.PdfVisualRectangle(), new Graphics.PdfVisualRectangle() };
            for (int a = 0; a < contents.Count; a++)
            {
                // Reset for each block, so one block's alignment shift does not carry into the
                // next.
                contentLeft = left + InnerMargins.Left + borderRightWidth;
                contents[a].BeginLayout();
                int result = contents[a].LayoutNext(contentLeft, contentTop, windowWidth, windowHeight, rectangles, ref contentHeight);
                // Cell-level horizontal alignment only moves blocks that are themselves
                // Near-aligned, and it centres rectangles[2]'s width across the full cell width;
                // for example, width 200 and a rectangle 80 wide give left + 60.
                if (contents[a].GetHorizontalAlign() == Graphics.PdfGraphicAlign.Near)
                {
                    switch (HorizontalAlign)
                    {
                        case Graphics.PdfGraphicAlign.Center:
                            contentLeft = left + (width - rectangles[2].Width) / 2;
                            break;
                        case Graphics.PdfGraphicAlign.Far:
                            contentLeft = left + width - rectangles[2].Width;
                            break;
                    }
                    // All three rectangles are moved to the new left edge, with the block's outer
                    // margin and then its inner margin added.
                    rectangles[0].Left = contentLeft + contents[a].OuterMargins.Left;
                    rectangles[1].Left = contentLeft + contents[a].OuterMargins.Left + contents[a].InnerMargins.Left;
                    rectangles[2].Left = contentLeft;
                }
                contents[a].DrawLaidOutPart(graphics, contentLeft, contentTop, windowWidth, windowHeight, rectangles);
                // Blocks stack downward, each starting where the previous one's laid-out height
                // ended.
                contentTop += contentHeight;
            }
        }
    }
}
