using System;
using System.Collections.Generic;
using System.IO;
using Mivoza.Pdf.Core;
using Mivoza.Pdf.Core.Cos;
using Mivoza.Pdf.Graphics.FormattedContent;
using Mivoza.Pdf.NetStandard;

namespace Mivoza.Pdf.Graphics
{
    /// <summary>
    /// Draws on a page, form XObject, pattern cell or glyph: writes content stream operators and
    /// names the fonts, images, forms and colour spaces in the container's resources. Coordinates
    /// are visual: points from the top left corner, y going down.
    /// </summary>
    public class PdfGraphics
    {
        private PdfContentStreamContainer container;
        private PdfCosStream contentStream;
        private PdfGraphicsState graphicsState = new PdfGraphicsState();
        private Stack<PdfGraphicsState> savedStates = new Stack<PdfGraphicsState>();

        internal PdfGraphics(PdfContentStreamContainer container)
        {
            this.container = container;
        }

        /// <summary>
        /// The content stream the operators are written to.
        /// </summary>
        internal PdfCosStream ContentStream
        {
            get { return contentStream; }
            set { contentStream = value; }
        }

        /// <summary>
        /// The container whose resources name what is drawn.
        /// </summary>
        internal PdfContentStreamContainer Container
        {
            get { return container; }
        }

        /// <summary>
        /// Gets the graphics state as the content written so far leaves it.
        /// </summary>
        public PdfGraphicsState GraphicsState
        {
            get { return graphicsState; }
        }

        private Stream Output
        {
            get
            {
                if (contentStream.InternalStream == null)
                {
                    contentStream.InternalStream = new PdfBlockStream();
                }
                return contentStream.InternalStream;
            }
        }

        /// <summary>
        /// Removes everything drawn so far.
        /// </summary>
        internal void ClearContent()
        {
            contentStream.InternalStream = new PdfBlockStream();
            contentStream.RemoveKey("/Filter");
        }

        /// <summary>
        /// Compresses the content written so far with the Flate filter; nothing can be drawn after.
        /// </summary>
        public void CompressAndClose()
        {
            if (contentStream.InternalStream == null || contentStream[PdfNames.Filter] != null)
            {
                return;
            }
            contentStream.InternalStream = StreamFilters.FlateEncode(contentStream.InternalStream);
            contentStream[PdfNames.Filter] = PdfNames.FlateDecode;
        }

        #region Graphics state and transforms

        public void SaveGraphicsState()
        {
            savedStates.Push(new PdfGraphicsState(graphicsState));
            ContentStreamWriter.SaveGraphicsState(Output);
        }

        public void RestoreGraphicsState()
        {
            if (savedStates.Count > 0)
            {
                graphicsState = savedStates.Pop();
            }
            ContentStreamWriter.RestoreGraphicsState(Output);
        }

        public void TranslateTransform(double tx, double ty)
        {
            ContentStreamWriter.ConcatMatrix(Output, 1, 0, 0, 1, tx, ty);
        }

        public void ScaleTransform(double sx, double sy)
        {
            ContentStreamWriter.ConcatMatrix(Output, sx, 0, 0, sy, 0, 0);
        }

        /// <summary>
        /// Rotates the coordinate system by the angle in degrees (clockwise on the page, as y goes
        /// down).
        /// </summary>
        public void RotateTransform(double angle)
        {
            double radians = angle * Math.PI / 180;
            ContentStreamWriter.ConcatMatrix(Output, Math.Cos(radians), Math.Sin(radians), -Math.Sin(radians), Math.Cos(radians), 0, 0);
        }

        public void MultiplyTransform(double m11, double m12, double m21, double m22, double tx, double ty)
        {
            ContentStreamWriter.ConcatMatrix(Output, m11, m12, m21, m22, tx, ty);
        }

        /// <summary>
        /// Intersects the clipping area with the path (nonzero winding rule).
        /// </summary>
        public void SetClip(PdfPath path)
        {
            SetClip(path, PdfFillMode.NonZeroWinding);
        }

        public void SetClip(PdfPath path, PdfFillMode fillMode)
        {
            path.WriteTo(Output);
            if (fillMode == PdfFillMode.EvenOdd)
            {
                ContentStreamWriter.ClipEvenOdd(Output);
            }
            else
            {
                ContentStreamWriter.ClipNonZero(Output);
            }
        }

        /// <summary>
        /// Starts a marked content sequence with a property list.
        /// </summary>
        public void BeginMarkedContent(string tag, PdfCosDictionary properties)
        {
            if (properties == null)
            {
                ContentStreamWriter.BeginMarkedContent(Output, tag);
            }
            else
            {
                ContentStreamWriter.BeginMarkedContent(Output, tag, properties);
            }
        }

        public void EndMarkedContent()
        {
            ContentStreamWriter.EndMarkedContent(Output);
        }

        #endregion

        /// <summary>
        /// Sets the colours of pen and brush and paints the current path with them.
        /// </summary>
        private void Paint(PdfPen pen, PdfBrush brush, PdfFillMode fillMode, Action writePath)
        {
            if (pen == null && brush == null)
            {
                return;
            }
            graphicsState.WriteChanges(Output, pen, container);
            graphicsState.WriteChanges(Output, brush, container);
            writePath();
            bool evenOdd = fillMode == PdfFillMode.EvenOdd;
            if (pen != null && brush != null)
            {
                if (evenOdd)
                {
                    ContentStreamWriter.FillStrokeEvenOdd(Output);
                }
                else
                {
                    ContentStreamWriter.FillStroke(Output);
                }
            }
            else if (pen != null)
            {
                ContentStreamWriter.Stroke(Output);
            }
            else if (evenOdd)
            {
                ContentStreamWriter.FillEvenOdd(Output);
            }
            else
            {
                ContentStreamWriter.Fill(Output);
            }
        }

        #region Lines and shapes

        public void DrawLine(PdfPen pen, double x1, double y1, double x2, double y2)
        {
            Paint(pen, null, PdfFillMode.NonZeroWinding, () => ContentStreamWriter.Line(Output, x1, y1, x2, y2));
        }

        public void DrawLine(PdfPen pen, PdfPoint start, PdfPoint end)
        {
            DrawLine(pen, start.X, start.Y, end.X, end.Y);
        }

        public void DrawRectangle(PdfPen pen, double x, double y, double width, double height)
        {
            DrawRectangle(pen, null, x, y, width, height, 0);
        }

        public void DrawRectangle(PdfBrush brush, double x, double y, double width, double height)
        {
            DrawRectangle(null, brush, x, y, width, height, 0);
        }

        public void DrawRectangle(PdfPen pen, PdfBrush brush, double x, double y, double width, double height)
        {
            DrawRectangle(pen, brush, x, y, width, height, 0);
        }

        /// <summary>
        /// Draws a rectangle turned by the angle in degrees around its top left corner.
        /// </summary>
        public void DrawRectangle(PdfPen pen, PdfBrush brush, double x, double y, double width, double height, double angle)
        {
            Paint(pen, brush, PdfFillMode.NonZeroWinding, () => ContentStreamWriter.Rectangle(Output, x, y, width, height, angle));
        }

        /// <summary>
        /// Draws a rectangle with rounded corners; the radii are the corner ellipse width and
        /// height.
        /// </summary>
        public void DrawRoundRectangle(PdfPen pen, PdfBrush brush, double x, double y, double width, double height, double radiusX, double radiusY)
        {
            Paint(pen, brush, PdfFillMode.NonZeroWinding, () => ContentStreamWriter.RoundRectangle(Output, x, y, width, height, radiusX, radiusY, 0));
        }

        public void DrawEllipse(PdfPen pen, double x, double y, double width, double height)
        {
            DrawEllipse(pen, null, x, y, width, height);
        }

        public void DrawEllipse(PdfBrush brush, double x, double y, double width, double height)
        {
            DrawEllipse(null, brush, x, y, width, height);
        }

        /// <summary>
        /// Draws the ellipse that fits the rectangle.
        /// </summary>
        public void DrawEllipse(PdfPen pen, PdfBrush brush, double x, double y, double width, double height)
        {
            Paint(pen, brush, PdfFillMode.NonZeroWinding, () =>
            {
                ContentStreamWriter.Ellipse(Output, x, y, width, height, 0);
                ContentStreamWriter.ClosePath(Output);
            });
        }

        public void DrawPath(PdfPen pen, PdfPath path)
        {
            DrawPath(pen, null, path);
        }

        public void DrawPath(PdfBrush brush, PdfPath path)
        {
            DrawPath(null, brush, path);
        }

        public void DrawPath(PdfPen pen, PdfBrush brush, PdfPath path)
        {
            DrawPath(pen, brush, path, PdfFillMode.NonZeroWinding);
        }

        public void DrawPath(PdfPen pen, PdfBrush brush, PdfPath path, PdfFillMode fillMode)
        {
            Paint(pen, brush, fillMode, () => path.WriteTo(Output));
        }

        #endregion

        #region Images and forms

        /// <summary>
        /// Draws a barcode with its upper left corner at (x, y).
        /// </summary>
        /// <param name="barcode">The barcode to draw.</param>
        /// <param name="x">The X coordinate of the upper left corner.</param>
        /// <param name="y">The Y coordinate of the upper left corner.</param>
        public void DrawBarcode(PdfBarcode barcode, double x, double y)
        {
            if (barcode == null)
            {
                throw new ArgumentNullException(nameof(barcode));
            }

            barcode.TargetGraphics = this;
            barcode.Left = x;
            barcode.Top = y;
            barcode.Render();
        }

        public void DrawImage(PdfImage image, double x, double y, double width, double height)
        {
            DrawImage(image, x, y, width, height, 0, PdfFlipDirection.NoFlip);
        }

        /// <summary>
        /// Draws the image in the rectangle, turned by the angle in degrees around its top left
        /// corner.
        /// </summary>
        public void DrawImage(PdfImage image, double x, double y, double width, double height, double angle)
        {
            DrawImage(image, x, y, width, height, angle, PdfFlipDirection.NoFlip);
        }

        public void DrawImage(PdfImage image, double x, double y, double width, double height, double angle, PdfFlipDirection flip)
        {
            string name = container.GetXObjectName(image.CosDictionary);
            int horizontal = (flip & PdfFlipDirection.HorizontalFlip) != 0 ? -1 : 1;
            int vertical = (flip & PdfFlipDirection.VerticalFlip) != 0 ? -1 : 1;
            ContentStreamWriter.DrawImage(Output, name, x, y, width, height, angle, width, height, vertical, horizontal);
        }

        /// <summary>
        /// Draws the form XObject scaled into the rectangle.
        /// </summary>
        public void DrawFormXObject(PdfFormXObject form, double x, double y, double width, double height)
        {
            string name = container.GetXObjectName(form.CosDictionary);
            double formWidth = form.Width != 0 ? form.Width : 1;
            double formHeight = form.Height != 0 ? form.Height : 1;
            SaveGraphicsState();
            ContentStreamWriter.ConcatMatrix(Output, width / formWidth, 0, 0, -height / formHeight, x, y + height);
            PdfTokenWriter.WriteString(Output, name + " Do\n");
            RestoreGraphicsState();
        }

        #endregion

        #region Text

        /// <summary>
        /// Draws a line of text with its top left corner at x, y.
        /// </summary>
        public void DrawString(string text, PdfFont font, PdfBrush brush, double x, double y)
        {
            DrawString(text, font, null, brush, x, y, 0);
        }

        public void DrawString(string text, PdfFont font, PdfPen pen, PdfBrush brush, double x, double y)
        {
            DrawString(text, font, pen, brush, x, y, 0);
        }

        /// <summary>
        /// Draws a line of text with its top left corner at x, y, turned by the angle in degrees.
        /// </summary>
        public void DrawString(string text, PdfFont font, PdfPen pen, PdfBrush brush, double x, double y, double angle)
        {
            double left = x;
            double top = y;
            TextLayoutHelper.AlignAnchor(0, font, PdfStringHorizontalAlign.Left, PdfStringVerticalAlign.Top, ref left, ref top, angle);
            ShowText(text, font, pen, brush, left, top, angle);
        }

        /// <summary>
        /// Draws text laid out by the options: wrapped in the layout width, cut to the layout
        /// height and aligned to the anchor point or in the box.
        /// </summary>
        public void DrawString(string text, PdfStringAppearanceOptions appearance, PdfStringLayoutOptions layout)
        {
            PdfFont font = appearance.Font;
            List<string> lines = new List<string>();
            foreach (string paragraph in text.Replace("\r\n", "\n").Split('\n'))
            {
                if (layout.Width > 0 && paragraph.Length > 0)
                {
                    lines.AddRange(TextLayoutHelper.SplitIntoLines(paragraph, font, layout));
                }
                else
                {
                    lines.Add(paragraph);
                }
            }

            double baseline;
            lines = TextLayoutHelper.SelectLinesForHeight(lines, appearance, layout, out baseline);
            if (double.IsNaN(baseline))
            {
                return;
            }

            double lineStep = font.LineHeight + layout.LineSpacingAdjustment;
            for (int i = 0; i < lines.Count; i++)
            {
                string line = lines[i].TrimEnd(' ');
                double lineWidth = font.GetTextWidth(line);
                double dx;
                if (layout.Width > 0)
                {
                    dx = layout.HorizontalAlign == PdfStringHorizontalAlign.Center ? (layout.Width - lineWidth) / 2 :
                        layout.HorizontalAlign == PdfStringHorizontalAlign.Right ? layout.Width - lineWidth : 0;
                }
                else
                {
                    dx = layout.HorizontalAlign == PdfStringHorizontalAlign.Center ? -lineWidth / 2 :
                        layout.HorizontalAlign == PdfStringHorizontalAlign.Right ? -lineWidth : 0;
                }
                double left;
                double top;
                ContentStreamWriter.RotatePoint(layout.X, layout.Y, layout.X + dx, layout.Y + baseline + i * lineStep, layout.Rotation, out left, out top);
                ShowText(line, font, appearance.Pen, appearance.Brush, left, top, layout.Rotation);
            }
        }

        /// <summary>
        /// Draws formatted content as it was last wrapped, its top left corner at x, y: each line
        /// at the offset the wrap gave it, spaced as its paragraph says, each text block in its
        /// font and colour.
        /// </summary>
        public void DrawFormattedContent(PdfFormattedContent content, double x, double y)
        {
            WrappedLineCollection lines = content.Lines;
            if (lines == null)
            {
                content.Wrap(0);
                lines = content.Lines;
            }
            double top = y;
            for (int i = 0; i < lines.Count; i++)
            {
                WrappedLine line = lines[i];
                PdfFormattedParagraph paragraph = line.Paragraph;
                if (line.IsFirstLine)
                {
                    top += paragraph.SpacingBefore;
                }
                double lineHeight = line.Height;
                if (i > 0 && !line.IsFirstLine)
                {
                    if (paragraph.LineSpacingMode == PdfFormattedParagraphLineSpacing.Exact)
                    {
                        lineHeight = paragraph.LineSpacing;
                    }
                    else if (paragraph.LineSpacingMode == PdfFormattedParagraphLineSpacing.Multiple)
                    {
                        lineHeight = line.Height * paragraph.LineSpacing;
                    }
                }
                double baseline = top + lineHeight - line.Height + line.Ascent;
                double left = x + line.OffsetX;
                if (line.IsFirstLine && paragraph.Bullet != null)
                {
                    DrawBlock(paragraph.Bullet, left - paragraph.Bullet.Width, baseline);
                }
                for (int j = 0; j < line.Blocks.Count; j++)
                {
                    PdfFormattedBlock block = line.Blocks[j];
                    DrawBlock(block, left, baseline);
                    left += block.Width;
                }
                top += lineHeight;
                if (line.IsLastLine)
                {
                    top += paragraph.SpacingAfter;
                }
            }
        }

        private void DrawBlock(PdfFormattedBlock block, double x, double baseline)
        {
            PdfFormattedWord group = block as PdfFormattedWord;
            if (group != null)
            {
                foreach (PdfFormattedTextBlock part in group.TextBlocks)
                {
                    DrawBlock(part, x, baseline);
                    x += part.Width;
                }
                return;
            }
            PdfFormattedTextBlock textBlock = block as PdfFormattedTextBlock;
            if (textBlock == null || textBlock.Font == null || string.IsNullOrEmpty(textBlock.Text))
            {
                return;
            }
            if (textBlock.BackgroundColor != null)
            {
                DrawRectangle(textBlock.BackgroundColor, x, baseline - textBlock.Font.ScaledAscent + textBlock.BackgroundBaselineOffset, textBlock.Font.GetTextWidth(textBlock.Text), textBlock.Font.LineHeight);
            }
            PdfBrush brush = textBlock.TextColor ?? new PdfBrush(new PdfRgbColor(0, 0, 0));
            ShowText(textBlock.Text, textBlock.Font, null, brush, x, baseline, 0);
        }

        /// <summary>
        /// Writes one line of text with its baseline starting at x, y.
        /// </summary>
        private void ShowText(string text, PdfFont font, PdfPen pen, PdfBrush brush, double x, double y, double angle)
        {
            int mode = TextLayoutHelper.GetPaintMode(pen, brush);
            if (mode == 3 || string.IsNullOrEmpty(text))
            {
                return;
            }
            font.MarkUsedCharacters(text);
            string name = container.GetFontName(font);
            graphicsState.WriteChanges(Output, pen, container);
            graphicsState.WriteChanges(Output, brush, container);
            ContentStreamWriter.DrawText(Output, font.EncodePdfString(text), name, font.Size, mode, x, y, angle);
            if (font.Underline || font.Strikethrough)
            {
                PdfPen line = new PdfPen(brush != null ? brush.Color : pen.Color, font.Size / 15);
                double width = font.GetTextWidth(text);
                double offset = font.Underline ? font.Size / 10 : -font.StrikethroughOffset;
                double x2, y2, x1, y1;
                ContentStreamWriter.RotatePoint(x, y, x, y + offset, angle, out x1, out y1);
                ContentStreamWriter.RotatePoint(x, y, x + width, y + offset, angle, out x2, out y2);
                DrawLine(line, x1, y1, x2, y2);
            }
        }

        #endregion
    }
}
