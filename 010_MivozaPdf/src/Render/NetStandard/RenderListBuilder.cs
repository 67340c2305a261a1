/*
 * Records drawing operations as a singly linked list of PdfRenderNode, which a consumer can walk
 * from Head. The constructor makes a None sentinel that is both head and tail. Each Add method
 * fills a new node from the graphics state and links it after tail, so nodes keep call order.
 * Begin and End calls for clips, pattern tiles, soft masks, groups, transparency groups and Type3
 * glyphs append separate nodes, and nothing here checks that they balance. MeasurePathBounds
 * stands apart: it computes bounds without touching the list.
 */
using System;
using Mivoza.Pdf.Core;
using Mivoza.Pdf.Graphics;
using Mivoza.Pdf.Rendering;
using Mivoza.Pdf.Rendering.Core;
using Mivoza.Pdf.Rendering.Core.Fonts;
using Mivoza.Pdf.Rendering.RenderingSurfaces;
using System.ComponentModel;

namespace Mivoza.Pdf.Render.NetStandard
{
	internal class RenderListBuilder
	{
		/// <summary>
		/// Sentinel from the constructor that carries no drawing command; appended nodes follow it
		/// through Next.
		/// </summary>
		protected PdfRenderNode head;
		/// <summary>
		/// Last node appended; every Add links after it and then advances it, so appends never walk
		/// the list.
		/// </summary>
		protected PdfRenderNode tail;

		internal RenderListBuilder()
		{
			head = new PdfRenderNode(PdfRenderCommand.None);
			head.RenderingMatrix = new PdfMatrix();
			tail = head;
		}

		internal PdfRenderNode Head
		{
			get
			{
				return head;
			}
		}

		internal PdfRenderNode Tail
		{
			get
			{
				return tail;
			}
		}

		/// <summary>
		/// Gets bounds by building the path's edges with a PathEdgeBuilder rather than taking its
		/// control-point box. When stroke is true, the stroke outline built from state and the line
		/// width is what gets measured.
		/// </summary>
		[EditorBrowsable(EditorBrowsableState.Never)]
		internal double[] MeasurePathBounds(GraphicPath path, PdfGraphicsState state, PdfMatrix matrix, bool stroke)
		{
			var scale = MatrixHelper.MatrixScale(matrix);
			// Tolerance shrinks as the matrix scale grows: scale 2 gives 0.15, scale 0.5 gives
			// 0.6.
			var flatness = 0.3 / scale;
			var edgeBuilder = new PathEdgeBuilder();
			edgeBuilder.Begin(new BoundingBox(-999999, -999999, 999999, 999999));
			if (stroke)
			{
				var lineWidth = state.LineWidth;
				// Strokes thinner than 0.3 after scaling are widened to exactly one unit after
				// scaling. Example: scale 2 and width 0.1 give 0.2, below 0.3, so lineWidth
				// becomes 0.5.
				if (lineWidth * scale < 0.3)
				{
					lineWidth = 1.0 / scale;
				}

				// A null or empty dash array takes the solid-stroke branch.
				if (state.DashPattern != null && state.DashPattern.Length != 0)
				{
					edgeBuilder.AddDashedStroke(path.Start, state, matrix, flatness, lineWidth);
				}
				else
				{
					edgeBuilder.AddStroke(path.Start, state, matrix, flatness, lineWidth);
				}
			}
			else
			{
				edgeBuilder.AddFill(path.Start, matrix, flatness);
			}

			edgeBuilder.End();
			return edgeBuilder.Bounds.ToArray();
		}

		[EditorBrowsable(EditorBrowsableState.Never)]
		internal virtual void AddStrokePath(GraphicPath path, PdfRenderingGraphicsState state, PdfMatrix matrix)
		{
			var pdfRenderNode = new PdfRenderNode(PdfRenderCommand.StrokePath);
			// The box is taken in path coordinates and widened by half the line width on each
			// side. It is then mapped through the CTM by two opposite corners, and Min and Max
			// reorder them when the CTM flips an axis. Example: box (0,0)-(10,10) with width 2
			// becomes (-1,-1)-(11,11); scale (1,-1) maps the corners to (-1,1) and (11,-11),
			// stored as (-1,-11)-(11,1).
			path.ComputeBBbox(ref pdfRenderNode.LLX, ref pdfRenderNode.LLY, ref pdfRenderNode.URX, ref pdfRenderNode.URY);
			var halfWidth = state.LineWidth / 2.0;
			pdfRenderNode.LLX -= halfWidth;
			pdfRenderNode.LLY -= halfWidth;
			pdfRenderNode.URX += halfWidth;
			pdfRenderNode.URY += halfWidth;
			var pdfPoint = state.CTM.TransformPoint(pdfRenderNode.LLX, pdfRenderNode.LLY);
			var pdfPoint2 = state.CTM.TransformPoint(pdfRenderNode.URX, pdfRenderNode.URY);
			pdfRenderNode.LLX = Math.Min(pdfPoint.X, pdfPoint2.X);
			pdfRenderNode.LLY = Math.Min(pdfPoint.Y, pdfPoint2.Y);
			pdfRenderNode.URX = Math.Max(pdfPoint.X, pdfPoint2.X);
			pdfRenderNode.URY = Math.Max(pdfPoint.Y, pdfPoint2.Y);
			pdfRenderNode.DisplayItem = path;
			// CTM gets a new PdfMatrix constructed from state.CTM rather than the state's own
			// instance, while the matrix argument is stored as passed.
			pdfRenderNode.CTM = new PdfMatrix(state.CTM);
			pdfRenderNode.RenderingMatrix = matrix;
			pdfRenderNode.ColorSpace = state.StrokeColorSpace;
			pdfRenderNode.Color = state.StrokeColor;
			pdfRenderNode.Alpha = state.StrokeAlpha;
			pdfRenderNode.Pattern = state.StrokePattern;
			// StrokeCtx.Ctm receives the rendering matrix argument, not the CTM.
			pdfRenderNode.StrokeCtx = new StrokeContext();
			pdfRenderNode.StrokeCtx.Ctm = matrix;
			pdfRenderNode.StrokeCtx.LineJoin = state.LineJoin;
			pdfRenderNode.StrokeCtx.LineCap = state.LineCap;
			pdfRenderNode.StrokeCtx.LineWidth = state.LineWidth;
			pdfRenderNode.StrokeCtx.MiterLimit = state.MiterLimit;
			// Sn, Bn, IsDot, Toggle, Offset and Phase start cleared for every node; of the dash
			// fields, only DashPattern and DashPhase come from the state.
			pdfRenderNode.StrokeCtx.Sn = 0;
			pdfRenderNode.StrokeCtx.Bn = 0;
			pdfRenderNode.StrokeCtx.IsDot = false;
			pdfRenderNode.StrokeCtx.DashPattern = state.DashPattern;
			pdfRenderNode.StrokeCtx.DashPhase = state.DashPhase;
			pdfRenderNode.StrokeCtx.Toggle = false;
			pdfRenderNode.StrokeCtx.Offset = 0;
			pdfRenderNode.StrokeCtx.Phase = 0.0;
			pdfRenderNode.BlendMode = state.BlendMode;
			pdfRenderNode.SoftMask = state.SoftMask;
			this.tail.Next = pdfRenderNode;
			this.tail = pdfRenderNode;
		}

		/// <summary>
		/// Appends a fill step. The flag bits are 1 for isText and 2 for the even-odd
		/// rule; the two bits are independent.
		/// </summary>
		[EditorBrowsable(EditorBrowsableState.Never)]
		internal virtual void AddFillPath(GraphicPath path, PdfRenderingGraphicsState state, PdfMatrix matrix, PdfFillMode fillMode, bool isText)
		{
			var pdfRenderNode = new PdfRenderNode(PdfRenderCommand.FillPath);
			// Uses the same two-corner CTM mapping as the stroke node but without the half-width
			// padding.
			path.ComputeBBbox(ref pdfRenderNode.LLX, ref pdfRenderNode.LLY, ref pdfRenderNode.URX, ref pdfRenderNode.URY);
			var pdfPoint = state.CTM.TransformPoint(pdfRenderNode.LLX, pdfRenderNode.LLY);
			var pdfPoint2 = state.CTM.TransformPoint(pdfRenderNode.URX, pdfRenderNode.URY);
			pdfRenderNode.LLX = Math.Min(pdfPoint.X, pdfPoint2.X);
			pdfRenderNode.LLY = Math.Min(pdfPoint.Y, pdfPoint2.Y);
			pdfRenderNode.URX = Math.Max(pdfPoint.X, pdfPoint2.X);
			pdfRenderNode.URY = Math.Max(pdfPoint.Y, pdfPoint2.Y);
			pdfRenderNode.DisplayItem = path;
			pdfRenderNode.CTM = new PdfMatrix(state.CTM);
			pdfRenderNode.RenderingMatrix = matrix;
			pdfRenderNode.ColorSpace = state.FillColorSpace;
			pdfRenderNode.Color = state.FillColor;
			pdfRenderNode.Alpha = state.FillAlpha;
			pdfRenderNode.Pattern = state.FillPattern;
			pdfRenderNode.BlendMode = state.BlendMode;
			pdfRenderNode.SoftMask = state.SoftMask;
			// Flags is set to zero before the bits are added, so any value the constructor left is
			// discarded.
			pdfRenderNode.Flags = 0u;
			if (isText)
			{
				pdfRenderNode.Flags++;
			}

			if (fillMode == PdfFillMode.EvenOdd)
			{
				pdfRenderNode.Flags += 2u;
			}

			this.tail.Next = pdfRenderNode;
			this.tail = pdfRenderNode;
		}

		[EditorBrowsable(EditorBrowsableState.Never)]
		internal virtual void AddClipPath(GraphicPath path, PdfRenderingGraphicsState state, PdfMatrix matrix, PdfFillMode fillMode, bool isText)
		{
			// The caller's ClipDepth is raised here; AddEndClip takes no state and does not lower
			// it.
			state.ClipDepth++;
			var pdfRenderNode = new PdfRenderNode(PdfRenderCommand.ClipPath);
			// Unlike the fill and stroke nodes, no bounding box is computed for clip nodes.
			pdfRenderNode.DisplayItem = path;
			pdfRenderNode.CTM = new PdfMatrix(state.CTM);
			pdfRenderNode.RenderingMatrix = matrix;
			pdfRenderNode.ColorSpace = state.FillColorSpace;
			pdfRenderNode.Color = state.FillColor;
			pdfRenderNode.Alpha = state.FillAlpha;
			pdfRenderNode.BlendMode = state.BlendMode;
			pdfRenderNode.SoftMask = state.SoftMask;
			pdfRenderNode.Flags = 0u;
			if (fillMode == PdfFillMode.EvenOdd)
			{
				pdfRenderNode.Flags += 2u;
			}

			if (isText)
			{
				pdfRenderNode.Flags++;
				// For text clips, the low byte of PageBlankCount is packed into bits 24 to 31
				// above the low flag bits. Example: PageBlankCount 0x1234 with an even-odd text
				// clip keeps 0x34, giving Flags 0x34000003.
				var groupId = (uint)(state.PageBlankCount & 0xFF);
				pdfRenderNode.Flags += groupId << 24;
			}

			this.tail.Next = pdfRenderNode;
			this.tail = pdfRenderNode;
		}

		[EditorBrowsable(EditorBrowsableState.Never)]
		internal virtual void AddClipStrokePath(GraphicPath path, PdfRenderingGraphicsState state, PdfMatrix matrix)
		{
			// Raises ClipDepth like AddClipPath. It takes the stroke color, color space and alpha
			// plus the same StrokeContext fields as AddStrokePath, with no bounding box and no
			// pattern.
			state.ClipDepth++;
			var pdfRenderNode = new PdfRenderNode(PdfRenderCommand.ClipStrokePath);
			pdfRenderNode.DisplayItem = path;
			pdfRenderNode.CTM = new PdfMatrix(state.CTM);
			pdfRenderNode.RenderingMatrix = matrix;
			pdfRenderNode.ColorSpace = state.StrokeColorSpace;
			pdfRenderNode.Color = state.StrokeColor;
			pdfRenderNode.Alpha = state.StrokeAlpha;
			pdfRenderNode.StrokeCtx = new StrokeContext();
			pdfRenderNode.StrokeCtx.Ctm = matrix;
			pdfRenderNode.StrokeCtx.LineJoin = state.LineJoin;
			pdfRenderNode.StrokeCtx.LineCap = state.LineCap;
			pdfRenderNode.StrokeCtx.LineWidth = state.LineWidth;
			pdfRenderNode.StrokeCtx.MiterLimit = state.MiterLimit;
			pdfRenderNode.StrokeCtx.Sn = 0;
			pdfRenderNode.StrokeCtx.Bn = 0;
			pdfRenderNode.StrokeCtx.IsDot = false;
			pdfRenderNode.StrokeCtx.DashPattern = state.DashPattern;
			pdfRenderNode.StrokeCtx.DashPhase = state.DashPhase;
			pdfRenderNode.StrokeCtx.Toggle = false;
			pdfRenderNode.StrokeCtx.Offset = 0;
			pdfRenderNode.StrokeCtx.Phase = 0.0;
			pdfRenderNode.BlendMode = state.BlendMode;
			pdfRenderNode.SoftMask = state.SoftMask;
			this.tail.Next = pdfRenderNode;
			this.tail = pdfRenderNode;
		}

		[EditorBrowsable(EditorBrowsableState.Never)]
		internal virtual void AddEndClip()
		{
			// The node has no display item or CTM, only a new default PdfMatrix as its rendering
			// matrix.
			var pdfRenderNode = new PdfRenderNode(PdfRenderCommand.EndClip);
			pdfRenderNode.RenderingMatrix = new PdfMatrix();
			tail.Next = pdfRenderNode;
			tail = pdfRenderNode;
		}

		[EditorBrowsable(EditorBrowsableState.Never)]
		internal virtual void AddFillShading(GraphicShading shading, PdfRenderingGraphicsState state, PdfMatrix matrix, bool flag)
		{
			// Records alpha, blend mode and soft mask but no color, color space or bounds. A true
			// flag adds 4 to Flags on top of whatever the constructor set.
			var pdfRenderNode = new PdfRenderNode(PdfRenderCommand.FillShading);
			pdfRenderNode.DisplayItem = shading;
			pdfRenderNode.CTM = new PdfMatrix(state.CTM);
			pdfRenderNode.RenderingMatrix = matrix;
			pdfRenderNode.Alpha = state.FillAlpha;
			pdfRenderNode.BlendMode = state.BlendMode;
			pdfRenderNode.SoftMask = state.SoftMask;
			if (flag)
			{
				pdfRenderNode.Flags += 4u;
			}

			this.tail.Next = pdfRenderNode;
			this.tail = pdfRenderNode;
		}

		[EditorBrowsable(EditorBrowsableState.Never)]
		internal virtual void AddFillImage(GraphicImage image, PdfRenderingGraphicsState state, PdfMatrix matrix)
		{
			var pdfRenderNode = new PdfRenderNode(PdfRenderCommand.FillImage);
			pdfRenderNode.DisplayItem = image;
			// Matrix roles differ from the path nodes here: CTM is built from the matrix argument
			// and RenderingMatrix from state.CTM.
			pdfRenderNode.CTM = new PdfMatrix(matrix);
			// Bounds come from mapping all four corners of the unit square through matrix, so
			// rotation and shear are covered. Example: scaling by 100 and 50 and then translating
			// by (10,20) gives corners (10,20), (110,20), (110,70), (10,70), and bounds
			// (10,20)-(110,70).
			var corners = new double[8] { 0.0, 0.0, 1.0, 0.0, 1.0, 1.0, 0.0, 1.0 };
			matrix.TransformPoints(corners);
			pdfRenderNode.LLX = Math.Min(Math.Min(corners[0], corners[2]), Math.Min(corners[4], corners[6]));
			pdfRenderNode.LLY = Math.Min(Math.Min(corners[1], corners[3]), Math.Min(corners[5], corners[7]));
			pdfRenderNode.URX = Math.Max(Math.Max(corners[0], corners[2]), Math.Max(corners[4], corners[6]));
			pdfRenderNode.URY = Math.Max(Math.Max(corners[1], corners[3]), Math.Max(corners[5], corners[7]));
			pdfRenderNode.RenderingMatrix = new PdfMatrix(state.CTM);
			pdfRenderNode.Alpha = state.FillAlpha;
			pdfRenderNode.BlendMode = state.BlendMode;
			pdfRenderNode.SoftMask = state.SoftMask;
			this.tail.Next = pdfRenderNode;
			this.tail = pdfRenderNode;
		}

		[EditorBrowsable(EditorBrowsableState.Never)]
		internal virtual void AddClipImageMask(GraphicImage image, PdfRenderingGraphicsState state, PdfMatrix matrix)
		{
			// Uses the image-node matrix layout but records no bounds, and unlike the path clips
			// it leaves ClipDepth alone.
			var pdfRenderNode = new PdfRenderNode(PdfRenderCommand.ClipImageMask);
			pdfRenderNode.DisplayItem = image;
			pdfRenderNode.CTM = new PdfMatrix(matrix);
			pdfRenderNode.RenderingMatrix = new PdfMatrix(state.CTM);
			pdfRenderNode.Alpha = state.FillAlpha;
			pdfRenderNode.BlendMode = state.BlendMode;
			pdfRenderNode.SoftMask = state.SoftMask;
			this.tail.Next = pdfRenderNode;
			this.tail = pdfRenderNode;
		}

		[EditorBrowsable(EditorBrowsableState.Never)]
		internal virtual void AddFillImageWithMask(GraphicImage image, PdfRenderingGraphicsState state, PdfMatrix matrix)
		{
			// image.Image must be an ImageRenderingSurface; any other type makes the as-cast null
			// and the member access throws. The image's mask is wrapped in its own surface with
			// isMask set and stored beside the image as a two-element DisplayItem.
			var maskImage = new GraphicImage(new ImageRenderingSurface((image.Image as ImageRenderingSurface).PixelProvider.Image.Mask, isMask: true));
			var pdfRenderNode = new PdfRenderNode(PdfRenderCommand.FillImageWithMask);
			pdfRenderNode.DisplayItem = new object[2] { image, maskImage };
			pdfRenderNode.CTM = new PdfMatrix(matrix);
			pdfRenderNode.RenderingMatrix = new PdfMatrix(state.CTM);
			pdfRenderNode.Alpha = state.FillAlpha;
			pdfRenderNode.BlendMode = state.BlendMode;
			pdfRenderNode.SoftMask = state.SoftMask;
			this.tail.Next = pdfRenderNode;
			this.tail = pdfRenderNode;
		}

		[EditorBrowsable(EditorBrowsableState.Never)]
		internal virtual void AddFillImageMask(GraphicImage image, PdfRenderingGraphicsState state, PdfMatrix matrix)
		{
			var pdfRenderNode = new PdfRenderNode(PdfRenderCommand.FillImageMask);
			pdfRenderNode.DisplayItem = image;
			pdfRenderNode.CTM = new PdfMatrix(matrix);
			pdfRenderNode.RenderingMatrix = new PdfMatrix(state.CTM);
			// This is the only image node that also records fill color space, color and pattern.
			pdfRenderNode.ColorSpace = state.FillColorSpace;
			pdfRenderNode.Color = state.FillColor;
			pdfRenderNode.Alpha = state.FillAlpha;
			pdfRenderNode.Pattern = state.FillPattern;
			pdfRenderNode.BlendMode = state.BlendMode;
			pdfRenderNode.SoftMask = state.SoftMask;
			this.tail.Next = pdfRenderNode;
			this.tail = pdfRenderNode;
		}

		[EditorBrowsable(EditorBrowsableState.Never)]
		internal virtual void AddBeginPatternTile(GraphicPattern pattern, PdfRenderingGraphicsState state, PdfMatrix matrix)
		{
			// AddEndPatternTile closes the tile; it takes the pattern again as its argument and
			// uses new default matrices instead of state.
			var pdfRenderNode = new PdfRenderNode(PdfRenderCommand.BeginPatternTile);
			pdfRenderNode.DisplayItem = pattern;
			pdfRenderNode.CTM = new PdfMatrix(state.CTM);
			pdfRenderNode.RenderingMatrix = matrix;
			this.tail.Next = pdfRenderNode;
			this.tail = pdfRenderNode;
		}

		[EditorBrowsable(EditorBrowsableState.Never)]
		internal virtual void AddEndPatternTile(GraphicPattern pattern)
		{
			var pdfRenderNode = new PdfRenderNode(PdfRenderCommand.EndPatternTile);
			pdfRenderNode.RenderingMatrix = new PdfMatrix();
			pdfRenderNode.DisplayItem = pattern;
			pdfRenderNode.CTM = new PdfMatrix();
			tail.Next = pdfRenderNode;
			tail = pdfRenderNode;
		}

		[EditorBrowsable(EditorBrowsableState.Never)]
		internal virtual void AddRenderPattern(GraphicPath path, PdfRenderingGraphicsState state, PdfMatrix matrix, bool useStrokePattern)
		{
			var pdfRenderNode = new PdfRenderNode(PdfRenderCommand.RenderPattern);
			// DisplayItem is [path, pattern], with the stroke or fill pattern picked by
			// useStrokePattern. Flags is assigned outright, 8 for stroke and 0 for fill.
			var obj = new object[2] { path, null };
			obj[1] = useStrokePattern ? state.StrokePattern : state.FillPattern;
			pdfRenderNode.DisplayItem = obj;
			pdfRenderNode.RenderingMatrix = matrix;
			pdfRenderNode.CTM = new PdfMatrix(state.CTM);
			pdfRenderNode.Flags = (uint)(useStrokePattern ? 8 : 0);
			// Only LineWidth and MiterLimit go into this StrokeContext, with no dash, cap or join
			// data.
			pdfRenderNode.StrokeCtx = new StrokeContext();
			pdfRenderNode.StrokeCtx.LineWidth = state.LineWidth;
			pdfRenderNode.StrokeCtx.MiterLimit = state.MiterLimit;
			this.tail.Next = pdfRenderNode;
			this.tail = pdfRenderNode;
		}

		[EditorBrowsable(EditorBrowsableState.Never)]
		internal virtual void AddBeginSoftMask(double[] color, PdfRenderingGraphicsState state)
		{
			// Nothing is appended without a soft mask, so a begin/end pair balances only if
			// state.SoftMask is non-null at both calls. DisplayItem is [soft mask, color].
			if (state.SoftMask != null)
			{
				var pdfRenderNode = new PdfRenderNode(PdfRenderCommand.BeginSoftMask);
				pdfRenderNode.RenderingMatrix = new PdfMatrix();
				pdfRenderNode.DisplayItem = new object[2] { state.SoftMask, color };
				pdfRenderNode.CTM = new PdfMatrix(state.CTM);
				this.tail.Next = pdfRenderNode;
				this.tail = pdfRenderNode;
			}
		}

		[EditorBrowsable(EditorBrowsableState.Never)]
		internal virtual void AddEndSoftMask(PdfRenderingGraphicsState state)
		{
			if (state.SoftMask != null)
			{
				var pdfRenderNode = new PdfRenderNode(PdfRenderCommand.EndSoftMask);
				pdfRenderNode.RenderingMatrix = new PdfMatrix();
				pdfRenderNode.DisplayItem = state.SoftMask;
				pdfRenderNode.CTM = new PdfMatrix(state.CTM);
				tail.Next = pdfRenderNode;
				tail = pdfRenderNode;
			}
		}

		[EditorBrowsable(EditorBrowsableState.Never)]
		internal virtual void AddBeginGroup(double[] color, PdfRenderingGraphicsState state)
		{
			// A node is appended only when the state has a soft mask, or a blend mode other than 0
			// and Normal; otherwise the node built here is dropped. AddEndGroup runs the same
			// test, so the pair matches only while those state values stay unchanged between the
			// two calls.
			var needed = false;
			var pdfRenderNode = new PdfRenderNode(PdfRenderCommand.BeginGroup);
			pdfRenderNode.RenderingMatrix = new PdfMatrix();
			pdfRenderNode.CTM = new PdfMatrix(state.CTM);
			pdfRenderNode.DisplayItem = color;
			if (state.SoftMask != null)
			{
				pdfRenderNode.SoftMask = state.SoftMask;
				needed = true;
			}

			if (state.BlendMode != 0 && state.BlendMode != PdfBlendMode.Normal)
			{
				pdfRenderNode.BlendMode = state.BlendMode;
				needed = true;
			}

			if (needed)
			{
				this.tail.Next = pdfRenderNode;
				this.tail = pdfRenderNode;
			}
		}

		[EditorBrowsable(EditorBrowsableState.Never)]
		internal virtual void AddEndGroup(PdfRenderingGraphicsState state)
		{
			var needed = false;
			var pdfRenderNode = new PdfRenderNode(PdfRenderCommand.EndGroup);
			pdfRenderNode.RenderingMatrix = new PdfMatrix();
			pdfRenderNode.CTM = new PdfMatrix(state.CTM);
			if (state.SoftMask != null)
			{
				pdfRenderNode.SoftMask = state.SoftMask;
				needed = true;
			}

			if (state.BlendMode != 0 && state.BlendMode != PdfBlendMode.Normal)
			{
				pdfRenderNode.BlendMode = state.BlendMode;
				needed = true;
			}

			if (needed)
			{
				tail.Next = pdfRenderNode;
				tail = pdfRenderNode;
			}
		}

		[EditorBrowsable(EditorBrowsableState.Never)]
		internal virtual void AddBeginTransparencyGroup(double[] color, PdfRenderingGraphicsState state, PdfMatrix matrix, PdfTransparencyGroup transparencyGroup)
		{
			var pdfRenderNode = new PdfRenderNode(PdfRenderCommand.BeginTransparencyGroup);
			pdfRenderNode.DisplayItem = new object[2] { transparencyGroup, color };
			pdfRenderNode.RenderingMatrix = matrix;
			pdfRenderNode.CTM = new PdfMatrix(state.CTM);
			// The group's fill alpha goes onto the node. The state is then reset to alpha 1 and
			// Normal blending, so content appended inside the group is recorded without them.
			// AddEndTransparencyGroup does not restore the earlier values.
			pdfRenderNode.Alpha = state.FillAlpha;
			this.tail.Next = pdfRenderNode;
			this.tail = pdfRenderNode;
			state.FillAlpha = 1.0;
			state.StrokeAlpha = 1.0;
			state.BlendMode = PdfBlendMode.Normal;
		}

		[EditorBrowsable(EditorBrowsableState.Never)]
		internal virtual void AddEndTransparencyGroup()
		{
			var pdfRenderNode = new PdfRenderNode(PdfRenderCommand.EndTransparencyGroup);
			pdfRenderNode.RenderingMatrix = new PdfMatrix();
			pdfRenderNode.CTM = new PdfMatrix();
			tail.Next = pdfRenderNode;
			tail = pdfRenderNode;
		}

		internal virtual void AddRenderType3Text(PdfRenderingGraphicsState state, PdfMatrix matrix)
		{
			var pdfRenderNode = new PdfRenderNode(PdfRenderCommand.RenderType3Text);
			pdfRenderNode.RenderingMatrix = matrix;
			pdfRenderNode.CTM = new PdfMatrix(state.CTM);
			// DisplayItem is [font program, glyph context list, text matrix], read from state, so
			// state.RenderFont and its FontFile must be non-null.
			pdfRenderNode.DisplayItem = new object[3] { state.RenderFont.FontFile.Program, state.GlyphDisplayContextList, state.TextMatrix };
			pdfRenderNode.ColorSpace = state.FillColorSpace;
			pdfRenderNode.Color = state.FillColor;
			pdfRenderNode.Alpha = state.FillAlpha;
			this.tail.Next = pdfRenderNode;
			this.tail = pdfRenderNode;
		}

		[EditorBrowsable(EditorBrowsableState.Never)]
		internal virtual int AddBeginType3Glyph(PdfStream stream, PdfRenderingGraphicsState state, PdfMatrix matrix, PdfMatrix formMatrix)
		{
			var pdfRenderNode = new PdfRenderNode(PdfRenderCommand.BeginType3Glyph);
			pdfRenderNode.RenderingMatrix = matrix;
			pdfRenderNode.CTM = new PdfMatrix(state.CTM);
			// DisplayItem is [glyph stream, font dictionary, form matrix], stored with the current
			// fill color data.
			pdfRenderNode.DisplayItem = new object[3] { stream, state.FontDictionary, formMatrix };
			pdfRenderNode.ColorSpace = state.FillColorSpace;
			pdfRenderNode.Color = state.FillColor;
			pdfRenderNode.Alpha = state.FillAlpha;
			this.tail.Next = pdfRenderNode;
			this.tail = pdfRenderNode;
			// Returns 0 in every case.
			return 0;
		}

		[EditorBrowsable(EditorBrowsableState.Never)]
		internal virtual void AddEndType3Glyph(GlyphDisplayContext glyphContext)
		{
			// Closes a glyph with new default matrices; the passed glyph context is the node's
			// only payload.
			var pdfRenderNode = new PdfRenderNode(PdfRenderCommand.EndType3Glyph);
			pdfRenderNode.RenderingMatrix = new PdfMatrix();
			pdfRenderNode.CTM = new PdfMatrix();
			pdfRenderNode.DisplayItem = glyphContext;
			tail.Next = pdfRenderNode;
			tail = pdfRenderNode;
		}
	}
}
