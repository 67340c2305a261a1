/*
 * Wraps a PDF link annotation dictionary and keeps two typed fields, an action and a destination,
 * in step with its A and Dest entries, so that setting one clears the other. The internal
 * constructor rebuilds those fields from an existing dictionary, while the public one writes a
 * Link subtype, invert highlighting and a 1x1 rectangle. Highlight style, border color and border
 * width are read from and written to the dictionary on each access. Changing the border color, the
 * border width or the rectangle calls CreateAppearance, which rebuilds the normal appearance
 * stream as a stroked border rectangle sized to the current rectangle and rotation.
 */
using Mivoza.Pdf.Actions;
using Mivoza.Pdf.Core;
using Mivoza.Pdf.Core.Cos;
using Mivoza.Pdf.Destinations;
using Mivoza.Pdf.Graphics;
using Mivoza.Pdf.NetStandard;
using System;

namespace Mivoza.Pdf.Annotations
{
	/// <summary>
	/// Represents a link annotation that provides an action to be performed when the link annotation is activated.
	/// </summary>
	public class PdfLinkAnnotation : PdfAnnotation
	{
		/// <summary>
		/// Set from the A entry on load and by the Action setter; the Destination setter nulls it.
		/// </summary>
		private PdfAction m_pdfAction;
		private PdfDestination m_pdfDestination;

		/// <summary>
		/// Initializes a new instance of the PdfLinkAnnotation class.
		/// </summary>
		public PdfLinkAnnotation()
		{
			//Create annotation dictionary.
			AnnotationDictionary[PdfNames.Subtype] = PdfNames.Link;

			//Initialize default property values.
			AnnotationDictionary[PdfNames.H] = PdfNames.I;
			// Placeholder rectangle of 1 by 1 unit at the origin until a real rectangle is
			// assigned.
			AnnotationDictionary[PdfNames.Rect] = new PdfCosArray(new double[] { 0.0, 0.0, 1.0, 1.0 });

			annotationType = PdfAnnotationType.Link;
		}

		/// <summary>
		/// Initializes a new instance of the PdfLinkAnnotation class that represents existing annotation dictionary.
		/// </summary>
		/// <param name="cosDictionary"></param>
		internal PdfLinkAnnotation(PdfCosDictionary cosDictionary) : base(cosDictionary)
		{
			// An A entry that is not a dictionary leaves the action null.
			PdfCosDictionary cosAction = AnnotationDictionary[PdfNames.A] as PdfCosDictionary;
			if (cosAction != null)
			{
				m_pdfAction = PdfAction.CreateAction(cosAction);
			}

			PdfCosArray cosDestinationArray = AnnotationDictionary[PdfNames.Dest] as PdfCosArray;
			if (cosDestinationArray != null)
			{
				// A numeric first element yields a page-number destination; anything else, such as
				// a page reference, yields a direct page destination.
				if (cosDestinationArray[0] is PdfCosNumber)
				{
					m_pdfDestination = new PdfPageNumberDestination(cosDestinationArray);
				}
				else
				{
					m_pdfDestination = new PdfPageDirectDestination(cosDestinationArray);
				}
			}
			else
			{
				// Dest can also be a string naming a destination, used as it stands.
				PdfCosString destinationName = AnnotationDictionary[PdfNames.Dest] as PdfCosString;
				if (destinationName != null)
				{
					m_pdfDestination = new PdfNamedDestination();
					(m_pdfDestination as PdfNamedDestination).CosName = destinationName;
				}
				else
				{
					// For a name, the first character is dropped, the leading slash that names
					// carry here as the HighlightStyle setter builds them, so /Chap1 becomes the
					// string Chap1.
					PdfCosName destinationNameEx = AnnotationDictionary[PdfNames.Dest] as PdfCosName;
					if (destinationNameEx != null)
					{
						m_pdfDestination = new PdfNamedDestination();
						(m_pdfDestination as PdfNamedDestination).CosName = new PdfCosString(destinationNameEx.Value.Substring(1));
					}
				}
			}

			annotationType = PdfAnnotationType.Link;
		}

		/// <summary>
		/// Gets or sets the action to be performed when this annotation is activated.
		/// </summary>
		public PdfAction Action
		{
			get
			{
				return m_pdfAction;
			}

			set
			{
				// The check is by reference, so assigning the current instance again writes
				// nothing.
				if (m_pdfAction != value)
				{
					m_pdfAction = value;
					if (m_pdfAction != null)
					{
						AnnotationDictionary[PdfNames.A] = m_pdfAction.CosAction;
						// A link holds either an action or a destination: setting a non-null
						// action removes Dest, while setting null removes only A and leaves any
						// destination in place.
						AnnotationDictionary[PdfNames.Dest] = null;
						m_pdfDestination = null;
					}
					else
					{
						AnnotationDictionary[PdfNames.A] = null;
					}
				}
			}
		}

		/// <summary>
		/// Gets or sets the destination information to be performed when this annotation is activated.
		/// </summary>
		public PdfDestination Destination
		{
			get
			{
				return m_pdfDestination;
			}

			set
			{
				if (m_pdfDestination != value)
				{
					m_pdfDestination = value;
					if (m_pdfDestination == null)
					{
						AnnotationDictionary[PdfNames.Dest] = null;
					}
					else
					{
						// Mirrors the Action setter: a non-null destination removes A and the
						// cached action, and null removes only Dest.
						AnnotationDictionary[PdfNames.Dest] = m_pdfDestination.DestinationArray;
						AnnotationDictionary[PdfNames.A] = null;
						m_pdfAction = null;
					}
				}
			}
		}

		/// <summary>
		/// Gets or sets the annotation's highlight style.
		/// </summary>
		public PdfLinkAnnotationHighlightStyle HighlightStyle
		{
			get
			{
				PdfLinkAnnotationHighlightStyle highlightStyle = PdfLinkAnnotationHighlightStyle.None;
				// Any value other than the three handled cases, including a missing entry, reads
				// as None.
				string hStyle = AnnotationDictionary.CleanPath("/H", "");
				switch (hStyle)
				{
					case "/I":
						highlightStyle = PdfLinkAnnotationHighlightStyle.Invert;
						break;
					case "/O":
						highlightStyle = PdfLinkAnnotationHighlightStyle.Outline;
						break;
					case "/P":
						highlightStyle = PdfLinkAnnotationHighlightStyle.Push;
						break;
				}
				return highlightStyle;
			}

			set
			{
				// The first letter of the enum name becomes the PDF name, so Invert gives /I,
				// Outline /O and Push /P, while None gives /N, which the getter reads back as None
				// because it matches no case.
				AnnotationDictionary[PdfNames.H] = new PdfCosName("/" + value.ToString().Substring(0, 1));
			}
		}

		/// <summary>
		/// Gets or sets the color used for the annotation's border.
		/// </summary>
		public PdfColor BorderColor
		{
			get
			{
				PdfColor borderColor = null;
				PdfCosArray cosColor = AnnotationDictionary[PdfNames.C] as PdfCosArray;

				if (cosColor != null)
				{
					double[] colorComponents = cosColor.CheckImage();

					// Only 1, 3 or 4 components map to gray, RGB or CMYK; any other count returns
					// null.
					switch (colorComponents.Length)
					{
						case 1:
							borderColor = new PdfGrayColor(colorComponents[0]);
							break;

						case 3:
							// RGB components are scaled to bytes and rounded, so 0.5 becomes 127.5
							// + 0.5 = 128 before the cast.
							borderColor = new PdfRgbColor((Byte)((colorComponents[0] * 255) + 0.5), (Byte)((colorComponents[1] * 255) + 0.5), (Byte)((colorComponents[2] * 255) + 0.5));
							break;

						case 4:
							borderColor = new PdfCmykColor(colorComponents[0], colorComponents[1], colorComponents[2], colorComponents[3]);
							break;
					}
				}

				return borderColor;
			}

			set
			{
				// Other color spaces throw; null is allowed and removes the C entry, and both
				// cases redraw the appearance.
				if ((value != null) && (value.ColorSpace.Type != PdfColorSpaceType.Gray) && (value.ColorSpace.Type != PdfColorSpaceType.Rgb) && (value.ColorSpace.Type != PdfColorSpaceType.Cmyk))
				{
					throw new ArgumentOutOfRangeException("BorderColor", "BorderColor must be Gray, RGB or CMYK.");
				}

				if (value != null)
				{
					double[] colorComponents = value.Components;
					AnnotationDictionary[PdfNames.C] = new PdfCosArray(colorComponents);
				}
				else
				{
					AnnotationDictionary[PdfNames.C] = null;
				}

				CreateAppearance();
			}
		}

		/// <summary>
		/// Gets or sets the line width used for the annotation's border.
		/// </summary>
		public double BorderWidth
		{
			get
			{
				// Without a BS dictionary the width defaults to 1.
				double lineWidth = 1;
				PdfCosDictionary cosBorderStyle = AnnotationDictionary[PdfNames.BS] as PdfCosDictionary;

				if (cosBorderStyle != null)
				{
					lineWidth = cosBorderStyle.AttachTemplate("/W", 1.0);
				}

				return lineWidth;
			}

			set
			{
				if (value < 0.0d)
				{
					throw new ArgumentOutOfRangeException("BorderWidth");
				}

				// Because the comparison uses the getter's default, setting 1 on an annotation
				// without a BS dictionary writes nothing and does not redraw.
				if (value != BorderWidth)
				{
					PdfCosDictionary cosBorderStyle = AnnotationDictionary[PdfNames.BS] as PdfCosDictionary;
					if (cosBorderStyle == null)
					{
						cosBorderStyle = new PdfCosDictionary();
						AnnotationDictionary[PdfNames.BS] = cosBorderStyle;

						// A newly created border style dictionary gets the solid style before its
						// width is set.
						cosBorderStyle[PdfNames.S] = PdfNames.S;
					}

					cosBorderStyle[PdfNames.W] = new PdfCosNumber(value);
					CreateAppearance();
				}
			}
		}

		/// <summary>
		/// Gets or sets the actual annotation rectangle
		/// </summary>
		internal override PdfStandardRectangle AnnotationRectangle
		{
			get
			{
				return base.AnnotationRectangle;
			}

			set
			{
				base.AnnotationRectangle = value;
				// The appearance's bounding box depends on the rectangle size, so it is rebuilt
				// after each change.
				CreateAppearance();
			}
		}

		/// <summary>
		/// Changes the appearance stream of this annotation.
		/// </summary>
		internal override void CreateAppearance()
		{
			PdfCosStream cosStream = new PdfCosStream();
			cosStream[PdfNames.Type] = PdfNames.XObject;
			cosStream[PdfNames.Subtype] = PdfNames.Form;
			cosStream[PdfNames.FormType] = new PdfCosNumber(1.0);

			PdfCosArray procSet = new PdfCosArray();
			procSet.Add(PdfNames.PDF);

			PdfCosDictionary resources = new PdfCosDictionary();
			resources[PdfNames.ProcSet] = procSet;

			cosStream[PdfNames.Resources] = resources;

			//Calculate form geometry.
			PdfStandardRectangle rectangle = AnnotationRectangle;
			double xPivot = rectangle.Width;
			double yPivot = rectangle.Height;

			int rotation = Rotation;
			// Quarter turns in either direction swap the sides, so a 100 by 50 rectangle rotated
			// 90 degrees gets a 0 0 50 100 bounding box, while 0 and 180 keep it as is.
			if ((rotation == 90) || (rotation == -90) || (rotation == 270) || (rotation == -270))
			{
				// Swap width and height for 90 and 270 degree rotations
				xPivot = rectangle.Height;
				yPivot = rectangle.Width;
			}

			double[] boundingBox = new double[] { 0, 0, xPivot, yPivot };
			cosStream[PdfNames.BBox] = new PdfCosArray(boundingBox);

			//Set form transformation matrix considering the rotation property.
			double[] matrix = ContentStreamWriter.PageRotationMatrix(boundingBox, rotation);

			// The matrix comes from the bounding box and rotation, so the form is turned to match
			// the annotation's Rotation.
			cosStream[PdfNames.Matrix] = new PdfCosArray(matrix);

			cosStream.InternalStream = new PdfBlockStream();

			//Set outline border.
			double lineWidth = BorderWidth;
			// With no border color or a zero width, the stream stays empty but is still compressed
			// and installed.
			if ((BorderColor != null) && (lineWidth > 0))
			{
				// The color writes its components into the shared buffer and returns the operator
				// that WriteDeviceColor uses to set the stroke color in its own space.
				int colorOperator = BorderColor.GetComponents(doubleBuffer, 0);
				PdfTokenWriter.WriteDeviceColor(cosStream.InternalStream, doubleBuffer, 0, colorOperator, true);
				PdfTokenWriter.WriteNumbers(cosStream.InternalStream, new double[] { lineWidth });
				PdfTokenWriter.WriteString(cosStream.InternalStream, "w\n");
				// The rectangle is inset by half the line width so the stroke stays inside the
				// box: width 2 on a 100 by 50 box gives 1 1 98 48, whose stroke spans 0 to 100 and
				// 0 to 50.
				PdfTokenWriter.WriteNumbers(cosStream.InternalStream, new double[] { lineWidth / 2.0, lineWidth / 2.0, xPivot - lineWidth, yPivot - lineWidth });
				PdfTokenWriter.WriteString(cosStream.InternalStream, "re S\n");
			}

			cosStream.InternalStream = StreamFilters.FlateEncode(cosStream.InternalStream);
			// The Filter entry is set only after the data is Flate-encoded, so readers decode what
			// was written.
			cosStream[PdfNames.Filter] = PdfNames.FlateDecode;

			PdfCosDictionary appearanceDictionary = new PdfCosDictionary();
			appearanceDictionary[PdfNames.N] = cosStream;

			// Each call replaces the whole appearance dictionary with a new normal appearance and
			// refreshes the cached appearance object to the same stream.
			AnnotationDictionary[PdfNames.AP] = appearanceDictionary;
			appearance = new PdfAnnotationAppearance(cosStream);
		}
	}
}
