#if (NETSTANDARD1_3 || NETSTANDARD2_0)

using System;
using System.Collections.Generic;
using System.ComponentModel;
using Mivoza.Pdf.Core;
using Mivoza.Pdf.Core.Cos;
using Mivoza.Pdf.Graphics;
using Mivoza.Pdf.Rendering.Core;
using Mivoza.Pdf.Rendering.Core.Fonts;
using Mivoza.Pdf.Rendering.RenderingSurfaces;

namespace Mivoza.Pdf.Render.NetStandard
{
	/// <summary>
	/// Represent internal IGraphicRenderer implementation.
	/// </summary>
	internal class SurfaceGraphicRenderer : IGraphicRenderer
	{
		private BoundingBox   currentBounds;
		private PathEdgeBuilder pathRasterizer = new PathEdgeBuilder();
		private PdfRenderingSurface  currentSurface;
		private Stack<SavedState>  stateStack = new Stack<SavedState>();

		private byte[] colorBuffer     = new byte[65536];

		private bool snapToGrid = false;

		private Dictionary<string, string> capabilities = new Dictionary<string, string>();

		#region Constructor

		internal SurfaceGraphicRenderer(PdfRenderingSurface surface, BoundingBox bounds)
		{
			this.currentSurface = surface;
			this.currentBounds = new BoundingBox(bounds.X1, bounds.Y1, bounds.X2, bounds.Y2);
		}

		#endregion Constructor

		#region IGraphicRenderer Members

		[EditorBrowsable(EditorBrowsableState.Never)]
		public Dictionary<string, string> Capabilities
		{
			get
			{
				return capabilities;
			}
		}

		[EditorBrowsable(EditorBrowsableState.Never)]
		public PdfRenderingSurface CreatePreferredSurface(int x, int y, int width, int height)
		{
			var tmp = new int[width * height];
			return CreatePreferredSurface(tmp, x, y, width, height);
		}

		[EditorBrowsable(EditorBrowsableState.Never)]
		public PdfRenderingSurface CreatePreferredSurface(int[] surface, int x, int y, int width, int height)
		{
			return new PdfArgbIntRenderingSurface(surface, x, y, width, height);
		}

		[EditorBrowsable(EditorBrowsableState.Never)]
		public void Init(PdfRenderingSurface renderingSurface, BoundingBox pageImageBox, PdfStandardRectangle pageBox, int rotation, double sx, double sy, bool snapRectanglesToGrid)
		{
			this.snapToGrid = snapRectanglesToGrid;
		}

		[EditorBrowsable(EditorBrowsableState.Never)]
		public void Release()
		{
		}

		[EditorBrowsable(EditorBrowsableState.Never)]
		public double[] ComputePathBounds(GraphicPath path, PdfGraphicsState gs, PdfMatrix renderingMatrix, bool isStroke)
		{
			double sx = MatrixHelper.MatrixScale(renderingMatrix);
			double flatness = 0.3 / sx;
			pathRasterizer.Begin(currentBounds);
			if(isStroke)
			{
				double lineWidth = gs.LineWidth;
				if(lineWidth * sx < 0.3)
				{
					lineWidth = 1d / sx;
				}
				if(gs.DashPattern != null && gs.DashPattern.Length > 0)
				{
					pathRasterizer.AddDashedStroke(path.Start, gs, renderingMatrix, flatness, lineWidth);
				}
				else
				{
					pathRasterizer.AddStroke(path.Start, gs, renderingMatrix, flatness, lineWidth);
				}
			}
			else
			{
				pathRasterizer.AddFill(path.Start, renderingMatrix, flatness);
			}
			pathRasterizer.End();
			return pathRasterizer.Bounds.ToArray();
		}

		[EditorBrowsable(EditorBrowsableState.Never)]
		public void StrokePath(PdfRenderNode node, PdfMatrix renderingMatrix)
		{
			double sx = MatrixHelper.MatrixScale(renderingMatrix);
			double flatness = 0.3 / sx;
			double lineWidth = node.StrokeCtx.LineWidth;
			if(lineWidth * sx < 0.3)
			{
				lineWidth = 1d / sx;
			}
			node.StrokeCtx.Flatness = flatness;
			pathRasterizer.Begin(currentBounds);
			node.StrokeCtx.Ctm = renderingMatrix;
			StrokeContext tmpSt = new StrokeContext(node.StrokeCtx);
			if(node.StrokeCtx.DashPattern != null && node.StrokeCtx.DashPattern.Length > 0)
			{
				pathRasterizer.AddDashedStroke((node.DisplayItem as GraphicPath).Start, tmpSt, renderingMatrix, flatness, lineWidth);
			}
			else
			{
				pathRasterizer.AddStroke((node.DisplayItem as GraphicPath).Start, tmpSt, renderingMatrix, flatness, lineWidth);
			}
			pathRasterizer.End();
			BoundingBox tmpBbx = pathRasterizer.Bounds;
			BeginGroup(tmpBbx.ToArray(), node.SoftMask, node.BlendMode);
			BoundingBox tmpIBbx = BoundingBox.Intersect(tmpBbx, currentBounds);
			if(tmpIBbx.X1 < tmpIBbx.X2)
			{
				node.ColorSpace.ConvertToRgb(node.Color, 0, colorBuffer, 0);
				colorBuffer[3] = (byte)(node.Alpha * 255);
				if(currentSurface.Type == PdfRenderingSurfaceType.GrayscaleByte || currentSurface.ChannelCount == 2)
				{
					colorBuffer[0] = ColorConversion.RgbToGray(colorBuffer, 0);
					colorBuffer[1] = (byte)(node.Alpha * 255);
				}
				// Render path.
				PathScanConverter.Fill(pathRasterizer, PdfFillMode.EvenOdd, tmpIBbx, currentSurface, colorBuffer, false);
			}
			EndGroup(node.SoftMask, node.BlendMode);
		}

		[EditorBrowsable(EditorBrowsableState.Never)]
		public void ClipStrokePath(PdfRenderNode node, PdfMatrix renderingMatrix)
		{
			double sx = MatrixHelper.MatrixScale(renderingMatrix);
			double flatness = 0.3 / sx;
			double lineWidth = node.StrokeCtx.LineWidth;
			if(lineWidth * sx < 0.3)
			{
				lineWidth = 1d / sx;
			}
			node.StrokeCtx.Flatness = flatness;
			pathRasterizer.Begin(currentBounds);
			node.StrokeCtx.Ctm = renderingMatrix;
			StrokeContext tmpSt = new StrokeContext(node.StrokeCtx);
			if(node.StrokeCtx.DashPattern != null && node.StrokeCtx.DashPattern.Length > 0)
			{
				pathRasterizer.AddDashedStroke((node.DisplayItem as GraphicPath).Start, tmpSt, renderingMatrix, flatness, lineWidth);
			}
			else
			{
				pathRasterizer.AddStroke((node.DisplayItem as GraphicPath).Start, tmpSt, renderingMatrix, flatness, lineWidth);
			}
			pathRasterizer.End();
			SavedState saved = new SavedState();
			stateStack.Push(saved);
			BoundingBox tmpBbx = pathRasterizer.Bounds;
			tmpBbx = BoundingBox.Intersect(tmpBbx, currentBounds);
			saved.Mask = new SingleChannelRenderingSurface(tmpBbx.X1, tmpBbx.Y1, tmpBbx.X2 - tmpBbx.X1, tmpBbx.Y2 - tmpBbx.Y1);
			PdfRenderingSurface tmpSf = currentSurface.CreateCompatibleSurface(tmpBbx.X1, tmpBbx.Y1, tmpBbx.X2 - tmpBbx.X1, tmpBbx.Y2 - tmpBbx.Y1);
			// Render path.
			PathScanConverter.Fill(pathRasterizer, PdfFillMode.EvenOdd, tmpBbx, saved.Mask, null, false);
			saved.Bounds = currentBounds;
			saved.Surface = currentSurface;
			currentBounds = tmpBbx;
			currentSurface = tmpSf;
		}

		[EditorBrowsable(EditorBrowsableState.Never)]
		public void FillPath(PdfRenderNode node, PdfMatrix renderingMatrix)
		{
			double sx = MatrixHelper.MatrixScale(renderingMatrix);
			double flatness =  0.3 / sx;
			pathRasterizer.Begin(currentBounds);
			pathRasterizer.AddFill((node.DisplayItem as GraphicPath).Start, renderingMatrix, flatness);
			pathRasterizer.End();
			BoundingBox tmpBbx = pathRasterizer.Bounds;
			BeginGroup(tmpBbx.ToArray(), node.SoftMask, node.BlendMode);
			BoundingBox tmpIBbx = BoundingBox.Intersect(tmpBbx, currentBounds);
			if(tmpIBbx.X1 < tmpIBbx.X2)
			{
				bool noIsolated = (node.Flags & 1) == 1;
				bool useAlphaFlag = pathRasterizer.IsRectangle && this.snapToGrid && !noIsolated;
				node.ColorSpace.ConvertToRgb(node.Color, 0, colorBuffer, 0);
				colorBuffer[3] = (byte)(node.Alpha * 255);
				if(currentSurface.Type == PdfRenderingSurfaceType.GrayscaleByte || currentSurface.ChannelCount == 2)
				{
					colorBuffer[0] = ColorConversion.RgbToGray(colorBuffer, 0);
					colorBuffer[1] = (byte)(node.Alpha * 255);
				}
				// Render path.
				PdfFillMode flm = (node.Flags & 2) == 2 ? PdfFillMode.EvenOdd : PdfFillMode.NonZeroWinding;
				PathScanConverter.Fill(pathRasterizer, flm, tmpIBbx, currentSurface, colorBuffer, useAlphaFlag);
			}
			EndGroup(node.SoftMask, node.BlendMode);
		}

		[EditorBrowsable(EditorBrowsableState.Never)]
		public void ClipPath(PdfRenderNode node, PdfMatrix renderingMatrix)
		{
			double sx = MatrixHelper.MatrixScale(renderingMatrix);
			double flatness = 0.3 / sx;
			bool notIsolated = (node.Flags & 1) == 1;
			if(notIsolated)
			{
				pathRasterizer.Begin(new BoundingBox(-65536, -65536, 65536, 65536));
			}
			else
			{
				pathRasterizer.Begin(currentBounds);
			}
			pathRasterizer.AddFill((node.DisplayItem as GraphicPath).Start, renderingMatrix, flatness);
			pathRasterizer.End();
			BoundingBox tmpBbx = pathRasterizer.Bounds;
			SavedState saved = null;
			if(notIsolated)
			{
				if(stateStack.Count > 0)
				{
					saved = stateStack.Peek();
					if(saved.ClipGroupId == 0) saved = null;
				}
			}
			int nextStream = (((int)node.Flags >> 24) & 255);
			if(!notIsolated || saved == null)
			{
				saved = new SavedState();
				stateStack.Push(saved);
				saved.ClipGroupId = notIsolated ? nextStream + 1 : 0;
				saved.Bounds = currentBounds;
				tmpBbx = BoundingBox.Intersect(tmpBbx, currentBounds);
				currentBounds = tmpBbx;
				if(tmpBbx.X1 == tmpBbx.X2 || pathRasterizer.IsRectangle)
				{
					if(!notIsolated) return;
				}
				saved.Surface = currentSurface;
				saved.Mask = new SingleChannelRenderingSurface(tmpBbx.X1, tmpBbx.Y1, tmpBbx.X2 - tmpBbx.X1, tmpBbx.Y2 - tmpBbx.Y1);
				currentSurface = currentSurface.CreateCompatibleSurface(tmpBbx.X1, tmpBbx.Y1, tmpBbx.X2 - tmpBbx.X1, tmpBbx.Y2 - tmpBbx.Y1, true);
			}
			else
			{
				if(saved == null || saved.ClipGroupId != nextStream + 1)
				{
					saved = new SavedState();
					stateStack.Push(saved);
					saved.ClipGroupId = nextStream + 1;
					saved.Surface = currentSurface;
					saved.Bounds = currentBounds;
				}

				tmpBbx = BoundingBox.Union(tmpBbx, currentBounds);
				currentBounds = tmpBbx;
				if(saved.Mask == null)
				{
					saved.Mask = new SingleChannelRenderingSurface(tmpBbx.X1, tmpBbx.Y1, tmpBbx.X2 - tmpBbx.X1, tmpBbx.Y2 - tmpBbx.Y1);
					currentSurface = currentSurface.CreateCompatibleSurface(tmpBbx.X1, tmpBbx.Y1, tmpBbx.X2 - tmpBbx.X1, tmpBbx.Y2 - tmpBbx.Y1, true);
				}
				else
				{
					saved.Mask.GrowToInclude(tmpBbx);
					currentSurface.GrowToInclude(tmpBbx);
				}
				tmpBbx = BoundingBox.Intersect(pathRasterizer.Bounds, saved.Bounds);
			}
			PdfFillMode fillMode = (node.Flags & 2) == 2 ? PdfFillMode.EvenOdd : PdfFillMode.NonZeroWinding;
			// Render clipping path.
			PathScanConverter.Fill(pathRasterizer, fillMode, tmpBbx, saved.Mask, null, false);
		}

		[EditorBrowsable(EditorBrowsableState.Never)]
		public void ApplyClipPath()
		{
			if(stateStack.Count > 0)
			{
				SavedState restored = stateStack.Pop();
				if(restored.Bounds != null)
				{
					currentBounds = restored.Bounds;
					PdfRenderingSurface msk = restored.Mask;
					PdfRenderingSurface tmp = restored.Surface;
					if(msk != null && tmp != null)
					{
						PdfRenderingSurface src = currentSurface;
						Compositor.CompositeMasked(tmp, src, msk);

						currentSurface = tmp;
					}
				}
			}
		}

		[EditorBrowsable(EditorBrowsableState.Never)]
		public void FillShading(PdfRenderNode node, PdfMatrix renderingMatrix)
		{
			GraphicShading shading = node.DisplayItem as GraphicShading;

			BoundingBox bbx = BoundingBox.Intersect(shading.GetBounds(renderingMatrix), currentBounds);
			if(bbx.X1 == bbx.X2) return;
			bool groupTransp = (node.Flags & 4) == 4;
			if(groupTransp) BeginGroup(bbx.ToArray(), node.SoftMask, node.BlendMode);
			PdfRenderingSurface tmpSsf = currentSurface;
			if(node.Alpha < 1)
			{
				tmpSsf = currentSurface.CreateCompatibleSurface(bbx.X1, bbx.Y1, bbx.X2 - bbx.X1, bbx.Y2 - bbx.Y1);
			}
			if(shading.UseBackground)
			{
				shading.ColorSpace.ConvertToRgb(shading.Background, 0, colorBuffer, 0);
				colorBuffer[3] = 255;
				if(tmpSsf.Type == PdfRenderingSurfaceType.GrayscaleByte || tmpSsf.ChannelCount == 2)
				{
					colorBuffer[0] = ColorConversion.RgbToGray(colorBuffer, 0);
					// Alpha.
					colorBuffer[1] = 255;
				}
				for(int y = currentBounds.Y1; y < currentBounds.Y2; y++)
				{
					for(int x = currentBounds.X1; x < currentBounds.X2; x++)
					{
						tmpSsf.SetPixel(x - currentBounds.X1, y - currentBounds.Y1, colorBuffer, 0);
					}
				}
			}
			ShadingPainter.RenderShading(shading, renderingMatrix, tmpSsf, bbx);

			if(node.Alpha < 1)
			{
				Compositor.CompositeAll(currentSurface, tmpSsf, (int)(node.Alpha * 255), colorBuffer);
			}
			if(groupTransp) EndGroup(node.SoftMask, node.BlendMode);
		}

		[EditorBrowsable(EditorBrowsableState.Never)]
		public GraphicImage ScaleImage(PdfRenderNode node, PdfMatrix renderingMatrix, PdfMatrix imageMatrix)
		{
			GraphicImage graphicImage = node.DisplayItem as GraphicImage;
			if(graphicImage.Image.pixelWidth == 0 || graphicImage.Image.pixelHeight == 0) return null;
			graphicImage = new GraphicImage((graphicImage.Image as ImageRenderingSurface).Copy());
			PdfMatrix destinationMatrix = imageMatrix;
			PdfColorSpace imgColSpace = graphicImage.Image.ColorSpace;
			bool cannotConvert = false;
			if(imgColSpace.Type == PdfColorSpaceType.Gray)
			{
				cannotConvert = true;
			}
			if(currentSurface.ColorSpace.Type != imgColSpace.Type && !cannotConvert)
			{
				graphicImage.ConvertToColorSpace(currentSurface.ColorSpace);
				imgColSpace = graphicImage.Image.ColorSpace;
			}

			int radiusX = (int)Math.Sqrt(destinationMatrix.M11 * destinationMatrix.M11 + destinationMatrix.M12 * destinationMatrix.M12);
			int radiusY = (int)Math.Sqrt(destinationMatrix.M21 * destinationMatrix.M21 + destinationMatrix.M22 * destinationMatrix.M22);

			if(radiusX < graphicImage.Image.pixelWidth)
			{
				if(radiusY < graphicImage.Image.pixelHeight)
				{
					if(radiusX < 1) radiusX = 1;
					if(radiusY < 1) radiusY = 1;
					BoundingBox devBox = currentSurface.Bounds;
					graphicImage = graphicImage.TransformImage(destinationMatrix, devBox.X1, devBox.Y1,
						radiusX, radiusY);
				}
			}

			if(imgColSpace.Type != currentSurface.ColorSpace.Type)
			{
				if(imgColSpace.Type != PdfColorSpaceType.Gray
					|| currentSurface.ColorSpace.Type != PdfColorSpaceType.Rgb)
				{
					graphicImage.ConvertToColorSpace(currentSurface.ColorSpace);
				}
			}
			return graphicImage;
		}

		[EditorBrowsable(EditorBrowsableState.Never)]
		public void RenderImage(PdfRenderNode node, GraphicImage img, PdfMatrix renderingMatrix, PdfMatrix imageMatrix)
		{
			double[] bbx = renderingMatrix.TransformRectangle(0, 0, 1, 1);
			BeginGroup(bbx, node.SoftMask, node.BlendMode);
			ImageDrawer.DrawImage(img,
				currentSurface, this.currentBounds,
				imageMatrix, null, 0,
				(int)(node.Alpha * 255));

			EndGroup(node.SoftMask, node.BlendMode);
		}

		[EditorBrowsable(EditorBrowsableState.Never)]
		public GraphicImage ScaleClipImageMask(PdfRenderNode node, PdfMatrix renderingMatrix, PdfMatrix imageMatrix)
		{
			GraphicImage graphicImage = node.DisplayItem as GraphicImage;
			if(graphicImage.Image.pixelWidth == 0 || graphicImage.Image.pixelHeight == 0) return null;
			graphicImage = new GraphicImage((graphicImage.Image as ImageRenderingSurface).Copy());
			PdfMatrix destinationMatrix = imageMatrix;
			double[] bbox = destinationMatrix.TransformRectangle(0, 0, 1, 1);
			BoundingBox box = BoundingBox.Intersect(new BoundingBox(bbox[0], bbox[1], bbox[2], bbox[3]), currentBounds);

			int radiusX = (int)Math.Sqrt(destinationMatrix.M11 * destinationMatrix.M11 + destinationMatrix.M12 * destinationMatrix.M12);
			int radiusY = (int)Math.Sqrt(destinationMatrix.M21 * destinationMatrix.M21 + destinationMatrix.M22 * destinationMatrix.M22);

			if(radiusX < graphicImage.Image.pixelWidth)
			{
				if(radiusY < graphicImage.Image.pixelHeight)
				{
					BoundingBox devBox = currentSurface.Bounds;
					if(radiusX < 1) radiusX = 1;
					if(radiusY < 1) radiusY = 1;
					graphicImage = graphicImage.TransformImage(destinationMatrix, devBox.X1, devBox.Y1,
						radiusX, radiusY);
				}
			}
			return graphicImage;
		}

		[EditorBrowsable(EditorBrowsableState.Never)]
		public void RenderClipImageMask(PdfRenderNode node, GraphicImage imgMask, PdfMatrix renderingMatrix, PdfMatrix imageMatrix)
		{
			SavedState saved = new SavedState();
			stateStack.Push(saved);
			if(imgMask == null)
			{
				saved.Bounds = currentBounds;
				saved.Mask = null;
				saved.Surface = null;
				currentBounds = new BoundingBox(0, 0, 0, 0);
				return;
			}
			double[] bbx = imageMatrix.TransformRectangle(0, 0, 1, 1);
			BoundingBox maskBounds = new BoundingBox(bbx[0], bbx[1], bbx[2], bbx[3]);
			maskBounds = BoundingBox.Intersect(maskBounds, currentBounds);
			saved.Mask = new SingleChannelRenderingSurface(maskBounds.X1, maskBounds.Y1, maskBounds.X2 - maskBounds.X1, maskBounds.Y2 - maskBounds.Y1);
			PdfRenderingSurface tmpSf = currentSurface.CreateCompatibleSurface(maskBounds.X1, maskBounds.Y1, maskBounds.X2 - maskBounds.X1, maskBounds.Y2 - maskBounds.Y1);
			ImageDrawer.DrawImage(imgMask, saved.Mask, saved.Mask.Bounds, imageMatrix, null, 0, 255);
			saved.Bounds = currentBounds;
			saved.Surface = currentSurface;
			currentBounds = maskBounds;
			currentSurface = tmpSf;
		}

		[EditorBrowsable(EditorBrowsableState.Never)]
		public void RenderImageWithMask(PdfRenderNode node, GraphicImage image, GraphicImage mask, PdfMatrix renderingMatrix, PdfMatrix imageMatrix, PdfMatrix maskMatrix)
		{
			double[] bbx = renderingMatrix.TransformRectangle(0, 0, 1, 1);
			BeginGroup(bbx, node.SoftMask, node.BlendMode);
			PdfRenderNode tmpNd = new PdfRenderNode(node);
			tmpNd.Command = PdfRenderCommand.ClipImageMask;
			tmpNd.DisplayItem = mask;
			RenderClipImageMask(tmpNd, mask, renderingMatrix, maskMatrix);
			RenderImage(node, image, renderingMatrix, imageMatrix);
			ApplyClipPath();

			EndGroup(node.SoftMask, node.BlendMode);
		}

		[EditorBrowsable(EditorBrowsableState.Never)]
		public GraphicImage ScaleImageMask(PdfRenderNode node, PdfMatrix renderingMatrix, PdfMatrix imageMatrix)
		{
			GraphicImage graphicImage = node.DisplayItem as GraphicImage;
			if(graphicImage.Image.pixelWidth == 0 || graphicImage.Image.pixelHeight == 0) return null;
			graphicImage = new GraphicImage((graphicImage.Image as ImageRenderingSurface).Copy());
			PdfMatrix destinationMatrix = imageMatrix;
			double[] bbox = destinationMatrix.TransformRectangle(0, 0, 1, 1);

			int radiusX = (int)Math.Sqrt(destinationMatrix.M11 * destinationMatrix.M11 + destinationMatrix.M12 * destinationMatrix.M12);
			int radiusY = (int)Math.Sqrt(destinationMatrix.M21 * destinationMatrix.M21 + destinationMatrix.M22 * destinationMatrix.M22);

			if(radiusX < graphicImage.Image.pixelWidth)
			{
				if(radiusY < graphicImage.Image.pixelHeight)
				{
					BoundingBox devBox = currentSurface.Bounds;
					if(radiusX < 1) radiusX = 1;
					if(radiusY < 1) radiusY = 1;
					graphicImage = graphicImage.TransformImage(destinationMatrix, devBox.X1, devBox.Y1,
						radiusX, radiusY);
				}
			}
			return graphicImage;
		}

		[EditorBrowsable(EditorBrowsableState.Never)]
		public void RenderImageMask(PdfRenderNode node, GraphicImage img, PdfMatrix renderingMatrix, PdfMatrix imageMatrix)
		{
			if(img == null) return;
			double[] bbx = imageMatrix.TransformRectangle(0, 0, 1, 1);
			BeginGroup(bbx, node.SoftMask, node.BlendMode);
			node.ColorSpace.ConvertToRgb(node.Color, 0, colorBuffer, 0);
			colorBuffer[3] = (byte)(node.Alpha * 255);
			if(currentSurface.Type == PdfRenderingSurfaceType.GrayscaleByte || currentSurface.ColorSpace.Type == PdfColorSpaceType.Gray)
			{
				colorBuffer[0] = ColorConversion.RgbToGray(colorBuffer, 0);
				colorBuffer[1] = (byte)(node.Alpha * 255);
			}
			ImageDrawer.DrawImage(img,
				currentSurface, currentSurface.Bounds,
				imageMatrix, colorBuffer, 0,
				(int)(node.Alpha * 255));

			EndGroup(node.SoftMask, node.BlendMode);
		}

		[EditorBrowsable(EditorBrowsableState.Never)]
		public void ScaleAndRenderImageMask(PdfRenderNode node, PdfMatrix imageMatrix)
		{
			GraphicImage graphicImage = node.DisplayItem as GraphicImage;
			if(graphicImage.Image.pixelWidth == 0 || graphicImage.Image.pixelHeight == 0) return;
			PdfMatrix destinationMatrix = new PdfMatrix(imageMatrix);
			double[] bbx = destinationMatrix.TransformRectangle(0, 0, 1, 1);
			this.BeginGroup(bbx, node.SoftMask, node.BlendMode);
			int radiusX = (int)Math.Sqrt(destinationMatrix.M11 * destinationMatrix.M11 + destinationMatrix.M12 * destinationMatrix.M12);
			int radiusY = (int)Math.Sqrt(destinationMatrix.M21 * destinationMatrix.M21 + destinationMatrix.M22 * destinationMatrix.M22);

			if(radiusX < graphicImage.Image.pixelWidth)
			{
				if(radiusY < graphicImage.Image.pixelHeight)
				{
					BoundingBox devBox = currentSurface.Bounds;
					if(radiusX < 1) radiusX = 1;
					if(radiusY < 1) radiusY = 1;
					graphicImage = graphicImage.TransformImage(destinationMatrix, devBox.X1, devBox.Y1,
						radiusX, radiusY);
				}
			}
			node.ColorSpace.ConvertToRgb(node.Color, 0, colorBuffer, 0);
			colorBuffer[3] = (byte)(node.Alpha * 255);
			if(currentSurface.Type == PdfRenderingSurfaceType.GrayscaleByte || currentSurface.ColorSpace.Type == PdfColorSpaceType.Gray)
			{
				colorBuffer[0] = ColorConversion.RgbToGray(colorBuffer, 0);
				colorBuffer[1] = (byte)(node.Alpha * 255);
			}
			ImageDrawer.DrawImage(
				graphicImage,
				currentSurface, currentSurface.Bounds,
				destinationMatrix, colorBuffer, 0,
				(int)(node.Alpha * 255));

			EndGroup(node.SoftMask, node.BlendMode);
		}

		[EditorBrowsable(EditorBrowsableState.Never)]
		public void BeginPatternTile(PdfRenderNode node, PdfMatrix renderingMatrix)
		{
			double[] bbx = (node.DisplayItem as GraphicPattern).Bbox;
			bbx = renderingMatrix.TransformRectangle(bbx[0], bbx[1], bbx[2], bbx[3]);
			SavedState saved = new SavedState();
			stateStack.Push(saved);
			BoundingBox tmpBbx = new BoundingBox(bbx[0], bbx[1], bbx[2], bbx[3]);
			PdfRenderingSurface tmpSs = currentSurface.CreateCompatibleSurface(tmpBbx.X1, tmpBbx.Y1, tmpBbx.X2 - tmpBbx.X1, tmpBbx.Y2 - tmpBbx.Y1);
			saved.Bounds = currentBounds;
			saved.Surface = currentSurface;
			currentBounds = tmpBbx;
			currentSurface = tmpSs;
		}

		[EditorBrowsable(EditorBrowsableState.Never)]
		public void EndPatternTile(PdfRenderNode node, Dictionary<object, object> renderingCache)
		{
			GraphicPattern gp = node.DisplayItem as GraphicPattern;
			PdfRenderingSurface tmp = null;
			if(stateStack.Count > 0)
			{
				SavedState restored = stateStack.Pop();
				currentBounds = restored.Bounds;
				tmp = currentSurface;
				if(restored.Surface != null)
				{
					currentSurface = restored.Surface;
				}
			}
			gp.Tile = tmp;
			renderingCache[gp] = tmp;
		}

		[EditorBrowsable(EditorBrowsableState.Never)]
		public void RenderPattern(PdfRenderNode node, PdfMatrix renderingMatrix, Dictionary<object, object> renderingCache)
		{
			object[] im = (node.DisplayItem as object[]);
			GraphicPath path = im[0] as GraphicPath;
			GraphicPattern pattern = im[1] as GraphicPattern;
			if(pattern == null || pattern.Tile == null) return;
			PdfRenderingSurface tileSf = pattern.Tile;
			// Render path.
			bool notIsolated = (node.Flags & 8) == 8;
			double[] bbx = PathBounds.Compute(path.Start, node.CTM, node.StrokeCtx.LineWidth, node.StrokeCtx.MiterLimit, notIsolated, true);
			PdfMatrix mg = new PdfMatrix(pattern.Matrix);
			mg.Invert();
			bbx = mg.TransformRectangle(bbx[0], bbx[1], bbx[2], bbx[3]);
			int x1Tile = (int)Math.Floor(bbx[0] / pattern.XStep);
			int y1Tile = (int)Math.Floor(bbx[1] / pattern.YStep);
			int x2Tile = (int)Math.Ceiling(bbx[2] / pattern.XStep);
			int y2Tile = (int)Math.Ceiling(bbx[3] / pattern.YStep);
			PdfMatrix rm = new PdfMatrix(renderingMatrix);
			rm.Multiply(pattern.Matrix);
			rm.TX = tileSf.X;
			rm.TY = tileSf.Y;
			int x, y;
			PdfMatrix m;
			BoundingBox bgIn = new BoundingBox(currentBounds);
			PdfRenderingSurface activeLayer = tileSf.ShallowClone();
			for(y = y1Tile; y < y2Tile; y++)
			{
				for(x = x1Tile; x < x2Tile; x++)
				{
					bgIn.X1 = currentBounds.X1;
					bgIn.Y1 = currentBounds.Y1;
					bgIn.X2 = currentBounds.X2;
					bgIn.Y2 = currentBounds.Y2;
					m = PdfMatrix.TranslatedMatrix(x * pattern.XStep, y * pattern.YStep);
					m.Multiply(rm, true);
					activeLayer.SetLocation((int)m.TX, (int)m.TY);
					if(activeLayer.Bounds.Y2 < bgIn.Y1 || activeLayer.Bounds.Y1 > bgIn.Y2 || activeLayer.Bounds.X2 < bgIn.X1 || activeLayer.Bounds.X1 > bgIn.X2)
					{
						continue;
					}
					Compositor.CompositeInBox(currentSurface, activeLayer, 255, bgIn, colorBuffer);
				}
			}
		}

		[EditorBrowsable(EditorBrowsableState.Never)]
		public void BeginSoftMask(PdfRenderNode node, double sx, double sy)
		{
			object[] ms = node.DisplayItem as object[];
			GraphicSoftMask softMask = ms[0] as GraphicSoftMask;
			double[] bbx = ms[1] as double[];
			bbx = new double[] { bbx[0] * sx, bbx[1] * sy, bbx[2] * sx, bbx[3] * sy };
			BoundingBox bgnd = new BoundingBox(bbx[0], bbx[1], bbx[2], bbx[3]);
			bgnd = BoundingBox.Intersect(bgnd, currentBounds);
			PdfRenderingSurface tmpSf = new NChannelRenderingSurface(bgnd.X1, bgnd.Y1, bgnd.X2 - bgnd.X1, bgnd.Y2 - bgnd.Y1, 2);
			if(softMask.Luminosity)
			{
				PdfColorSpace bgColSpace = (softMask.Mask.TransparencyGroup as PdfTransparencyGroup).ColorSpace;
				if(bgColSpace == null) bgColSpace = new PdfGrayColorSpace();
				double[] outV = new double[1];
				ColorConversion.Convert(bgColSpace, softMask.BackdropColor, 0, new PdfGrayColorSpace(), outV, 0);
				tmpSf.Clear((int)(outV[0] * 255 + 0.5));
			}
			SavedState saved = new SavedState();
			stateStack.Push(saved);
			saved.Bounds = currentBounds;
			saved.Surface = currentSurface;
			currentBounds = bgnd;
			currentSurface = tmpSf;
		}

		[EditorBrowsable(EditorBrowsableState.Never)]
		public void EndSoftMask(PdfRenderNode node)
		{
			GraphicSoftMask softMask = node.DisplayItem as GraphicSoftMask;
			NChannelRenderingSurface tmpSf = null;
			if(stateStack.Count > 0)
			{
				SavedState restored = stateStack.Pop();
				tmpSf = currentSurface as NChannelRenderingSurface;
				SingleChannelRenderingSurface mask = new SingleChannelRenderingSurface(tmpSf.X, tmpSf.Y, tmpSf.Width, tmpSf.Height);
				int addr = softMask.Luminosity ? 0 : 1;
				for(int i = 0; i < mask.Bitmap.Length; i++)
				{
					mask.Bitmap[i] = tmpSf.Bitmap[i * 2 + addr];
				}
				// Apply transfer function, if any.
				if(softMask.TransferFunction != null)
				{
					Dictionary<byte, byte> processItems = new Dictionary<byte, byte>();
					byte sourceValue = 0;
					PdfFunctions.PdfFunction tr = softMask.TransferFunction;
					double[] inV = new double[1];
					for(int i = 0; i < mask.Bitmap.Length; i++)
					{
						if(processItems.ContainsKey(mask.Bitmap[i]))
						{
							mask.Bitmap[i] = processItems[mask.Bitmap[i]];
							continue;
						}
						else
						{
							sourceValue = mask.Bitmap[i];
						}

						inV[0] = mask.Bitmap[i] / 255d;
						double[] outV = tr.Calculate(inV);
						mask.Bitmap[i] = (byte)(outV[0] * 255 + 0.5);
						processItems[sourceValue] = mask.Bitmap[i];
					}
				}
				softMask.SoftMaskSurface = mask;
				currentBounds = restored.Bounds;
				currentSurface = restored.Surface;
			}
		}

		[EditorBrowsable(EditorBrowsableState.Never)]
		public void BeginGroup(PdfRenderNode node, double sx, double sy)
		{
			double[] bbox = node.DisplayItem as double[];
			this.BeginGroup(bbox, node.SoftMask, node.BlendMode, sx, sy);
		}

		[EditorBrowsable(EditorBrowsableState.Never)]
		public void BeginGroup(double[] bbox, GraphicSoftMask softMask, PdfBlendMode blendMode)
		{
			BeginGroup(bbox, softMask, blendMode, 1, 1);
		}

		[EditorBrowsable(EditorBrowsableState.Never)]
		public void BeginGroup(double[] bbox, GraphicSoftMask softMask, PdfBlendMode blendMode, double sx, double sy)
		{
			// Soft Mask strictly defines transparency group.
			if(softMask != null)
			{
				SavedState savedForSoftMask = new SavedState();
				stateStack.Push(savedForSoftMask);
				savedForSoftMask.Bounds = currentBounds;
				savedForSoftMask.Mask = softMask.SoftMaskSurface;
				savedForSoftMask.Surface = currentSurface;
				BoundingBox mskBounds = softMask.SoftMaskSurface.Bounds;
				PdfRenderingSurface tmpSs = currentSurface.CreateCompatibleSurface(mskBounds.X1, mskBounds.Y1, mskBounds.X2 - mskBounds.X1, mskBounds.Y2 - mskBounds.Y1);
				currentBounds = mskBounds;
				currentSurface = tmpSs;
			}

			if(blendMode != PdfBlendMode.Normal && blendMode != PdfBlendMode.None)
			{
				// Blend mode requires to create different surface for further rendering.
				bbox = new double[] { bbox[0] * sx, bbox[1] * sy, bbox[2] * sx, bbox[3] * sy };
				SavedState savedForBlend = new SavedState();
				stateStack.Push(savedForBlend);

				BoundingBox bgnd = new BoundingBox(bbox[0], bbox[1], bbox[2], bbox[3]);
				bgnd = BoundingBox.Intersect(bgnd, currentBounds);
				PdfRenderingSurface tmpSs2 = currentSurface.CreateCompatibleSurface(bgnd.X1, bgnd.Y1, bgnd.X2 - bgnd.X1, bgnd.Y2 - bgnd.Y1);
				savedForBlend.Bounds = currentBounds;
				savedForBlend.Surface = currentSurface;
				currentBounds = bgnd;
				currentSurface = tmpSs2;
			}
		}

		[EditorBrowsable(EditorBrowsableState.Never)]
		public void EndGroup(GraphicSoftMask softMask, PdfBlendMode blendMode)
		{
			// Was blend mode specified?
			if(blendMode != PdfBlendMode.Normal)
			{
				if(blendMode != PdfBlendMode.None)
				{
					// Restore original surface.
					PdfRenderingSurface src = null;
					if(stateStack.Count > 0)
					{
						SavedState restored = stateStack.Pop();
						src = currentSurface;
						if(restored.Surface != null)
						{
							currentBounds = restored.Bounds;
							currentSurface = restored.Surface;
							// Blend.
							Compositor.CompositeBlended(currentSurface, src, (int)(src.Alpha * 255 + 0.5), colorBuffer, blendMode);
						}
					}
				}
			}
			// Apply soft msk if any.
			if(softMask != null)
			{
				this.ApplyClipPath();
			}
		}

		[EditorBrowsable(EditorBrowsableState.Never)]
		public void BeginTransparencyGroup(PdfRenderNode node, double sx, double sy)
		{
			object[] obj = node.DisplayItem as object[];
			PdfTransparencyGroup gr = obj[0] as PdfTransparencyGroup;
			double[] bbx = obj[1] as double[];
			bbx = new double[] { bbx[0] * sx, bbx[1] * sy, bbx[2] * sx, bbx[3] * sy };

			SavedState saved = new SavedState();
			stateStack.Push(saved);

			BoundingBox bgnd = new BoundingBox(bbx[0], bbx[1], bbx[2], bbx[3]);
			bgnd = BoundingBox.Intersect(bgnd, currentBounds);
			if(bgnd.X1 == bgnd.X2) return;
			PdfRenderingSurface tmpSs = currentSurface.CreateCompatibleSurface(bgnd.X1, bgnd.Y1, bgnd.X2 - bgnd.X1, bgnd.Y2 - bgnd.Y1);
			tmpSs.IsIsolated = gr.Isolated;
			tmpSs.IsKnockout = gr.Knockout;
			tmpSs.Alpha = node.Alpha;
			saved.Bounds = currentBounds;
			saved.Surface = currentSurface;
			currentBounds = bgnd;
			currentSurface = tmpSs;
		}

		[EditorBrowsable(EditorBrowsableState.Never)]
		public void EndTransparencyGroup(PdfRenderNode node)
		{
			PdfRenderingSurface src = null;
			if(stateStack.Count > 0)
			{
				SavedState restored = stateStack.Pop();
				src = currentSurface;
				if(restored.Surface != null)
				{
					currentBounds = restored.Bounds;
					currentSurface = restored.Surface;
					Compositor.CompositeAll(currentSurface, src, (int)(src.Alpha * 255 + 0.5), colorBuffer);
				}
			}
		}

		public void RenderType3Text(PdfRenderNode node, PdfMatrix renderingMatrix)
		{
			object[] obj = node.DisplayItem as object[];
			List<GlyphDisplayContext> glyphRctc = obj[1] as List<GlyphDisplayContext>;
			PdfMatrix fontMatrix =  obj[2] as PdfMatrix;
			if(node.ColorSpace != null)
			{
				node.ColorSpace.ConvertToRgb(node.Color, 0, colorBuffer, 0);
				colorBuffer[3] = (byte)(node.Alpha * 255);
				if(currentSurface.Type == PdfRenderingSurfaceType.GrayscaleByte)
				{
					colorBuffer[0] = ColorConversion.RgbToGray(colorBuffer, 0);
					colorBuffer[1] = (byte)(node.Alpha * 255);
				}
				int x, y;
				for(int i = 0; i < glyphRctc.Count; i++)
				{
					PdfMatrix dm = new PdfMatrix(new PdfMatrix(fontMatrix) { TX = glyphRctc[i].X, TY = glyphRctc[i].Y });
					dm.Multiply(renderingMatrix, true);
					x = (int)Math.Floor(dm.TX);
					y = (int)Math.Floor(dm.TY);
					PdfMatrix dmTmp = dm;
					dmTmp.TX = (int)((dmTmp.TX - x) * 5) / 5d;
					dm.TY = (int)((dm.TY - y) * 5) / 5d;
					if(glyphRctc[i].BitmapGlyph != null)
					{
						Compositor.CompositeAt(currentSurface, glyphRctc[i].BitmapGlyph, x, y, colorBuffer);
					}
				}
			}
		}

		[EditorBrowsable(EditorBrowsableState.Never)]
		public int BeginType3Glyph(PdfRenderNode node, double sx, double sy)
		{
			object[] im = node.DisplayItem as object[];
			PdfStream strm = im[0] as PdfStream;
			PdfCosDictionaryContainer resources = im[1] as PdfCosDictionaryContainer;
			PdfMatrix glyphMatrix = im[2] as PdfMatrix;
			PdfContentStreamContainer tmpCnt = new PdfContentStreamContainer(resources);

			strm.Position = 0;
			BoundingBox posBox = this.MeasureContentBounds(tmpCnt, strm.Clone(), glyphMatrix);
			if(posBox.X1 == 0 && posBox.Y1 == 0 && posBox.X2 == 0 && posBox.Y2 == 0)
			{
				PdfPoint[] corners = new PdfPoint[] { new PdfPoint(-22, -22), new PdfPoint(22, 22) };
				node.RenderingMatrix.TransformVectors(corners);
				corners[0].X *= sx;
				corners[0].Y *= sy;
				corners[1].X *= sx;
				corners[1].Y *= sy;
				posBox.X1 = (int)Math.Min(corners[0].X, corners[1].X);
				posBox.Y1 = (int)Math.Min(corners[0].Y, corners[1].Y);
				posBox.X2 = (int)Math.Max(corners[0].X, corners[1].X);
				posBox.Y2 = (int)Math.Max(corners[0].Y, corners[1].Y);
			}
			else
			{
				posBox.X1 = (int)(posBox.X1 * sx - 0.5);
				posBox.Y1 = (int)(posBox.Y1 * sy - 0.5);
				posBox.X2 = (int)(posBox.X2 * sx + 0.5);
				posBox.Y2 = (int)(posBox.Y2 * sy + 0.5);
			}

			posBox.X1--;
			posBox.Y1--;
			posBox.X2++;
			posBox.Y2++;

			SavedState saved = new SavedState();
			stateStack.Push(saved);
			PdfRenderingSurface tmpSsf2 = new NChannelRenderingSurface(posBox.X1, posBox.Y1, posBox.X2 - posBox.X1, posBox.Y2 - posBox.Y1, 2);
			saved.Bounds = currentBounds;
			saved.Surface = currentSurface;
			currentBounds = posBox;
			currentSurface = tmpSsf2;
			return posBox.Y2 - posBox.Y1;
		}

		[EditorBrowsable(EditorBrowsableState.Never)]
		public void EndType3Glyph(PdfRenderNode node)
		{
			NChannelRenderingSurface tmpSs = null;
			if(stateStack.Count > 0)
			{
				SavedState restored = stateStack.Pop();
				currentBounds = restored.Bounds;
				tmpSs = currentSurface as NChannelRenderingSurface;
				if(restored.Surface != null)
				{
					currentSurface = restored.Surface;
				}
				SingleChannelRenderingSurface trs = new SingleChannelRenderingSurface(tmpSs.X, tmpSs.Y, tmpSs.Width, tmpSs.Height);
				for(int i = 0; i < trs.Bitmap.Length; i++)
				{
					trs.Bitmap[i] = tmpSs.Bitmap[i * 2 + 1];
				}
				(node.DisplayItem as GlyphDisplayContext).BitmapGlyph = trs;
			}
		}

		#endregion

		/// <summary>
		/// Parses a content stream and returns the bounds of the drawn content.
		/// </summary>
		/// <param name="container"></param>
		/// <param name="stream"></param>
		/// <param name="matrix"></param>
		private BoundingBox MeasureContentBounds(PdfContentStreamContainer container, PdfStream stream, PdfMatrix matrix)
		{
			// Create pipeline.

			ContentBoundsMeasurer proc = new ContentBoundsMeasurer(matrix);

			RenderContentParser rns = new RenderContentParser() { Context = container };
			rns.PathStroked += new StrokePathHandler(proc.StrokePath);
			rns.PathFilled += new FillPathHandler(proc.FillPath);
			rns.PathClipped += new ClipPathHandler(proc.ClipPath);
			rns.ClipRestored += new RestoreClipHandler(proc.RestoreClip);
			rns.ShadingPainted += new ShadingHandler(proc.PaintShading);
			rns.ImageDrawn += new ImageHandler(proc.DrawImage);
			rns.MaskedImageDrawn += new ImageHandler(proc.DrawMaskedImage);
			rns.ImageMaskDrawn += new ImageHandler(proc.DrawImageMask);
			rns.FormDrawn += new FormHandler(proc.DrawForm);
			rns.TilingPatternSelected += new PatternHandler(proc.SelectTilingPattern);
			rns.TextShown += new GraphicsStateHandler(proc.ShowText);

			rns.ParseContent(stream, true, true);

			rns.PathStroked -= new StrokePathHandler(proc.StrokePath);
			rns.PathFilled -= new FillPathHandler(proc.FillPath);
			rns.PathClipped -= new ClipPathHandler(proc.ClipPath);
			rns.ClipRestored -= new RestoreClipHandler(proc.RestoreClip);
			rns.ShadingPainted -= new ShadingHandler(proc.PaintShading);
			rns.ImageDrawn -= new ImageHandler(proc.DrawImage);
			rns.MaskedImageDrawn -= new ImageHandler(proc.DrawMaskedImage);
			rns.ImageMaskDrawn -= new ImageHandler(proc.DrawImageMask);
			rns.FormDrawn -= new FormHandler(proc.DrawForm);
			rns.TilingPatternSelected -= new PatternHandler(proc.SelectTilingPattern);
			rns.TextShown -= new GraphicsStateHandler(proc.ShowText);

			return proc.Bounds;
		}
	}
}
#endif
