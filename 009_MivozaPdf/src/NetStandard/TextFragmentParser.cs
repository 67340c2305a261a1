/*
 * Turns content stream operators into text fragments. State operators keep the matrices, spacing
 * and font current, and each text-showing operator decodes its bytes into glyphs through the
 * per-font decoder cached in the shared context. LayOutGlyphs then turns character widths into
 * page-space boxes, advances the text line matrix and builds the fragment's text, adding spaces at
 * wide gaps. Form XObjects are parsed by a nested collector that shares the context and the set of
 * open forms, and its fragments are appended once it finishes.
 */
using System;
using System.Collections.Generic;
using System.Text;
using Mivoza.Pdf.Content;
using Mivoza.Pdf.Core;
using Mivoza.Pdf.Core.Cos;
using Mivoza.Pdf.Core.Encodings;
using Mivoza.Pdf.Graphics;
using Mivoza.Pdf.Graphics.Operators;
using Mivoza.Pdf.Graphics.Text;

namespace Mivoza.Pdf.NetStandard {
	/// <summary>
	/// Collects text fragments from a content stream, following text position and font state;
	/// nested form drawings are parsed by a fresh StyledTextCollector whose fragments are appended here.
	/// </summary>
	internal class TextFragmentParser : PdfContentParser {
		protected List<PdfTextFragment> fragments;
		private PdfContentStreamOperatorType lastOperator;
		/// <summary>
		/// Nested parsers get this same set, not a copy, so a form reached again from inside itself
		/// is skipped instead of parsed recursively.
		/// </summary>
		private HashSet<PdfCosStream> openForms = new HashSet<PdfCosStream>();
		public TextFragmentParser() {
			fragments = new List<PdfTextFragment>();
			lastOperator = PdfContentStreamOperatorType.Stroke;
		}
		internal TextFragmentParser(PdfGraphicsState state) : base(state) {
			fragments = new List<PdfTextFragment>();
			lastOperator = PdfContentStreamOperatorType.Stroke;
		}
		internal List<PdfTextFragment> Fragments {
			get {
				return fragments;
			}
		}
		public override void HandleOperator(PdfContentStreamOperatorType op, double[] doubleOperands, List<PdfCosObject> objectOperands) {
			if (!IsValidOperator(op, doubleOperands, objectOperands)) {
				return;
			}
			// Operators that read resources or fonts assume the context is a ContentParserContext; any
			// other context makes those branches fail on a null helper.
			ContentParserContext helper = context as ContentParserContext;
			PdfGraphicsState state = graphicsState.Peek();
			if (op == PdfContentStreamOperatorType.SaveGraphicsState) {
				// Save pushes a copy, so later changes apply to that copy until the matching
				// restore pops it.
				graphicsState.Push(new PdfGraphicsState(state));
			} else if (op == PdfContentStreamOperatorType.RestoreGraphicsState) {
				PdfGraphicsState restoredState = graphicsState.Pop();
			} else if (op == PdfContentStreamOperatorType.ConcatenateMatrix) {
				HandleConcatenateMatrix(state, doubleOperands);
			} else if (op == PdfContentStreamOperatorType.BeginText) {
				HandleBeginText(state);
			} else if (op == PdfContentStreamOperatorType.SetTextMatrix) {
				HandleSetTextMatrix(state, doubleOperands);
			} else if (op == PdfContentStreamOperatorType.MoveTextPosition) {
				HandleMoveTextPosition(state, doubleOperands);
			} else if (op == PdfContentStreamOperatorType.MoveTextPositionSetLeading) {
				HandleMoveTextPositionSetLeading(state, doubleOperands);
			} else if (op == PdfContentStreamOperatorType.MoveStartNextTextLine) {
				HandleMoveStartNextTextLine(state);
			} else if (op == PdfContentStreamOperatorType.SetCharacterSpacing) {
				HandleSetCharacterSpacing(state, doubleOperands);
			} else if (op == PdfContentStreamOperatorType.SetWordSpacing) {
				HandleSetWordSpacing(state, doubleOperands);
			} else if (op == PdfContentStreamOperatorType.SetTextHorizontalScaling) {
				HandleSetTextHorizontalScaling(state, doubleOperands);
			} else if (op == PdfContentStreamOperatorType.SetTextLeading) {
				HandleSetTextLeading(state, doubleOperands);
			} else if (op == PdfContentStreamOperatorType.SetTextRendering) {
				HandleSetTextRendering(state, doubleOperands);
			} else if (op == PdfContentStreamOperatorType.SetTextRise) {
				HandleSetTextRise(state, doubleOperands);
			} else if (op == PdfContentStreamOperatorType.BeginImage) {
				PdfVisualImage inlineImage = HandleInlineImage(new PdfContentStreamContainer(helper.Resources as PdfCosDictionaryContainer), null, false);
			} else if (op == PdfContentStreamOperatorType.DisplayXObject) {
				helper = context as ContentParserContext;
				PdfCosDictionary resources = helper.Resources;
				PdfCosName xobjectName = objectOperands[0] as PdfCosName;
				PdfCosStream xobject = FindXObjectInResources(resources, xobjectName);
				// An XObject that is not found, is already open higher up the chain, or is not a
				// form is ignored.
				if (xobject != null && !openForms.Contains(xobject)) {
					if (xobject.CleanPath("/Subtype", "") == "/Form") {
						PdfCosArray matrixArray = xobject[PdfNames.Matrix] as PdfCosArray;
						StyledTextCollector formParser;
						PdfMatrix formMatrix;
						// With a Matrix entry, the form matrix is multiplied into the CTM of a new
						// state built from the current one, and that state starts the nested
						// parser.
						if (matrixArray != null) {
							formMatrix = new PdfMatrix(matrixArray.CheckImage());
							state = new PdfGraphicsState(state);
							state.CTM.Multiply(formMatrix);
						}
						// Nested parsing uses StyledTextCollector so colour operators inside the form are
						// tracked too.
						formParser = new StyledTextCollector(state);
						TextFragmentParser nestedParser = formParser;
						nestedParser.openForms = openForms;
						// While the form is parsed, its Parent points at the enclosing resources
						// and the shared context resolves names in the form; both are put back
						// afterwards.
						xobject[PdfNames.Parent] = resources;
						helper.Resources = xobject;
						formParser.Context = helper;
						openForms.Add(xobject);
						try {
							formParser.ParseContent(xobject.DecodedStream, true, true);
						} finally {
							openForms.Remove(xobject);
						}
						xobject[PdfNames.Parent] = null;
						helper.Resources = resources;
						// Form fragments follow everything collected before this operator, in the
						// order the form produced them.
						int index = 0;
						while (index < formParser.Fragments.Count) {
							fragments.Add(formParser.Fragments[index]);
							index++;
						}
					}
				}
			} else if (op == PdfContentStreamOperatorType.SetTextFontAndSize) {
				helper = context as ContentParserContext;
				// Operand 1 is the size and operand 0 the font resource name; a non-name operand
				// leaves the ID empty.
				state.FontSize = doubleOperands[1];
				PdfCosName fontName = objectOperands[0] as PdfCosName;
				state.FontDictionaryID = fontName != null ? fontName.Value : "";
				state.FontDictionary = FindFontInResources(helper.Resources, fontName);
				if (state.FontDictionary != null) {
					if (!helper.FontDecoders.ContainsKey(state.FontDictionary)) {
						helper.FontDecoders[state.FontDictionary] = new PdfTextExtractor(state.FontDictionary, helper.Encodings);
					}
					if (!helper.FontMetrics.ContainsKey(state.FontDictionary)) {
						// Metrics are cached only when CloneDevice returns some; otherwise the
						// next selection of this font tries again, and text shown in it gets no
						// layout or text.
						PdfFontMetrics fontMetrics = PdfFontMetrics.CloneDevice(state.FontDictionary, helper.FontDecoders[state.FontDictionary].FontEncoding);
						if (fontMetrics != null) {
							helper.FontMetrics[state.FontDictionary] = fontMetrics;
						}
					}
				}
			} else if (op == PdfContentStreamOperatorType.ShowText) {
				PdfCosString text = objectOperands[0] as PdfCosString;
				HandleText(state, context as ContentParserContext, text, op);
			} else if (op == PdfContentStreamOperatorType.ShowText3) {
				HandleMoveStartNextTextLine(state);
				PdfCosString text = objectOperands[0] as PdfCosString;
				HandleText(state, context as ContentParserContext, text, op);
			} else if (op == PdfContentStreamOperatorType.ShowText4) {
				// Sets word spacing from operand 1 and character spacing from operand 2 before
				// moving to the next line; both stay in the state for later text.
				state.WordSpacing = doubleOperands[1];
				state.CharacterSpacing = doubleOperands[2];
				HandleMoveStartNextTextLine(state);
				PdfCosString text = objectOperands[0] as PdfCosString;
				HandleText(state, context as ContentParserContext, text, op);
			} else if (op == PdfContentStreamOperatorType.ShowText2) {
				PdfCosArray textArray = objectOperands[0] as PdfCosArray;
				helper = context as ContentParserContext;
				if (state.FontDictionary != null) {
					if (helper.FontDecoders.ContainsKey(state.FontDictionary)) {
						List<PdfTextGlyph> glyphs = new List<PdfTextGlyph>();
						PdfTextExtractor fontDecoder = helper.FontDecoders[state.FontDictionary];
						// offset sums every adjustment seen so far, in thousandths of text space;
						// pendingAdjustment holds only those after the most recent string.
						double offset = 0d;
						double pendingAdjustment = 0d;
						PdfPoint scale;
						PdfTextFragment fragment;
						int index = 0;
						while (index < textArray.Length) {
							PdfCosString textItem = textArray[index] as PdfCosString;
							if (textItem != null) {
								List<PdfTextGlyph> itemGlyphs = fontDecoder.GetGlyphs(textItem.BinaryValue);
								int glyphIndex = 0;
								while (glyphIndex < itemGlyphs.Count) {
									// Corner 0's X carries the offset until LayOutGlyphs
									// overwrites it. For [(A) -250 (B)], A gets 0 and B gets -250,
									// which LayOutGlyphs turns into a shift of 250 units to the
									// right.
									itemGlyphs[glyphIndex].GlyphCorners[0].X = offset;
									glyphIndex++;
								}
								pendingAdjustment = 0d;
								glyphs.AddRange(itemGlyphs);
							} else {
								PdfCosNumber adjustment = textArray[index] as PdfCosNumber;
								if (adjustment != null) {
									offset += adjustment.Value;
									pendingAdjustment += adjustment.Value;
								}
							}
							index++;
						}
						PdfMatrix textMatrix = new PdfMatrix(state.CTM);
						textMatrix.Multiply(state.Tm);
						// The Y of the point ReplaceServer returns scales the font size into
						// TransformedFontSize.
						scale = textMatrix.ReplaceServer();
						fragment = new PdfTextFragment();
						fragment.FontSize = state.FontSize;
						fragment.TransformedFontSize = state.FontSize * scale.Y;
						fragment.PostScriptFontName = state.GetBaseFontName();
						fragment.Font = state.FontDictionary;
						fragment.Glyphs = new PdfTextGlyphCollection(glyphs);
						fragments.Add(fragment);
						OnFragmentAdded(fragment, state);
						if (helper.FontMetrics.ContainsKey(state.FontDictionary)) {
							PdfFontMetrics metrics = helper.FontMetrics[state.FontDictionary];
							LayOutGlyphs(fragment, state, metrics, helper.Options);
						}
						// Adjustments after the last string belong to no glyph, so LayOutGlyphs
						// never sees them; they move the line matrix here. With size 10, scaling 1
						// and a trailing 100, the move is -1.
						if (pendingAdjustment != 0d) {
							state.Tlm.Translate(-pendingAdjustment * state.FontSize / 1000d * state.HorizontalScaling, 0d);
						}
					}
				}
			}
			lastOperator = op;
		}
		/// <summary>
		/// Shows one string as one fragment, and produces nothing when no font is selected or no
		/// decoder was cached for it; LayOutGlyphs subtracts whatever value the decoder left in
		/// corner 0's X.
		/// </summary>
		protected internal virtual void HandleText(PdfGraphicsState state, ContentParserContext helper, PdfCosString text, PdfContentStreamOperatorType op) {
			byte[] bytes = text.BinaryValue;
			if (state.FontDictionary != null) {
				if (helper.FontDecoders.ContainsKey(state.FontDictionary)) {
					List<PdfTextGlyph> glyphs = helper.FontDecoders[state.FontDictionary].GetGlyphs(bytes);
					PdfMatrix matrix = new PdfMatrix(state.CTM);
					matrix.Multiply(state.Tm);
					PdfPoint scale = matrix.ReplaceServer();
					PdfTextFragment fragment = new PdfTextFragment();
					fragment.FontSize = state.FontSize;
					fragment.TransformedFontSize = state.FontSize * scale.Y;
					fragment.PostScriptFontName = state.GetBaseFontName();
					fragment.Font = state.FontDictionary;
					fragment.Glyphs = new PdfTextGlyphCollection(glyphs);
					fragments.Add(fragment);
					OnFragmentAdded(fragment, state);
					if (helper.FontMetrics.ContainsKey(state.FontDictionary)) {
						PdfFontMetrics metrics = helper.FontMetrics[state.FontDictionary];
						LayOutGlyphs(fragment, state, metrics, helper.Options);
					}
				}
			}
		}
		/// <summary>
		/// Hook called for each new fragment after it is added; does nothing here, and StyledTextCollector
		/// uses it for colours.
		/// </summary>
		protected virtual void OnFragmentAdded(PdfTextFragment fragment, PdfGraphicsState state) {
		}
		/// <summary>
		/// Works in thousandths of the font size: each glyph's start and width go into positions as
		/// a pair, and its box is built in text space, then moved to page space by the CTM times
		/// the line matrix raised by the text rise.
		/// </summary>
		protected void LayOutGlyphs(PdfTextFragment fragment, PdfGraphicsState state, PdfFontMetrics metrics, PdfTextExtractionOptions options) {
			PdfTextGlyphCollection glyphs = fragment.Glyphs;
			double position = 0d;
			double width = 0d;
			// An ascent of 1 or less counts as missing, and 750 is used as the box height.
			double ascent = metrics.Ascent > 1d ? metrics.Ascent : 750d;
			double fontScale = state.FontSize / 1000d;
			double[] positions = new double[glyphs.Count * 2];
			PdfMatrix matrix = new PdfMatrix(state.CTM);
			matrix.Multiply(state.Tlm);
			matrix.Translate(0d, state.TextRise);
			PdfPoint[] corners = null;
			double advance;
			StringBuilder textBuilder;
			List<int> spaceIndices;
			int glyphIndex = 0;
			while (glyphIndex < glyphs.Count) {
				corners = glyphs[glyphIndex].GlyphCorners;
				// Character spacing is in text space units, so 1000/FontSize turns it into glyph
				// units: size 10 and spacing 0.5 add 50. Word spacing is added the same way, only
				// for code 32 that decodes to a single space.
				width = metrics.GetCharWidth(glyphs[glyphIndex].CharCode) + state.CharacterSpacing * 1000d / state.FontSize;
				if (glyphs[glyphIndex].CharCode == 32) {
					if (glyphs[glyphIndex].Text == " ") {
						width += state.WordSpacing * 1000d / state.FontSize;
					}
				}
				// With size 10, scaling 1, widths 500 and no offsets, the second glyph starts at
				// 500 and its box runs from X 5 to 10 before the matrix.
				positions[2 * glyphIndex] = position - corners[0].X;
				positions[2 * glyphIndex + 1] = width;
				corners[0].X = (position - corners[0].X) * fontScale * state.HorizontalScaling;
				corners[0].Y = 0d;
				corners[1].X = corners[0].X + width * fontScale * state.HorizontalScaling;
				corners[1].Y = 0d;
				corners[2].X = corners[1].X;
				corners[2].Y = ascent * fontScale;
				corners[3].X = corners[0].X;
				corners[3].Y = ascent * fontScale;
				position += width;
				// Corners are transformed in place, so the area filter compares page-space points.
				matrix.TransformPoints(corners);
				glyphIndex++;
			}
			advance = 0d;
			if (glyphs.Count > 0) {
				// Last start plus width: two 500-unit glyphs at size 10 move the line matrix by
				// 10. Filtering comes after this, so dropped glyphs still advance the position.
				advance = positions[positions.Length - 2] + positions[positions.Length - 1];
			}
			state.Tlm.Translate(advance * fontScale * state.HorizontalScaling, 0d);
			if (options != null) {
				if (options.StandardExtractionBounds != null) {
					positions = FilterGlyphsInArea(glyphs, options.StandardExtractionBounds, options.IncludePartialMatches, positions);
				}
			}
			textBuilder = new StringBuilder();
			spaceIndices = new List<int>();
			int pos;
			for (pos = 0; pos < positions.Length; pos += 2) {
				// A gap over 170 between a glyph's start and the previous glyph's end adds a space
				// unless either glyph already is one; in the TJ example, A ends at 500 and B
				// starts at 750, a gap of 250.
				if (pos != 0 && positions[pos] - (positions[pos - 2] + positions[pos - 1]) > 170d) {
					if (glyphs[pos / 2].Text != " ") {
						if (glyphs[(pos - 2) / 2].Text != " ") {
							textBuilder.Append(" ");
							spaceIndices.Add(pos / 2);
						}
					}
				}
				textBuilder.Append(glyphs[pos / 2].Text);
			}
			int insertIndex = 0;
			while (insertIndex < spaceIndices.Count) {
				// Indexes were recorded before any insertion; each earlier insert shifts later
				// glyphs by one, so the running count is added.
				InsertSpaceGlyph(glyphs, spaceIndices[insertIndex] + insertIndex);
				insertIndex++;
			}
			fragment.Text = textBuilder.ToString();
		}
		/// <summary>
		/// Builds a space glyph whose box spans the gap from the previous glyph's right edge to the
		/// next one's left edge, or from X 0 at index 0.
		/// </summary>
		private void InsertSpaceGlyph(PdfTextGlyphCollection glyphs, int index) {
			PdfTextGlyph space = new PdfTextGlyph();
			space.Text = " ";
			space.CharCode = 0;
			space.CharCodeLength = 1;
			space.GlyphCorners = new PdfPoint[]{new PdfPoint(), new PdfPoint(), new PdfPoint(), new PdfPoint()};
			if (index == 0) {
				space.GlyphCorners[0].X = 0d;
				space.GlyphCorners[0].Y = glyphs[0].GlyphCorners[0].Y;
				space.GlyphCorners[1].X = glyphs[0].GlyphCorners[0].X;
				space.GlyphCorners[1].Y = glyphs[0].GlyphCorners[0].Y;
				space.GlyphCorners[2].X = glyphs[0].GlyphCorners[3].X;
				space.GlyphCorners[2].Y = glyphs[0].GlyphCorners[3].Y;
				space.GlyphCorners[3].X = 0d;
				space.GlyphCorners[3].Y = glyphs[0].GlyphCorners[3].Y;
			} else {
				space.GlyphCorners[0].X = glyphs[index - 1].GlyphCorners[1].X;
				space.GlyphCorners[0].Y = glyphs[index - 1].GlyphCorners[1].Y;
				space.GlyphCorners[1].X = glyphs[index].GlyphCorners[0].X;
				space.GlyphCorners[1].Y = glyphs[index].GlyphCorners[0].Y;
				space.GlyphCorners[2].X = glyphs[index].GlyphCorners[3].X;
				space.GlyphCorners[2].Y = glyphs[index].GlyphCorners[3].Y;
				space.GlyphCorners[3].X = glyphs[index - 1].GlyphCorners[2].X;
				space.GlyphCorners[3].Y = glyphs[index - 1].GlyphCorners[2].Y;
			}
			glyphs.InsertReservedChar(index, space);
		}
		/// <summary>
		/// Walks backwards so a removal never shifts an unvisited index, and inserts kept pairs at
		/// the front to keep glyph order. A glyph stays when all four corners are inside, or, with
		/// partial matching, when any one is.
		/// </summary>
		private double[] FilterGlyphsInArea(PdfTextGlyphCollection glyphs, PdfStandardRectangle area, bool partialMatch, double[] positions) {
			int glyphIndex, cornerIndex;
			int cornersInside = 0;
			List<double> kept = new List<double>(positions.Length);
			glyphIndex = glyphs.Count - 1;
			for (; glyphIndex >= 0; glyphIndex--) {
				cornersInside = 0;
				cornerIndex = 0;
				while (cornerIndex < glyphs[glyphIndex].GlyphCorners.Length) {
					if (area.IsPointInRectangle(glyphs[glyphIndex].GlyphCorners[cornerIndex])) {
						cornersInside++;
						if (partialMatch) {
							break;
						}
					}
					cornerIndex++;
				}
				if (cornersInside == 4 || cornersInside > 0 & partialMatch) {
					kept.Insert(0, positions[2 * glyphIndex]);
					kept.Insert(1, positions[2 * glyphIndex + 1]);
				} else {
					glyphs.RemoveReservedChar(glyphIndex);
				}
			}
			positions = kept.ToArray();
			// Starts are shifted so the first kept glyph begins at 0, which leaves the differences
			// used by the gap test unchanged.
			if (positions.Length != 0) {
				double origin = positions[0];
				glyphIndex = 0;
				for (; glyphIndex < positions.Length; glyphIndex += 2) {
					positions[glyphIndex] = positions[glyphIndex] - origin;
				}
			}
			return positions;
		}
	}
}
