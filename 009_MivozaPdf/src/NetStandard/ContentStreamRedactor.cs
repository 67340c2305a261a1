/*
 * Rewrites a page or form content stream so that text and images inside redaction rectangles are
 * removed, while every other operator is copied byte for byte from the source. Text operators are
 * rebuilt through RedactString, which replaces hit glyph runs with negative TJ offsets of the same
 * width. Image XObjects are decoded, cleared pixel by pixel and re-encoded in their own stream,
 * and form XObjects are redacted by a nested instance. Context is expected to be a
 * RedactionContext holding the areas and their types, and OutputStream receives the rewritten
 * bytes; both are set before parsing.
 */
using Mivoza.Pdf.Content;
using Mivoza.Pdf.Core;
using Mivoza.Pdf.Core.Cos;
using Mivoza.Pdf.Graphics;
using Mivoza.Pdf.Graphics.Operators;
using Mivoza.Pdf.Redaction;
using System.Collections.Generic;
using System.IO;

namespace Mivoza.Pdf.NetStandard
{
	class ContentStreamRedactor : StyledTextCollector
	{
		private PdfContentStreamOperatorType lastOperator;
		/// <summary>
		/// Reusable 16 KiB buffer through which operator bytes are copied from the source to the
		/// output in chunks.
		/// </summary>
		private byte[] copyBuffer;
		/// <summary>
		/// Receives the rewritten content; the callers shown swap in a fresh stream before each
		/// parse and rewind it afterwards.
		/// </summary>
		private PdfBlockStream outputStream;

		internal ContentStreamRedactor()
		{
			outputStream = new PdfBlockStream();
			copyBuffer = new byte[0x4000];
		}

		/// <summary>
		/// Used for form XObjects, so the nested parse starts from the graphics state at the Do,
		/// with the form matrix already applied.
		/// </summary>
		internal ContentStreamRedactor(PdfGraphicsState state)
			: base(state)
		{
			outputStream = new PdfBlockStream();
			copyBuffer = new byte[0x4000];
		}

		internal PdfBlockStream OutputStream
		{
			get
			{
				return outputStream;
			}
			set
			{
				outputStream = value;
			}
		}

		public override void HandleOperator(PdfContentStreamOperatorType op, double[] doubleOperands, List<PdfCosObject> objectOperands)
		{
			// Byte span of the operator with its operands in the source stream, used by the
			// verbatim copy below.
			long l = operatorEndIndex - operatorStartIndex;

			if (op == PdfContentStreamOperatorType.ShowText || op == PdfContentStreamOperatorType.ShowText3 || op == PdfContentStreamOperatorType.ShowText4)
			{
				// These show operators are written out by the base handler, which ends in
				// HandleText below; nothing is copied here, or the text would appear twice.
				base.HandleOperator(op, doubleOperands, objectOperands);
			}
			else
			{
				if (op == PdfContentStreamOperatorType.ShowText2)
				{
					// TJ arrays are rebuilt element by element instead of going to the base
					// handler or being copied.
					RedactTextArray(graphicsState.Peek(), context as ContentParserContext, objectOperands[0] as PdfCosArray);
				}
				else
				{
					if (op == PdfContentStreamOperatorType.DisplayXObject)
					{
						PdfCosDictionary bitmap = (context as ContentParserContext).Resources;
						PdfCosName xObjectName = objectOperands[0] as PdfCosName;
						PdfCosStream xObject = FindXObjectInResources(bitmap, xObjectName);
						if (xObject != null)
						{
							string subtype = xObject.CleanPath("/Subtype", "");
							if (subtype == "/Image")
							{
								// The image data is replaced inside its own stream object, so the
								// Do that draws it is written back under the same name.
								RedactImage(graphicsState.Peek(), context as RedactionContext, xObject);
								PdfTokenWriter.WriteString(outputStream, xObjectName.Value + " Do\n");
							}
							else
							{
								if (subtype == "/Form")
								{
									RedactForm(graphicsState.Peek(), context as RedactionContext, xObject);
									PdfTokenWriter.WriteString(outputStream, xObjectName.Value + " Do\n");
								}
							}
						}
					}
					else
					{
						base.HandleOperator(op, doubleOperands, objectOperands);

						// Rewinds the source read through reasonHandle to the operator's start and
						// copies its bytes unchanged, in reads no larger than the buffer, so a
						// 40000-byte span takes at least three.
						reasonHandle.Stream.Position = operatorStartIndex;
						while (l > 0)
						{
							int n = (int)System.Math.Min(l, copyBuffer.Length);
							n = reasonHandle.Stream.Read(copyBuffer, 0, n);
							outputStream.Write(copyBuffer, 0, n);
							l -= n;
						}
					}
				}
			}

			lastOperator = op;
		}

		protected internal override void HandleText(PdfGraphicsState state, ContentParserContext helper, PdfCosString text, PdfContentStreamOperatorType operatorType)
		{
			// Offset 0 because a lone string has no preceding TJ number; null means nothing was
			// hit, or the font has no decoder or metrics, and the operator is then copied
			// untouched.
			PdfCosArray newPDFStringAray = RedactString(state, helper, text, 0);

			if (newPDFStringAray != null)
			{
				// TJ makes no line move, so the one of ' and " (and the word and character spacing
				// of ") is written before the array.
				if (operatorType == PdfContentStreamOperatorType.ShowText4)
				{
					PdfTokenWriter.WriteString(outputStream, "\n" + PdfTokenWriter.FormatNumber(state.WordSpacing) + " Tw " + PdfTokenWriter.FormatNumber(state.CharacterSpacing) + " Tc");
				}
				if (operatorType != PdfContentStreamOperatorType.ShowText)
				{
					PdfTokenWriter.WriteString(outputStream, "\nT*\n");
				}
				SaveContext seqSaveCont = new SaveContext(0, outputStream, new PassThroughSecurityHandler(), false);
				newPDFStringAray.Save(seqSaveCont, 0);
				PdfTokenWriter.WriteString(outputStream, "TJ\n");
			}
			else
			{
				reasonHandle.Stream.Position = operatorStartIndex;
				long l = operatorEndIndex - operatorStartIndex;

				while (l > 0)
				{
					int n = (int)System.Math.Min(l, copyBuffer.Length);
					n = reasonHandle.Stream.Read(copyBuffer, 0, n);
					outputStream.Write(copyBuffer, 0, n);
					l -= n;
				}
			}
		}

		/// <summary>
		/// Rebuilds a TJ array: each string is redacted and spliced in as its resulting strings and
		/// offsets, other elements are kept, and the array is always written back with TJ. In [(ab)
		/// -120 (cd)], (cd) is redacted with start offset -120.
		/// </summary>
		private void RedactTextArray(PdfGraphicsState state, ContentParserContext helper, PdfCosArray textArray)
		{
			PdfTokenWriter.WriteString(outputStream, "\n");

			PdfCosArray originalTextArray = new PdfCosArray();
			double prevElementValue = 0;

			for (int i = 0; i < textArray.Length; i++)
			{
				PdfCosString stringItem = textArray[i] as PdfCosString;
				if (stringItem != null)
				{
					PdfCosArray newArray = RedactString(state, helper, stringItem, prevElementValue);

					if (newArray != null)
					{
						for (int j = 0; j < newArray.Length; j++)
						{
							originalTextArray.Add(newArray[j]);
						}
					}
					else
					{
						originalTextArray.Add(stringItem);
					}
				}
				else
				{
					originalTextArray.Add(textArray[i]);

					PdfCosNumber numberItem = textArray[i] as PdfCosNumber;
					if (numberItem != null)
					{
						// Only numbers update the offset, so a string after another string reuses
						// the last number seen, or 0 if none came before.
						prevElementValue = numberItem.Value;
					}
				}
			}

			SaveContext seqSaveCont = new SaveContext(0, outputStream, new PassThroughSecurityHandler(), false);

			originalTextArray.Save(seqSaveCont, 0);
			PdfTokenWriter.WriteString(outputStream, "TJ\n");
		}

		/// <summary>
		/// Returns null when the string stays intact, otherwise an array of kept strings and
		/// negative offsets standing in for removed glyph runs; without a decoder or metrics for
		/// the current font dictionary nothing is redacted.
		/// </summary>
		private PdfCosArray RedactString(PdfGraphicsState state, ContentParserContext helper, PdfCosString text, double startOffset)
		{
			PdfCosArray newPDFStringAray = null;
			byte[] decodedStringBytes = text.BinaryValue;

			RedactionContext processor = helper as RedactionContext;
			if (helper.FontDecoders.ContainsKey(state.FontDictionary))
			{
				List<Content.PdfTextGlyph> textGlyphs = helper.FontDecoders[state.FontDictionary].GetGlyphs(decodedStringBytes);

				for (int i = 0; i < textGlyphs.Count; i++)
				{
					// Seeds the first corner of every glyph with the start offset before the
					// fragment is laid out.
					textGlyphs[i].GlyphCorners[0].X = startOffset;
				}

				Content.PdfTextFragment textFragment = new Content.PdfTextFragment();
				textFragment.FontSize = state.FontSize;
				textFragment.Glyphs = new Content.PdfTextGlyphCollection(textGlyphs);

				if (helper.FontMetrics.ContainsKey(state.FontDictionary))
				{
					PdfFontMetrics fontMetrics = helper.FontMetrics[state.FontDictionary];
					LayOutGlyphs(textFragment, state, fontMetrics, null);

					// Walks backward over glyphs with char code 0 and text " ", handing each to
					// RemoveReservedChar; going from the end keeps earlier indexes valid if
					// entries are dropped.
					for (int i = textFragment.Glyphs.Count - 1; i >= 0; i--)
					{
						if (textFragment.Glyphs[i].CharCode == 0)
						{
							if (textFragment.Glyphs[i].Text == " ")
							{
								textFragment.Glyphs.RemoveReservedChar(i);
							}
						}
					}

					// Flat list of (start index, length) pairs for runs of consecutive glyphs
					// touching a text area; hits on glyphs 2, 3, 4 and 7 give [2, 3, 7, 1].
					List<int> offsetsLenghts = new List<int>();
					for (int i = 0; i < textGlyphs.Count; i++)
					{
						for (int j = 0; j < processor.RedactionAreas.Count; j++)
						{
							if ((processor.RedactTypes[j] & PdfContentRedactType.Text) != 0)
							{
								if (ContentStreamWriter.PolylineTouchesRectangle(processor.RedactionAreas[j], textGlyphs[i].GlyphCorners))
								{
									if (offsetsLenghts.Count == 0)
									{
										offsetsLenghts.Add(i);
										offsetsLenghts.Add(1);
									}
									else
									{
										int cnt = offsetsLenghts.Count;

										// A glyph directly after the last run extends it; any gap
										// starts a new pair.
										if (offsetsLenghts[cnt - 2] + offsetsLenghts[cnt - 1] == i)
										{
											offsetsLenghts[cnt - 1] = offsetsLenghts[cnt - 1] + 1;
										}
										else
										{
											offsetsLenghts.Add(i);
											offsetsLenghts.Add(1);
										}
									}

									break;
								}
							}
						}
					}

					if (offsetsLenghts.Count > 0)
					{
						newPDFStringAray = new Mivoza.Pdf.Core.Cos.PdfCosArray();

						Core.Cos.PdfCosString newPDFString = null;
						List<byte> stringBytes = new List<byte>();
						double kerningValue = 0;
						int repStart = 0;

						// Each pair emits the kept glyphs between the previous run and this one as
						// a string, then one negative number for the run's total width; repStart
						// then moves past the run.
						for (int i = 0; i < offsetsLenghts.Count; i += 2)
						{
							int repOffset = offsetsLenghts[i];
							int repLength = offsetsLenghts[i + 1];

							stringBytes.Clear();
							for (int j = repStart; j < repOffset; j++)
							{
								// Rebuilds the raw code bytes high byte first: a two-byte code
								// 0x0102 yields 0x01 then 0x02.
								int g = (textGlyphs[j].CharCodeLength - 1) * 8;
								for (int m = 0; m < textGlyphs[j].CharCodeLength; m++)
								{
									stringBytes.Add((byte)((textGlyphs[j].CharCode >> g) & 0xFF));
									g = g - 8;
								}
							}

							if (stringBytes.Count > 0)
							{
								newPDFString = new Core.Cos.PdfCosString();
								newPDFString.BinaryValue = stringBytes.ToArray();
								newPDFStringAray.Add(newPDFString);
							}

							kerningValue = 0;
							for (int j = repOffset; j < (repOffset + repLength); j++)
							{
								kerningValue = kerningValue + textGlyphs[j].Width;
							}
							if (kerningValue > 0)
							{
								// Turns the removed width (page units) into text-space thousandths
								// through the font size, the horizontal scaling and the scale of
								// the text and current matrices; TJ moves right for negative
								// numbers, so a width of 6 at size 12 and scale 1 gives -500, and
								// at size 1 and scale 12 too.
								PdfMatrix textMatrix = new PdfMatrix(state.CTM);
								textMatrix.Multiply(state.Tm);
								Core.Cos.PdfCosNumber newPDFNumber = new Core.Cos.PdfCosNumber(-(kerningValue * 1000.0f / (state.FontSize * state.HorizontalScaling * textMatrix.ReplaceServer().X)));
								newPDFStringAray.Add(newPDFNumber);
							}

							repStart = (repOffset + repLength);
						}

						kerningValue = 0;
						stringBytes.Clear();
						// Glyphs after the last run form the closing string; if a run reached the
						// end, nothing is added.
						for (int i = repStart; i < textGlyphs.Count; i++)
						{

							int j = (textGlyphs[i].CharCodeLength - 1) * 8;
							for (int m = 0; m < textGlyphs[i].CharCodeLength; m++)
							{
								stringBytes.Add((byte)((textGlyphs[i].CharCode >> j) & 0xFF));
								j = j - 8;
							}
						}

						if (stringBytes.Count > 0)
						{
							newPDFString = new Core.Cos.PdfCosString();
							newPDFString.BinaryValue = stringBytes.ToArray();
							newPDFStringAray.Add(newPDFString);
						}
					}
				}
			}

			return newPDFStringAray;
		}

		/// <summary>
		/// Clears the pixels of an image that fall under image-type areas and re-encodes its
		/// stream. The unit square is mapped to the page by the CTM, each area is clipped against
		/// it, and the result is mapped back to unit coordinates and then to pixels. The image is
		/// decoded on the first hit only.
		/// </summary>
		private void RedactImage(PdfGraphicsState state, RedactionContext processor, PdfCosStream imageStream)
		{
			PdfPoint[] imageCorners = new PdfPoint[] { new PdfPoint(0, 0), new PdfPoint(1, 0), new PdfPoint(1, 1), new PdfPoint(0, 1) };
			state.CTM.TransformPoints(imageCorners);

			PdfVisualImage image = null;
			for (int i = 0; i < processor.RedactionAreas.Count; i++)
			{
				if ((processor.RedactTypes[i] & PdfContentRedactType.Image) != 0)
				{
					PdfPoint[] intersectionPolygon = processor.RedactionAreas[i].ClipPolygon(imageCorners);

					if (intersectionPolygon != null && intersectionPolygon.Length > 0)
					{
						state.CTM.InverseTransformPoints(intersectionPolygon);
						if (image == null)
						{
							image = Imaging.PdfImageDecoder.Decode(imageStream, true);
							// A JPEG 2000 image ends the method at once, leaving the stream as it
							// was.
							if (image.ImageFormat == Content.PdfVisualImageFormat.Jpeg2000)
							{
								return;
							}
						}

						// Bounds start inverted so the first vertex sets them.
						int top = image.Height - 1;
						int bottom = 0;
						int left = image.Width - 1;
						int right = 0;
						for (int j = 0; j < intersectionPolygon.Length; j++)
						{
							// X scales to a column and Y is flipped since row 0 is the image's
							// top; in a 101 by 101 image, (0.5, 0.25) gives column 50 and row 75
							// after adding 0.5 and truncating, then clamping.
							intersectionPolygon[j].X = (int)(intersectionPolygon[j].X * (image.Width - 1) + 0.5);
							intersectionPolygon[j].X = intersectionPolygon[j].X < 0 ? 0 : intersectionPolygon[j].X > image.Width - 1 ? image.Width - 1 : intersectionPolygon[j].X;

							intersectionPolygon[j].Y = (int)((1.0 - intersectionPolygon[j].Y) * (image.Height - 1) + 0.5);
							intersectionPolygon[j].Y = intersectionPolygon[j].Y < 0 ? 0 : intersectionPolygon[j].Y > image.Height - 1 ? image.Height - 1 : intersectionPolygon[j].Y;

							if (intersectionPolygon[j].X < left)
							{
								left = (int)intersectionPolygon[j].X;
							}

							if (intersectionPolygon[j].X > right)
							{
								right = (int)intersectionPolygon[j].X;
							}

							if (intersectionPolygon[j].Y < top)
							{
								top = (int)intersectionPolygon[j].Y;
							}

							if (intersectionPolygon[j].Y > bottom)
							{
								bottom = (int)intersectionPolygon[j].Y;
							}
						}

						if (intersectionPolygon.Length == 4)
						{
							// A four-vertex result whose diagonals have equal horizontal and
							// vertical extents counts as a rectangle: the whole image goes to
							// SelectAssembly, a smaller box to ClearRegion, and the scan fill is
							// skipped.
							if ((System.Math.Abs(intersectionPolygon[0].X - intersectionPolygon[2].X) == System.Math.Abs(intersectionPolygon[1].X - intersectionPolygon[3].X)) && (System.Math.Abs(intersectionPolygon[0].Y - intersectionPolygon[2].Y) == System.Math.Abs(intersectionPolygon[1].Y - intersectionPolygon[3].Y)))
							{
								if (left == 0 && right == image.Width - 1 && top == 0 && bottom == image.Height - 1)
								{
									image.SelectAssembly();
								}
								else
								{
									image.ClearRegion(left, top, right, bottom);
								}

								continue;
							}
						}

						// Other shapes are scan-filled: one slot per row from top to bottom,
						// filled by tracing every edge including the closing one, then each row is
						// cleared between its recorded columns.
						int[][] intersections = new int[(bottom - top + 1)][];

						for (int j = 0; j < intersectionPolygon.Length - 1; j++)
						{
							FillEdge((int)intersectionPolygon[j].X, (int)intersectionPolygon[j].Y, (int)intersectionPolygon[j + 1].X, (int)intersectionPolygon[j + 1].Y, intersections, top);
						}

						FillEdge((int)intersectionPolygon[intersectionPolygon.Length - 1].X, (int)intersectionPolygon[intersectionPolygon.Length - 1].Y, (int)intersectionPolygon[0].X, (int)intersectionPolygon[0].Y, intersections, top);

						for (int j = 0; j < intersections.Length; j++)
						{
							if (intersections[j] != null)
							{
								image.ClearRow(intersections[j][0], intersections[j][1], top + j);
							}
						}
					}
				}
			}

			if (image != null)
			{
				// One bit per pixel with a CCITT filter is re-encoded with CCITT; every other
				// image is Flate-encoded and its decode parameters cleared.
				if (image.BitsPerComponent * image.ColorSpace.ColorComponentCount == 1)
				{
					string filter = imageStream.CleanPath("/Filter", "");
					if (filter.IndexOf("CCITT") != -1 || filter.IndexOf("CCF") != -1)
					{
						Core.Filters.CcittEncoder encoder = new Core.Filters.CcittEncoder(image.Width, image.Height, image.ImageStream);
						imageStream.InternalStream = encoder.Encode();
						imageStream[PdfNames.Filter] = PdfNames.CCITTFaxDecode;
						// The encoder writes group 4 and codes 0 bits as white, while the decoded
						// samples hold 0 for black: the old parameters give way to K -1 and BlackIs1.
						PdfCosDictionary parameters = new PdfCosDictionary();
						parameters[PdfNames.K] = new PdfCosNumber(-1d);
						parameters[PdfNames.Columns] = new PdfCosNumber(image.Width);
						parameters[PdfNames.BlackIs1] = new PdfCosBoolean(true);
						imageStream[PdfNames.DecodeParms] = parameters;
					}
					else
					{
						PdfStream encodedStream = StreamFilters.FlateEncode(image.ImageStream);
						imageStream.InternalStream = encodedStream;
						imageStream[PdfNames.Filter] = PdfNames.FlateDecode;
						imageStream[PdfNames.DecodeParms] = null;
					}
				}
				else
				{
					PdfStream encodedStream = StreamFilters.FlateEncode(image.ImageStream);
					imageStream.InternalStream = encodedStream;
					imageStream[PdfNames.Filter] = PdfNames.FlateDecode;
					imageStream[PdfNames.DecodeParms] = null;
				}
			}
		}

		/// <summary>
		/// Traces one polygon edge row by row, recording its column in spans[row - top]: the first
		/// edge to reach a row sets slot 0 and puts -1 in slot 1, a later edge overwrites slot 1.
		/// Endpoints are swapped so y1 &lt;= y2.
		/// </summary>
		void FillEdge(int x1, int y1, int x2, int y2, int[][] spans, int top)
		{
			if (y1 > y2)
			{
				int t;
				t = y1;
				y1 = y2;
				y2 = t;

				t = x1;
				x1 = x2;
				x2 = t;
			}

			int dx, dy, steps;

			int nextStep = (dx = x2 - x1) > 0 ? 1 : -1;

			if ((dy = y2 - y1) <= 0)
			{
				if (spans[y2 - top] == null)
				{
					spans[y2 - top] = new int[2];

					spans[y2 - top][0] = x1;
					spans[y2 - top][1] = -1;
				}
				else
				{
					spans[y2 - top][1] = x1;
				}
				return;
			}

			if ((steps = System.Math.Abs(dx)) == 0)
			{
				// Sloped and vertical edges cover rows y1 through y2 - 1; row y2 itself is not
				// recorded by this edge.
				for (int i = dy; i > 0; i--)
				{
					if (spans[y1 - top + dy - i] == null)
					{
						spans[y1 - top + dy - i] = new int[2];

						spans[y1 - top + dy - i][0] = x1;
						spans[y1 - top + dy - i][1] = -1;
					}
					else
					{
						spans[y1 - top + dy - i][1] = x1;
					}
				};
				return;
			}
			else
			{
				if (steps == dy)
				{
					for (int i = dy; i > 0; i--)
					{
						if (spans[y1 - top + dy - i] == null)
						{
							spans[y1 - top + dy - i] = new int[2];

							spans[y1 - top + dy - i][0] = x1;
							spans[y1 - top + dy - i][1] = -1;
						}
						else
						{
							spans[y1 - top + dy - i][1] = x1;
						}

						x1 = x1 + nextStep;
					};
					return;
				}
				else
				{
					if (dy > steps)
					{
						int error;
						if (dx >= 0)
						{
							error = 0;
						}
						else
						{
							// A leftward edge starts with error 1 - dy, so its x steps later than
							// a rightward edge of the same slope.
							error = -dy + 1;
						}

						for (int i = dy; i > 0; i--)
						{
							if (spans[y1 - top + dy - i] == null)
							{
								spans[y1 - top + dy - i] = new int[2];

								spans[y1 - top + dy - i][0] = x1;
								spans[y1 - top + dy - i][1] = -1;
							}
							else
							{
								spans[y1 - top + dy - i][1] = x1;
							}

							if ((error = error + steps) > 0)
							{
								x1 = x1 + nextStep;
								error = error - dy;
							}
						};
						return;
					}
					else
					{
						// Shallow edge: x moves |dx| / dy columns per row plus one as the
						// remainder accumulates; dx 7, dy 3 records x1, x1 + 3, x1 + 5.
						int fixedStep = (steps / dy) * nextStep;
						int flexStep = steps % dy;

						int error;
						if (dx >= 0)
						{
							error = 0;
						}
						else
						{
							error = -dy + 1;
						}

						for (int i = dy; i > 0; i--)
						{
							if (spans[y1 - top + dy - i] == null)
							{
								spans[y1 - top + dy - i] = new int[2];

								spans[y1 - top + dy - i][0] = x1;
								spans[y1 - top + dy - i][1] = -1;
							}
							else
							{
								spans[y1 - top + dy - i][1] = x1;
							}

							x1 = x1 + fixedStep;

							if ((error = error + flexStep) > 0)
							{
								x1 = x1 + nextStep;
								error = error - dy;
							}
						};
						return;
					}
				}
			}
		}

		/// <summary>
		/// Runs a nested redactor over the form's decoded content with the same areas and types, in
		/// a context built on the form dictionary, and stores the result as the form's stream.
		/// </summary>
		private void RedactForm(PdfGraphicsState state, RedactionContext processor, PdfCosStream form)
		{
			PdfCosArray garntMatrixArray = form[PdfNames.Matrix] as PdfCosArray;

			if (garntMatrixArray != null)
			{
				// The form matrix goes into a new state built from the current one, not the state
				// on the caller's stack.
				PdfMatrix garntMatrix = new PdfMatrix(garntMatrixArray.CheckImage());
				state = new PdfGraphicsState(state);
				state.CTM.Multiply(garntMatrix);
			}

			ContentStreamRedactor formXreader = new ContentStreamRedactor(state);
			RedactionContext formXprocessor = new RedactionContext(form);

			formXprocessor.RedactionAreas.AddRange(processor.RedactionAreas);
			formXprocessor.RedactTypes.AddRange(processor.RedactTypes);

			formXreader.Context = formXprocessor;

			formXreader.OutputStream = new PdfBlockStream();
			formXreader.ParseContent(form.DecodedStream, true, true);
			formXreader.OutputStream.Position = 0;

			// The rewritten form is always stored Flate-encoded, whatever its filter was before, and
			// without the old filter's decode parameters.
			form[PdfNames.Filter] = PdfNames.FlateDecode;
			form[PdfNames.DecodeParms] = null;
			form.InternalStream = StreamFilters.FlateEncode(formXreader.OutputStream);
		}
	}
}
