/*
 * Records drawing operations through the base render list builder and hands each newly recorded
 * batch straight to a tile renderer, so commands reach it as they arrive rather than after the
 * whole list is built. The builder and the renderer share the list through the base fields tail
 * and head. Tail marks the first command not yet sent, and moving it to head after a flush keeps
 * the next flush from sending those commands again. Each override that flushes calls the base
 * first, because a flush can only pass on what the base has appended.
 */
using System.ComponentModel;
using Mivoza.Pdf.Core;
using Mivoza.Pdf.Graphics;
using Mivoza.Pdf.Rendering;
using Mivoza.Pdf.Rendering.Core;
using Mivoza.Pdf.Rendering.Core.Fonts;

namespace Mivoza.Pdf.Render.NetStandard
{
    /// <summary>
    /// Builds the draw list and flushes after every recorded operation. Each override lets the base
    /// class record the operation, passes everything from tail onward to the tile renderer
    /// with the stored settings, then resets tail to head so the next operation
    /// starts a new batch.
    /// </summary>
    internal class FlushingRenderListBuilder : RenderListBuilder
    {
        /// <summary>
        /// Passed unchanged with every batch to the tile renderer.
        /// </summary>
        private PdfRendererSettings settings; 

        /// <summary>
        /// Target of every flush.
        /// </summary>
        private PdfTileRenderer tileRenderer; 

        /// <summary>
        /// Stores the renderer and settings that every later flush uses.
        /// </summary>
        internal FlushingRenderListBuilder(PdfTileRenderer renderer, PdfRendererSettings rendererSettings)
        {
            tileRenderer = renderer;
            settings = rendererSettings;
        }


        [EditorBrowsable(EditorBrowsableState.Never)]
        internal override void AddStrokePath(GraphicPath path, PdfRenderingGraphicsState state, PdfMatrix matrix)
        {
            base.AddStrokePath(path, state, matrix);
            // Runs after the base call, so the stroke just recorded is part of the batch starting
            // at tail.
            tileRenderer.ProcessCommands(this.tail, this.settings);
            // Without this reset, the next flush would start at the old tail and send this stroke
            // again.
            this.tail = this.head;
        }

        [EditorBrowsable(EditorBrowsableState.Never)]
        internal override void AddFillPath(GraphicPath path, PdfRenderingGraphicsState state, PdfMatrix matrix, PdfFillMode fillMode, bool isText)
        {
            base.AddFillPath(path, state, matrix, fillMode, isText);
            // Same three steps as AddStrokePath; fillMode and isText only reach the base
            // recording.
            this.tileRenderer.ProcessCommands(this.tail, this.settings);
            this.tail = this.head;
        }

        [EditorBrowsable(EditorBrowsableState.Never)]
        internal override void AddClipPath(GraphicPath path, PdfRenderingGraphicsState state, PdfMatrix matrix, PdfFillMode fillMode, bool isText)
        {
            base.AddClipPath(path, state, matrix, fillMode, isText);
            // Clips are flushed at once too, so the renderer receives a clip before any drawing
            // recorded after it.
            this.tileRenderer.ProcessCommands(this.tail, this.settings);
            this.tail = this.head;
        }

        [EditorBrowsable(EditorBrowsableState.Never)]
        internal override void AddClipStrokePath(GraphicPath path, PdfRenderingGraphicsState state, PdfMatrix matrix)
        {
            base.AddClipStrokePath(path, state, matrix);
            tileRenderer.ProcessCommands(this.tail, this.settings);
            this.tail = this.head;
        }

        [EditorBrowsable(EditorBrowsableState.Never)]
        internal override void AddEndClip()
        {
            base.AddEndClip();
            // The end of a clip goes out as its own batch, ahead of anything recorded later.
            tileRenderer.ProcessCommands(tail, settings);
            tail = head;
        }

        [EditorBrowsable(EditorBrowsableState.Never)]
        internal override void AddFillShading(GraphicShading shading, PdfRenderingGraphicsState state, PdfMatrix matrix, bool flag)
        {
            base.AddFillShading(shading, state, matrix, flag);
            // flag is passed to the base unchanged; this override only adds the flush.
            this.tileRenderer.ProcessCommands(this.tail, this.settings);
            this.tail = this.head;
        }

        [EditorBrowsable(EditorBrowsableState.Never)]
        internal override void AddFillImage(GraphicImage image, PdfRenderingGraphicsState state, PdfMatrix matrix)
        {
            base.AddFillImage(image, state, matrix);
            tileRenderer.ProcessCommands(this.tail, this.settings);
            // Each image is sent alone, so the batch never holds more than this one image
            // operation.
            this.tail = this.head;
        }

        [EditorBrowsable(EditorBrowsableState.Never)]
        internal override void AddClipImageMask(GraphicImage image, PdfRenderingGraphicsState state, PdfMatrix matrix)
        {
            base.AddClipImageMask(image, state, matrix);
            tileRenderer.ProcessCommands(this.tail, this.settings);
            // An image mask used for clipping is flushed on its own, like a clip path.
            this.tail = this.head;
        }

        [EditorBrowsable(EditorBrowsableState.Never)]
        internal override void AddFillImageWithMask(GraphicImage image, PdfRenderingGraphicsState state, PdfMatrix matrix)
        {
            base.AddFillImageWithMask(image, state, matrix);
            tileRenderer.ProcessCommands(this.tail, this.settings);
            this.tail = this.head;
        }

        [EditorBrowsable(EditorBrowsableState.Never)]
        internal override void AddFillImageMask(GraphicImage image, PdfRenderingGraphicsState state, PdfMatrix matrix)
        {
            base.AddFillImageMask(image, state, matrix);
            tileRenderer.ProcessCommands(this.tail, this.settings);
            // Same pattern: record, send from tail, then move tail to head.
            this.tail = this.head;
        }

        [EditorBrowsable(EditorBrowsableState.Never)]
        internal override void AddBeginPatternTile(GraphicPattern pattern, PdfRenderingGraphicsState state, PdfMatrix matrix)
        {
            base.AddBeginPatternTile(pattern, state, matrix);
            // The tile's start is flushed before its content is recorded, so the drawing inside
            // the pattern cell follows in separate batches.
            tileRenderer.ProcessCommands(this.tail, this.settings);
            this.tail = this.head;
        }

        [EditorBrowsable(EditorBrowsableState.Never)]
        internal override void AddEndPatternTile(GraphicPattern pattern)
        {
            base.AddEndPatternTile(pattern);
            tileRenderer.ProcessCommands(tail, settings);
            // Ends the pattern tile in its own batch, after any content batches already sent.
            tail = this.head;
        }

        [EditorBrowsable(EditorBrowsableState.Never)]
        internal override void AddRenderPattern(GraphicPath path, PdfRenderingGraphicsState state, PdfMatrix matrix, bool useStrokePattern)
        {
            base.AddRenderPattern(path, state, matrix, useStrokePattern);
            // useStrokePattern only reaches the base recording; the flush is the same as for the
            // other operations.
            this.tileRenderer.ProcessCommands(this.tail, this.settings);
            this.tail = this.head;
        }

        [EditorBrowsable(EditorBrowsableState.Never)]
        internal override void AddBeginSoftMask(double[] color, PdfRenderingGraphicsState state)
        {
            // When the state has no SoftMask the whole call does nothing: no operation is
            // recorded and nothing is flushed.
            if(state.SoftMask != null)
            {
                // Inside the SoftMask test the usual three steps run unchanged.
                base.AddBeginSoftMask(color, state);
                tileRenderer.ProcessCommands(this.tail, settings);
                this.tail = this.head;
            }
        }

        [EditorBrowsable(EditorBrowsableState.Never)]
        internal override void AddEndSoftMask(PdfRenderingGraphicsState state)
        {
            // Same rule as AddBeginSoftMask: without an SoftMask nothing is recorded or flushed.
            if(state.SoftMask != null)
            {
                base.AddEndSoftMask(state);
                tileRenderer.ProcessCommands(tail, settings);
                tail = this.head;
            }
        }

        [EditorBrowsable(EditorBrowsableState.Never)]
        internal override void AddBeginGroup(double[] color, PdfRenderingGraphicsState state)
        {
            base.AddBeginGroup(color, state);
            // Flushes only when the base call has moved tail away from head, so a
            // call that adds nothing never reaches the tile renderer. The casts to object make
            // this a reference comparison even if the type defines its own == operator.
            if((object)this.tail != (object)this.head)
            {
                tileRenderer.ProcessCommands(this.tail, settings);
                this.tail = this.head;
            }            
        }

        [EditorBrowsable(EditorBrowsableState.Never)]
        internal override void AddEndGroup(PdfRenderingGraphicsState state)
        {
            base.AddEndGroup(state);
            // Flushes only when tail has moved off head, as in AddBeginGroup.
            if((object)tail != (object)this.head)
            {
                tileRenderer.ProcessCommands(tail, settings);
                tail = this.head;
            }
        }

        [EditorBrowsable(EditorBrowsableState.Never)]
        internal override void AddBeginTransparencyGroup(double[] color, PdfRenderingGraphicsState state, PdfMatrix matrix, PdfTransparencyGroup transparencyGroup)
        {
            base.AddBeginTransparencyGroup(color, state, matrix, transparencyGroup);
            // The start of a transparency group is flushed at once, whether or not the base
            // recorded anything.
            this.tileRenderer.ProcessCommands(this.tail, this.settings);
            this.tail = this.head;
        }

        [EditorBrowsable(EditorBrowsableState.Never)]
        internal override void AddEndTransparencyGroup()
        {
            // Flushes every time, even when the base call added nothing, unlike AddBeginGroup and
            // AddEndGroup.
            base.AddEndTransparencyGroup();
            tileRenderer.ProcessCommands(tail, settings);
            tail = head;
        }

        internal override void AddRenderType3Text(PdfRenderingGraphicsState state, PdfMatrix matrix)
        {
            base.AddRenderType3Text(state, matrix);
            // Type 3 text carries no EditorBrowsable attribute but flushes the same way.
            tileRenderer.ProcessCommands(this.tail, settings);
            this.tail = this.head;
        }

        [EditorBrowsable(EditorBrowsableState.Never)]
        internal override int AddBeginType3Glyph(PdfStream stream, PdfRenderingGraphicsState state, PdfMatrix matrix, PdfMatrix formMatrix)
        {
            // The base's return value is held across the flush and handed back to the caller
            // unchanged.
            int result = base.AddBeginType3Glyph(stream, state, matrix, formMatrix);
            this.tileRenderer.ProcessCommands(this.tail, this.settings);
            this.tail = this.head;
            return result;
        }

        [EditorBrowsable(EditorBrowsableState.Never)]
        internal override void AddEndType3Glyph(GlyphDisplayContext glyphContext)
        {
            base.AddEndType3Glyph(glyphContext);
            // The end of a Type 3 glyph goes out as its own batch, after the batch sent when the
            // glyph began.
            tileRenderer.ProcessCommands(tail, settings);
            tail = head;
        }
    }
}
