/*
 * Fills a path onto a rendering surface by scan conversion, grouping subsample X coordinates 17 to
 * a pixel column and subsample rows 15 to a pixel row. ScanConvert walks subsample rows from the
 * first edge's start row and lets the PathEdgeBuilder take in and retire edges around each row. It
 * passes each row's crossings to a nonzero or even-odd accumulator, which stores per-column
 * deltas. ToCoverage prefix-sums those deltas into coverage bytes, and DrawRow composites each
 * finished pixel row. One accumulator and one coverage buffer are reused for every row.
 */
using System;
using System.Linq;

namespace Mivoza.Pdf.Render.NetStandard
{
    internal class PathScanConverter
    {
        /// <summary>
        /// Private, so the class is used only through its static members.
        /// </summary>
        private PathScanConverter()
        { }

        /// <summary>
        /// Forwards every argument unchanged to ScanConvert.
        /// </summary>
        internal static void Fill(PathEdgeBuilder path, Mivoza.Pdf.Graphics.PdfFillMode fillMode, Mivoza.Pdf.Rendering.Core.BoundingBox clip, Mivoza.Pdf.Rendering.RenderingSurfaces.PdfRenderingSurface surface, byte[] mask, bool fillSolid)
        {
            ScanConvert(path, fillMode, clip, surface, mask, fillSolid);
        }

        internal static void ScanConvert(PathEdgeBuilder path, Mivoza.Pdf.Graphics.PdfFillMode fillMode, Mivoza.Pdf.Rendering.Core.BoundingBox clip, Mivoza.Pdf.Rendering.RenderingSurfaces.PdfRenderingSurface surface, byte[] mask, bool fillSolid)
        {
            int pixelRow; // current reference Y coordinate
            int subsampleRow;
            byte[] scratch = new byte[65536];

            // Floor division, so negative coordinates round down: X1 = -1 gives (-1 - 16) / 17 =
            // -1, not 0.
            var firstColumn = path.subsampleBox.X1 < 0 ? (path.subsampleBox.X1 - (17) + 1) / (17) : path.subsampleBox.X1 / (17);
            var endColumn = (path.subsampleBox.X2 < 0 ? (path.subsampleBox.X2 - (17) + 1) / (17) : path.subsampleBox.X2 / (17)) + 1;

            // The accumulators subtract this subsample X so crossings index the arrays from zero.
            var firstSubsample = (firstColumn * 17);

            // Column of the clip's left edge inside the accumulation arrays, counted from firstColumn.
            var clipOffset = clip.X1 - firstColumn; // offset in accumulation array
            var clipWidth = clip.X2 - clip.X1;

            // An empty edge list returns before any buffer is allocated or row drawn.
            if (path.edges.Count == 0)
            {
                return;
            }

            // Sized one past the column span, because a span ending in the last column writes its
            // closing delta at k + 1.
            byte[] coverage = new byte[endColumn - firstColumn + 1];
            int[] accumulator = new int[endColumn - firstColumn + 1];

            var nextEdge = 0;

            subsampleRow = path.edges[0].startRow;
            // Starting at the first edge's pixel row keeps the first pass from flushing an empty
            // row.
            pixelRow = subsampleRow < 0 ? (subsampleRow - (15) + 1) / (15) : subsampleRow / (15);

            // Runs while edges are active or edges remain to be activated; subsampleRow steps one
            // subsample row at a time.
            while (path.crossings.Count > 0 || nextEdge < path.edges.Count)
            {
                int subsamplePixelRow = subsampleRow < 0 ? (subsampleRow - (15) + 1) / (15) : subsampleRow / (15);
                // Flushes only on a pixel-row change inside the clip's Y range; the prefix sum
                // runs over clipOffset + clipWidth columns, but only the part from clipOffset is
                // drawn.
                if (subsamplePixelRow != pixelRow
                    && pixelRow >= clip.Y1
                    && pixelRow < clip.Y2)
                {
                    ToCoverage(coverage, accumulator, clipOffset + clipWidth, fillSolid);
                    DrawRow(surface, (firstColumn) + clipOffset, pixelRow, coverage, clipOffset, clipWidth, mask, scratch);
                    // Accumulation adds to existing values, so without this clear, coverage would
                    // carry into the next pixel row.
                    System.Array.Clear(accumulator, 0, clipOffset + clipWidth);
                }

                pixelRow = subsamplePixelRow;

                // nextEdge is passed by reference, so BeginRow can advance it.
                path.BeginRow(subsampleRow, ref nextEdge);

                // Rows outside the clip still go through BeginRow and EndRow, but nothing is
                // accumulated.
                if (pixelRow >= clip.Y1 && pixelRow < clip.Y2)
                {
                    if (fillMode == Mivoza.Pdf.Graphics.PdfFillMode.EvenOdd)
                    {
                        AccumulateEvenOdd(path, accumulator, firstSubsample);
                    }
                    else
                    {
                        AccumulateNonZero(path, accumulator, firstSubsample);
                    }
                }

                path.EndRow();

                // With no active crossings, the loop jumps to the next edge's start row instead of
                // stepping through empty rows.
                if (path.crossings.Count > 0)
                {
                    subsampleRow++;
                }
                else if (nextEdge < path.edges.Count)
                {
                    subsampleRow = path.edges[nextEdge].startRow;
                }
            }

            // The loop flushes only on a row change, so the last pixel row is drawn here.
            if (pixelRow >= clip.Y1 && pixelRow < clip.Y2)
            {
                ToCoverage(coverage, accumulator, clipOffset + clipWidth, fillSolid);
                DrawRow(surface, (firstColumn) + clipOffset, pixelRow, coverage, clipOffset, clipWidth, mask, scratch);
            }
        }

        /// <summary>
        /// A span opens at the crossing that moves winding away from zero and closes at the one
        /// that returns it to zero. Crossings inside the span only update winding.
        /// </summary>
        internal static void AccumulateNonZero(PathEdgeBuilder path, int[] accumulator, int offset)
        {
            int lv_ti;
            int e1x = 0;
            var winding = 0;
            int i, j, k, w;

            for (lv_ti = 0; lv_ti < path.crossings.Count; lv_ti++)
            {
                if (winding == 0)
                {
                    if (winding + path.crossings[lv_ti].direction != 0)
                    {
                        e1x = path.crossings[lv_ti].x;
                    }
                }
                if (winding != 0)
                {
                    if (winding + path.crossings[lv_ti].direction == 0)
                    {
                        var y1 = e1x - offset;
                        var y2 = path.crossings[lv_ti].x - offset;
                        if (y1 != y2)
                        {
                            // Example: y1 = 5 and y2 = 40 give i = 0, j = 5, k = 2, w = 6, which
                            // add 12, 5, -11 and -6 to columns 0 to 3. Their prefix sums are 12,
                            // 17, 6 and 0 covered subsamples.
                            i = y1 / 17;
                            j = y1 % 17;
                            k = y2 / 17;
                            w = y2 % 17;
                            if (i == k)
                            {
                                accumulator[i] += (w - j);
                                accumulator[i + 1] += (j - w);
                            }
                            else
                            {
                                accumulator[i] += (17 - j);
                                accumulator[i + 1] += j;
                                accumulator[k] += (w - 17);
                                accumulator[k + 1] += -w;
                            }
                        }
                    }
                }
                winding += path.crossings[lv_ti].direction;
            }
        }

        /// <summary>
        /// Pairs crossings in order, whatever their direction: each odd crossing opens a span and
        /// the next one closes it.
        /// </summary>
        internal static void AccumulateEvenOdd(PathEdgeBuilder path, int[] accumulator, int offset)
        {
            int lv_ti;
            int e1x = 0;
            bool inside = false;
            int i, j, k, w;

            for (lv_ti = 0; lv_ti < path.crossings.Count; lv_ti++)
            {
                if (inside == false)
                {
                    e1x = path.crossings[lv_ti].x;
                }
                else
                {
                    var y1 = e1x - offset;
                    var y2 = path.crossings[lv_ti].x - offset;
                    if (y1 != y2)
                    {
                        i = y1 / 17;
                        j = y1 % 17;
                        k = y2 / 17;
                        w = y2 % 17;
                        if (i == k)
                        {
                            accumulator[i] += (w - j);
                            accumulator[i + 1] += (j - w);
                        }
                        else
                        {
                            accumulator[i] += (17 - j);
                            accumulator[i + 1] += j;
                            accumulator[k] += (w - 17);
                            accumulator[k + 1] += -w;
                        }
                    }
                }
                inside = !inside;
            }
        }

        /// <summary>
        /// The running sum gives each column's covered subsamples over the pixel row's subsample
        /// rows. At most 17 per column on each of 15 rows makes a full column 255. fillSolid
        /// ignores the accumulator and writes 255 everywhere.
        /// </summary>
        internal static void ToCoverage(byte[] row, int[] accumulator, int width, bool fillSolid)
        {
            int t_total = 0, t_indexer = 0, t_shifter = 0;
            if (fillSolid)
            {
                while ((width--) > 0) { row[t_shifter++] = 255; }
                return;
            }

            while ((width--) > 0)
            {
                t_total += accumulator[t_indexer++];
                row[t_shifter++] = unchecked((byte)t_total);
            }
        }

        /// <summary>
        /// With a mask, the row goes to Compositor.FillRow with the surface's channel count.
        /// Otherwise it goes to CompositeRow with the constants 1 and 255 and the scratch buffer.
        /// </summary>
        internal static void DrawRow(Mivoza.Pdf.Rendering.RenderingSurfaces.PdfRenderingSurface surface, int x, int y, byte[] row, int rowOffset, int width, byte[] mask, byte[] buffer)
        {
            if (mask != null)
            {
                Compositor.FillRow(surface, x, y, row, rowOffset, surface.ChannelCount, width, mask);
            }
            else
            {
                Compositor.CompositeRow(surface, x, y, row, rowOffset, 1, width, 255, buffer);
            }
        }
    }
}
