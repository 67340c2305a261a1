/*
 * Walks a linked list of recorded render nodes and forwards each command to an IGraphicRenderer,
 * either onto a caller's surface (RenderSurface) or onto an int pixel array for one tile
 * (RenderTile). Both paths set up the graphic renderer, run ProcessCommands, then release the
 * renderer, so any new entry point must keep that order. When no renderer has been assigned, a
 * SurfaceGraphicRenderer is created on first use and kept in the field for later calls. Image-like
 * commands go through a locked dictionary that maps each node to its scaled image and each scaled
 * image to its matrix data. CancelRendering sets a volatile flag that the command loop checks
 * before every node.
 */
using Mivoza.Pdf.Graphics;
using System;
using System.Collections.Generic;
using Mivoza.Pdf.Rendering.Core;
using Mivoza.Pdf.Rendering.RenderingSurfaces;
using System.ComponentModel;

namespace Mivoza.Pdf.Rendering
{
	/// @exclude
	/// <summary>
	/// Rendering class for tiled rendering.
	/// </summary>
	[EditorBrowsable(EditorBrowsableState.Never)]
    public class PdfTileRenderer
	{
		int tileId;
		/// <summary>
		/// Holds two kinds of entries: render node to scaled image, and scaled image to its matrix
		/// (or to an object[] for masked images). All image lookups lock on this dictionary, so one
		/// instance can be shared between renderers.
		/// </summary>
		Dictionary<object, object> renderingCache;
		/// <summary>
		/// When false, the cache is emptied right after every image lookup, so each image node is
		/// scaled again each time it is drawn.
		/// </summary>
		bool isCachingEnabled;
		/// <summary>
		/// Volatile so that a write from another thread through CancelRendering is seen by the
		/// running ProcessCommands loop.
		/// </summary>
		volatile bool stopFlag;

		double[] visibleBoxArray;

		/// <summary>
		/// Created on demand by RenderTile or Init when still null, then reused by every later
		/// render call on this instance.
		/// </summary>
		IGraphicRenderer graphicRenderer;

		/// <summary>
		/// Create new instance of PdfTileRenderer.
		/// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        public PdfTileRenderer()
		{
			// Caching is off by default; the private dictionary is still used for each lookup but
			// is cleared afterwards.
			this.isCachingEnabled = false;
			this.renderingCache = new Dictionary<object, object>();
		}

		/// <summary>
		/// Create new instance of PdfTileRenderer.
		/// </summary>
		/// <param name="enableRenderingCache">Specifies whether the rendering cache will be used (true), or not (false) in the instance methods. Use PdfTileRenderer.&lt;RenderMethod&gt;() for cache disabled rendering.</param>
        [EditorBrowsable(EditorBrowsableState.Never)]
        public PdfTileRenderer(bool enableRenderingCache) : this()
		{
			// The chained this() call has already created the dictionary, so only the flag needs
			// setting here.
			this.isCachingEnabled = enableRenderingCache;
		}

		/// <summary>
		/// Create new instance of PdfTileRenderer.
		/// </summary>
		/// <param name="renderingCache">User defined cache. (cache is used internally to reuse repeated image data, and does not require flushing)</param>
        [EditorBrowsable(EditorBrowsableState.Never)]
        public PdfTileRenderer(Dictionary<object, object> renderingCache)
		{
			// The supplied dictionary is used directly as both the cache and the lock object. This
			// constructor does not chain this(), so the caching flag keeps its field default.
			this.renderingCache = renderingCache;
		}

        /// <exclude />
        /// <summary>
        /// Gets or sets render user provided IGraphicRenderer object.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        public IGraphicRenderer GraphicRenderer
		{
			// Set this before rendering to use a custom renderer; otherwise the first render
			// stores a SurfaceGraphicRenderer here and later reads return that one.
			get
			{
				return this.graphicRenderer;
			}
			set
			{
				this.graphicRenderer = value;
			}
		}

		/// <exclude/>
        /// <summary>
        /// Render the contents of the PdfRenderList to IPdfRenderingSurface.
        /// </summary>
        /// <param name="rs">Target object for rendering results.</param>
        /// <param name="pageImageBounds">Boundaries of the operators recorded in the RenderList.</param>
        /// <param name="pageBox">Boundaries of the pdf page.</param>
        /// <param name="visibleBox">Boundaries of the visible part of the pdf page.</param>
        /// <param name="settings">Rendering settings.</param>
        /// <param name="renderList">PdfRenderList object, containing recorded operators to render.</param>
        /// <param name="rotation">Page default rotation.</param>
        [EditorBrowsable(EditorBrowsableState.Never)]
        public void RenderSurface(PdfRenderingSurface rs, BoundingBox pageImageBounds, PdfStandardRectangle pageBox, PdfStandardRectangle visibleBox, PdfRendererSettings settings, PdfRenderList renderList, int rotation)
        {
            // Clears the surface, builds the renderer if needed and sets its page mapping; must
            // run before ProcessCommands.
            Init(rs, pageImageBounds, pageBox, visibleBox, settings, rotation);

            // The caller's settings supply both the DPI scale and the text, graphics and image
            // toggles used by the command loop.
            ProcessCommands(renderList.PdfRenderNode, settings);

            // Pairs with the Init call above, once all nodes have been processed or the loop was
            // cancelled.
            Release();
        }

        /// <exclude/>
        /// <summary>
        /// Add to the input rendering surface the content of the current PdfRenderingList.
        /// </summary>
        /// <param name="tileID">Arbitrary ID of the tile.</param>
        /// <param name="tileSurface">Target for rendering results.</param>
        /// <param name="pageImageBounds">Page rendering boundaries.</param>
        /// <param name="pageBox">Page boundaries.</param>
        /// <param name="visibleBox">Visible page boundaries.</param>
        /// <param name="x">X coordinate of the rendered tile.</param>
        /// <param name="y">Y coordinate of the rendered tile.</param>
        /// <param name="width">Width of the rendered tile.</param>
        /// <param name="height">Height of the rendered tile.</param>
        /// <param name="scale">Scale for rendering.</param>
        /// <param name="renderList">RenderList containing the list of rendering commands.</param>
        [EditorBrowsable(EditorBrowsableState.Never)]
        public void RenderTile(int tileID, int[] tileSurface, BoundingBox pageImageBounds, PdfStandardRectangle pageBox, PdfStandardRectangle visibleBox, int x, int y, int width, int height, double scale, PdfRenderList renderList)
		{
			this.tileId = tileID;
			this.visibleBoxArray = new double[] {visibleBox.LLX, visibleBox.LLY, visibleBox.URX, visibleBox.URY};

            // Clip rectangle in page pixel coordinates; for example x 256, y 0, width 256, height
            // 256 gives (256, 0, 512, 256).
            BoundingBox clipBound = new BoundingBox(x, y, x + width, y + height);

            PdfRenderingSurface canvas = null;
			// With no renderer yet, the int array is wrapped as an ARGB surface and a default
			// renderer clipped to this tile is created. That renderer stays in the field, so the
			// next tile takes the else branch.
			if (this.graphicRenderer == null)
			{
				canvas = new PdfArgbIntRenderingSurface(tileSurface, x, y, width, height);

				this.graphicRenderer = new Mivoza.Pdf.Render.NetStandard.SurfaceGraphicRenderer(canvas, clipBound);
			}
			else
			{
				// An existing renderer picks the surface type that suits it for the same pixel
				// array and tile rectangle.
				canvas = this.graphicRenderer.CreatePreferredSurface(tileSurface, x, y, width, height);
			}

			// -1 has all 32 bits set, so with the ARGB layout used by Clear every channel of every
			// pixel becomes 255.
			canvas.Clear(-1);

			// The same scale is used on both axes, and grid snapping is always on for tiles.
			this.graphicRenderer.Init(canvas, pageImageBounds, pageBox, renderList.Rotation, scale, scale, true);

			// Settings are built as scale times 72 DPI so that ProcessCommands, which divides by
			// 72, gets back the scale: scale 2 gives 144 DPI and then 2.0.
			ProcessCommands(renderList.PdfRenderNode, new PdfRendererSettings(scale * 72, scale * 72));

			this.graphicRenderer.Release();
		}

        /// <exclude/>
        /// <summary>
        /// Cancel the rendering loops.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        public void CancelRendering()
        {
            // Takes effect between nodes: the loop stops before its next command, while the
            // current command runs to its end.
            this.stopFlag = true;
        }

        /// <summary>
        /// Shared setup for RenderSurface; the renderer's clip is the whole surface rather than a
        /// tile.
        /// </summary>
        internal void Init(PdfRenderingSurface rs, BoundingBox pageImageBounds, PdfStandardRectangle pageBox, PdfStandardRectangle visibleBox, PdfRendererSettings settings, int rotation)
        {
            this.visibleBoxArray = new double[] { visibleBox.LLX, visibleBox.LLY, visibleBox.URX, visibleBox.URY };
            // Background is painted before the renderer is set up, so nothing drawn later is
            // overwritten by it.
            rs.Clear(settings.BackgroundColor);

            BoundingBox left = rs.Bounds;
            if (this.graphicRenderer == null)
            {
                this.graphicRenderer = new Mivoza.Pdf.Render.NetStandard.SurfaceGraphicRenderer(rs, left);
            }
            // PDF user space has 72 units per inch, so DPI divided by 72 gives pixels per unit;
            // 144 DPI yields a factor of 2.0.
            this.graphicRenderer.Init(rs, pageImageBounds, pageBox, rotation, settings.DpiX / 72.0, settings.DpiY / 72.0, settings.SnapRectanglesToGrid);
        }

        internal void Release()
        {
            this.graphicRenderer.Release();
        }

        internal void ProcessCommands(PdfRenderNode node, PdfRendererSettings settings)
        {
            PdfMatrix pdfMatrix;
            // Declared outside the loop and reassigned by each image command before use.
            PdfMatrix pdfMatrix1 = null;
            PdfMatrix pdfMatrix2 = null;
            // Same pixels-per-unit factor as in Init; 96 DPI gives 1.333.
            double dpiX = settings.DpiX / 72;
            double dpiY = settings.DpiY / 72;
            // Nodes form a singly linked list ending in null; an empty list (null node) renders
            // nothing.
            while (node != null)
            {
                if (this.stopFlag)
                {
                    break;
                }
                // Each node gets a fresh matrix whose M11, M12 and TX are multiplied by dpiX and
                // whose M21, M22 and TY are multiplied by dpiY; with dpiX 2, a TX of 100 becomes
                // 200.
                pdfMatrix = new PdfMatrix(node.RenderingMatrix);
                pdfMatrix.M11 = pdfMatrix.M11 * dpiX;
                pdfMatrix.M12 = pdfMatrix.M12 * dpiX;
                pdfMatrix.M21 = pdfMatrix.M21 * dpiY;
                pdfMatrix.M22 = pdfMatrix.M22 * dpiY;
                pdfMatrix.TX = pdfMatrix.TX * dpiX;
                pdfMatrix.TY = pdfMatrix.TY * dpiY;
                PdfRenderCommand command = node.Command;
                switch (command)
                {
                    case PdfRenderCommand.StrokePath:
                        // Nodes with bit 0 of Flags set are gated by RenderText; all other paths
                        // are gated by RenderGraphics.
                        if ((node.Flags & 1u) == 1u)
                        {
                            if (!settings.RenderText)
                            {
                                break;
                            }
                        }
                        else if (!settings.RenderGraphics)
                        {
                            break;
                        }
                        this.graphicRenderer.StrokePath(node, pdfMatrix);
                        break;
                    case PdfRenderCommand.FillPath:
                        // Same text/graphics gating rule as for strokes.
                        if ((node.Flags & 1u) == 1u)
                        {
                            if (!settings.RenderText)
                            {
                                break;
                            }
                        }
                        else if (!settings.RenderGraphics)
                        {
                            break;
                        }
                        this.graphicRenderer.FillPath(node, pdfMatrix);
                        break;
                    // Clip commands are not gated by any setting, so clipping stays the same
                    // whether or not content is hidden.
                    case PdfRenderCommand.ClipPath:
                        this.graphicRenderer.ClipPath(node, pdfMatrix);
                        break;
                    case PdfRenderCommand.ClipStrokePath:
                        this.graphicRenderer.ClipStrokePath(node, pdfMatrix);
                        break;
                    case PdfRenderCommand.EndClip:
                        // Applies the clip path built up by the preceding clip commands.
                        this.graphicRenderer.ApplyClipPath();
                        break;
                    case PdfRenderCommand.FillShading:
                        if (!settings.RenderGraphics)
                        {
                            break;
                        }
                        this.graphicRenderer.FillShading(node, pdfMatrix);
                        break;
                    case PdfRenderCommand.FillImage:
                        if (!settings.RenderImages)
                        {
                            break;
                        }
                        object obj = null;
                        // The cache lock is held over the lookup, the scaling and the store, so two
                        // renderers that share a cache never scale the same image at the same time
                        // or meet a half-written dictionary.
                        lock (this.renderingCache)
                        {
                            // On a miss the image is scaled once. A second matrix, built from the
                            // device matrix and passed to ScaleImage, is stored under the scaled
                            // image as key.
                            if (!this.renderingCache.TryGetValue(node, out obj))
                            {
                                pdfMatrix1 = new PdfMatrix(pdfMatrix);
                                obj = this.GraphicRenderer.ScaleImage(node, pdfMatrix, pdfMatrix1);
                                this.renderingCache[node] = obj;
                                this.renderingCache[obj] = pdfMatrix1;
                            }
                            // Hit and miss paths both read the matrix back from the dictionary, so
                            // it must be read before any clearing.
                            pdfMatrix1 = (PdfMatrix)this.renderingCache[obj];
                            // Values are already held in locals, so clearing here does not affect
                            // the RenderImage call below.
                            if (!this.isCachingEnabled)
                            {
                                this.renderingCache.Clear();
                            }
                        }
                        // Drawing happens outside the lock; only lookup, scaling and storage are
                        // serialized.
                        this.graphicRenderer.RenderImage(node, (GraphicImage)obj, pdfMatrix, pdfMatrix1);
                        break;
                    // This case has no RenderImages check, so image clip masks apply even when
                    // images are turned off.
                    case PdfRenderCommand.ClipImageMask:
                        object obj1 = null;
                        lock (this.renderingCache)
                        {
                            if (!this.renderingCache.TryGetValue(node, out obj1))
                            {
                                pdfMatrix1 = new PdfMatrix(pdfMatrix);
                                obj1 = this.GraphicRenderer.ScaleClipImageMask(node, pdfMatrix, pdfMatrix1);
                                this.renderingCache[node] = obj1;
                                this.renderingCache[obj1] = pdfMatrix1;
                            }
                            pdfMatrix1 = (PdfMatrix)this.renderingCache[obj1];
                            if (!this.isCachingEnabled)
                            {
                                this.renderingCache.Clear();
                            }
                        }
                        this.graphicRenderer.RenderClipImageMask(node, (GraphicImage)obj1, pdfMatrix, pdfMatrix1);
                        break;
                    case PdfRenderCommand.FillImageWithMask:
                        if (!settings.RenderImages)
                        {
                            break;
                        }
                        object obj2 = null;
                        object obj3 = null;
                        lock (this.renderingCache)
                        {
                            if (!this.renderingCache.TryGetValue(node, out obj2))
                            {
                                // DisplayItem is an object[] holding the image at index 0 and its
                                // mask at index 1.
                                object[] displayItem = node.DisplayItem as object[];
                                GraphicImage graphicImage = displayItem[0] as GraphicImage;
                                GraphicImage graphicImage1 = displayItem[1] as GraphicImage;
                                pdfMatrix1 = new PdfMatrix(pdfMatrix);
                                // A node built from the original, with its command and item
                                // replaced, lets the image be scaled as a plain FillImage.
                                PdfRenderNode pdfRenderNode = new PdfRenderNode(node)
                                {
                                    Command = PdfRenderCommand.FillImage,
                                    DisplayItem = graphicImage
                                };
                                obj2 = this.GraphicRenderer.ScaleImage(pdfRenderNode, pdfMatrix, pdfMatrix1);
                                pdfMatrix2 = new PdfMatrix(pdfMatrix);
                                // The mask is scaled the same way, as a ClipImageMask node with
                                // its own matrix.
                                PdfRenderNode pdfRenderNode1 = new PdfRenderNode(node)
                                {
                                    Command = PdfRenderCommand.ClipImageMask,
                                    DisplayItem = graphicImage1
                                };
                                obj3 = this.GraphicRenderer.ScaleClipImageMask(pdfRenderNode1, pdfMatrix, pdfMatrix2);
                                this.renderingCache[node] = obj2;
                                // One cache entry keyed by the scaled image holds the image
                                // matrix, the mask matrix and the scaled mask, in that order.
                                this.renderingCache[obj2] = new object[] { pdfMatrix1, pdfMatrix2, obj3 };
                            }
                            // Unpacked in the same order in which it was stored above.
                            object[] item = (object[])this.renderingCache[obj2];
                            pdfMatrix1 = (PdfMatrix)item[0];
                            pdfMatrix2 = (PdfMatrix)item[1];
                            obj3 = item[2];
                            if (!this.isCachingEnabled)
                            {
                                this.renderingCache.Clear();
                            }
                        }
                        this.graphicRenderer.RenderImageWithMask(node, (GraphicImage)obj2, (GraphicImage)obj3, pdfMatrix, pdfMatrix1, pdfMatrix2);
                        break;
                    case PdfRenderCommand.FillImageMask:
                        if (!settings.RenderImages)
                        {
                            break;
                        }
                        object obj4 = null;
                        lock (this.renderingCache)
                        {
                            if (!this.renderingCache.TryGetValue(node, out obj4))
                            {
                                pdfMatrix1 = new PdfMatrix(pdfMatrix);
                                // Same cache pattern as FillImage, but scaled with ScaleImageMask.
                                obj4 = this.GraphicRenderer.ScaleImageMask(node, pdfMatrix, pdfMatrix1);
                                this.renderingCache[node] = obj4;
                                this.renderingCache[obj4] = pdfMatrix1;
                            }
                            pdfMatrix1 = (PdfMatrix)this.renderingCache[obj4];
                            if (!this.isCachingEnabled)
                            {
                                this.renderingCache.Clear();
                            }
                        }
                        this.graphicRenderer.RenderImageMask(node, (GraphicImage)obj4, pdfMatrix, pdfMatrix1);
                        break;
                    case PdfRenderCommand.BeginPatternTile:
                        this.graphicRenderer.BeginPatternTile(node, pdfMatrix);
                        break;
                    case PdfRenderCommand.EndPatternTile:
                        // The cache is passed to the renderer while locked, so the renderer can
                        // use it without other renderers touching it at the same time.
                        lock (this.renderingCache)
                        {
                            this.graphicRenderer.EndPatternTile(node, this.renderingCache);
                        }
                        break;
                    case PdfRenderCommand.RenderPattern:
                        // Pattern rendering receives the same cache dictionary.
                        this.graphicRenderer.RenderPattern(node, pdfMatrix, this.renderingCache);
                        break;
                    case PdfRenderCommand.BeginSoftMask:
                        // Begin commands for masks, groups and Type 3 glyphs receive the raw DPI
                        // factors rather than the scaled matrix.
                        this.graphicRenderer.BeginSoftMask(node, dpiX, dpiY);
                        break;
                    case PdfRenderCommand.EndSoftMask:
                        this.graphicRenderer.EndSoftMask(node);
                        break;
                    case PdfRenderCommand.BeginTransparencyGroup:
                        this.graphicRenderer.BeginTransparencyGroup(node, dpiX, dpiY);
                        break;
                    case PdfRenderCommand.EndTransparencyGroup:
                        this.graphicRenderer.EndTransparencyGroup(node);
                        break;
                    case PdfRenderCommand.BeginGroup:
                        this.graphicRenderer.BeginGroup(node, dpiX, dpiY);
                        break;
                    case PdfRenderCommand.EndGroup:
                        // Group end uses the node's soft mask and blend mode rather than the node
                        // itself.
                        this.graphicRenderer.EndGroup(node.SoftMask, node.BlendMode);
                        break;
                    case PdfRenderCommand.BeginType3Glyph:
                        this.graphicRenderer.BeginType3Glyph(node, dpiX, dpiY);
                        break;
                    case PdfRenderCommand.EndType3Glyph:
                        this.graphicRenderer.EndType3Glyph(node);
                        break;
                    case PdfRenderCommand.RenderType3Text:
                        this.graphicRenderer.RenderType3Text(node, pdfMatrix);
                        break;
                }
                // Any command without a case above is skipped, and the loop moves on to the next
                // node.
                node = node.Next;
            }
        }
    }
}
