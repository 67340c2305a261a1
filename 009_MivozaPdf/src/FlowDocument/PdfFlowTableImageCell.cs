/*
 * Sizes and draws a raster image in a flow table cell, scaling it within the cell's content width.
 * GetHeight runs ComputeDrawSize for a column width and caches the result, and DrawContent reuses
 * the drawSize set there to place the image. Split treats the image as one unit: it stays whole in
 * the first part or moves whole to the second, and the emptied part is marked Suppressed.
 */
namespace Mivoza.Pdf.FlowDocument
{
    public class PdfFlowTableImageCell : PdfFlowTableCell
    {
        private Mivoza.Pdf.Graphics.PdfImage image;
        private double imageWidth;
        private double imageHeight;
        /// <summary>
        /// Result of ComputeDrawSize, shared between measuring and drawing.
        /// </summary>
        private Mivoza.Pdf.Graphics.PdfSize drawSize;
        /// <summary>
        /// Starts at 0 and is updated whenever ComputeDrawSize runs for a new width.
        /// </summary>
        private double lastAvailableWidth;
        public PdfFlowTableImageCell() : this((Mivoza.Pdf.Graphics.PdfImage)null) { }

        public PdfFlowTableImageCell(Mivoza.Pdf.Graphics.PdfImage content)
        {
            image = content;
            drawSize = new Mivoza.Pdf.Graphics.PdfSize();
        }

        /// <summary>
        /// Copy constructor for Copy and Split. Unlike the form XObject cell, it also copies the
        /// source's drawSize, so a copy can be drawn at the source's size before it is measured.
        /// </summary>
        public PdfFlowTableImageCell(PdfFlowTableImageCell source)
        {
            image = source.image;
            imageWidth = source.ImageWidth;
            imageHeight = source.imageHeight;
            Background = source.Background;
            InnerMargins = new PdfFlowContentMargins(source.InnerMargins);
            if (source.Borders != null)
            {
                Borders = new PdfFlowContentBorders(source.Borders);
                BordersSet = source.BordersSet;
            }

            HorizontalAlign = source.HorizontalAlign;
            // Alignment values are kept while their Set flags are cleared.
            HorizontalAlignSet = false;
            VerticalAlign = source.VerticalAlign;
            VerticalAlignSet = false;
            drawSize = new Mivoza.Pdf.Graphics.PdfSize(source.drawSize.Width, source.drawSize.Height);
            ColSpan = source.ColSpan;
            RowSpan = source.RowSpan;
        }

        internal override bool HasContent => false;

        /// <summary>
        /// Gets or sets PdfImage to draw.
        /// </summary>
        public Mivoza.Pdf.Graphics.PdfImage Content
        {
            get
            {
                return image;
            }

            set
            {
                image = value;
            }
        }

        /// <summary>
        /// Gets or sets PdfImage width.
        /// PDF image width in content area.
        /// Set PdfImage width to 0 to disable.
        /// Default value is 0.
        /// </summary>
        public double ImageWidth
        {
            get
            {
                return imageWidth;
            }

            set
            {
                // Negative values throw; 0 means the size comes from the image's ratio or from the
                // content width.
                if (value < 0)
                    throw new System.ArgumentOutOfRangeException("ImageWidth");

                imageWidth = value;
            }
        }

        /// <summary>
        /// Gets or sets PdfImage height.
        /// PDF image height in content area.
        /// Set PdfImage height to 0 to disable.
        /// Default value is 0.
        /// </summary>
        public double ImageHeight
        {
            get
            {
                return imageHeight;
            }

            set
            {
                if (value < 0)
                    throw new System.ArgumentOutOfRangeException("ImageHeight");

                imageHeight = value;
            }
        }

        /// <summary>
        /// Available width less the inner margins and half the side pens gives the content width.
        /// For example, 150 - 4 - 4 - 1 - 1 = 140 with pens of width 2.
        /// </summary>
        private void ComputeDrawSize(double availableWidth, double leftBorderWidth, double rightBorderWidth)
        {
            if (availableWidth != lastAvailableWidth)
            {
                lastAvailableWidth = availableWidth;
                double contentWidth = availableWidth - InnerMargins.Left - InnerMargins.Right - leftBorderWidth - rightBorderWidth;
                // When both sizes are set, the width is clamped and the height is kept as given:
                // 160 by 50 in 140 becomes 140 by 50.
                if (imageWidth > 0 && imageHeight > 0)
                {
                    drawSize = new Mivoza.Pdf.Graphics.PdfSize(imageWidth > contentWidth ? contentWidth : imageWidth, imageHeight);
                }
                else if (image != null)
                {
                    // The casts keep the ratio in floating point whatever numeric type the image's
                    // Width and Height have. A 400 by 300 image gives 4/3.
                    double aspectRatio = (double)image.Width / (double)image.Height;
                    if (imageWidth > 0)
                    {
                        // Width only: 200 is clamped to 140 and the height follows the ratio,
                        // giving 105.
                        drawSize = new Mivoza.Pdf.Graphics.PdfSize(imageWidth > contentWidth ? contentWidth : imageWidth, 0);
                        drawSize.Height = drawSize.Width / aspectRatio;
                    }
                    else if (imageHeight > 0)
                    {
                        // Height only: height 90 gives width 120, which fits in 140, so 120 by 90.
                        // A wider result would be clamped and the height recomputed.
                        drawSize = new Mivoza.Pdf.Graphics.PdfSize(imageHeight * aspectRatio, imageHeight);
                        if (drawSize.Width > contentWidth)
                        {
                            drawSize.Width = contentWidth;
                            drawSize.Height = drawSize.Width / aspectRatio;
                        }
                    }
                    else
                    {
                        // No size set: the image fills the content width, so 140 by 105 in the
                        // example.
                        drawSize = new Mivoza.Pdf.Graphics.PdfSize(contentWidth, contentWidth / aspectRatio);
                    }
                }
            }
        }

        internal override PdfFlowTableCell Copy()
        {
            return new PdfFlowTableImageCell(this);
        }

        /// <summary>
        /// Copies styling and spans through Copy and drops only the image.
        /// </summary>
        internal override PdfFlowTableCell CopyWithoutContent()
        {
            PdfFlowTableImageCell cell = Copy() as PdfFlowTableImageCell;
            cell.image = null;
            return cell;
        }

        /// <summary>
        /// Recomputed only when the width changes. A drawn height of 105 plus margins 4 and 4 plus
        /// half pens 1 and 1 gives 115.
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
                ComputeDrawSize(width, leftBorderWidth, rightBorderWidth);
                cellHeight = drawSize.Height + InnerMargins.Top + InnerMargins.Bottom + topBorderWidth + bottomBorderWidth;
            }
            return cellHeight;
        }

        /// <summary>
        /// The image part stays on the current page only if the whole cell height is strictly below
        /// availableHeight. Otherwise it goes whole into the second part. The joining margins (the
        /// first part's bottom, the second's top) are zeroed.
        /// </summary>
        internal override PdfFlowTableCell[] Split(double width, double availableHeight)
        {
            PdfFlowTableImageCell cell = null;
            PdfFlowTableImageCell cell2 = this;
            if (GetHeight(width) < availableHeight)
            {
                cell = new PdfFlowTableImageCell(this);
                cell.InnerMargins.Bottom = 0;
                cell.ColSpan = ColSpan;
                cell.RowSpan = RowSpan;
                cell2 = new PdfFlowTableImageCell(this);
                cell2.image = null;
                cell2.InnerMargins.Top = 0;
                cell2.ColSpan = ColSpan;
                cell2.RowSpan = RowSpan;
                cell2.Suppressed = true;
            }
            else
            {
                cell = new PdfFlowTableImageCell(this);
                cell.image = null;
                cell.InnerMargins.Bottom = 0;
                cell.ColSpan = ColSpan;
                cell.RowSpan = RowSpan;
                cell.Suppressed = true;
                cell2 = new PdfFlowTableImageCell(this);
                cell2.InnerMargins.Top = 0;
                cell2.ColSpan = ColSpan;
                cell2.RowSpan = RowSpan;
            }

            return new PdfFlowTableCell[] { cell, cell2 };
        }

        /// <summary>
        /// Fills the background and draws borders over the whole cell box before placing the image.
        /// </summary>
        internal override void DrawContent(Mivoza.Pdf.Graphics.PdfGraphics graphics, int cellIndex, double left, double top, double width, double height)
        {
            DrawBackground(graphics, cellIndex, left, top, width, height);
            double topBorderWidth = GetTopPen() != null ? GetTopPen().Width / 2 : 0;
            double rightBorderWidth = GetRightPen() != null ? GetRightPen().Width / 2 : 0;
            double bottomBorderWidth = GetBottomPen() != null ? GetBottomPen().Width / 2 : 0;
            double leftBorderWidth = GetLeftPen() != null ? GetLeftPen().Width / 2 : 0;
            DrawBorders(graphics, GetTopPen(), GetRightPen(), GetBottomPen(), GetLeftPen(), left, top, width, height);
            if (image != null)
            {
                // Default start point, used for Near and any unmatched alignment, is the inner
                // top-left corner.
                double x = left + InnerMargins.Left + leftBorderWidth;
                double y = top + InnerMargins.Top + topBorderWidth;
                // UncheckNode's result for this cell index is used as the horizontal alignment.
                Mivoza.Pdf.Graphics.PdfGraphicAlign horizontalAlign = UncheckNode(cellIndex);

                switch (horizontalAlign)
                {
                    // Centered over the full cell width: left 20, width 150 and drawn width 120
                    // give x 35.
                    case Mivoza.Pdf.Graphics.PdfGraphicAlign.Center:
                        x = left + width / 2 - drawSize.Width / 2;
                        break;
                    // Far: 20 + 150 - 4 - 1 - 120 = 45, flush with the inner right edge.
                    case Mivoza.Pdf.Graphics.PdfGraphicAlign.Far:
                        x = left + width - InnerMargins.Right - rightBorderWidth - drawSize.Width;
                        break;
                }

                Mivoza.Pdf.Graphics.PdfGraphicAlign verticalAlign = GetVerticalAlign(cellIndex);

                switch (verticalAlign)
                {
                    case Mivoza.Pdf.Graphics.PdfGraphicAlign.Center:
                        // Centered over the full height: top 30, height 115 and drawn height 105
                        // give y 35.
                        y = top + height / 2 - drawSize.Height / 2;
                        break;
                    case Mivoza.Pdf.Graphics.PdfGraphicAlign.Far:
                        // Far with bottom margin 4 and half pen 1 gives 30 + 115 - 4 - 1 - 105 =
                        // 35.
                        y = top + height - InnerMargins.Bottom - bottomBorderWidth - drawSize.Height;
                        break;
                }

                graphics.DrawImage(image, x, y, drawSize.Width, drawSize.Height);
            }
        }
    }
}
