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
	/// <summary>
	/// Builds a singly linked list of render steps. The head is a placeholder node with command
	/// None, and every Add-style method below appends after the current tail and then makes the new
	/// node the tail.
	/// </summary>
	internal class ConditionInfo
	{
		/// <summary>
		/// Head of the list. It stays fixed for the whole build so a consumer can walk every step
		/// from the start.
		/// </summary>
		protected PdfRenderNode firstWindow;
		/// <summary>
		/// Tail of the list. It starts equal to the head, so an empty page yields only the
		/// placeholder node.
		/// </summary>
		protected PdfRenderNode variableMap;

		internal ConditionInfo()
		{
			// The placeholder node carries no drawing but gets an identity rendering matrix, so a
			// consumer can read it like any other node.
			firstWindow = new PdfRenderNode(PdfRenderCommand.None);
			firstWindow.RenderingMatrix = new PdfMatrix();
			variableMap = firstWindow;
		}

		internal PdfRenderNode ToggleEmulator
		{
			get
			{
				return firstWindow;
			}
		}

		internal PdfRenderNode GenerateContext
		{
			get
			{
				return variableMap;
			}
		}

		[EditorBrowsable(EditorBrowsableState.Never)]
		internal double[] InsertStub(GraphicPath firstWindow, PdfGraphicsState variableMap, PdfMatrix idInitialized, bool propStoreSet)
		{
			// The scale factor of the transform is used to pick a flattening tolerance of 0.3
			// device units. For example, a scale of 2 gives a tolerance of 0.15 in user space.
			var num = SymbolConverter.MatrixScale(idInitialized);
			var num2 = 0.3 / num;
			var graphicPathProcessor = new PathSite();
			// The clip box is very large, so in practice no segment is clipped away during
			// flattening.
			graphicPathProcessor.ConnectDatabase(new BoundingBox(-999999, -999999, 999999, 999999));
			if (propStoreSet)
			{
				var num3 = variableMap.LineWidth;
				// A line whose width would come out under 0.3 device units is widened to one
				// device unit. This keeps hairlines visible. For example, a width of 0.1 at scale
				// 2 is 0.2 device units, so it becomes 1/2 = 0.5 in user space.
				if (num3 * num < 0.3)
				{
					num3 = 1.0 / num;
				}

				// A null dash pattern and an empty one are treated alike, as a solid line.
				if (variableMap.DashPattern != null && variableMap.DashPattern.Length != 0)
				{
					graphicPathProcessor.UpdateBuilder(firstWindow.Start, variableMap, idInitialized, num2, num3);
				}
				else
				{
					graphicPathProcessor.CloneDevice(firstWindow.Start, variableMap, idInitialized, num2, num3);
				}
			}
			else
			{
				graphicPathProcessor.ReplaceEditor(firstWindow.Start, idInitialized, num2);
			}

			// The builder is finished before its output is read, so the returned array holds the
			// complete outline.
			graphicPathProcessor.ConnectCondition();
			return graphicPathProcessor.OrderCondition.ToArray();
		}

		/// <summary>
		/// Appends a stroke step. Its bounds are the path box grown by half the line width, then
		/// mapped into page space.
		/// </summary>
		[EditorBrowsable(EditorBrowsableState.Never)]
		internal virtual void ReplaceComponent(GraphicPath firstWindow, PdfRenderingGraphicsState variableMap, PdfMatrix idInitialized)
		{
			var pdfRenderNode = new PdfRenderNode(PdfRenderCommand.StrokePath);
			firstWindow.ComputeBBbox(ref pdfRenderNode.LLX, ref pdfRenderNode.LLY, ref pdfRenderNode.URX, ref pdfRenderNode.URY);
			// The half width is added in user space, before the transform, so the margin scales
			// along with the path.
			var num = variableMap.LineWidth / 2.0;
			pdfRenderNode.LLX -= num;
			pdfRenderNode.LLY -= num;
			pdfRenderNode.URX += num;
			pdfRenderNode.URY += num;
			// Only two opposite corners are transformed. Under rotation or skew the resulting box
			// can be smaller than the true page-space extent.
			var pdfPoint = variableMap.CTM.TransformPoint(pdfRenderNode.LLX, pdfRenderNode.LLY);
			var pdfPoint2 = variableMap.CTM.TransformPoint(pdfRenderNode.URX, pdfRenderNode.URY);
			// Taking the minimum and maximum reorders the corners when the transform flips an
			// axis, so LL always stays at or below UR.
			pdfRenderNode.LLX = Math.Min(pdfPoint.X, pdfPoint2.X);
			pdfRenderNode.LLY = Math.Min(pdfPoint.Y, pdfPoint2.Y);
			pdfRenderNode.URX = Math.Max(pdfPoint.X, pdfPoint2.X);
			pdfRenderNode.URY = Math.Max(pdfPoint.Y, pdfPoint2.Y);
			pdfRenderNode.DisplayItem = firstWindow;
			// The CTM is copied so that later changes to the graphics state do not alter this
			// step. The rendering matrix is stored by reference.
			pdfRenderNode.CTM = new PdfMatrix(variableMap.CTM);
			pdfRenderNode.RenderingMatrix = idInitialized;
			pdfRenderNode.ColorSpace = variableMap.StrokeColorSpace;
			pdfRenderNode.Color = variableMap.StrokeColor;
			pdfRenderNode.Alpha = variableMap.StrokeAlpha;
			pdfRenderNode.Pattern = variableMap.StrokePattern;
			pdfRenderNode.StrokeCtx = new StrokeContext();
			pdfRenderNode.StrokeCtx.Ctm = idInitialized;
			pdfRenderNode.StrokeCtx.LineJoin = variableMap.LineJoin;
			pdfRenderNode.StrokeCtx.LineCap = variableMap.LineCap;
			pdfRenderNode.StrokeCtx.LineWidth = variableMap.LineWidth;
			pdfRenderNode.StrokeCtx.MiterLimit = variableMap.MiterLimit;
			// The dash walk counters start from zero. DashPhase carries the starting offset
			// instead.
			pdfRenderNode.StrokeCtx.Sn = 0;
			pdfRenderNode.StrokeCtx.Bn = 0;
			pdfRenderNode.StrokeCtx.IsDot = false;
			pdfRenderNode.StrokeCtx.DashPattern = variableMap.DashPattern;
			pdfRenderNode.StrokeCtx.DashPhase = variableMap.DashPhase;
			pdfRenderNode.StrokeCtx.Toggle = false;
			pdfRenderNode.StrokeCtx.Offset = 0;
			pdfRenderNode.StrokeCtx.Phase = 0.0;
			pdfRenderNode.BlendMode = variableMap.BlendMode;
			pdfRenderNode.SoftMask = variableMap.SoftMask;
			this.variableMap.Next = pdfRenderNode;
			this.variableMap = pdfRenderNode;
		}

		/// <summary>
		/// Appends a fill step. The flag bits are 1 for the boolean argument and 2 for the even-odd
		/// rule; the two bits are independent.
		/// </summary>
		[EditorBrowsable(EditorBrowsableState.Never)]
		internal virtual void ConnectPage(GraphicPath firstWindow, PdfRenderingGraphicsState variableMap, PdfMatrix idInitialized, PdfFillMode propStoreSet, bool windowDisposed)
		{
			var pdfRenderNode = new PdfRenderNode(PdfRenderCommand.FillPath);
			firstWindow.ComputeBBbox(ref pdfRenderNode.LLX, ref pdfRenderNode.LLY, ref pdfRenderNode.URX, ref pdfRenderNode.URY);
			var pdfPoint = variableMap.CTM.TransformPoint(pdfRenderNode.LLX, pdfRenderNode.LLY);
			var pdfPoint2 = variableMap.CTM.TransformPoint(pdfRenderNode.URX, pdfRenderNode.URY);
			pdfRenderNode.LLX = Math.Min(pdfPoint.X, pdfPoint2.X);
			pdfRenderNode.LLY = Math.Min(pdfPoint.Y, pdfPoint2.Y);
			pdfRenderNode.URX = Math.Max(pdfPoint.X, pdfPoint2.X);
			pdfRenderNode.URY = Math.Max(pdfPoint.Y, pdfPoint2.Y);
			pdfRenderNode.DisplayItem = firstWindow;
			pdfRenderNode.CTM = new PdfMatrix(variableMap.CTM);
			pdfRenderNode.RenderingMatrix = idInitialized;
			pdfRenderNode.ColorSpace = variableMap.FillColorSpace;
			pdfRenderNode.Color = variableMap.FillColor;
			pdfRenderNode.Alpha = variableMap.FillAlpha;
			pdfRenderNode.Pattern = variableMap.FillPattern;
			pdfRenderNode.BlendMode = variableMap.BlendMode;
			pdfRenderNode.SoftMask = variableMap.SoftMask;
			pdfRenderNode.Flags = 0u;
			if (windowDisposed)
			{
				pdfRenderNode.Flags++;
			}

			if (propStoreSet == PdfFillMode.EvenOdd)
			{
				pdfRenderNode.Flags += 2u;
			}

			this.variableMap.Next = pdfRenderNode;
			this.variableMap = pdfRenderNode;
		}

		/// <summary>
		/// Appends a clip step and raises the clip depth. Every clip step pushed here must later be
		/// matched by an EndClip step.
		/// </summary>
		[EditorBrowsable(EditorBrowsableState.Never)]
		internal virtual void OrderCondition(GraphicPath firstWindow, PdfRenderingGraphicsState variableMap, PdfMatrix idInitialized, PdfFillMode propStoreSet, bool windowDisposed)
		{
			variableMap.ClipDepth++;
			var pdfRenderNode = new PdfRenderNode(PdfRenderCommand.ClipPath);
			pdfRenderNode.DisplayItem = firstWindow;
			pdfRenderNode.CTM = new PdfMatrix(variableMap.CTM);
			pdfRenderNode.RenderingMatrix = idInitialized;
			pdfRenderNode.ColorSpace = variableMap.FillColorSpace;
			pdfRenderNode.Color = variableMap.FillColor;
			pdfRenderNode.Alpha = variableMap.FillAlpha;
			pdfRenderNode.BlendMode = variableMap.BlendMode;
			pdfRenderNode.SoftMask = variableMap.SoftMask;
			pdfRenderNode.Flags = 0u;
			// Bit 2 means even-odd. This matches the bit used by fill steps.
			if (propStoreSet == PdfFillMode.EvenOdd)
			{
				pdfRenderNode.Flags += 2u;
			}

			// When the boolean argument is set, bit 1 is set and the low 8 bits of
			// DisableReference go into bits 24 to 31. For example, a value of 0x1234 stores 0x34
			// << 24.
			if (windowDisposed)
			{
				pdfRenderNode.Flags++;
				var num = (uint)(variableMap.PageBlankCount & 0xFF);
				pdfRenderNode.Flags += num << 24;
			}

			this.variableMap.Next = pdfRenderNode;
			this.variableMap = pdfRenderNode;
		}

		/// <summary>
		/// Appends a clip to the stroked outline, raising the clip depth in the same way as a path
		/// clip. Its stroke settings mirror those of the stroke step.
		/// </summary>
		[EditorBrowsable(EditorBrowsableState.Never)]
		internal virtual void BatchBuildPlugin(GraphicPath firstWindow, PdfRenderingGraphicsState variableMap, PdfMatrix idInitialized)
		{
			variableMap.ClipDepth++;
			var pdfRenderNode = new PdfRenderNode(PdfRenderCommand.ClipStrokePath);
			pdfRenderNode.DisplayItem = firstWindow;
			pdfRenderNode.CTM = new PdfMatrix(variableMap.CTM);
			pdfRenderNode.RenderingMatrix = idInitialized;
			pdfRenderNode.ColorSpace = variableMap.StrokeColorSpace;
			pdfRenderNode.Color = variableMap.StrokeColor;
			pdfRenderNode.Alpha = variableMap.StrokeAlpha;
			pdfRenderNode.StrokeCtx = new StrokeContext();
			pdfRenderNode.StrokeCtx.Ctm = idInitialized;
			pdfRenderNode.StrokeCtx.LineJoin = variableMap.LineJoin;
			pdfRenderNode.StrokeCtx.LineCap = variableMap.LineCap;
			pdfRenderNode.StrokeCtx.LineWidth = variableMap.LineWidth;
			pdfRenderNode.StrokeCtx.MiterLimit = variableMap.MiterLimit;
			pdfRenderNode.StrokeCtx.Sn = 0;
			pdfRenderNode.StrokeCtx.Bn = 0;
			pdfRenderNode.StrokeCtx.IsDot = false;
			pdfRenderNode.StrokeCtx.DashPattern = variableMap.DashPattern;
			pdfRenderNode.StrokeCtx.DashPhase = variableMap.DashPhase;
			pdfRenderNode.StrokeCtx.Toggle = false;
			pdfRenderNode.StrokeCtx.Offset = 0;
			pdfRenderNode.StrokeCtx.Phase = 0.0;
			pdfRenderNode.BlendMode = variableMap.BlendMode;
			pdfRenderNode.SoftMask = variableMap.SoftMask;
			this.variableMap.Next = pdfRenderNode;
			this.variableMap = pdfRenderNode;
		}

		/// <summary>
		/// Closes the most recent clip. This method does not lower ClipDepth, so the caller has to
		/// track the matching.
		/// </summary>
		[EditorBrowsable(EditorBrowsableState.Never)]
		internal virtual void ConnectDatabase()
		{
			var pdfRenderNode = new PdfRenderNode(PdfRenderCommand.EndClip);
			pdfRenderNode.RenderingMatrix = new PdfMatrix();
			variableMap.Next = pdfRenderNode;
			variableMap = pdfRenderNode;
		}

		[EditorBrowsable(EditorBrowsableState.Never)]
		internal virtual void ConnectCondition(GraphicShading firstWindow, PdfRenderingGraphicsState variableMap, PdfMatrix idInitialized, bool propStoreSet)
		{
			var pdfRenderNode = new PdfRenderNode(PdfRenderCommand.FillShading);
			pdfRenderNode.DisplayItem = firstWindow;
			pdfRenderNode.CTM = new PdfMatrix(variableMap.CTM);
			pdfRenderNode.RenderingMatrix = idInitialized;
			pdfRenderNode.Alpha = variableMap.FillAlpha;
			pdfRenderNode.BlendMode = variableMap.BlendMode;
			pdfRenderNode.SoftMask = variableMap.SoftMask;
			// Bit 4 marks the shading step with the caller's boolean. It adds to whatever flags
			// the node starts with.
			if (propStoreSet)
			{
				pdfRenderNode.Flags += 4u;
			}

			this.variableMap.Next = pdfRenderNode;
			this.variableMap = pdfRenderNode;
		}

		/// <summary>
		/// For images, CTM holds the image matrix and RenderingMatrix holds the page CTM. Path
		/// steps use the opposite order.
		/// </summary>
		[EditorBrowsable(EditorBrowsableState.Never)]
		internal virtual void ReplaceServer(GraphicImage firstWindow, PdfRenderingGraphicsState variableMap, PdfMatrix idInitialized)
		{
			var pdfRenderNode = new PdfRenderNode(PdfRenderCommand.FillImage);
			pdfRenderNode.DisplayItem = firstWindow;
			pdfRenderNode.CTM = new PdfMatrix(idInitialized);
			// These are the corners of the unit square, which is the image space. All four corners
			// are transformed, so the box covers any rotation or skew.
			var array = new double[8] { 0.0, 0.0, 1.0, 0.0, 1.0, 1.0, 0.0, 1.0 };
			idInitialized.TransformPoints(array);
			pdfRenderNode.LLX = Math.Min(Math.Min(array[0], array[2]), Math.Min(array[4], array[6]));
			pdfRenderNode.LLY = Math.Min(Math.Min(array[1], array[3]), Math.Min(array[5], array[7]));
			pdfRenderNode.URX = Math.Max(Math.Max(array[0], array[2]), Math.Max(array[4], array[6]));
			pdfRenderNode.URY = Math.Max(Math.Max(array[1], array[3]), Math.Max(array[5], array[7]));
			pdfRenderNode.RenderingMatrix = new PdfMatrix(variableMap.CTM);
			pdfRenderNode.Alpha = variableMap.FillAlpha;
			pdfRenderNode.BlendMode = variableMap.BlendMode;
			pdfRenderNode.SoftMask = variableMap.SoftMask;
			this.variableMap.Next = pdfRenderNode;
			this.variableMap = pdfRenderNode;
		}

		[EditorBrowsable(EditorBrowsableState.Never)]
		internal virtual void TestBitmap(GraphicImage firstWindow, PdfRenderingGraphicsState variableMap, PdfMatrix idInitialized)
		{
			var pdfRenderNode = new PdfRenderNode(PdfRenderCommand.ClipImageMask);
			pdfRenderNode.DisplayItem = firstWindow;
			pdfRenderNode.CTM = new PdfMatrix(idInitialized);
			pdfRenderNode.RenderingMatrix = new PdfMatrix(variableMap.CTM);
			pdfRenderNode.Alpha = variableMap.FillAlpha;
			pdfRenderNode.BlendMode = variableMap.BlendMode;
			pdfRenderNode.SoftMask = variableMap.SoftMask;
			this.variableMap.Next = pdfRenderNode;
			this.variableMap = pdfRenderNode;
		}

		[EditorBrowsable(EditorBrowsableState.Never)]
		internal virtual void RemoveSolution(GraphicImage firstWindow, PdfRenderingGraphicsState variableMap, PdfMatrix idInitialized)
		{
			// The soft mask image is wrapped as a second item. The cast requires the image to be
			// an ImageRenderingSurface that has a mask.
			var firstWindow2 = new GraphicImage(new ImageRenderingSurface((firstWindow.Image as ImageRenderingSurface).PixelProvider.Image.Mask, isMask: true));
			var pdfRenderNode = new PdfRenderNode(PdfRenderCommand.FillImageWithMask);
			// The display item is a pair in a fixed order: the image first, then the mask.
			pdfRenderNode.DisplayItem = new object[2] { firstWindow, firstWindow2 };
			pdfRenderNode.CTM = new PdfMatrix(idInitialized);
			pdfRenderNode.RenderingMatrix = new PdfMatrix(variableMap.CTM);
			pdfRenderNode.Alpha = variableMap.FillAlpha;
			pdfRenderNode.BlendMode = variableMap.BlendMode;
			pdfRenderNode.SoftMask = variableMap.SoftMask;
			this.variableMap.Next = pdfRenderNode;
			this.variableMap = pdfRenderNode;
		}

		[EditorBrowsable(EditorBrowsableState.Never)]
		internal virtual void ReplaceEditor(GraphicImage firstWindow, PdfRenderingGraphicsState variableMap, PdfMatrix idInitialized)
		{
			var pdfRenderNode = new PdfRenderNode(PdfRenderCommand.FillImageMask);
			pdfRenderNode.DisplayItem = firstWindow;
			pdfRenderNode.CTM = new PdfMatrix(idInitialized);
			pdfRenderNode.RenderingMatrix = new PdfMatrix(variableMap.CTM);
			pdfRenderNode.ColorSpace = variableMap.FillColorSpace;
			pdfRenderNode.Color = variableMap.FillColor;
			pdfRenderNode.Alpha = variableMap.FillAlpha;
			pdfRenderNode.Pattern = variableMap.FillPattern;
			pdfRenderNode.BlendMode = variableMap.BlendMode;
			pdfRenderNode.SoftMask = variableMap.SoftMask;
			this.variableMap.Next = pdfRenderNode;
			this.variableMap = pdfRenderNode;
		}

		/// <summary>
		/// Opens a pattern tile. Its steps are drawn until the matching EndPatternTile step.
		/// </summary>
		[EditorBrowsable(EditorBrowsableState.Never)]
		internal virtual void CloneDevice(GraphicPattern firstWindow, PdfRenderingGraphicsState variableMap, PdfMatrix idInitialized)
		{
			var pdfRenderNode = new PdfRenderNode(PdfRenderCommand.BeginPatternTile);
			pdfRenderNode.DisplayItem = firstWindow;
			pdfRenderNode.CTM = new PdfMatrix(variableMap.CTM);
			pdfRenderNode.RenderingMatrix = idInitialized;
			this.variableMap.Next = pdfRenderNode;
			this.variableMap = pdfRenderNode;
		}

		[EditorBrowsable(EditorBrowsableState.Never)]
		internal virtual void UpdateBuilder(GraphicPattern firstWindow)
		{
			var pdfRenderNode = new PdfRenderNode(PdfRenderCommand.EndPatternTile);
			pdfRenderNode.RenderingMatrix = new PdfMatrix();
			pdfRenderNode.DisplayItem = firstWindow;
			pdfRenderNode.CTM = new PdfMatrix();
			variableMap.Next = pdfRenderNode;
			variableMap = pdfRenderNode;
		}

		[EditorBrowsable(EditorBrowsableState.Never)]
		internal virtual void ResolveDisk(GraphicPath firstWindow, PdfRenderingGraphicsState variableMap, PdfMatrix idInitialized, bool propStoreSet)
		{
			// The display item is a pair of the path and the pattern. The stroke pattern is chosen
			// when bit 8 is set, and the fill pattern otherwise.
			var pdfRenderNode = new PdfRenderNode(PdfRenderCommand.RenderPattern);
			var pdfRenderNode2 = pdfRenderNode;
			var obj = new object[2] { firstWindow, null };
			var num = 1;
			obj[num] = propStoreSet ? variableMap.StrokePattern : variableMap.FillPattern;
			pdfRenderNode2.DisplayItem = obj;
			pdfRenderNode.RenderingMatrix = idInitialized;
			pdfRenderNode.CTM = new PdfMatrix(variableMap.CTM);
			pdfRenderNode.Flags = (uint)(propStoreSet ? 8 : 0);
			pdfRenderNode.StrokeCtx = new StrokeContext();
			pdfRenderNode.StrokeCtx.LineWidth = variableMap.LineWidth;
			pdfRenderNode.StrokeCtx.MiterLimit = variableMap.MiterLimit;
			this.variableMap.Next = pdfRenderNode;
			this.variableMap = pdfRenderNode;
		}

		/// <summary>
		/// Adds a soft-mask start step only when a soft mask is active. Otherwise this method adds
		/// nothing.
		/// </summary>
		[EditorBrowsable(EditorBrowsableState.Never)]
		internal virtual void RegisterOptions(double[] firstWindow, PdfRenderingGraphicsState variableMap)
		{
			if (variableMap.SoftMask != null)
			{
				var pdfRenderNode = new PdfRenderNode(PdfRenderCommand.BeginSoftMask);
				pdfRenderNode.RenderingMatrix = new PdfMatrix();
				pdfRenderNode.DisplayItem = new object[2] { variableMap.SoftMask, firstWindow };
				pdfRenderNode.CTM = new PdfMatrix(variableMap.CTM);
				this.variableMap.Next = pdfRenderNode;
				this.variableMap = pdfRenderNode;
			}
		}

		/// <summary>
		/// Adds the end step under the same condition as the start, so start and end steps stay
		/// paired when the state does not change between the two calls.
		/// </summary>
		[EditorBrowsable(EditorBrowsableState.Never)]
		internal virtual void ShowActivator(PdfRenderingGraphicsState firstWindow)
		{
			if (firstWindow.SoftMask != null)
			{
				var pdfRenderNode = new PdfRenderNode(PdfRenderCommand.EndSoftMask);
				pdfRenderNode.RenderingMatrix = new PdfMatrix();
				pdfRenderNode.DisplayItem = firstWindow.SoftMask;
				pdfRenderNode.CTM = new PdfMatrix(firstWindow.CTM);
				variableMap.Next = pdfRenderNode;
				variableMap = pdfRenderNode;
			}
		}

		/// <summary>
		/// A group step is added only when a soft mask is present or the blend mode is neither the
		/// zero value nor Normal. A plain group produces no step.
		/// </summary>
		[EditorBrowsable(EditorBrowsableState.Never)]
		internal virtual void SelectAssembly(double[] firstWindow, PdfRenderingGraphicsState variableMap)
		{
			var flag = false;
			var pdfRenderNode = new PdfRenderNode(PdfRenderCommand.BeginGroup);
			pdfRenderNode.RenderingMatrix = new PdfMatrix();
			pdfRenderNode.CTM = new PdfMatrix(variableMap.CTM);
			pdfRenderNode.DisplayItem = firstWindow;
			if (variableMap.SoftMask != null)
			{
				pdfRenderNode.SoftMask = variableMap.SoftMask;
				flag = true;
			}

			// Both the zero value of the enum and Normal count as no blending.
			if (variableMap.BlendMode != 0 && variableMap.BlendMode != PdfBlendMode.Normal)
			{
				pdfRenderNode.BlendMode = variableMap.BlendMode;
				flag = true;
			}

			if (flag)
			{
				this.variableMap.Next = pdfRenderNode;
				this.variableMap = pdfRenderNode;
			}
		}

		/// <summary>
		/// Uses the same test as the group start, so a group that added no start step adds no end
		/// step.
		/// </summary>
		[EditorBrowsable(EditorBrowsableState.Never)]
		internal virtual void InsertStream(PdfRenderingGraphicsState firstWindow)
		{
			var flag = false;
			var pdfRenderNode = new PdfRenderNode(PdfRenderCommand.EndGroup);
			pdfRenderNode.RenderingMatrix = new PdfMatrix();
			pdfRenderNode.CTM = new PdfMatrix(firstWindow.CTM);
			if (firstWindow.SoftMask != null)
			{
				pdfRenderNode.SoftMask = firstWindow.SoftMask;
				flag = true;
			}

			if (firstWindow.BlendMode != 0 && firstWindow.BlendMode != PdfBlendMode.Normal)
			{
				pdfRenderNode.BlendMode = firstWindow.BlendMode;
				flag = true;
			}

			if (flag)
			{
				variableMap.Next = pdfRenderNode;
				variableMap = pdfRenderNode;
			}
		}

		/// <summary>
		/// Appends a transparency group start. The group's alpha is recorded on the step, and then
		/// the state is reset so content inside the group is not faded or blended a second time.
		/// </summary>
		[EditorBrowsable(EditorBrowsableState.Never)]
		internal virtual void UncheckRegistry(double[] firstWindow, PdfRenderingGraphicsState variableMap, PdfMatrix idInitialized, PdfTransparencyGroup propStoreSet)
		{
			var pdfRenderNode = new PdfRenderNode(PdfRenderCommand.BeginTransparencyGroup);
			pdfRenderNode.DisplayItem = new object[2] { propStoreSet, firstWindow };
			pdfRenderNode.RenderingMatrix = idInitialized;
			pdfRenderNode.CTM = new PdfMatrix(variableMap.CTM);
			pdfRenderNode.Alpha = variableMap.FillAlpha;
			this.variableMap.Next = pdfRenderNode;
			this.variableMap = pdfRenderNode;
			// These are written to the caller's state after the step is linked in. The step has
			// already captured the original alpha.
			variableMap.FillAlpha = 1.0;
			variableMap.StrokeAlpha = 1.0;
			variableMap.BlendMode = PdfBlendMode.Normal;
		}

		/// <summary>
		/// The end step does not restore alpha or blend mode. The caller's saved state has to do
		/// that.
		/// </summary>
		[EditorBrowsable(EditorBrowsableState.Never)]
		internal virtual void DisposeDockingPane()
		{
			var pdfRenderNode = new PdfRenderNode(PdfRenderCommand.EndTransparencyGroup);
			pdfRenderNode.RenderingMatrix = new PdfMatrix();
			pdfRenderNode.CTM = new PdfMatrix();
			variableMap.Next = pdfRenderNode;
			variableMap = pdfRenderNode;
		}

		internal virtual void NavigateDockingPane(PdfRenderingGraphicsState firstWindow, PdfMatrix variableMap)
		{
			var pdfRenderNode = new PdfRenderNode(PdfRenderCommand.RenderType3Text);
			pdfRenderNode.RenderingMatrix = variableMap;
			pdfRenderNode.CTM = new PdfMatrix(firstWindow.CTM);
			pdfRenderNode.DisplayItem = new object[3] { firstWindow.GraphicsAnnotation.ListEmulator.ConnectDatabase, firstWindow.GlyphDisplayContextList, firstWindow.TextMatrix };
			pdfRenderNode.ColorSpace = firstWindow.FillColorSpace;
			pdfRenderNode.Color = firstWindow.FillColor;
			pdfRenderNode.Alpha = firstWindow.FillAlpha;
			this.variableMap.Next = pdfRenderNode;
			this.variableMap = pdfRenderNode;
		}

		/// <summary>
		/// Opens a glyph drawn from a content stream. The display item holds the stream, the font
		/// dictionary and the glyph matrix, in that order. This method always returns 0.
		/// </summary>
		[EditorBrowsable(EditorBrowsableState.Never)]
		internal virtual int ListEmulator(PdfStream firstWindow, PdfRenderingGraphicsState variableMap, PdfMatrix idInitialized, PdfMatrix propStoreSet)
		{
			var pdfRenderNode = new PdfRenderNode(PdfRenderCommand.BeginType3Glyph);
			pdfRenderNode.RenderingMatrix = idInitialized;
			pdfRenderNode.CTM = new PdfMatrix(variableMap.CTM);
			pdfRenderNode.DisplayItem = new object[3] { firstWindow, variableMap.FontDictionary, propStoreSet };
			pdfRenderNode.ColorSpace = variableMap.FillColorSpace;
			pdfRenderNode.Color = variableMap.FillColor;
			pdfRenderNode.Alpha = variableMap.FillAlpha;
			this.variableMap.Next = pdfRenderNode;
			this.variableMap = pdfRenderNode;
			return 0;
		}

		[EditorBrowsable(EditorBrowsableState.Never)]
		internal virtual void DisconnectDrive(GlyphDisplayContext firstWindow)
		{
			var pdfRenderNode = new PdfRenderNode(PdfRenderCommand.EndType3Glyph);
			pdfRenderNode.RenderingMatrix = new PdfMatrix();
			pdfRenderNode.CTM = new PdfMatrix();
			pdfRenderNode.DisplayItem = firstWindow;
			variableMap.Next = pdfRenderNode;
			variableMap = pdfRenderNode;
		}
	}
}
