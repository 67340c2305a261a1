/*
 * Turns a PDF content stream into a list of visual objects: paths, clips, images, shadings, text
 * fragments and form containers. The base parser calls HandleOperator once for each operator.
 * State operators change the graphics state on top of the stack, and path operators collect items
 * in currentPath. Painting, clipping, image, shading and text operators each build a new visual
 * object from the current state and append it to visualObjects. Form XObjects are parsed by a
 * child parser that shares the active-forms list; their objects are either wrapped in one form
 * object or copied in directly. Text operators go to a StyledTextCollector, whose fragments are
 * converted and then cleared after each show-text operator.
 */
using System;
using System.Collections.Generic;

using Mivoza.Pdf.Content;
using Mivoza.Pdf.Graphics;
using Mivoza.Pdf.Imaging;
using Mivoza.Pdf.Core;
using Mivoza.Pdf.Core.Cos;
using Mivoza.Pdf.Graphics.Operators;

namespace Mivoza.Pdf.NetStandard
{
    /// <summary>
    /// Relies on the base class for the graphics-state stack, the context, and the reasonHandle and
    /// workBuffer members used for inline images. Every call to HandleOperator works on the state
    /// at the top of that stack.
    /// </summary>
    internal class VisualContentParser : PdfContentParser
    {
        /// <summary>
        /// Receives the text operators forwarded from HandleOperator and accumulates Fragments.
        /// Those fragments become text objects and are cleared after each show-text operator.
        /// </summary>
        private StyledTextCollector textParser;
		/// <summary>
		/// Holds the path items collected since the last painting or end-path operator, in
		/// user-space coordinates. Stroke, fill, fill-and-stroke and end-path replace it with a new
		/// empty list. A clip does not, so a painting operator that follows a clip reuses the same
		/// path.
		/// </summary>
		private List<PdfPathItem> currentPath;
		/// <summary>
		/// Output list in drawing order. EndPath inspects its last entry to tell whether a clip was
		/// just emitted.
		/// </summary>
		private List<PdfVisualObject> visualObjects;
		/// <summary>
		/// Form streams being parsed on the current chain of nested parsers. Child parsers receive
		/// this same list instance, so a form that draws itself, directly or through other forms,
		/// is found by IsFormActive and skipped instead of recursing without end.
		/// </summary>
		private List<object> activeForms = new List<object>();

		/// <summary>
		/// Starts from a default graphics state.
		/// </summary>
		internal VisualContentParser()
			: this(new PdfGraphicsState())
		{
		}

		/// <summary>
		/// The given state seeds both the base parser's stack and the text collector. The form
		/// branch passes the outer state here, so nested content starts from the outer CTM and
		/// settings.
		/// </summary>
		internal VisualContentParser(PdfGraphicsState initialState)
			: base(initialState)
		{
			visualObjects = new List<PdfVisualObject>();
			textParser = new StyledTextCollector(initialState);
			currentPath = new List<PdfPathItem>();
		}

		/// <summary>
		/// Returns the live list itself, not a copy; the form branch reads a child parser's results
		/// through this.
		/// </summary>
		internal List<PdfVisualObject> VisualObjects => visualObjects;

		/// <summary>
		/// Dispatches one operator, and operators not matched by any branch do nothing here. State
		/// changes are made on item, the object on top of the stack, so RestoreGraphicsState
		/// discards them by popping it.
		/// </summary>
		public override void HandleOperator(PdfContentStreamOperatorType op, double[] doubleOperands, List<PdfCosObject> objectOperands)
		{
			// Branches that read Resources or extraction options need the context to be a
			// GraphicsExtractionContext. The text collector is handed the same context on every
			// call.
			var extractionContext = context as GraphicsExtractionContext;
			textParser.Context = extractionContext;

			var item = graphicsState.Peek();

			// Pushes a new state object built from the current one, and later operators change
			// that new object. RestoreGraphicsState then drops it, leaving the object below as it
			// was before the push.
			if (op == PdfContentStreamOperatorType.SaveGraphicsState)
			{
				graphicsState.Push(new PdfGraphicsState(item));
				return;
			}

			if (op == PdfContentStreamOperatorType.RestoreGraphicsState)
			{
				graphicsState.Pop();
				return;
			}

			if (op == PdfContentStreamOperatorType.SetGraphicsState)
			{
				// The name is stored on the state before the lookup, so it is recorded even when
				// the resources hold no matching entry.
				var cosName = objectOperands[0] as PdfCosName;
				item.FindPciture = cosName.Value;

				var globalState = FindExtGStateInResources((context as GraphicsExtractionContext).Resources, cosName);

				if (globalState != null)
				{
					// ca and CA update fill and stroke alpha; when a key is missing, the current
					// value is used as the default and stays in place.
					item.FillAlpha = globalState.GetKeyValueAsNumber(PdfNames.ca, item.FillAlpha);
					item.StrokeAlpha = globalState.GetKeyValueAsNumber(PdfNames.CA, item.StrokeAlpha);

					try
					{
						// The BM name loses its leading slash and is matched to PdfBlendMode
						// ignoring case, so /Multiply becomes Multiply. A missing key falls back
						// to /Normal. If the lookup or the parse throws, BlendMode keeps its
						// previous value.
						string name = globalState.GetKeyValueAsString(PdfNames.BM, "/Normal");
						item.BlendMode = (PdfBlendMode)Enum.Parse(typeof(PdfBlendMode), name.Substring(1), true);
					}
					catch
					{
					}
				}
			}
			else if (op == PdfContentStreamOperatorType.ConcatenateMatrix)
			{
				HandleConcatenateMatrix(item, doubleOperands);
			}
			else if (op == PdfContentStreamOperatorType.SetLineWidth)
			{
				HandleSetLineWidth(item, doubleOperands);
			}
			else if (op == PdfContentStreamOperatorType.SetLineCap)
			{
				HandleSetLineCap(item, doubleOperands);
			}
			else if (op == PdfContentStreamOperatorType.SetLineJoin)
			{
				HandleSetLineJoin(item, doubleOperands);
			}
			else if (op == PdfContentStreamOperatorType.SetLineDashPattern)
			{
				HandleSetLineDashPattern(item, doubleOperands, objectOperands);
			}
			else if (op == PdfContentStreamOperatorType.MoveTo || op == PdfContentStreamOperatorType.LineTo)
			{
				// The path branches read coordinates starting at operand index 1; none of them
				// reads index 0.
				var pdfPathItem = new PdfPathItem((op == PdfContentStreamOperatorType.MoveTo) ? PdfPathItemType.MoveTo : PdfPathItemType.LineTo);
				pdfPathItem.Points = new PdfPoint[1]
				{
					new PdfPoint(doubleOperands[1], doubleOperands[2])
				};
				currentPath.Add(pdfPathItem);
			}
			else if (op == PdfContentStreamOperatorType.CCurveTo)
			{
				// Stores both control points and then the end point, in operand order.
				var pdfPathItem2 = new PdfPathItem(PdfPathItemType.CCurveTo);
				pdfPathItem2.Points = new PdfPoint[3]
				{
					new PdfPoint(doubleOperands[1], doubleOperands[2]),
					new PdfPoint(doubleOperands[3], doubleOperands[4]),
					new PdfPoint(doubleOperands[5], doubleOperands[6])
				};
				currentPath.Add(pdfPathItem2);
			}
			else if (op == PdfContentStreamOperatorType.VCurveTo || op == PdfContentStreamOperatorType.YCurveTo)
			{
				// These curves carry one control point plus the end point. Which control point is
				// implied is left to the item type.
				var pdfPathItem3 = new PdfPathItem((op == PdfContentStreamOperatorType.VCurveTo) ? PdfPathItemType.VCurveTo : PdfPathItemType.YCurveTo);
				pdfPathItem3.Points = new PdfPoint[2]
				{
					new PdfPoint(doubleOperands[1], doubleOperands[2]),
					new PdfPoint(doubleOperands[3], doubleOperands[4])
				};
				currentPath.Add(pdfPathItem3);
			}
			else if (op == PdfContentStreamOperatorType.Rectangle)
			{
				var pdfPathItem4 = new PdfPathItem(PdfPathItemType.Rectangle);
				// Stored as two opposite corners, origin and origin plus size. For example, x 10,
				// y 20, width 30, height 40 gives (10, 20) and (40, 60). A negative width or
				// height puts the second corner left of or below the first.
				pdfPathItem4.Points = new PdfPoint[2]
				{
					new PdfPoint(doubleOperands[1], doubleOperands[2]),
					new PdfPoint(doubleOperands[1] + doubleOperands[3], doubleOperands[2] + doubleOperands[4])
				};
				currentPath.Add(pdfPathItem4);
			}
			else if (op == PdfContentStreamOperatorType.CloseSubpath)
			{
				var item2 = new PdfPathItem(PdfPathItemType.CloseSubpath);
				currentPath.Add(item2);
			}
			else if (op == PdfContentStreamOperatorType.Stroke)
			{
				StrokePath(item);
			}
			else if (op == PdfContentStreamOperatorType.CloseStroke)
			{
				// Adds a CloseSubpath item before stroking, and then strokes the path just as
				// Stroke does.
				var item3 = new PdfPathItem(PdfPathItemType.CloseSubpath);
				currentPath.Add(item3);
				StrokePath(item);
			}
			else if (op == PdfContentStreamOperatorType.FillNonZero || op == PdfContentStreamOperatorType.FillNonZero2 || op == PdfContentStreamOperatorType.FillOddEven)
			{
				// FillNonZero and FillNonZero2 both get non-zero winding inside FillPath; only
				// FillOddEven gets even-odd.
				FillPath(item, op);
			}
			else if (op == PdfContentStreamOperatorType.FillNonZeroStroke || op == PdfContentStreamOperatorType.FillEvenOddStroke)
			{
				FillStrokePath(item, op);
			}
			else if (op == PdfContentStreamOperatorType.CloseFillNonZeroStroke || op == PdfContentStreamOperatorType.CloseFillEvenOddStroke)
			{
				// Adds a CloseSubpath item first, then fills and strokes the same path.
				var item4 = new PdfPathItem(PdfPathItemType.CloseSubpath);
				currentPath.Add(item4);
				FillStrokePath(item, op);
			}
			else if (op == PdfContentStreamOperatorType.EndPath)
			{
				EndPath(item);
			}
			else if (op == PdfContentStreamOperatorType.SetClipNonZero || op == PdfContentStreamOperatorType.SetClipEvenOdd)
			{
				// Clipping leaves the current path in place; see SetClippingPath.
				SetClippingPath(item, op);
			}
			else if (op == PdfContentStreamOperatorType.DisplayXObject)
			{
				var cosName2 = objectOperands[0] as PdfCosName;
				// The XObject is looked up by its operand name in the current resources. Nothing
				// is emitted when the lookup fails or when the subtype is neither /Image nor
				// /Form.
				var pdfCosStream = FindXObjectInResources(extractionContext.Resources, cosName2);

				if (pdfCosStream != null)
				{
					var text = pdfCosStream.CleanPath("/Subtype", "");

					if (text == "/Image")
					{
						// When IncludeImageData is false, no pixel data is decoded. The image object
						// carries only the ID, size, placement and colour space.
						var pdfVisualImage = extractionContext.IncludeImageData ? PdfImageDecoder.Decode(pdfCosStream, false, true, null) : new PdfVisualImage();
						pdfVisualImage.ImageID = cosName2.Value;

						// Image data maps onto the unit square. Transforming its four corners by
						// the CTM gives where the image lands, in the order origin, right, top
						// right, top left.
						var listForHierarchy = new PdfPoint[4]
						{
							new PdfPoint(0.0, 0.0),
							new PdfPoint(1.0, 0.0),
							new PdfPoint(1.0, 1.0),
							new PdfPoint(0.0, 1.0)
						};

						item.CTM.TransformPoints(listForHierarchy);
						pdfVisualImage.ImageCorners = listForHierarchy;
						pdfVisualImage.Width = pdfCosStream.EditMenu(PdfNames.Width, 0);
						pdfVisualImage.Height = pdfCosStream.EditMenu(PdfNames.Height, 0);

						// DPI is the pixel count over the displayed size in inches of 72 points.
						// For example, 600 pixels shown across 144 points gives 600 * 72 / 144 =
						// 300. A zero display size leaves the DPI unassigned instead of dividing
						// by zero.
						if (pdfVisualImage.DisplayWidth != 0.0)
						{
							pdfVisualImage.DpiX = pdfVisualImage.Width * 72 / pdfVisualImage.DisplayWidth;
						}
						if (pdfVisualImage.DisplayHeight != 0.0)
						{
							pdfVisualImage.DpiY = pdfVisualImage.Height * 72 / pdfVisualImage.DisplayHeight;
						}

						pdfVisualImage.BitsPerComponent = pdfCosStream.EditMenu(PdfNames.BitsPerComponent, 0);

						// The colour space is read from the stream dictionary only when that key
						// is present.
						if (pdfCosStream[PdfNames.ColorSpace] != null)
						{
							pdfVisualImage.ColorSpace = PdfColorSpace.CreateFromCosColorSpace(pdfCosStream[PdfNames.ColorSpace]);
						}

						// The image object takes the clip, the alpha values and the FindPciture
						// value that the state has at this point.
						PdfVisualObject pdfVisualObject = new PdfImageVisualObject(pdfVisualImage);
						pdfVisualObject.CTM = new PdfMatrix(item.CTM);
						pdfVisualObject.GraphicsState = new PdfVisualObjectGraphicsState();
						pdfVisualObject.GraphicsState.ClippingPath = item.FindConnection;
						pdfVisualObject.GraphicsState.FillAlpha = item.FillAlpha;
						pdfVisualObject.GraphicsState.StrokeAlpha = item.StrokeAlpha;
						pdfVisualObject.GraphicsState.ReplaceComponent = item.FindPciture;
						visualObjects.Add(pdfVisualObject);
					}
					else if (text == "/Form" && !IsFormActive(pdfCosStream))
					{
						// When the form has a Matrix, it is multiplied into the CTM of a new state
						// built from the current one, not into the object on the stack. From here
						// on, item refers to that new state, and both the child parser and the
						// form object use its CTM.
						var pdfCosArray = pdfCosStream[PdfNames.Matrix] as PdfCosArray;

						if (pdfCosArray != null)
						{
							var values = pdfCosArray.CheckImage();
							var list = new PdfMatrix(values);
							item = new PdfGraphicsState(item);
							item.CTM.Multiply(list);
						}

						// The child parser starts from item and shares activeForms. The form is
						// added before parsing and removed in finally, so it leaves the list even
						// when parsing throws.
						var databaseToken = new VisualContentParser(item);
						databaseToken.activeForms = activeForms;
						activeForms.Add(pdfCosStream);
						// While the child runs, the form stream is the current resources and its
						// Parent points to the outer resources. Both are set back once parsing
						// returns.
						pdfCosStream[PdfNames.Parent] = extractionContext.Resources;
						var pdfCosStream2 = extractionContext.Resources;
						extractionContext.Resources = pdfCosStream;
						databaseToken.Context = extractionContext;
						try
						{
							databaseToken.ParseContent(pdfCosStream.DecodedStream, true, true);
						}
						finally
						{
							activeForms.RemoveAt(activeForms.Count - 1);
						}
						pdfCosStream[PdfNames.Parent] = null;
						extractionContext.Resources = pdfCosStream2;

						// With KeepGraphicContainers set, the form's objects are wrapped in a single
						// form object with its corners and size. Without it, they are copied
						// straight into this list, as if drawn inline.
						if (extractionContext.KeepGraphicContainers)
						{
							// Corners stay null, and width and height stay zero, when the form has
							// no BBox.
							PdfPoint[] array = null;
							var num = 0.0;
							var num2 = 0.0;
							var num3 = 0.0;
							var num4 = 0.0;
							var pdfCosArray2 = pdfCosStream[PdfNames.BBox] as PdfCosArray;

							if (pdfCosArray2 != null)
							{
								var array2 = pdfCosArray2.CheckImage();
								// Min and max normalise the BBox, so either corner order works.
								// For example, [100 50 0 0] gives corners from (0, 0) to (100,
								// 50), width 100 and height 50. The corners are then transformed
								// by the CTM, including any form Matrix.
								num = Math.Min(array2[0], array2[2]);
								num2 = Math.Min(array2[1], array2[3]);
								num3 = Math.Max(array2[0], array2[2]);
								num4 = Math.Max(array2[1], array2[3]);
								array = new PdfPoint[4]
								{
									new PdfPoint(num, num2),
									new PdfPoint(num3, num2),
									new PdfPoint(num3, num4),
									new PdfPoint(num, num4)
								};
								item.CTM.TransformPoints(array);
							}

							var list2 = new List<PdfVisualObject>();

							// The child's objects are copied into a new list that becomes the
							// content of the form object.
							for (var i = 0; i < databaseToken.VisualObjects.Count; i++)
							{
								list2.Add(databaseToken.VisualObjects[i]);
							}

							var pdfFormXObjectVisualObject = new PdfFormXObjectVisualObject();
							pdfFormXObjectVisualObject.FormXObjectID = cosName2.Value;
							pdfFormXObjectVisualObject.VisualObjects = new PdfVisualObjectCollection(list2);
							pdfFormXObjectVisualObject.CTM = new PdfMatrix(item.CTM);
							pdfFormXObjectVisualObject.GraphicsState = new PdfVisualObjectGraphicsState();
							pdfFormXObjectVisualObject.GraphicsState.FillAlpha = item.FillAlpha;
							pdfFormXObjectVisualObject.GraphicsState.StrokeAlpha = item.StrokeAlpha;
							pdfFormXObjectVisualObject.GraphicsState.ClippingPath = item.FindConnection;
							pdfFormXObjectVisualObject.GraphicsState.ReplaceComponent = item.FindPciture;
							pdfFormXObjectVisualObject.FormXObjectCorners = array;
							pdfFormXObjectVisualObject.Width = num3 - num;
							pdfFormXObjectVisualObject.Height = num4 - num2;
							
							// A Group dictionary, when present, becomes the form object's
							// transparency group.
							if (pdfCosStream[PdfNames.Group] is PdfCosDictionary cosDictionary)
							{
								pdfFormXObjectVisualObject.TransparencyGroup = PdfGroupXObject.CreateInstance(cosDictionary);
							}

							visualObjects.Add(pdfFormXObjectVisualObject);
						}
						else
						{
							// Child objects follow the ones already in this list, each keeping the
							// CTM and clip it was given while the child parsed.
							for (var i = 0; i < databaseToken.VisualObjects.Count; i++)
							{
								visualObjects.Add(databaseToken.VisualObjects[i]);
							}
						}
					}
				}
			}
			else if (op == PdfContentStreamOperatorType.BeginImage)
			{
				// Reads the inline image dictionary from the base parser's buffer. ImageID is null
				// because an inline image has no resource name.
				var cosDictionary2 = reasonHandle.ReadDictionary(workBuffer, 0L, 0);
				var pdfVisualImage2 = new PdfVisualImage();
				pdfVisualImage2.ImageID = null;

				var listForHierarchy2 = new PdfPoint[4]
				{
					new PdfPoint(0.0, 0.0),
					new PdfPoint(1.0, 0.0),
					new PdfPoint(1.0, 1.0),
					new PdfPoint(0.0, 1.0)
				};

				item.CTM.TransformPoints(listForHierarchy2);
				pdfVisualImage2.ImageCorners = listForHierarchy2;
				// Inline images may use abbreviated keys, so /W and /H are tried when /Width or
				// /Height is missing or zero.
				pdfVisualImage2.Width = cosDictionary2.EditMenu("/Width", 0);

				if (pdfVisualImage2.Width == 0)
				{
					pdfVisualImage2.Width = cosDictionary2.EditMenu("/W", 0);
				}

				pdfVisualImage2.Height = cosDictionary2.EditMenu("/Height", 0);

				if (pdfVisualImage2.Height == 0)
				{
					pdfVisualImage2.Height = cosDictionary2.EditMenu("/H", 0);
				}

				if (pdfVisualImage2.DisplayWidth != 0.0)
				{
					pdfVisualImage2.DpiX = pdfVisualImage2.Width * 72 / pdfVisualImage2.DisplayWidth;
				}

				if (pdfVisualImage2.DisplayHeight != 0.0)
				{
					pdfVisualImage2.DpiY = pdfVisualImage2.Height * 72 / pdfVisualImage2.DisplayHeight;
				}

				// HandleInlineImage supplies the stream, colour space and bit depth. When it
				// returns null, the image keeps only its placement, size and DPI.
				var pdfVisualImage3 = HandleInlineImage(new PdfContentStreamContainer(extractionContext.Resources as PdfCosDictionaryContainer), cosDictionary2, extractionContext.IncludeImageData);

				if (pdfVisualImage3 != null)
				{
					pdfVisualImage2.ImageStream = pdfVisualImage3.ImageStream;
					pdfVisualImage2.ColorSpace = pdfVisualImage3.ColorSpace;
					pdfVisualImage2.BitsPerComponent = pdfVisualImage3.BitsPerComponent;
				}
				
				var pdfVisualObject2 = new PdfImageVisualObject(pdfVisualImage2);
				pdfVisualObject2.CTM = new PdfMatrix(item.CTM);
				pdfVisualObject2.GraphicsState = new PdfVisualObjectGraphicsState();
				pdfVisualObject2.GraphicsState.ClippingPath = item.FindConnection;
				pdfVisualObject2.GraphicsState.FillAlpha = item.FillAlpha;
				pdfVisualObject2.GraphicsState.StrokeAlpha = item.StrokeAlpha;
				pdfVisualObject2.GraphicsState.ReplaceComponent = item.FindPciture;
				visualObjects.Add(pdfVisualObject2);
			}
			else if (op == PdfContentStreamOperatorType.SetStrokeColorSpace)
			{
				HandleSetStrokeColorSpace(item, extractionContext.Resources, objectOperands[0] as PdfCosName);
			}
			else if (op == PdfContentStreamOperatorType.SetFillColorSpace)
			{
				HandleSetFillColorSpace(item, extractionContext.Resources, objectOperands[0] as PdfCosName);
			}
			else if (op == PdfContentStreamOperatorType.SetStrokeColor)
			{
				HandleSetStrokeColor(item, doubleOperands);
			}
			else if (op == PdfContentStreamOperatorType.SetStrokeColorN)
			{
				// After the numeric components are applied, a name operand under a Pattern stroke
				// space records the pattern name. It also swaps in a new pattern colour space
				// whose ResourceName is that name. Under any other colour space type, the name
				// operand is not used.
				HandleSetStrokeColor(item, doubleOperands);

				if (objectOperands.Count > 0)
				{
					if (item.StrokeColorSpace.Type == PdfColorSpaceType.Pattern)
					{
						var pdfCosName3 = objectOperands[0] as PdfCosName;
						item.StrokePatternColorID = pdfCosName3.Value;
						item.StrokeColorSpace = new PdfPatternColorSpace(null);
						item.StrokeColorSpace.ResourceName = pdfCosName3.Value;
					}
				}
			}
			else if (op == PdfContentStreamOperatorType.SetFillColor)
			{
				HandleSetFillColor(item, doubleOperands);
			}
			else if (op == PdfContentStreamOperatorType.SetFillColorN)
			{
				// Same handling as SetStrokeColorN, applied to the fill colour, the fill pattern
				// ID and the fill colour space.
				HandleSetFillColor(item, doubleOperands);

				if (objectOperands.Count > 0)
				{
					if (item.FillColorSpace.Type == PdfColorSpaceType.Pattern)
					{
						var pdfCosName4 = objectOperands[0] as PdfCosName;
						item.FillPatternColorID = pdfCosName4.Value;
						item.FillColorSpace = new PdfPatternColorSpace(null);
						item.FillColorSpace.ResourceName = pdfCosName4.Value;
					}
				}
			}
			else if (op == PdfContentStreamOperatorType.SetRgbStroke)
			{
				HandleSetRgbStroke(item, doubleOperands);
			}
			else if (op == PdfContentStreamOperatorType.SetRgbFill)
			{
				HandleSetRgbFill(item, doubleOperands);
			}
			else if (op == PdfContentStreamOperatorType.SetCmykStroke)
			{
				HandleSetCmykStroke(item, doubleOperands);
			}
			else if (op == PdfContentStreamOperatorType.SetCmykFill)
			{
				HandleSetCmykFill(item, doubleOperands);
			}
			else if (op == PdfContentStreamOperatorType.SetGrayStroke)
			{
				HandleSetGrayStroke(item, doubleOperands);
			}
			else if (op == PdfContentStreamOperatorType.SetGrayFill)
			{
				HandleSetGrayFill(item, doubleOperands);
			}
			else if (op == PdfContentStreamOperatorType.SetShading)
			{
				// A shading object is emitted only when an operand is present and its name
				// resolves to a dictionary container. It is placed with the current CTM and clip,
				// without any path.
				if (objectOperands.Count > 0)
				{
					var pdfCosName5 = objectOperands[0] as PdfCosName;

					if (FindShadingInResources(extractionContext.Resources, pdfCosName5) is PdfCosDictionaryContainer shading)
					{
						PdfShading pdfShading = new PdfShading(shading);
						var pdfShadingVisualObject = new PdfShadingVisualObject();
						pdfShadingVisualObject.Shading = pdfShading;
						pdfShadingVisualObject.ShadingID = pdfCosName5.Value;
						pdfShadingVisualObject.CTM = new PdfMatrix(item.CTM);
						pdfShadingVisualObject.GraphicsState = new PdfVisualObjectGraphicsState();
						pdfShadingVisualObject.GraphicsState.ClippingPath = item.FindConnection;
						pdfShadingVisualObject.GraphicsState.FillAlpha = item.FillAlpha;
						pdfShadingVisualObject.GraphicsState.StrokeAlpha = item.StrokeAlpha;
						pdfShadingVisualObject.GraphicsState.ReplaceComponent = item.FindPciture;
						visualObjects.Add(pdfShadingVisualObject);
					}
				}
			}
			else if (op == PdfContentStreamOperatorType.BeginText)
			{
				HandleBeginText(item);
			}
			else if (op == PdfContentStreamOperatorType.SetTextMatrix)
			{
				HandleSetTextMatrix(item, doubleOperands);
			}
			else if (op == PdfContentStreamOperatorType.MoveTextPosition)
			{
				HandleMoveTextPosition(item, doubleOperands);
			}
			else if (op == PdfContentStreamOperatorType.MoveTextPositionSetLeading)
			{
				HandleMoveTextPositionSetLeading(item, doubleOperands);
			}
			else if (op == PdfContentStreamOperatorType.MoveStartNextTextLine)
			{
				HandleMoveStartNextTextLine(item);
			}
			else if (op == PdfContentStreamOperatorType.SetCharacterSpacing)
			{
				HandleSetCharacterSpacing(item, doubleOperands);
			}
			else if (op == PdfContentStreamOperatorType.SetWordSpacing)
			{
				HandleSetWordSpacing(item, doubleOperands);
			}
			else if (op == PdfContentStreamOperatorType.SetTextHorizontalScaling)
			{
				HandleSetTextHorizontalScaling(item, doubleOperands);
			}
			else if (op == PdfContentStreamOperatorType.SetTextLeading)
			{
				HandleSetTextLeading(item, doubleOperands);
			}
			else if (op == PdfContentStreamOperatorType.SetTextRendering)
			{
				HandleSetTextRendering(item, doubleOperands);
			}
			else if (op == PdfContentStreamOperatorType.SetTextRise)
			{
				HandleSetTextRise(item, doubleOperands);
			}
			else if (op == PdfContentStreamOperatorType.SetTextFontAndSize)
			{
				// The current state is passed to the collector through ConnectNetwork before each
				// forwarded operator, so the collector reads the same state this parser has
				// changed.
				textParser.ConnectNetwork(item);
				textParser.HandleOperator(op, doubleOperands, objectOperands);
			}
			else if (op == PdfContentStreamOperatorType.ShowText || op == PdfContentStreamOperatorType.ShowText2 || op == PdfContentStreamOperatorType.ShowText3 || op == PdfContentStreamOperatorType.ShowText4)
			{
				textParser.ConnectNetwork(item);
				textParser.HandleOperator(op, doubleOperands, objectOperands);

				// Each fragment collected since the last show-text operator becomes one text
				// object. It carries the CTM, text matrix, spacing, leading, rise, font and
				// rendering mode in effect now. Clearing Fragments afterwards stops the next
				// show-text operator from emitting these fragments again.
				for (var i = 0; i < textParser.Fragments.Count; i++)
				{
					var pdfTextVisualObject = new PdfTextVisualObject(textParser.Fragments[i]);
					pdfTextVisualObject.RenderingMode = item.TextRenderingMode;
					pdfTextVisualObject.CTM = new PdfMatrix(item.CTM);
					pdfTextVisualObject.TextMatrix = new PdfMatrix(item.Tm);
					pdfTextVisualObject.GraphicsState = new PdfVisualObjectGraphicsState();
					pdfTextVisualObject.GraphicsState.ClippingPath = item.FindConnection;
					pdfTextVisualObject.GraphicsState.FillAlpha = item.FillAlpha;
					pdfTextVisualObject.GraphicsState.StrokeAlpha = item.StrokeAlpha;
					pdfTextVisualObject.GraphicsState.ReplaceComponent = item.FindPciture;
					pdfTextVisualObject.CharacterSpacing = item.CharacterSpacing;
					pdfTextVisualObject.WordSpacing = item.WordSpacing;
					pdfTextVisualObject.HorizontalScaling = item.HorizontalScaling;
					pdfTextVisualObject.TextLeading = item.TextLeading;
					pdfTextVisualObject.TextRise = item.TextRise;
					pdfTextVisualObject.FontDictionary = item.FontDictionary;
					pdfTextVisualObject.FontResourceName = item.FontDictionaryID;
					visualObjects.Add(pdfTextVisualObject);
				}

				textParser.Fragments.Clear();
			}
		}

		/// <summary>
		/// Uses reference equality, so only the very same stream object counts as active, not one
		/// with equal contents.
		/// </summary>
		private bool IsFormActive(object form)
		{
			for (var i = 0; i < activeForms.Count; i++)
			{
				if (ReferenceEquals(activeForms[i], form))
				{
					return true;
				}
			}

			return false;
		}

		/// <summary>
		/// Builds the pen from the stroke colour, line width, cap, join, dash pattern and dash
		/// phase. A Pattern stroke space gives a pattern pen made from the colour cast to
		/// PdfPatternColor.
		/// </summary>
		private void SetPathPen(PdfGraphicsState state, PdfPathVisualObject pathObject)
		{
			if (state.StrokeColorSpace.Type == PdfColorSpaceType.Pattern)
			{
				pathObject.Pen = new PdfPatternPen(state.StrokeColorSpace.CreateColor(state.StrokeColor) as PdfPatternColor, state.LineWidth);
			}
			else
			{
				pathObject.Pen = new PdfPen(state.StrokeColorSpace.CreateColor(state.StrokeColor), state.LineWidth);
			}

			pathObject.Pen.LineCap = state.LineCap;
			pathObject.Pen.LineJoin = state.LineJoin;
			pathObject.Pen.DashPattern = state.DashPattern;
			pathObject.Pen.DashOffset = state.DashPhase;
		}

		/// <summary>
		/// Builds a new list of path items whose points are transformed by the CTM. Items with null
		/// Points, such as CloseSubpath, are added without transformation.
		/// </summary>
		private List<PdfPathItem> TransformCurrentPath(PdfGraphicsState state)
		{
			var list = new List<PdfPathItem>();

			for (var i = 0; i < currentPath.Count; i++)
			{
				var item = new PdfPathItem(currentPath[i]);

				if (item.Points != null)
				{
					for (var j = 0; j < item.Points.Length; j++)
					{
						item.Points[j] = state.CTM.TransformPoint(item.Points[j]);
					}
				}

				list.Add(item);
			}

			return list;
		}

		/// <summary>
		/// Emits a stroked path with transformed points, a pen, and the current CTM, clip, alpha
		/// values and FindPciture value, then starts an empty path.
		/// </summary>
		private void StrokePath(PdfGraphicsState state)
		{
			var list = TransformCurrentPath(state);
			var pdfPathVisualObject = new PdfPathVisualObject();
			pdfPathVisualObject.PathItems = new PdfPathItemCollection(list);
			SetPathPen(state, pdfPathVisualObject);
			pdfPathVisualObject.CTM = new PdfMatrix(state.CTM);
			pdfPathVisualObject.GraphicsState = new PdfVisualObjectGraphicsState();
			pdfPathVisualObject.GraphicsState.ClippingPath = state.FindConnection;
			pdfPathVisualObject.GraphicsState.FillAlpha = state.FillAlpha;
			pdfPathVisualObject.GraphicsState.StrokeAlpha = state.StrokeAlpha;
			pdfPathVisualObject.GraphicsState.ReplaceComponent = state.FindPciture;
			visualObjects.Add(pdfPathVisualObject);
			currentPath = new List<PdfPathItem>();
		}

		/// <summary>
		/// Works like StrokePath but sets a brush and a fill mode instead of a pen. A Pattern fill
		/// space gives a pattern brush.
		/// </summary>
		private void FillPath(PdfGraphicsState state, PdfContentStreamOperatorType op)
		{
			var list = TransformCurrentPath(state);
			var pdfPathVisualObject = new PdfPathVisualObject();
			pdfPathVisualObject.PathItems = new PdfPathItemCollection(list);
			pdfPathVisualObject.FillMode = ((op != PdfContentStreamOperatorType.FillOddEven) ? PdfFillMode.NonZeroWinding : PdfFillMode.EvenOdd);

			if (state.FillColorSpace.Type == PdfColorSpaceType.Pattern)
			{
				pdfPathVisualObject.Brush = new PdfPatternBrush(state.FillColorSpace.CreateColor(state.FillColor) as PdfPatternColor);
			}
			else
			{
				pdfPathVisualObject.Brush = new PdfBrush(state.FillColorSpace.CreateColor(state.FillColor));
			}

			pdfPathVisualObject.CTM = new PdfMatrix(state.CTM);
			pdfPathVisualObject.GraphicsState = new PdfVisualObjectGraphicsState();
			pdfPathVisualObject.GraphicsState.ClippingPath = state.FindConnection;
			pdfPathVisualObject.GraphicsState.FillAlpha = state.FillAlpha;
			pdfPathVisualObject.GraphicsState.StrokeAlpha = state.StrokeAlpha;
			pdfPathVisualObject.GraphicsState.ReplaceComponent = state.FindPciture;
			visualObjects.Add(pdfPathVisualObject);
			currentPath = new List<PdfPathItem>();
		}

		/// <summary>
		/// Puts the pen that StrokePath would build and the brush that FillPath would build into
		/// one object.
		/// </summary>
		private void FillStrokePath(PdfGraphicsState state, PdfContentStreamOperatorType op)
		{
			var list = TransformCurrentPath(state);
			var pdfPathVisualObject = new PdfPathVisualObject();
			pdfPathVisualObject.PathItems = new PdfPathItemCollection(list);
			pdfPathVisualObject.FillMode = ((op != PdfContentStreamOperatorType.FillEvenOddStroke) ? PdfFillMode.NonZeroWinding : PdfFillMode.EvenOdd);
			SetPathPen(state, pdfPathVisualObject);

			if (state.FillColorSpace.Type == PdfColorSpaceType.Pattern)
			{
				pdfPathVisualObject.Brush = new PdfPatternBrush(state.FillColorSpace.CreateColor(state.FillColor) as PdfPatternColor);
			}
			else
			{
				pdfPathVisualObject.Brush = new PdfBrush(state.FillColorSpace.CreateColor(state.FillColor));
			}

			pdfPathVisualObject.CTM = new PdfMatrix(state.CTM);
			pdfPathVisualObject.GraphicsState = new PdfVisualObjectGraphicsState();
			pdfPathVisualObject.GraphicsState.ClippingPath = state.FindConnection;
			pdfPathVisualObject.GraphicsState.FillAlpha = state.FillAlpha;
			pdfPathVisualObject.GraphicsState.StrokeAlpha = state.StrokeAlpha;
			pdfPathVisualObject.GraphicsState.ReplaceComponent = state.FindPciture;
			visualObjects.Add(pdfPathVisualObject);
			currentPath = new List<PdfPathItem>();
		}

		/// <summary>
		/// Emits the clip as a path object marked IsClippingPath and stores it on the state.
		/// Objects created later under this state then use it as their ClippingPath. The clip
		/// object itself records the previous clip, because that value is read before the state
		/// field is replaced. The state below on the stack is not touched, so RestoreGraphicsState
		/// brings back the earlier clip.
		/// </summary>
		private void SetClippingPath(PdfGraphicsState state, PdfContentStreamOperatorType op)
		{
			var list = TransformCurrentPath(state);
			var pdfPathVisualObject = new PdfPathVisualObject();
			pdfPathVisualObject.PathItems = new PdfPathItemCollection(list);
			PdfFillMode fillMode;

			if (op != PdfContentStreamOperatorType.SetClipEvenOdd)
			{
				fillMode = PdfFillMode.NonZeroWinding;
			}
			else
			{
				fillMode = PdfFillMode.EvenOdd;
			}

			pdfPathVisualObject.FillMode = fillMode;
			pdfPathVisualObject.IsClippingPath = true;
			pdfPathVisualObject.CTM = new PdfMatrix(state.CTM);
			pdfPathVisualObject.GraphicsState = new PdfVisualObjectGraphicsState();
			pdfPathVisualObject.GraphicsState.ClippingPath = state.FindConnection;
			pdfPathVisualObject.GraphicsState.FillAlpha = state.FillAlpha;
			pdfPathVisualObject.GraphicsState.StrokeAlpha = state.StrokeAlpha;
			pdfPathVisualObject.GraphicsState.ReplaceComponent = state.FindPciture;
			visualObjects.Add(pdfPathVisualObject);
			state.FindConnection = pdfPathVisualObject;
		}

		private void EndPath(PdfGraphicsState state)
		{
			// An empty path produces no object.
			if (currentPath.Count == 0)
			{
				return;
			}

			PdfPathVisualObject pdfPathVisualObject = null;

			// When the last object is a clip, this path was already emitted as that clip, so it is
			// only discarded, which covers the usual clip-then-end-path sequence.
			if (visualObjects.Count > 0)
			{
				pdfPathVisualObject = (visualObjects[visualObjects.Count - 1] as PdfPathVisualObject);

				if (pdfPathVisualObject != null)
				{
					if (pdfPathVisualObject.IsClippingPath)
					{
						currentPath = new List<PdfPathItem>();
						return;
					}
				}
			}

			// Otherwise, the path becomes an object with no pen or brush, which keeps its geometry
			// in the output.
			var list = TransformCurrentPath(state);
			pdfPathVisualObject = new PdfPathVisualObject();
			pdfPathVisualObject.PathItems = new PdfPathItemCollection(list);
			pdfPathVisualObject.CTM = new PdfMatrix(state.CTM);
			pdfPathVisualObject.GraphicsState = new PdfVisualObjectGraphicsState();
			pdfPathVisualObject.GraphicsState.ClippingPath = state.FindConnection;
			pdfPathVisualObject.GraphicsState.FillAlpha = state.FillAlpha;
			pdfPathVisualObject.GraphicsState.StrokeAlpha = state.StrokeAlpha;
			pdfPathVisualObject.GraphicsState.ReplaceComponent = state.FindPciture;
			visualObjects.Add(pdfPathVisualObject);
			currentPath = new List<PdfPathItem>();
		}
	}
}
