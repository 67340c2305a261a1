/*
 * Turns one PDF page into a tree of render nodes by parsing its content and annotation appearances
 * and passing each drawing event to a RenderListBuilder. BuildRenderList first sets pageMatrix,
 * which the handlers combine with the current CTM before giving geometry to the builder.
 * RenderPage then decodes the contents, runs a RenderContentParser whose events are wired to this
 * class's handlers, and renders annotations afterwards. Form XObjects, soft masks, tiling patterns
 * and Type 3 glyphs each start a nested parser that reuses the same handlers and the same builder.
 * Page and form parsers sit in processors while they run so Cancel can stop them, and the
 * cancelled flag is checked between content streams and between annotations.
 */
using System;
using System.Collections.Generic;
using Mivoza.Pdf.Annotations;
using Mivoza.Pdf.Core;
using Mivoza.Pdf.Core.Cos;
using Mivoza.Pdf.Core.Exceptions;
using Mivoza.Pdf.Forms;
using Mivoza.Pdf.Graphics;
using Mivoza.Pdf.Graphics.Text;
using Mivoza.Pdf.Imaging;
using Mivoza.Pdf.Rendering;
using Mivoza.Pdf.Rendering.Core;


namespace Mivoza.Pdf.Render.NetStandard
{
    /// <summary>
    /// Each instance works on the single page given to its constructor; the fields below hold state
    /// that the event handlers share while a render is in progress.
    /// </summary>
    internal class PageContentRenderer
	{
		/*------------------------------------------------------------------------------------*/

		private PdfPage page;
		/// <summary>
		/// Maps page space to output space, and every handler multiplies it onto the CTM it is
		/// given; RenderType3Text swaps it for a glyph matrix while a glyph is parsed.
		/// </summary>
		private PdfMatrix pageMatrix;

		/// <summary>
		/// Created anew by each RenderPage call; its Head is the result returned to callers,
		/// including the partial result after a cancel.
		/// </summary>
		private RenderListBuilder device;
		/// <summary>
		/// Holds the parsers currently running for page content and form XObjects, so that Cancel
		/// can call Stop on them.
		/// </summary>
		private List<RenderContentParser> processors;
		private PdfFontSubstitution fontSubstitution;

        /// <summary>
        /// Set only by Cancel and never reset, so after a cancel the instance produces at most a
        /// partial list.
        /// </summary>
        private bool cancelled;

        internal PageContentRenderer(PdfPage page)
		{
			this.page = page;

			this.processors = new List<RenderContentParser>();

            this.cancelled = false;
		}
		/*------------------------------------------------------------------------------------*/
		internal PdfRenderNode BuildRenderList(PdfTileRenderer renderer, double width, double height, PdfRendererSettings settings, Dictionary<string, string> options)
		{
			// The crop box is preferred and the media box is used only when no crop box is set.
			PdfStandardRectangle mediaBox = this.page.CropBox;
			if (mediaBox == null)
				mediaBox = this.page.MediaBox;

			BoundingBox boundingBox = new BoundingBox(mediaBox.LLX, mediaBox.LLY, mediaBox.URX, mediaBox.URY);
			mediaBox = new PdfStandardRectangle(boundingBox.X1, boundingBox.Y1, boundingBox.X2, boundingBox.Y2);

			this.pageMatrix = new PdfMatrix();

			double scale_x = 1; // skala poziomo
			double scale_y = 1; // pionowo

			// The box's upper-left corner moves to the origin and y is flipped, so with a box of
			// [0 0 612 792] the point (100, 700) becomes (100, 92) before the page rotation is
			// applied.
			this.pageMatrix.Translate(-mediaBox.LLX, -mediaBox.URY);
            this.pageMatrix.Multiply(PdfMatrix.ScaledMatrix(scale_x, -scale_y), true);
            this.pageMatrix.Multiply(PdfMatrix.RotatedMatrix(this.page.Rotation), true);

            PdfRenderNode rootNode = null;
            // When Cancel ran before this point, null is returned instead of a node, so callers
            // must accept a null result.
            if (cancelled == false)
            {
                rootNode = RenderPage(renderer, width, height, settings, options);
            }

            return rootNode;
		}
        /*------------------------------------------------------------------------------------*/
        internal void Cancel()
        {
            // The flag is set before the parsers are stopped, so RenderPage and its annotation
            // loop also end at their next check.
            this.cancelled = true;

            // Only parsers registered in processors are reached here; RenderPage and
            // RenderFormXObject add them and remove them again when parsing ends.
            for (int i = 0; i < this.processors.Count; i++)
            {
                this.processors[i].Stop();
            }
        }
        /*------------------------------------------------------------------------------------*/
    private PdfRenderNode RenderPage(PdfTileRenderer renderer, double width, double height, PdfRendererSettings settings, Dictionary<string, string> options)
    {
        // Kept in a field so that parsers created later for form XObjects get the same
        // substitution.
        this.fontSubstitution = settings.FontSubstitution;
        
        PdfStandardRectangle mediaBox = this.page.CropBox;
        if (mediaBox == null)
            mediaBox = this.page.MediaBox;

        PdfImageDecoderContext decoderContext = null;

            decoderContext = new PdfImageDecoderContext();
            // Only the presence of the option key matters; its value is never read.
            decoderContext.DecodeForRendering = options.ContainsKey("FastJpegHandling");

            // With a tile renderer the builder is a FlushingRenderListBuilder and images use a
            // buffer; without one, a plain builder collects the whole list in memory.
            if (renderer != null)
            {
                decoderContext.UseBuffer = true;
                this.device = new FlushingRenderListBuilder(renderer, settings);
            }
            else
            {
                this.device = new RenderListBuilder();
            }


        PdfStream contentStream = null;
      
        // A Contents array is merged into one stream in order, while a single stream is used
        // directly; with neither, contentStream stays null and only annotations are drawn.
        PdfCosArray contentArray = this.page.CosDictionary[PdfNames.Contents] as PdfCosArray;
        if (contentArray != null)
        {
            contentStream = new PdfBlockStream();

            for (int i = 0; i < contentArray.Length; i++)
            {

                // Checked before each array element, so a cancel during decoding returns whatever
                // the builder holds, which is usually an empty list.
                if (this.cancelled == true)
                {

                    return this.device.Head;

                }

                // Elements that are not streams are skipped without an error.
                PdfCosStream contentStreamElement = contentArray[i] as PdfCosStream;

                if (contentStreamElement != null)
                {
                    // Reading DecodedStream can move the underlying stream, so its position is
                    // saved and put back afterwards.
                    long previousStreamPosition = contentStreamElement.InternalStream.Position;

                    contentStreamElement.DecodedStream.WriteTo(contentStream);
                    // A space is written after each part so that tokens at the end of one stream
                    // and the start of the next do not run together.
                    contentStream.WriteByte(0x20);

                    contentStreamElement.InternalStream.Position = previousStreamPosition;
                }
            }
        }
        else
        {
            PdfCosStream contentStreamObj = this.page.CosDictionary[PdfNames.Contents] as PdfCosStream;
            if (contentStreamObj != null)
                contentStream = contentStreamObj.DecodedStream;
        }

        if (this.cancelled == true)
        {

            return this.device.Head;

        }

        try
            {
                if (contentStream != null)
                {
                    // Rewinds the merged or decoded stream, because writing to it or earlier reads
                    // leave the position at the end.
                    contentStream.Position = 0;

                    RenderContentParser processorContext = new RenderContentParser();
                    processorContext.fontSubstitution = this.fontSubstitution;
                    processorContext.imageDecoderContext = decoderContext;
                    processorContext.Context = this.page;
                    processorContext.errorHandling = settings.ErrorHandling;

                        // Registered before parsing so Cancel can stop this parser; the handlers
                        // are detached and the entry removed once ParseContent returns.
                        this.processors.Add(processorContext);
                        this.AttachHandlers(processorContext);

                        // Every drawing operator found is raised as an event and handled by the
                        // methods wired in AttachHandlers, which add nodes to device.
                        processorContext.ParseContent(contentStream, true, true);

                        this.DetachHandlers(processorContext);

                        bool removeSuccess = this.processors.Remove(processorContext);
                }

                // paint annotations appearance streams
                bool renderText = settings.RenderText;
                bool renderImages = settings.RenderImages;
                bool renderGraphics = settings.RenderGraphics;

                // The shared settings object itself is changed here; the finally block below
                // restores the three saved values even if an annotation throws.
                settings.RenderText = true; // those flags are of course ignored when rendering annotations
                settings.RenderImages = true;
                settings.RenderGraphics = true;
                try
                {
                    for (int i = 0; i < this.page.Annotations.Count; i++)
                    {
                        // Cancel is checked again before each annotation, returning the nodes
                        // already built.
                        if (this.cancelled == true)
                        {

                            return this.device.Head;

                        }

                        // Widget annotations depend on RenderFormFields, and all other types
                        // depend on RenderAnnotations.
                        if (this.page.Annotations[i].Type == Mivoza.Pdf.Annotations.PdfAnnotationType.Widget)
                        {
                            if (settings.RenderFormFields == false)
                                continue;
                        }
                        else
                        {
                            if (settings.RenderAnnotations == false)
                                continue;
                        }

                        RenderAnnotation(this.page.Annotations[i]);
                    }
                }
                finally
                {
                    settings.RenderText = renderText;  // restore rendering settings
                    settings.RenderImages = renderImages;
                    settings.RenderGraphics = renderGraphics;
                }
            }
            catch (PdfInvalidPageContentException)
            {
                // Under Throw the exception propagates; under any other setting the nodes built so
                // far are returned, including those from content parsed before the error.
                if (settings.ErrorHandling == XfaErrorHandling.Throw)
                    throw;

                // ignore exception and return as is the result of the rendering so far
            }

            return this.device.Head;
        }
        /*------------------------------------------------------------------------------------*/
        private void RenderAnnotation(Mivoza.Pdf.Annotations.PdfAnnotation annotation)
		{
			// Picks the annotation's normal appearance stream and draws it as a form XObject,
			// scaled so its BBox fills the annotation's Rect.
			PdfCosStream normalAppearanceStream = null;

			PdfCheckWidget radioCheckWidget = annotation as PdfCheckWidget;
			if (radioCheckWidget != null)
			{
				// For check boxes and radio buttons, the appearance matching the current Checked
				// state is used instead of NormalAppearance.
				PdfAnnotationAppearance normalAppearance = (radioCheckWidget.Checked == true ? radioCheckWidget.CheckedStateNormalAppearance : radioCheckWidget.UncheckedStateNormalAppearance);
				if (normalAppearance != null)
					normalAppearanceStream = normalAppearance.CosDictionary as PdfCosStream;
			}
			else if (annotation.NormalAppearance != null)
			{
				normalAppearanceStream = annotation.NormalAppearance.CosDictionary as PdfCosStream;
			}

			if (normalAppearanceStream != null)
			{
				// An annotation without a Rect array is not drawn.
				PdfCosArray rectArray = annotation.CosDictionary[PdfNames.Rect] as PdfCosArray;
				if (rectArray != null)
				{
					double llx = rectArray.GetElementAsNumber(0);
					double lly = rectArray.GetElementAsNumber(1);
					double urx = rectArray.GetElementAsNumber(2);
					double ury = rectArray.GetElementAsNumber(3);

					double annotationWidth = (urx - llx);
					double annotationHeight = (ury - lly);

					PdfCosArray contentMatrixArray = normalAppearanceStream[PdfNames.BBox] as PdfCosArray;
					// A missing BBox, a zero-sized Rect or a side of 65535 or more skips drawing.
					if (contentMatrixArray != null && annotationWidth != 0 && annotationHeight != 0 && annotationWidth < UInt16.MaxValue && annotationHeight < UInt16.MaxValue)
					{
						double[] bbox = new double[] { contentMatrixArray.GetElementAsNumber(0), contentMatrixArray.GetElementAsNumber(1), contentMatrixArray.GetElementAsNumber(2), contentMatrixArray.GetElementAsNumber(3) };
						PdfCosArray matrixArray = normalAppearanceStream[PdfNames.Matrix] as PdfCosArray;
						// The BBox corners are reordered in place using the appearance Matrix, or
						// the identity when no Matrix is present, before any scale is computed.
						MatrixHelper.DeterminePointOrder(matrixArray != null ? MatrixHelper.ContstructMatrix(matrixArray) : new PdfMatrix(), bbox);
                    
						// A BBox with zero width or height gives a scale of 0 on that axis rather
						// than a division by zero.
						double scaleX = (bbox[2] == bbox[0] ? 0 : annotationWidth / (bbox[2] - bbox[0]));
						double scaleY = (bbox[3] == bbox[1] ? 0 : annotationHeight / (bbox[3] - bbox[1]));

						// For example, Rect [100 200 150 220] with BBox [0 0 50 20] gives scale 1
						// by 1 and a translation of (100, 200). The BBox corner used is the one
						// after DeterminePointOrder.
						double translateX = llx - bbox[0] * scaleX;
						double translateY = lly - bbox[1] * scaleY;

						PdfRenderingGraphicsState renderingState = new PdfRenderingGraphicsState();
						// The CTM maps appearance space to page space only; the handlers add
						// pageMatrix later.
						renderingState.CTM = new PdfMatrix(scaleX, 0, 0, scaleY, translateX, translateY);

						this.RenderFormXObject(normalAppearanceStream, renderingState);
					}
				}
			}
		}
		/*------------------------------------------------------------------------------------*/
		private void AttachHandlers(RenderContentParser processor)
		{
			// The same twelve handlers serve the page, forms, patterns and Type 3 glyphs, so the
			// result from any nested parser ends up in the same builder.
			processor.PathStroked += this.StrokePath;
			processor.PathFilled += this.FillPath;
			processor.PathClipped += this.ClipPath;
			processor.ClipRestored += this.RestoreClip;
			processor.ShadingPainted += this.PaintShading;
			processor.SoftMaskSet += this.ApplySoftMask;
			processor.ImageDrawn += this.DrawImage;
			processor.MaskedImageDrawn += this.DrawMaskedImage;
			processor.ImageMaskDrawn += this.DrawImageMask;
			processor.FormDrawn += this.RenderFormXObject;
			processor.TilingPatternSelected += this.LoadPattern;
			processor.TextShown += this.RenderText;
		}
		/*------------------------------------------------------------------------------------*/
		private void DetachHandlers(RenderContentParser processor)
		{
			// This must list exactly the handlers that AttachHandlers adds; any left attached
			// keeps the parser referring to this renderer.
			processor.PathStroked -= this.StrokePath;
			processor.PathFilled -= this.FillPath;
			processor.PathClipped -= this.ClipPath;
			processor.ClipRestored -= this.RestoreClip;
			processor.ShadingPainted -= this.PaintShading;
			processor.SoftMaskSet -= this.ApplySoftMask;
			processor.ImageDrawn -= this.DrawImage;
			processor.MaskedImageDrawn -= this.DrawMaskedImage;
			processor.ImageMaskDrawn -= this.DrawImageMask;
			processor.FormDrawn -= this.RenderFormXObject;
			processor.TilingPatternSelected -= this.LoadPattern;
			processor.TextShown -= this.RenderText;
		}
		/*------------------------------------------------------------------------------------*/
		private void StrokePath(GraphicPath path, PdfRenderingGraphicsState state)
		{
			// The path is placed with the CTM combined with pageMatrix, and the stroke color space
			// chooses one of three ways to paint it.
			PdfMatrix pathMatrix = new PdfMatrix(state.CTM);
			pathMatrix.Multiply(this.pageMatrix, true);

			// A pattern with a shading opens a group, clips to the stroked outline and fills that
			// clip with the shading.
			if (state.StrokeColorSpace != null && state.StrokeColorSpace.Type == PdfColorSpaceType.Pattern && state.StrokePattern != null && state.StrokePattern.Shading != null) // sometimes pattern is null or shading is null
			{
                double[] bounds = this.device.MeasurePathBounds(path, state, pathMatrix, true);
              
                // An empty or inverted bound is skipped before AddBeginGroup, so no layer is
                // opened that would need closing.
                if ((bounds[2] - bounds[0]) <= 0 || (bounds[3] - bounds[1]) <= 0)
                    return;

				this.device.AddBeginGroup(bounds, state);

                this.device.AddClipStrokePath(path, state, pathMatrix);

                // The shading gets pageMatrix rather than pathMatrix, so it is placed in page
                // space and not by the path's CTM.
                this.device.AddFillShading(state.StrokePattern.Shading, state, this.pageMatrix, false);

                this.device.AddEndClip();

                // In each pattern branch the clip depth is lowered after AddEndClip. Keep
                // these steps together and in this order.
                state.ClipDepth--;

				this.device.AddEndGroup(state);
			}
			else if (state.StrokeColorSpace != null && state.StrokeColorSpace.Type == PdfColorSpaceType.Pattern && state.StrokePattern != null)
			{
				// A tiling pattern is drawn through a clip to the stroked outline, and the clip is
				// closed again at once.
				this.device.AddClipStrokePath(path, state, pathMatrix);

				this.device.AddRenderPattern(path, state, this.pageMatrix, true);

				this.device.AddEndClip();

				state.ClipDepth--;
			}
			else if (state.StrokeColorSpace != null)
			{
				// An ordinary color is stroked directly; with no stroke color space set, nothing
				// is drawn.
				this.device.AddStrokePath(path, state, pathMatrix);
			}
		}
		/*------------------------------------------------------------------------------------*/
		private void FillPath(GraphicPath path, PdfRenderingGraphicsState state, PdfFillMode fillMode, bool isText)
		{
			// Follows the same three branches as StrokePath, but clips to the filled area with the
			// given fill mode and passes isText through to the builder.
			PdfMatrix pathMatrix = new PdfMatrix(state.CTM);
			pathMatrix.Multiply(this.pageMatrix, true);

			if (state.FillColorSpace != null && state.FillColorSpace.Type == PdfColorSpaceType.Pattern && state.FillPattern != null && state.FillPattern.Shading != null) // sometime pattern is null or shading is null
			{
                double[] bounds = this.device.MeasurePathBounds(path, state, pathMatrix, isText);

				this.device.AddBeginGroup(bounds, state);

				this.device.AddClipPath(path, state, pathMatrix, fillMode, isText);

				this.device.AddFillShading(state.FillPattern.Shading, state, this.pageMatrix, isText);

				this.device.AddEndClip();

                state.ClipDepth--;

				this.device.AddEndGroup(state);
			}
			else if (state.FillColorSpace != null && state.FillColorSpace.Type == PdfColorSpaceType.Pattern && state.FillPattern != null && state.FillPattern.Shading == null)
			{
                this.device.AddClipPath(path, state, pathMatrix, fillMode, isText);

				this.device.AddRenderPattern(path, state, this.pageMatrix, isText);

				this.device.AddEndClip();

                state.ClipDepth--;
			}
			else if (state.FillColorSpace != null)
			{
				// With no fill color space set, the fill is dropped.
				this.device.AddFillPath(path, state, pathMatrix, fillMode, isText);
			}
		}
		/*------------------------------------------------------------------------------------*/
		private void ClipPath(GraphicPath path, PdfRenderingGraphicsState state, PdfFillMode fillMode, bool isText)
		{
			// Only adds a clip to the builder; it is closed by RestoreClip, by the pattern
			// branches or by RenderFormXObject.
			PdfMatrix pathMatrix = new PdfMatrix(state.CTM);
			pathMatrix.Multiply(this.pageMatrix, true);
            this.device.AddClipPath(path, state, pathMatrix, fillMode, isText);
		}
		/*------------------------------------------------------------------------------------*/
		private void RestoreClip()
		{
			// Raised when the parser restores a state that had a clip, and also called directly
			// after a form's content.
			this.device.AddEndClip();
		}
		/*------------------------------------------------------------------------------------*/
		private void PaintShading(GraphicShading shading, PdfRenderingGraphicsState state)
		{
			// Unlike the shading pattern branches, a painted shading is placed with the CTM
			// combined with pageMatrix.
			PdfMatrix pathMatrix = new PdfMatrix(state.CTM);
			pathMatrix.Multiply(this.pageMatrix, true);

			this.device.AddFillShading(shading, state, pathMatrix, true);
		}
		/*------------------------------------------------------------------------------------*/
		private void DrawImage(GraphicImage image, PdfRenderingGraphicsState state)
		{
			// The state's CTM is combined with pageMatrix in place for the builder call, while
			// imageMatrix2 keeps the unchanged CTM.
			PdfMatrix imageMatrix2 = new PdfMatrix(state.CTM);

			double M11 = state.CTM.M11;
			double M12 = state.CTM.M12;
			double M21 = state.CTM.M21;
			double M22 = state.CTM.M22;
			double TX = state.CTM.TX;
			double TY = state.CTM.TY;

			// This changes the caller's state object, which is why all six values are saved above.
			state.CTM.Multiply(this.pageMatrix, true);

			this.device.AddFillImage(image, state, imageMatrix2);

			// Restoring each field puts the caller's CTM back, so later operators of the same
			// parser see their own coordinates again.
			state.CTM.M11 = M11;
			state.CTM.M12 = M12;
			state.CTM.M21 = M21;
			state.CTM.M22 = M22;
			state.CTM.TX = TX;
			state.CTM.TY = TY;
		}
		/*------------------------------------------------------------------------------------*/
		private void DrawMaskedImage(GraphicImage image, PdfRenderingGraphicsState state)
		{
			// Same steps as DrawImage, ending in AddFillImageWithMask.
			PdfMatrix imageMatrix2 = new PdfMatrix(state.CTM);

			double M11 = state.CTM.M11;
			double M12 = state.CTM.M12;
			double M21 = state.CTM.M21;
			double M22 = state.CTM.M22;
			double TX = state.CTM.TX;
			double TY = state.CTM.TY;

			state.CTM.Multiply(this.pageMatrix, true);

			this.device.AddFillImageWithMask(image, state, imageMatrix2);

			state.CTM.M11 = M11;
			state.CTM.M12 = M12;
			state.CTM.M21 = M21;
			state.CTM.M22 = M22;
			state.CTM.TX = TX;
			state.CTM.TY = TY;
		}
		/*------------------------------------------------------------------------------------*/
		private void DrawImageMask(GraphicImage image, PdfRenderingGraphicsState state)
		{
			// Same steps as DrawImage, ending in AddFillImageMask.
			PdfMatrix imageMatrix2 = new PdfMatrix(state.CTM);
			double M11 = state.CTM.M11;
			double M12 = state.CTM.M12;
			double M21 = state.CTM.M21;
			double M22 = state.CTM.M22;
			double TX = state.CTM.TX;
			double TY = state.CTM.TY;

			state.CTM.Multiply(this.pageMatrix, true);

			this.device.AddFillImageMask(image, state, imageMatrix2);

			state.CTM.M11 = M11;
			state.CTM.M12 = M12;
			state.CTM.M21 = M21;
			state.CTM.M22 = M22;
			state.CTM.TX = TX;
			state.CTM.TY = TY;
		}
		/*------------------------------------------------------------------------------------*/
		private void RenderFormXObject(Mivoza.Pdf.Core.Cos.PdfCosStream xobjectStream, PdfRenderingGraphicsState state)
		{
			// Draws a form XObject's content within its BBox: an optional layer for blend mode or
			// soft mask, an optional transparency group, and a clip opened around a nested parse
			// and then closed in reverse order.
			PdfMatrix baseMatrix = new PdfMatrix(state.CTM);

            PdfFormXObject container = new PdfFormXObject(xobjectStream);
            PdfMatrix matrix = container.Matrix;
			if (matrix != null)
			{
				// The form's own Matrix is multiplied onto a copy of the CTM, so the caller's
				// state keeps its matrix.
				baseMatrix.Multiply(matrix, false);
			}

			// The nested parser works on its own copy of the state, so changes it makes stay out
			// of the caller's state.
			PdfRenderingGraphicsState renderingState = new PdfRenderingGraphicsState(state);
			renderingState.TextRenderingModeInitialized = true;
			renderingState.CTM = baseMatrix;

            PdfCosArray xobjectBBox = xobjectStream[PdfNames.BBox] as PdfCosArray;
			if (xobjectBBox != null)
			{
				double[] bounds = NumberArrays.ToDoubles(xobjectBBox);

				if (bounds[0] == 0x8000 && bounds[1] == 0x8000 && bounds[2] == -0x8000 && bounds[3] == -0x8000)
				{
					// empty xobject
					return;
				}
				else if (bounds.Length >= 4)
				{
					GraphicPath path = this.BuildRectanglePath(bounds);
					// A layer is needed only for a non-normal blend mode or a soft mask; bounds
					// are reordered in place by baseMatrix before the layer gets them.
					if (state.BlendMode != PdfBlendMode.Normal || state.SoftMask != null)
					{
                        MatrixHelper.DeterminePointOrder(baseMatrix, bounds);

                        this.BeginLayer(bounds, renderingState);
					}

					PdfTransparencyGroup transparencyGroup = container.TransparencyGroup as PdfTransparencyGroup;
					if (transparencyGroup != null)
					{
						// DeterminePointOrder is applied to the bounds only once. With a non-normal blend
						// or a soft mask it has already run in the layer branch.
						if (state.BlendMode == PdfBlendMode.Normal && state.SoftMask == null)
						{
                            MatrixHelper.DeterminePointOrder(baseMatrix, bounds);
                        }

						this.BeginTransparencyGroup(bounds, renderingState, transparencyGroup);
					}

					// The clip is placed through renderingState's CTM, so content outside the
					// form's BBox is cut off.
					this.ClipPath(path, renderingState, PdfFillMode.NonZeroWinding, false);

   
					// Registered in processors like the page parser, so Cancel also stops nested
					// forms.
					RenderContentParser processorContext = new RenderContentParser(renderingState);
					processorContext.fontSubstitution = this.fontSubstitution;
					processorContext.Context = new PdfFormXObject(xobjectStream);

					this.processors.Add(processorContext);
					this.AttachHandlers(processorContext);

					processorContext.ParseContent(xobjectStream.DecodedStream, true, false);
    
					// Called here after ParseContent; the page-level parse in RenderPage does not
					// make this call.
					processorContext.HandleEndParsing();
					this.DetachHandlers(processorContext);
					bool removeSuccess = this.processors.Remove(processorContext);

                    // Closes the BBox clip first, then the transparency group, then the layer,
                    // mirroring the order they were opened.
                    this.RestoreClip();

					if (transparencyGroup != null)
					{
					    this.EndTransparencyGroup();
					}

					// The caller's state decides this just as it did when the layer was opened, so
					// begin and end always match.
					if (state.BlendMode != PdfBlendMode.Normal || state.SoftMask != null)
					{
						this.EndLayer(state);
					}
				}
			}
		}
		/*------------------------------------------------------------------------------------*/
		private void ApplySoftMask(PdfRenderingGraphicsState state)
		{
			// Renders the soft mask's form into a mask layer of the builder; a state without a
			// soft mask adds nothing.
			if (state.SoftMask != null)
			{
				double[] xobjectBBox = NumberArrays.ToDoubles(state.SoftMask.Mask.CosDictionary[PdfNames.BBox] as PdfCosArray);
				PdfMatrix baseMatrix = new PdfMatrix(state.CTM);
				if (state.SoftMask.Mask.Matrix != null)
				{
					baseMatrix.Multiply(state.SoftMask.Mask.Matrix, false);
				}

                // The BBox is reordered first through the mask's matrix and then through
                // pageMatrix, which puts it in output space.
                MatrixHelper.DeterminePointOrder(baseMatrix, xobjectBBox);
                MatrixHelper.DeterminePointOrder(this.pageMatrix, xobjectBBox);

				this.device.AddBeginSoftMask(xobjectBBox, state);

				// The mask content is drawn with no soft mask, normal blending and full opacity,
				// so RenderFormXObject opens no layer for it and the mask is not faded by the
				// current alpha.
				PdfRenderingGraphicsState renderingState = new PdfRenderingGraphicsState(state);
				renderingState.SoftMask = null;
				renderingState.BlendMode = PdfBlendMode.Normal;
				renderingState.FillAlpha = 1;
				renderingState.StrokeAlpha = 1;

				PdfGroupXObject transparencyGroup = state.SoftMask.Mask.TransparencyGroup;
				// The group is removed for the duration of the call so RenderFormXObject opens no
				// transparency group, then put back on the shared mask object.
				state.SoftMask.Mask.TransparencyGroup = null;
				this.RenderFormXObject(state.SoftMask.Mask.CosDictionary as PdfCosStream, renderingState);
				state.SoftMask.Mask.TransparencyGroup = transparencyGroup;

				this.device.AddEndSoftMask(state);
			}
		}
		/*------------------------------------------------------------------------------------*/
		private GraphicPath BuildRectanglePath(double[] rectangle)
		{
			// Builds a closed four-corner path from an array [x0 y0 x2 y3], visiting (x0,y0),
			// (x2,y0), (x2,y3), (x0,y3) in that order.
			GraphicPathItem item = new GraphicPathItem();
			item.ItemCommand = 1;
			item.Points = new double[] { rectangle[0], rectangle[1] };

			GraphicPath path = new GraphicPath(item);

			item = new GraphicPathItem();
			item.ItemCommand = 2;
			item.Points = new double[] { rectangle[2], rectangle[1] };

			path.AddItem(item);

			item = new GraphicPathItem();
			item.ItemCommand = 2;
			item.Points = new double[] { rectangle[2], rectangle[3] };

			path.AddItem(item);

			item = new GraphicPathItem();
			item.ItemCommand = 2;
			item.Points = new double[] { rectangle[0], rectangle[3] };

			path.AddItem(item);

			item = new GraphicPathItem();
			// The last item carries no points.
			item.ItemCommand = 6;
			item.Points = new double[] { };

			path.AddItem(item);

			return path;
		}
		/*------------------------------------------------------------------------------------*/
		private void BeginPattern(GraphicPattern pattern, PdfRenderingGraphicsState state)
		{
			// The tile is placed with the pattern state's CTM combined with pageMatrix.
			PdfMatrix pathMatrix = new PdfMatrix(state.CTM);
            pathMatrix.Multiply(this.pageMatrix, true);

			this.device.AddBeginPatternTile(pattern, state, pathMatrix);
		}
		/*------------------------------------------------------------------------------------*/
		private void EndPattern(GraphicPattern pattern)
		{
			this.device.AddEndPatternTile(pattern);
		}
		/*------------------------------------------------------------------------------------*/
		private void LoadPattern(Mivoza.Pdf.Core.Cos.PdfCosDictionary patternDictionary, PdfRenderingGraphicsState state, bool isStroke)
		{
			// Only PatternType 1, which is also the default, is handled; any other type leaves the
			// state's pattern unchanged.
			int patternType = (int)patternDictionary.GetKeyValueAsNumber(PdfNames.PatternType, 1);
			if (patternType == 1)
			{
				PdfTilingPattern pattern = null;
				// PaintType 1 or a missing PaintType makes a colored pattern; any other value
				// makes an uncolored one.
				if (((int)patternDictionary.GetKeyValueAsNumber(PdfNames.PaintType, 1)) == 1)
				{
					pattern = new PdfColoredTilingPattern(1, 1);
				}
				else
				{
					pattern = new PdfUncoloredTilingPattern(1, 1);
				}

		
					pattern.PatternContainer = new PdfFormXObject(patternDictionary as PdfCosStream);

					GraphicPattern gp = new GraphicPattern();
					// A missing XStep or YStep becomes 0.
					gp.XStep = patternDictionary.GetKeyValueAsNumber(PdfNames.XStep, 0);
					gp.YStep = patternDictionary.GetKeyValueAsNumber(PdfNames.YStep, 0);

					gp.Matrix = new PdfMatrix();
					// With no Matrix entry the identity is used.
					double[] patternMatrix = { 1, 0, 0, 1, 0, 0 };
					PdfCosArray matrixArray = patternDictionary[PdfNames.Matrix] as PdfCosArray;
					if (matrixArray != null)
					{
						patternMatrix = NumberArrays.ToDoubles(matrixArray);
					}

					PdfMatrix matrix = new PdfMatrix(patternMatrix[0], patternMatrix[1], patternMatrix[2], patternMatrix[3], patternMatrix[4], patternMatrix[5]);
					gp.Matrix.Multiply(matrix, false);

                    PdfRenderingGraphicsState renderingState = new PdfRenderingGraphicsState();
					renderingState.CTM = new PdfMatrix(gp.Matrix);

					PdfCosArray bBoxArray = patternDictionary[PdfNames.BBox] as PdfCosArray;
					// The tile content is only drawn when BBox has at least four numbers, but the
					// pattern is still assigned below either way.
					if (bBoxArray != null)
					{
						double[] bounds = NumberArrays.ToDoubles(bBoxArray);
						if (bounds.Length >= 4)
						{
							gp.Bbox = bounds;
							this.BeginPattern(gp, renderingState);

							// The tile content is parsed between BeginPattern and EndPattern, so
							// its drawing events land inside the tile in the builder.
							RenderContentParser processorContext = new RenderContentParser(renderingState);
							processorContext.Context = pattern.PatternContainer;

							this.AttachHandlers(processorContext);

							processorContext.ParseContent((patternDictionary as PdfCosStream).DecodedStream, true, true);

							this.DetachHandlers(processorContext);

							this.EndPattern(gp);
						}
					}

					// The pattern replaces either the stroke or the fill pattern, and FillPath or
					// StrokePath then picks it up through the pattern branches.
					if (isStroke == true)
					{
						state.StrokePattern = gp;
					}
					else
					{
						state.FillPattern = gp;
					}
			}
		}
		/*------------------------------------------------------------------------------------*/
		private void RenderText(PdfRenderingGraphicsState state)
		{
			// Type 3 glyphs are drawn from their own content streams; other fonts have their
			// outlines gathered into one path and painted by rendering mode.
			PdfMatrix textMatrix = new PdfMatrix(state.CTM);
			textMatrix.Multiply(this.pageMatrix, true);

			if (state.RenderFont.FontFile.Program.Kind == FontProgramKind.Type3)
			{
				this.RenderType3Text(state);

				this.device.AddRenderType3Text(state, textMatrix);
			}
			else
			{
				PdfMatrix glyphMatrix = null;
                GraphicPath textShape = new GraphicPath();

				for (int i = 0; i < state.GlyphDisplayContextList.Count; i++)
				{
					// Each glyph uses the text matrix with its translation replaced by the glyph's
					// position.
					glyphMatrix = new PdfMatrix(state.TextMatrix);
					glyphMatrix.TX = state.GlyphDisplayContextList[i].X;
					glyphMatrix.TY = state.GlyphDisplayContextList[i].Y;

					if (state.GlyphDisplayContextList[i].VectorGlyph != null)
					{
						for (int j = 0; j < state.GlyphDisplayContextList[i].VectorGlyph.Paths.Count; j++)
						{
							GraphicPath path = new GraphicPath(state.GlyphDisplayContextList[i].VectorGlyph.Paths[j]);
							path.TransformPath(glyphMatrix);
							// A move to the glyph origin and a polygon item follow each glyph path
							// before it joins textShape.
							path.AddMove(glyphMatrix.TX, glyphMatrix.TY);
							path.AddPoly();

							textShape.AddPath(path);
						}
					}
				}

				// Called once on the merged path, after all glyphs have been added.
				textShape.RemoveMove();

				// Every text mode fills with non-zero winding, and a mode not listed here adds
				// nothing.
				switch (state.TextRenderingMode)
				{
					case PdfTextRenderingMode.FillText:
						this.FillPath(textShape, state, PdfFillMode.NonZeroWinding, true);
						break;

					case PdfTextRenderingMode.StrokeText:
						this.StrokePath(textShape, state);
						break;

					case PdfTextRenderingMode.FillStrokeText:
						this.FillPath(textShape, state, PdfFillMode.NonZeroWinding, true);
						this.StrokePath(textShape, state);
						break;

					case PdfTextRenderingMode.FillAndClipText:
						this.FillPath(textShape, state, PdfFillMode.NonZeroWinding, true);
						this.ClipPath(textShape, state, PdfFillMode.NonZeroWinding, true);
						break;

					case PdfTextRenderingMode.StrokeAndClipText:
						this.StrokePath(textShape, state);
						this.ClipPath(textShape, state, PdfFillMode.NonZeroWinding, true);
						break;

					case PdfTextRenderingMode.FillStrokeAndClipText:
						this.FillPath(textShape, state, PdfFillMode.NonZeroWinding, true);
						this.StrokePath(textShape, state);
						this.ClipPath(textShape, state, PdfFillMode.NonZeroWinding, true);
						break;

					case PdfTextRenderingMode.ClipText:
						this.ClipPath(textShape, state, PdfFillMode.NonZeroWinding, true);
						break;
				}
			}
		}
		/*------------------------------------------------------------------------------------*/
		private void RenderType3Text(PdfRenderingGraphicsState state)
		{
			// Each glyph's content stream is parsed with pageMatrix temporarily set to that
			// glyph's matrix, so the shared handlers place the glyph's drawing in glyph space.
			PdfMatrix textMatrix = new PdfMatrix(state.CTM);
			textMatrix.Multiply(this.pageMatrix, true);

			PdfMatrix textMatrix2 = null;

			Type3FontProgram fontInfo = state.RenderFont.FontFile.Program as Type3FontProgram;
            PdfContentStreamContainer contentStreamContainer = new PdfContentStreamContainer(state.FontDictionary as PdfCosDictionaryContainer);

			// This writes into the font dictionary itself, so the page's resources stay there for
			// later uses of the font.
			if (state.FontDictionary[PdfNames.Resources] == null)
			{
				state.FontDictionary[PdfNames.Resources] = this.page.CosDictionary[PdfNames.Resources]; // jak nie ma to ustawiamy ze aktuanlej strony
			}

			for (int i = 0; i < state.GlyphDisplayContextList.Count; i++)
			{
				// The glyph's matrix is the text matrix moved to the glyph's position and then
				// combined with the CTM and pageMatrix.
				PdfMatrix glyphMatrix = new PdfMatrix(new PdfMatrix(state.TextMatrix) { TX = state.GlyphDisplayContextList[i].X, TY = state.GlyphDisplayContextList[i].Y });
				glyphMatrix.Multiply(textMatrix, true);
	
				// Only the fraction of the offset is kept, stepped down to a multiple of 0.2:
				// 12.37 gives 0.371 × 5 = 1.855, truncated to 1, so TX becomes 0.2; -3.3 has
				// fraction 0.7, giving 0.6.
				glyphMatrix.TX = (int)(((glyphMatrix.TX - Math.Floor(glyphMatrix.TX)) + 0.001) * 5) / 5.0;
				glyphMatrix.TY = (int)(((glyphMatrix.TY - Math.Floor(glyphMatrix.TY)) + 0.001) * 5) / 5.0;

                    // The font matrix is applied last, which maps glyph space into the matrix used
                    // for this glyph.
                    glyphMatrix.Multiply(fontInfo.FontMatrix);

				PdfStream glyphStream = fontInfo.GetXObject(state.GlyphDisplayContextList[i].GlyphIndex);
				if (glyphStream != null)
				{
					glyphStream.Position = 0;

					// The builder receives the glyph matrix and the real pageMatrix before the
					// swap below.
					int error = this.device.AddBeginType3Glyph(glyphStream, state, this.pageMatrix, glyphMatrix);

					textMatrix2 = this.pageMatrix;

					// Saved in textMatrix2 and restored after parsing; an exception in between
					// leaves pageMatrix as the glyph matrix.
					this.pageMatrix = glyphMatrix; 

					RenderContentParser processorContext = new RenderContentParser();
					processorContext.Context = contentStreamContainer;

					this.AttachHandlers(processorContext);
					glyphStream.Position = 0;
					processorContext.ParseContent(glyphStream, true, true);
					this.DetachHandlers(processorContext);

					this.pageMatrix = textMatrix2;

					// Each glyph is closed in the builder after its content stream has been
					// parsed.
					this.device.AddEndType3Glyph(state.GlyphDisplayContextList[i]);
				}
			}
		}
        /*------------------------------------------------------------------------------------*/
        private void BeginTransparencyGroup(double[] bounds, PdfRenderingGraphicsState state, PdfTransparencyGroup transparencyGroup)
		{
			// The group is placed with the CTM combined with pageMatrix, and its bounds are
			// reordered through pageMatrix.
			PdfMatrix pathMatrix = new PdfMatrix(state.CTM);
			pathMatrix.Multiply(this.pageMatrix, true); 

			// The bounds are copied so the caller's array is not changed by DeterminePointOrder.
			double[] darkArea = new double[bounds.Length];
			Array.Copy(bounds, darkArea, bounds.Length);
			MatrixHelper.DeterminePointOrder(this.pageMatrix, darkArea);

			this.device.AddBeginTransparencyGroup(darkArea, state, pathMatrix, transparencyGroup);
		}
        /*------------------------------------------------------------------------------------*/
        private void EndTransparencyGroup()
        {
            this.device.AddEndTransparencyGroup();
        }
        /*------------------------------------------------------------------------------------*/
        private void BeginLayer(double[] bounds, PdfRenderingGraphicsState state)
        {
            // The bounds are copied so the caller's array is not changed by DeterminePointOrder.
            double[] newClipBoundingBox = new double[bounds.Length];
            // Reordered through pageMatrix so the group bounds are in output space.
            Array.Copy(bounds, newClipBoundingBox, bounds.Length);
            MatrixHelper.DeterminePointOrder(this.pageMatrix, newClipBoundingBox);

            this.device.AddBeginGroup(newClipBoundingBox, state);
        }
        /*------------------------------------------------------------------------------------*/
        private void EndLayer(PdfRenderingGraphicsState state)
        {
            // Must follow a matching BeginLayer, because the builder closes the group that was
            // most recently opened.
            this.device.AddEndGroup(state);
        }
        /*------------------------------------------------------------------------------------*/
    }
}
