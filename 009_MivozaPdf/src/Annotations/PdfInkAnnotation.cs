/*
 * Models a PDF ink annotation whose strokes are stored in /InkList as arrays of alternating x and
 * y numbers in standard page coordinates. The Points getter and setter convert between those
 * numbers and visual page points through PdfPageHelper whenever a page is attached. The setter
 * also recomputes /Rect as a padded bounding box of the points. CreateAppearance reads the stored
 * strokes, color, width, opacity and rotation and writes a Flate-compressed form XObject into /AP,
 * so the dictionary entries must be current before it runs.
 */
using System;
using Mivoza.Pdf.Core;
using Mivoza.Pdf.Core.Cos;
using Mivoza.Pdf.Graphics;
using Mivoza.Pdf.NetStandard;

namespace Mivoza.Pdf.Annotations
{
	/// <summary>
	/// Freehand ink annotation: the strokes live in /InkList as flat x,y number arrays, and every
	/// setter that changes geometry, color or width rebuilds the appearance through CreateAppearance.
	/// </summary>
	public class PdfInkAnnotation : Mivoza.Pdf.Annotations.PdfMarkupAnnotation
	{
		/// <summary>
		/// Builds a fresh annotation with an empty stroke list, a placeholder 1x1 rectangle at the
		/// origin and color components 1, 0, 0; no appearance exists until a setter calls
		/// CreateAppearance.
		/// </summary>
		public PdfInkAnnotation()
		{
			AnnotationDictionary[PdfNames.Subtype] = PdfNames.Ink;
			AnnotationDictionary[PdfNames.InkList] = new PdfCosArray();
			AnnotationDictionary[PdfNames.Rect] = new PdfCosArray(new double[] { 0, 0, 1.0, 1.0 });
			AnnotationDictionary[PdfNames.C] = new PdfCosArray(new double[] { 1.0, 0, 0 });
			annotationType = PdfAnnotationType.Ink;
		}

		/// <summary>
		/// Wraps an existing annotation dictionary and keeps whatever entries it already holds;
		/// only the annotation type is set here.
		/// </summary>
		internal PdfInkAnnotation(PdfCosDictionary firstWindow)
			:
			base(firstWindow)
		{
			annotationType = PdfAnnotationType.Ink;
		}

		/// <summary>
		/// Gets and sets the lists of points describing the strokes of the ink annotation.
		/// </summary>
		public PdfPoint[][] Points
		{
			get
			{
				// Stays null when /InkList is missing, is not an array or is empty, so callers get
				// null rather than an empty array.
				PdfPoint[][] points = null;

				PdfCosArray inkList = AnnotationDictionary[PdfNames.InkList] as PdfCosArray;

				if (inkList != null)
				{
					if (inkList.Length > 0)
					{
						points = new PdfPoint[inkList.Length][];

						for (int i = 0; i < points.Length; i++)
						{
							// Entries that are not arrays leave a null slot instead of being
							// skipped, so the result always has as many strokes as /InkList.
							PdfCosArray cosPoints = inkList[i] as PdfCosArray;

							if (cosPoints != null)
							{
								// Integer division drops a trailing unpaired number; for example,
								// an entry with 5 numbers yields 2 points.
								points[i] = new PdfPoint[cosPoints.Length / 2];

								for (int k = 0; k < points[i].Length; k++)
								{
									double x = cosPoints.GetElementAsNumber(2 * k);
									double y = cosPoints.GetElementAsNumber((2 * k) + 1);

									// Without a page the stored numbers are returned unconverted,
									// in standard coordinates.
									if (Page != null)
									{
										points[i][k] = PdfPageHelper.ConvertStandardPointToVisual(new PdfPoint(x, y), Page);
									}
									else
									{
										points[i][k] = new PdfPoint(x, y);
									}
								}
							}
						}
					}
				}

				return points;
			}
			set
			{
				// The page is needed because every point is converted from visual to standard
				// coordinates against it.
				if (Page == null)
				{
					throw new ArgumentException("You must add the annotation to a page before setting the Points property.");
				}

				if (value == null)
				{
					// Setting null removes /InkList but leaves /Rect and the appearance as they
					// were, because CreateAppearance is not called.
					AnnotationDictionary[PdfNames.InkList] = null;
					return;
				}

				// Start values for the running bounding box; the first kept point overwrites them.
				double minX = 999999, minY = 999999, maxX = -999999, maxY = -999999;

				bool pointsValid = false;

				// The new array is attached before it is filled, so earlier strokes are replaced
				// even if every input stroke is later skipped.
				PdfCosArray inkList = new PdfCosArray();
				AnnotationDictionary[PdfNames.InkList] = inkList;

				for (int i = 0; i < value.Length; i++)
				{
					// Null or empty strokes are dropped, so stroke indices in /InkList can differ
					// from the input indices.
					if (value[i] == null || value[i].Length == 0)
					{
						continue;
					}

					PdfCosArray cosPoints = new PdfCosArray();

					for (int k = 0; k < value[i].Length; k++)
					{
						PdfPoint point = value[i][k];

						// Null points are skipped but their stroke is still added, so a stroke of
						// only null points becomes an empty array.
						if (point == null)
						{
							continue;
						}

						PdfPoint modifiedPoint = PdfPageHelper.ConvertVisualPointToStandard(point, Page);

						cosPoints.Add(new PdfCosNumber(modifiedPoint.X));
						cosPoints.Add(new PdfCosNumber(modifiedPoint.Y));

						if (modifiedPoint.X < minX)
						{
							minX = modifiedPoint.X;
						}

						if (modifiedPoint.X > maxX)
						{
							maxX = modifiedPoint.X;
						}

						if (modifiedPoint.Y < minY)
						{
							minY = modifiedPoint.Y;
						}

						if (modifiedPoint.Y > maxY)
						{
							maxY = modifiedPoint.Y;
						}

						pointsValid = true;
					}

					inkList.Add(cosPoints);
				}

				// When no point was kept, /Rect keeps its previous value.
				if (pointsValid)
				{
					// Each side is padded by 25 units; for example, points spanning (100,200) to
					// (150,260) give /Rect [75 175 175 285].
					AnnotationDictionary[PdfNames.Rect] = new PdfCosArray(new double[] { minX - 25, minY - 25, maxX + 25, maxY + 25 });
				}

				CreateAppearance();
			}
		}

		/// <summary>
		/// Gets and sets the ink color.
		/// </summary>
		public PdfColor InkColor
		{
			get
			{
				PdfColor color = null;

				PdfCosArray cosColors = AnnotationDictionary[PdfNames.C] as PdfCosArray;

				if (cosColors != null)
				{
					// The component count picks the color space: 1 is gray, 3 is RGB and 4 is
					// CMYK; any other count returns null.
					double[] colors = cosColors.CheckImage();

					switch (colors.Length)
					{
					case 1:
						color = new PdfGrayColor(colors[0]);
						break;

					case 3:
						// RGB components in the range 0 to 1 are scaled to bytes with rounding;
						// for example, 0.5 gives 127.5 + 0.5 = 128.
						color = new PdfRgbColor((byte)(255 * colors[0] + 0.5), (byte)(255 * colors[1] + 0.5), (byte)(255 * colors[2] + 0.5));
						break;

					case 4:
						color = new PdfCmykColor(colors[0], colors[1], colors[2], colors[3]);
						break;
					}
				}

				return color;
			}
			set
			{
				if (value != null)
				{
					// These three spaces are the ones the getter's component-count switch can read
					// back.
					if (value.ColorSpace.Type != PdfColorSpaceType.Gray && value.ColorSpace.Type != PdfColorSpaceType.Rgb && value.ColorSpace.Type != PdfColorSpaceType.Cmyk)
					{
						throw new ArgumentOutOfRangeException("InkColor", "InkColor must be Gray, RGB or CMYK.");
					}

					double[] colors = value.Components;
					AnnotationDictionary[PdfNames.C] = new PdfCosArray(colors);
				}
				else
				{
					// With /C removed, CreateAppearance draws no strokes, because it needs a
					// color.
					AnnotationDictionary[PdfNames.C] = null;
				}

				CreateAppearance();
			}
		}

		/// <summary>
		/// Gets and sets the ink width.
		/// </summary>
		public double InkWidth
		{
			get
			{
				// Defaults to 1 when there is no /BS dictionary or it has no /W.
				double borderWidth = 1;

				PdfCosDictionary cosBorderStyle = AnnotationDictionary[PdfNames.BS] as PdfCosDictionary;

				if (cosBorderStyle != null)
				{
					borderWidth = cosBorderStyle.AttachTemplate("/W", 1);
				}

				return borderWidth;
			}
			set
			{
				// Zero is accepted; at width zero CreateAppearance writes no color, width or path
				// operators.
				if (value < 0)
				{
					throw new ArgumentOutOfRangeException("BorderWidth");
				}

				// An unchanged width leaves the dictionary and the appearance untouched.
				if (value != InkWidth)
				{
					PdfCosDictionary cosBorderStyle = AnnotationDictionary[PdfNames.BS] as PdfCosDictionary;

					if (cosBorderStyle == null)
					{
						cosBorderStyle = new PdfCosDictionary();
						AnnotationDictionary[PdfNames.BS] = cosBorderStyle;
						cosBorderStyle[PdfNames.S] = PdfNames.S;
					}

					cosBorderStyle[PdfNames.W] = new PdfCosNumber(value);

					CreateAppearance();
				}
			}
		}

		/// <summary>
		/// Gets the position and the size of the ink annotation in the <see cref="Mivoza.Pdf.Graphics.PdfPageBase">PdfPageBase</see> rectangle coordinates.
		/// </summary>
		public override Mivoza.Pdf.Graphics.PdfVisualRectangle VisualRectangle
		{
			set
			{
				// Geometry comes only from the strokes, which set /Rect in the Points setter.
				throw new InvalidOperationException("VisualRectangle property cannot be set for ink annotations, use the Points property instead.");
			}
			get
			{
				return base.VisualRectangle;
			}
		}

		/// <summary>
		/// Writes the optional graphics state, the optional rotation transform, then the color, the
		/// width and one move, line and stroke path per stroke, and finally compresses the stream
		/// and installs it as the normal appearance.
		/// </summary>
		internal override void CreateAppearance()
		{
			PdfCosStream cosStream = new PdfCosStream();
			cosStream[PdfNames.Type] = PdfNames.XObject;
			cosStream[PdfNames.Subtype] = PdfNames.Form;
			cosStream[PdfNames.FormType] = new PdfCosNumber(1);

			PdfCosArray typesOfProcedures = new PdfCosArray();
			typesOfProcedures.Add(PdfNames.PDF);

			PdfCosDictionary resources = new PdfCosDictionary();
			resources[PdfNames.ProcSet] = typesOfProcedures;

			string outlineOperators = "";

			// An opacity of 1 or more, or below 0, adds no graphics state, and the stream starts
			// empty.
			if (Opacity < 1 && Opacity >= 0)
			{
				PdfCosDictionaryContainer outlineInfo = new PdfCosDictionaryContainer();
				outlineInfo[PdfNames.Type] = PdfNames.ExtGState;
				outlineInfo[PdfNames.CA] = new PdfCosNumber(Opacity);
				outlineInfo[PdfNames.ca] = new PdfCosNumber(Opacity);

				PdfCosDictionary extGStates = new PdfCosDictionary();
				extGStates["/Opacity"] = outlineInfo;

				resources[PdfNames.ExtGState] = extGStates;

				outlineOperators = "/Opacity gs\n";
			}

			cosStream[PdfNames.Resources] = resources;

			cosStream.InternalStream = new PdfBlockStream();

			PdfTokenWriter.WriteString(cosStream.InternalStream, outlineOperators);

			PdfStandardRectangle stdRectangle = this.AnnotationRectangle;

			double width = stdRectangle.Width;
			double height = stdRectangle.Height;
			int rotate = this.Rotation;

			//Rotate the appearance
			if (rotate == 90 || rotate == -90 || rotate == 270 || rotate == -270)
			{
				width = stdRectangle.Height;
				height = stdRectangle.Width;

				double shX = stdRectangle.Width / width;
				double shY = stdRectangle.Height / height;

				PdfTokenWriter.WriteNumbers(cosStream.InternalStream, new double[] { shY, 0, 0, shX });
				PdfTokenWriter.WriteString(cosStream.InternalStream, "0 0 cm\n");
			}

			//Set the appearance's bbox
			double[] appBBox = { 0, 0, width, height };
			cosStream[PdfNames.BBox] = new PdfCosArray(appBBox);

			//Set the appearance's matrix
			double[] matrix = ContentStreamWriter.PageRotationMatrix(appBBox, rotate);
			cosStream[PdfNames.Matrix] = new PdfCosArray(matrix);

			//Color and width used for drawing lines
			double lineWidth = InkWidth;

			PdfColor lineColor = InkColor;

			// Both values come through their getters, so a missing /C or a zero width leaves a
			// stream with no path operators.
			if (lineColor != null && lineWidth > 0)
			{
				int colorOptions = lineColor.GetComponents(doubleBuffer, 0);
				PdfTokenWriter.WriteDeviceColor(cosStream.InternalStream, doubleBuffer, 0, colorOptions, true);

				PdfTokenWriter.WriteNumbers(cosStream.InternalStream, new double[] { lineWidth });
				PdfTokenWriter.WriteString(cosStream.InternalStream, "w\n");

				PdfCosArray inkList = AnnotationDictionary[PdfNames.InkList] as PdfCosArray;

				if (inkList != null)
				{
					for (int i = 0; i < inkList.Length; i++)
					{
						PdfCosArray paths = inkList[i] as PdfCosArray;

						if (paths != null && paths.Length > 0)
						{
							double[] path = paths.CheckImage();

							if (path.Length > 1)
							{
								// Coordinates are shifted by the rectangle's lower-left corner to
								// make them local to the BBox; for example, with /Rect starting at
								// (75,175) the point (100,200) is written as 25 25 m.
								PdfTokenWriter.WriteNumbers(cosStream.InternalStream, new double[] { (path[0] - stdRectangle.LLX), (path[1] - stdRectangle.LLY) });
								PdfTokenWriter.WriteString(cosStream.InternalStream, "m\n");
							}

							for (int k = 2; k + 1 < path.Length; k += 2)
							{
								PdfTokenWriter.WriteNumbers(cosStream.InternalStream, new double[] { (path[k] - stdRectangle.LLX), (path[k + 1] - stdRectangle.LLY) });
								PdfTokenWriter.WriteString(cosStream.InternalStream, "l\n");
							}

							// Only strokes with at least two points (four numbers) get a stroke
							// operator; a one-point stroke leaves a bare move.
							if (path.Length > 3)
							{
								PdfTokenWriter.WriteString(cosStream.InternalStream, "S\n");
							}
						}
					}
				}
			}

			//Compress stream
			cosStream.InternalStream = StreamFilters.FlateEncode(cosStream.InternalStream);
			// Compression runs only after every operator is written, and the filter entry is set
			// to match.
			cosStream[PdfNames.Filter] = PdfNames.FlateDecode;

			PdfCosDictionary normalAppSet = new PdfCosDictionary();
			normalAppSet[PdfNames.N] = cosStream;

			AnnotationDictionary[PdfNames.AP] = normalAppSet;
			// The cached appearance wraps the same stream object that was placed in /AP.
			appearance = new PdfAnnotationAppearance(cosStream);
		}
	}
}
