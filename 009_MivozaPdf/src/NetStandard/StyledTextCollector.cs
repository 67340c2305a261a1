/*
 * Extends the text fragment parser so each fragment also records how it is painted. Colour,
 * colour-space, matrix and line-style operators update the current graphics state. When a fragment
 * is added, the text rendering mode decides whether the fill colour becomes its brush and whether
 * the stroke colour, width, cap and join become its pen. TextFragmentParser uses this class for
 * nested form drawings, so text inside forms gets the same styling.
 */
using Mivoza.Pdf.Graphics;
using Mivoza.Pdf.Graphics.Operators;
using Mivoza.Pdf.Graphics.Text;

namespace Mivoza.Pdf.NetStandard {
	internal class StyledTextCollector : TextFragmentParser {
		public StyledTextCollector() {
		}
		/// <summary>
		/// Starts from a given graphics state; the form drawing path passes the caller's state, or
		/// a new one built from it with the form matrix applied when the form has one.
		/// </summary>
		internal StyledTextCollector(PdfGraphicsState state) : base(state) {
		}
		/// <summary>
		/// Each operator recognised here is handled and returns early, so the base never sees it.
		/// The rest, including text and form operators, fall through to the base at the end.
		/// Colour-space names are resolved against the current resources, which inside a form are
		/// the form's own.
		/// </summary>
		public override void HandleOperator(PdfContentStreamOperatorType op, double[] doubleOperands, System.Collections.Generic.List<Mivoza.Pdf.Core.Cos.PdfCosObject> objectOperands) {
			if (!IsValidOperator(op, doubleOperands, objectOperands)) {
				return;
			}
			ContentParserContext helper = context as ContentParserContext;
			PdfGraphicsState state = graphicsState.Peek();
			if (op == PdfContentStreamOperatorType.SetStrokeColorSpace) {
				HandleSetStrokeColorSpace(state, helper.Resources, objectOperands[0] as Mivoza.Pdf.Core.Cos.PdfCosName);
				return;
			}
			if (op == PdfContentStreamOperatorType.SetFillColorSpace) {
				HandleSetFillColorSpace(state, helper.Resources, objectOperands[0] as Mivoza.Pdf.Core.Cos.PdfCosName);
				return;
			}
			if (op == PdfContentStreamOperatorType.SetStrokeColor || op == PdfContentStreamOperatorType.SetStrokeColorN) {
				HandleSetStrokeColor(state, doubleOperands);
				return;
			}
			if (op == PdfContentStreamOperatorType.SetFillColor || op == PdfContentStreamOperatorType.SetFillColorN) {
				HandleSetFillColor(state, doubleOperands);
				return;
			}
			if (op == PdfContentStreamOperatorType.SetRgbStroke) {
				HandleSetRgbStroke(state, doubleOperands);
				return;
			}
			if (op == PdfContentStreamOperatorType.SetRgbFill) {
				HandleSetRgbFill(state, doubleOperands);
				return;
			}
			if (op == PdfContentStreamOperatorType.SetCmykStroke) {
				HandleSetCmykStroke(state, doubleOperands);
				return;
			}
			if (op == PdfContentStreamOperatorType.SetCmykFill) {
				HandleSetCmykFill(state, doubleOperands);
				return;
			}
			if (op == PdfContentStreamOperatorType.SetGrayStroke) {
				HandleSetGrayStroke(state, doubleOperands);
				return;
			}
			if (op == PdfContentStreamOperatorType.SetGrayFill) {
				HandleSetGrayFill(state, doubleOperands);
				return;
			}
			if (op == PdfContentStreamOperatorType.ConcatenateMatrix) {
				HandleConcatenateMatrix(state, doubleOperands);
				return;
			}
			if (op == PdfContentStreamOperatorType.SetLineWidth) {
				HandleSetLineWidth(state, doubleOperands);
				return;
			}
			if (op == PdfContentStreamOperatorType.SetLineCap) {
				HandleSetLineCap(state, doubleOperands);
				return;
			}
			if (op == PdfContentStreamOperatorType.SetLineJoin) {
				HandleSetLineJoin(state, doubleOperands);
				return;
			}
			base.HandleOperator(op, doubleOperands, objectOperands);
		}
		/// <summary>
		/// Fill modes get a brush, stroke modes a pen, fill-and-stroke modes both, and any other
		/// mode neither. Nothing is set while the colour space or colour is still null, and a
		/// Pattern colour space yields a pattern brush or pen.
		/// </summary>
		protected override void OnFragmentAdded(Mivoza.Pdf.Content.PdfTextFragment fragment, PdfGraphicsState state) {
			if (state.TextRenderingMode == PdfTextRenderingMode.FillText || (state.TextRenderingMode == PdfTextRenderingMode.FillAndClipText || (state.TextRenderingMode == PdfTextRenderingMode.FillStrokeText || state.TextRenderingMode == PdfTextRenderingMode.FillStrokeAndClipText))) {
				if (state.FillColorSpace != null && state.FillColor != null) {
					if (state.FillColorSpace.Type == PdfColorSpaceType.Pattern) {
						fragment.Brush = new PdfPatternBrush(state.FillColorSpace.CreateColor(state.FillColor) as PdfPatternColor);
					} else {
						fragment.Brush = new PdfBrush(state.FillColorSpace.CreateColor(state.FillColor));
					}
				}
			}
			if (state.TextRenderingMode == PdfTextRenderingMode.StrokeText || (state.TextRenderingMode == PdfTextRenderingMode.StrokeAndClipText || (state.TextRenderingMode == PdfTextRenderingMode.FillStrokeText || state.TextRenderingMode == PdfTextRenderingMode.FillStrokeAndClipText))) {
				if (state.StrokeColorSpace != null) {
					if (state.StrokeColor != null) {
						if (state.StrokeColorSpace.Type == PdfColorSpaceType.Pattern) {
							fragment.Pen = new PdfPatternPen(state.StrokeColorSpace.CreateColor(state.StrokeColor) as PdfPatternColor, state.LineWidth);
						} else {
							fragment.Pen = new PdfPen(state.StrokeColorSpace.CreateColor(state.StrokeColor), state.LineWidth);
						}
						// Cap and join are copied from the state as it is when the fragment is
						// added.
						fragment.Pen.LineCap = state.LineCap;
						fragment.Pen.LineJoin = state.LineJoin;
					}
				}
			}
		}
	}
}
