/*
 * Sizes and draws a PDF form XObject inside a flow table cell, fitting it to the cell's content
 * width. GetHeight calls ComputeDrawSize, which sets drawSize for a column width. DrawContent
 * later reads that same drawSize to place the XObject, so the height has to be measured for the
 * width before the cell is drawn. Split never cuts the XObject: it returns two copies, one with
 * the content and one emptied and marked Suppressed, depending on whether the whole cell fits the
 * available height.
 */
namespace Mivoza.Pdf.FlowDocument
{
    public class PdfFlowTableFormXObjectCell : PdfFlowTableCell
    {
        private Mivoza.Pdf.Graphics.PdfFormXObject formXObject;
        private double formXObjectWidth;
        private double formXObjectHeight;
        /// <summary>
        /// Size the XObject is drawn at; written by ComputeDrawSize and read by GetHeight and
        /// DrawContent.
        /// </summary>
        private Mivoza.Pdf.Graphics.PdfSize drawSize;
        /// <summary>
        /// Width drawSize was last computed for; ComputeDrawSize does nothing while the width stays
        /// the same.
        /// </summary>
        private double lastAvailableWidth;
        public PdfFlowTableFormXObjectCell() : this((Mivoza.Pdf.Graphics.PdfFormXObject)null) { }

        public PdfFlowTableFormXObjectCell(Mivoza.Pdf.Graphics.PdfFormXObject content)
        {
            formXObject = content;
            drawSize = new Mivoza.Pdf.Graphics.PdfSize();
        }

        /// <summary>
        /// Copy constructor used by Copy and Split. Margins and borders are rebuilt from the
        /// source's through their own constructors, so Split can zero a margin on the new object.
        /// The alignment values are carried over but their Set flags are cleared.
        /// </summary>
        public PdfFlowTableFormXObjectCell(PdfFlowTableFormXObjectCell source)
        {
            formXObject = source.formXObject;
            formXObjectWidth = source.formXObjectWidth;
            formXObjectHeight = source.formXObjectHeight;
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
            // drawSize starts empty instead of taking the source's, so the copy gets its size from
            // its own ComputeDrawSize call.
            drawSize = new Mivoza.Pdf.Graphics.PdfSize();
            ColSpan = source.ColSpan;
            RowSpan = source.RowSpan;
        }

        internal override bool HasContent => false;

        /// <summary>
        /// Gets or sets PdfFormXObject to draw.
        /// </summary>
        public Mivoza.Pdf.Graphics.PdfFormXObject Content
        {
            get
            {
                return formXObject;
            }

            set
            {
                formXObject = value;
            }
        }

        /// <summary>
        /// Gets or sets PdfFormXObject width.
        /// PDF FormXObject width in content area.
        /// Set PdfFormXObject width to 0 to disable.
        /// Default value is 0.
        /// </summary>
        public double FormXObjectWidth
        {
            get
            {
                return formXObjectWidth;
            }

            set
            {
                // Negative values throw; 0 leaves this dimension to be derived in ComputeDrawSize.
                if (value < 0)
                {
                    throw new System.ArgumentOutOfRangeException("FormXObjectWidth");
                }

                formXObjectWidth = value;
            }
        }

        /// <summary>
        /// Gets or sets PdfFormXObject height.
        /// PDF FormXObject height in content area.
        /// Set PdfFormXObject height to 0 to disable.
        /// Default value is 0.
        /// </summary>
        public double FormXObjectHeight
        {
            get
            {
                return formXObjectHeight;
            }

            set
            {
                if (value < 0)
                {
                    throw new System.ArgumentOutOfRangeException("FormXObjectHeight");
                }

                formXObjectHeight = value;
            }
        }

        /// <summary>
        /// Content width is availableWidth minus the left and right inner margins and half border
        /// widths; for example 200 - 5 - 5 - 0.5 - 0.5 = 189.
        /// </summary>
        private void ComputeDrawSize(double availableWidth, double leftBorderWidth, double rightBorderWidth)
        {
            if (availableWidth != lastAvailableWidth)
            {
                lastAvailableWidth = availableWidth;
                double contentWidth = availableWidth - InnerMargins.Left - InnerMargins.Right - leftBorderWidth - rightBorderWidth;
                // With both sizes set, only the width is clamped and the height is kept, so the
                // proportions can change: 300 by 80 in 189 becomes 189 by 80.
                if (formXObjectWidth > 0 && formXObjectHeight > 0)
                {
                    drawSize = new Mivoza.Pdf.Graphics.PdfSize(formXObjectWidth > contentWidth ? contentWidth : formXObjectWidth, formXObjectHeight);
                }
                else if (formXObject != null)
                {
                    // With one size or none set, the XObject's own Width/Height ratio fills in the
                    // missing dimension. With no XObject and no full size, drawSize keeps its
                    // earlier value.
                    double aspectRatio = formXObject.Width / formXObject.Height;
                    if (formXObjectWidth > 0)
                    {
                        // Width only: the width is clamped and the height follows the ratio. A 100
                        // by 50 XObject (ratio 2) with width 300 in 189 gives 189 by 94.5.
                        drawSize = new Mivoza.Pdf.Graphics.PdfSize(formXObjectWidth > contentWidth ? contentWidth : formXObjectWidth, 0);
                        drawSize.Height = drawSize.Width / aspectRatio;
                    }
                    else if (formXObjectHeight > 0)
                    {
                        // Height only: the width follows the ratio and, if too wide, is clamped
                        // and the height recomputed. Height 120 gives width 240, which becomes 189
                        // by 94.5.
                        drawSize = new Mivoza.Pdf.Graphics.PdfSize(formXObjectHeight * aspectRatio, formXObjectHeight);
                        if (drawSize.Width > contentWidth)
                        {
                            drawSize.Width = contentWidth;
                            drawSize.Height = drawSize.Width / aspectRatio;
                        }
                    }
                    else
                    {
                        // Neither size set: the XObject fills the content width, so the 100 by 50
                        // example grows to 189 by 94.5.
                        drawSize = new Mivoza.Pdf.Graphics.PdfSize(contentWidth, contentWidth / aspectRatio);
                    }
                }
            }
        }

        internal override PdfFlowTableCell Copy()
        {
            return new PdfFlowTableFormXObjectCell(this);
        }

        /// <summary>
        /// Goes through Copy so margins, borders, spans and sizes are kept; only the XObject is
        /// dropped.
        /// </summary>
        internal override PdfFlowTableCell CopyWithoutContent()
        {
            PdfFlowTableFormXObjectCell cell = Copy() as PdfFlowTableFormXObjectCell;
            cell.formXObject = null;
            return cell;
        }

        /// <summary>
        /// Cached per width in the base fields widthForCellHeight and cellHeight. A drawn height of
        /// 94.5, margins 5 and 5 and pens of width 1 give 94.5 + 10 + 0.5 + 0.5 = 105.5.
        /// </summary>
        internal override double GetHeight(double width)
        {
            if (widthForCellHeight != width)
            {
                widthForCellHeight = width;
                cellHeight = 0;
                // Only half of each pen's width is counted inside the cell, the same amount
                // DrawContent uses for placement.
                double topBorderWidth = GetTopPen() != null ? GetTopPen().Width / 2 : 0;
                double rightBorderWidth = GetRightPen() != null ? GetRightPen().Width / 2 : 0;
                double bottomBorderWidth = GetBottomPen() != null ? GetBottomPen().Width / 2 : 0;
                double leftBorderWidth = GetLeftPen() != null ? GetLeftPen().Width / 2 : 0;
                ComputeDrawSize(width, leftBorderWidth, rightBorderWidth);
                cellHeight = drawSize.Height + InnerMargins.Top + InnerMargins.Bottom + topBorderWidth + bottomBorderWidth;
            }
            return cellHeight;
        }

        /// <summary>
        /// The full content stays in the first part only when the whole height is strictly less
        /// than availableHeight. Otherwise it moves entirely to the second part. The first part
        /// loses its bottom margin and the second its top margin.
        /// </summary>
        internal override PdfFlowTableCell[] Split(double width, double availableHeight)
        {
            PdfFlowTableFormXObjectCell cell = null;
            PdfFlowTableFormXObjectCell cell2 = this;
            if (GetHeight(width) < availableHeight)
            {
                cell = new PdfFlowTableFormXObjectCell(this);
                cell.InnerMargins.Bottom = 0;
                cell.ColSpan = ColSpan;
                cell.RowSpan = RowSpan;
                cell2 = new PdfFlowTableFormXObjectCell(this);
                cell2.formXObject = null;
                cell2.InnerMargins.Top = 0;
                cell2.ColSpan = ColSpan;
                cell2.RowSpan = RowSpan;
                cell2.Suppressed = true;
            }
            else
            {
                cell = new PdfFlowTableFormXObjectCell(this);
                cell.formXObject = null;
                cell.InnerMargins.Bottom = 0;
                cell.ColSpan = ColSpan;
                cell.RowSpan = RowSpan;
                cell.Suppressed = true;
                cell2 = new PdfFlowTableFormXObjectCell(this);
                cell2.InnerMargins.Top = 0;
                cell2.ColSpan = ColSpan;
                cell2.RowSpan = RowSpan;
            }

            return new PdfFlowTableCell[] { cell, cell2 };
        }

        internal override void DrawContent(Mivoza.Pdf.Graphics.PdfGraphics graphics, int cellIndex, double left, double top, double width, double height)
        {
            DrawBackground(graphics, cellIndex, left, top, width, height);
            double topBorderWidth = GetTopPen() != null ? GetTopPen().Width / 2 : 0;
            double rightBorderWidth = GetRightPen() != null ? GetRightPen().Width / 2 : 0;
            double bottomBorderWidth = GetBottomPen() != null ? GetBottomPen().Width / 2 : 0;
            double leftBorderWidth = GetLeftPen() != null ? GetLeftPen().Width / 2 : 0;
            DrawBorders(graphics, GetTopPen(), GetRightPen(), GetBottomPen(), GetLeftPen(), left, top, width, height);
            if (formXObject != null)
            {
                // Near alignment, and any value not matched below, start the XObject at the inner
                // top-left corner.
                double x = left + InnerMargins.Left + leftBorderWidth;
                double y = top + InnerMargins.Top + topBorderWidth;
                // The result of UncheckNode for this cell index picks the horizontal position.
                Mivoza.Pdf.Graphics.PdfGraphicAlign horizontalAlign = UncheckNode(cellIndex);

                switch (horizontalAlign)
                {
                    // Center uses the full cell width and ignores margins and borders: left 10,
                    // width 200 and drawn width 100 give x 60.
                    case Mivoza.Pdf.Graphics.PdfGraphicAlign.Center:
                        x = left + width / 2 - drawSize.Width / 2;
                        break;
                    // Far aligns to the inner right edge: with right margin 5 and half border 0.5,
                    // the same numbers give x 104.5.
                    case Mivoza.Pdf.Graphics.PdfGraphicAlign.Far:
                        x = left + width - InnerMargins.Right - rightBorderWidth - drawSize.Width;
                        break;
                }

                Mivoza.Pdf.Graphics.PdfGraphicAlign verticalAlign = GetVerticalAlign(cellIndex);

                switch (verticalAlign)
                {
                    case Mivoza.Pdf.Graphics.PdfGraphicAlign.Center:
                        // Vertical centering likewise uses the full cell height.
                        y = top + height / 2 - drawSize.Height / 2;
                        break;
                    case Mivoza.Pdf.Graphics.PdfGraphicAlign.Far:
                        y = top + height - InnerMargins.Bottom - bottomBorderWidth - drawSize.Height;
                        break;
                }
                // The size used is drawSize from the last measured width, not the width passed
                // here.
                graphics.DrawFormXObject(formXObject, x, y, drawSize.Width, drawSize.Height);
            }
        }
    }
}
