/*
 * Exposes a PDF line annotation as typed properties that read and write its COS dictionary, and
 * rebuilds its appearance stream after every change. The line's two ends live in the four-number L
 * array. Rect is derived from L plus a margin of five times the border width, so callers move the
 * line through StartPoint and EndPoint rather than VisualRectangle. CreateAppearance draws each
 * end's symbol first, then one line segment between the points the symbols return, and a single
 * painting operator paints them all. The colours, width and end symbols also feed that drawing.
 */
using System;
using System.IO;
using Mivoza.Pdf.Core;
using Mivoza.Pdf.Core.Cos;
using Mivoza.Pdf.Graphics;
using Mivoza.Pdf.NetStandard;

namespace Mivoza.Pdf.Annotations
{
  /// <summary>
  /// Represents the line annotation.
  /// </summary>
  public class PdfLineAnnotation : PdfMarkupAnnotation
  {
    /// <summary>
    /// Constructs new PdfLineAnnotation annotation with default properties.
    /// </summary>
    public PdfLineAnnotation() 
		{
			// A new annotation starts as a line from (0,0) to (1,1), with the same unit box as
			// Rect and a three-component stroke colour of 1 0 0. The appearance is built at once,
			// so the dictionary has an AP entry before any property is set.
			this.AnnotationDictionary[PdfNames.Subtype] = PdfNames.Line;
			this.AnnotationDictionary[PdfNames.C] = new PdfCosArray(new double[] { 1, 0, 0 });
			this.AnnotationDictionary[PdfNames.Rect] = new PdfCosArray(new double[] { 0, 0, 1, 1 });
			this.AnnotationDictionary[PdfNames.L] = new PdfCosArray(new double[] { 0, 0, 1, 1 });
			this.annotationType = PdfAnnotationType.Line;
			this.CreateAppearance();
		}

    /// <summary>
    /// Wraps a dictionary that already exists. Its appearance is not regenerated here, so any AP it
    /// carries stays until a property setter runs.
    /// </summary>
    internal PdfLineAnnotation(PdfCosDictionary dictionary)
      :base(dictionary)
		{
			this.annotationType = PdfAnnotationType.Line;
		}

		/// <summary>
		/// Gets or sets the line interior color.
		/// </summary>
		public PdfColor InteriorColor
		{
			get
			{
				PdfColor result = null;
				PdfCosArray color = this.AnnotationDictionary[PdfNames.IC] as PdfCosArray;

				if(color != null)
				{
					// The array length picks the colour type: 1 gives gray, 3 gives RGB and 4
					// gives CMYK. Any other length, or a missing IC entry, yields null.
					double[] vertices = color.CheckImage();

					switch (vertices.Length)
					{
						case 1:
							result = new PdfGrayColor(vertices[0]);
							break;
						case 3:
							// RGB components are scaled from 0..1 to a byte with rounding, so 0.5
							// becomes (byte)(127.5 + 0.5) = 128.
							result = new PdfRgbColor((byte)(255 * vertices[0] + 0.5f),
								(byte)(255 * vertices[1] + 0.5f), (byte)(255 * vertices[2] + 0.5f));
							break;
						case 4:
							result = new PdfCmykColor(vertices[0], vertices[1], vertices[2], vertices[3]);
							break;
					}
				}

				return result;
			}
			set
			{
				// Only a changed value is written, which avoids rebuilding the appearance stream
				// needlessly.
				if(this.InteriorColor != value)
				{
					if(value != null)
					{
						// Only Gray, RGB and CMYK colours can be stored, because the getter can
						// only rebuild those from the component count.
						if(!(value.ColorSpace.Type == PdfColorSpaceType.Gray
							|| value.ColorSpace.Type == PdfColorSpaceType.Rgb
							|| value.ColorSpace.Type == PdfColorSpaceType.Cmyk))
						{
							throw new ArgumentOutOfRangeException("InteriorColor", "InteriorColor must be Gray, RGB or CMYK.");
						}

						double[] vertices = value.Components;
						this.AnnotationDictionary[PdfNames.IC] = new PdfCosArray(vertices);
					}
					else
					{
						// Storing null under IC clears the interior colour. The getter then
						// returns null, and CreateAppearance writes no fill colour.
						this.AnnotationDictionary[PdfNames.IC] = null;
					}

					this.CreateAppearance();
				}
			}
		}

    /// <summary>
    /// Gets or sets line color.
    /// </summary>
    public PdfColor LineColor
    {
      get
      {
        PdfColor result = null;
        PdfCosArray color = this.AnnotationDictionary[PdfNames.C] as PdfCosArray;
				
				if(color != null)
				{
					// Decoded the same way as InteriorColor: 1, 3 or 4 components map to gray, RGB
					// or CMYK, and anything else gives null.
					double[] vertices = color.CheckImage();

					switch (vertices.Length)
					{
						case 1:
              result = new PdfGrayColor(vertices[0]);
							break;
						case 3:
							result = new PdfRgbColor((byte)(255 * vertices[0] + 0.5f),
								(byte)(255 * vertices[1] + 0.5f), (byte)(255 * vertices[2] + 0.5f));
							break;
						case 4:
							result = new PdfCmykColor(vertices[0], vertices[1], vertices[2], vertices[3]);
							break;
					}
				}
				
				return result;
      }
      set
      {
				// Unlike InteriorColor, this setter has no equality check, so every assignment
				// rebuilds the appearance.
				if(value != null)
				{
					if(!(value.ColorSpace.Type == PdfColorSpaceType.Gray
						|| value.ColorSpace.Type == PdfColorSpaceType.Rgb
						|| value.ColorSpace.Type == PdfColorSpaceType.Cmyk))
					{
						throw new ArgumentOutOfRangeException("LineColor", "LineColor must be Gray, RGB or CMYK.");
					}

					double[] vertices = value.Components;
					this.AnnotationDictionary[PdfNames.C] = new PdfCosArray(vertices);
				}
				else
				{
					this.AnnotationDictionary[PdfNames.C] = null;
				}

				this.CreateAppearance();
      }
    }

		/// <summary>
		/// Gets or sets the border line width.
		/// </summary>
		public double LineWidth
		{
			get
			{
				// A width of 1 is used when the annotation has no BS dictionary.
				double d = 1;
				PdfCosDictionary bs = this.AnnotationDictionary[PdfNames.BS] as PdfCosDictionary;

				if(bs != null)
				{
					d = bs.AttachTemplate("/W", 1);
				}

				return d;
			}
			set
			{
				// Zero is allowed. CreateAppearance then writes no width and no stroke colour.
				if(value < 0)
					throw new ArgumentOutOfRangeException("BorderWidth");

				if(value != this.LineWidth)
				{
					PdfCosDictionary bs = this.AnnotationDictionary[PdfNames.BS] as PdfCosDictionary;

					if(bs == null)
					{
						// The BS dictionary is created on first use and stored in the annotation
						// before W is written into it.
						bs = new PdfCosDictionary();
						this.AnnotationDictionary[PdfNames.BS] = bs;
						bs[PdfNames.S] = PdfNames.S;
					}

					bs[PdfNames.W] = new PdfCosNumber(value);

					PdfCosArray pathVertices = this.AnnotationDictionary[PdfNames.L] as PdfCosArray;

					if(pathVertices != null)
					{
						if(pathVertices.Length == 4)
						{
							double x1, y1, x2, y2;

							x1 = pathVertices.GetElementAsNumber(0);
							y1 = pathVertices.GetElementAsNumber(1);
							x2 = pathVertices.GetElementAsNumber(2);
							y2 = pathVertices.GetElementAsNumber(3);

							// LineWidth is read back after W is stored, so the margin uses the new
							// width. For example, a line from (10,20) to (110,60) with width 2
							// gets Rect [0 10 120 70].
							double borderWidth = this.LineWidth;

							this.AnnotationDictionary[PdfNames.Rect] = new PdfCosArray(new double[] {
								Math.Min(x1, x2) - (borderWidth * 5),
								Math.Min(y1, y2) - (borderWidth * 5),
								Math.Max(x1, x2) + (borderWidth * 5),
								Math.Max(y1, y2) + (borderWidth * 5) });
						}
					}

					this.CreateAppearance();
				}
			}
		}

		/// <summary>
		/// Gets or sets the starting line symbol.
		/// </summary>
		public PdfLineEndSymbol StartLineSymbol
		{
			get
			{
				PdfLineEndSymbol les = PdfLineEndSymbol.None;
				// The start symbol is the first name in LE. A missing LE, or a name not listed
				// here, yields None.
				PdfCosArray le = this.AnnotationDictionary.CheckDirectory("/LE", null);

				if(le != null)
				{
					string s = (le[0] as PdfCosName).Value;

					if(s == "/None")
						les = PdfLineEndSymbol.None;
					else if(s == "/Circle")
						les = PdfLineEndSymbol.Circle;
					else if(s == "/ClosedArrow")
						les = PdfLineEndSymbol.ClosedArrow;
					else if(s == "/OpenArrow")
						les = PdfLineEndSymbol.OpenArrow;
				}

				return les;
			}
			set
			{
				if(value != this.StartLineSymbol)
				{
					PdfCosArray le = this.AnnotationDictionary[PdfNames.LE] as PdfCosArray;

					if(le == null)
					{
						// When LE is absent, it is created with both ends set to /None so that
						// index 0 and index 1 both exist. This means setting one end leaves the
						// other as None.
						le = new PdfCosArray();
						le.Add(new PdfCosName("/None"));
						le.Add(new PdfCosName("/None"));
						this.AnnotationDictionary[PdfNames.LE] = le;
					}

					// The PDF name is built from the enum member name, for example ClosedArrow
					// becomes /ClosedArrow. This matches the strings the getter compares against.
					le[0] = new PdfCosName("/" + value.ToString());
					this.CreateAppearance();
				}
			}
		}

		/// <summary>
		/// Gets or sets the ending line symbol.
		/// </summary>
		public PdfLineEndSymbol EndLineSymbol
		{
			get
			{
				PdfLineEndSymbol le = PdfLineEndSymbol.None;
				PdfCosArray les = this.AnnotationDictionary.CheckDirectory("/LE", null);

				if(les != null)
				{
					// The end symbol is the second LE entry, decoded with the same name table as
					// StartLineSymbol.
					string s = (les[1] as PdfCosName).Value;

					if(s == "/None")
						le = PdfLineEndSymbol.None;
					else if(s == "/Circle")
						le = PdfLineEndSymbol.Circle;
					else if(s == "/ClosedArrow")
						le = PdfLineEndSymbol.ClosedArrow;
					else if(s == "/OpenArrow")
						le = PdfLineEndSymbol.OpenArrow;
				}

				return le;
			}
			set
			{
				if(value != this.EndLineSymbol)
				{
					PdfCosArray le = this.AnnotationDictionary[PdfNames.LE] as PdfCosArray;

					if(le == null)
					{
						le = new PdfCosArray();
						le.Add(new PdfCosName("/None"));
						le.Add(new PdfCosName("/None"));
						this.AnnotationDictionary[PdfNames.LE] = le;
					}

					le[1] = new PdfCosName("/" + value.ToString());
					this.CreateAppearance();
				}
			}
		}

		/// <summary>
		/// VisualRectangle property cannot be set for line annotations, use the StartPoint / EndPoint properties instead.
		/// </summary>
		public override PdfVisualRectangle VisualRectangle
		{
			get
			{
				return base.VisualRectangle;
			}
			// Rect is always recomputed from L and the line width, so a directly assigned
			// rectangle would be overwritten on the next point or width change.
			set
			{
				throw new InvalidOperationException("VisualRectangle property cannot be set for line annotations, use the StartPoint / EndPoint properties instead.");
			}
		}

		/// <summary>
		/// Gets or sets the line Start Point.
		/// </summary>
		public PdfPoint StartPoint
		{
			get
			{
				PdfPoint point = null;
				// Returns null when L is missing or does not hold exactly four numbers. On a page,
				// the stored point is converted to visual coordinates; off a page, the raw L
				// values are returned.
				PdfCosArray pathVertices = this.AnnotationDictionary[PdfNames.L] as PdfCosArray;

				if(pathVertices != null)
				{
					if(pathVertices.Length == 4)
					{
						point = new PdfPoint();
						point.X = pathVertices.GetElementAsNumber(0);
						point.Y = pathVertices.GetElementAsNumber(1);

						if(this.Page != null)
						{
							point = PdfPageHelper.ConvertStandardPointToVisual(point, Page);
						}
					}
				}

				return point;
			}
			set
			{
				// A page is required because the visual point must be converted to standard
				// coordinates through that page.
				if(this.Page == null)
				{
					throw new ArgumentException("The annotation must be added to a page before setting the StartPoint property.");
				}
				if(value == null)
				{
					throw new ArgumentNullException("StartPoint");
				}

				PdfCosArray pathVertices = this.AnnotationDictionary[PdfNames.L] as PdfCosArray;

				// A missing or malformed L is replaced with the default 0 0 1 1 line, so the
				// untouched end falls back to (1,1).
				if(pathVertices == null || pathVertices.Length != 4)
				{
					pathVertices = new PdfCosArray();
					pathVertices.Add(new PdfCosNumber(0));
					pathVertices.Add(new PdfCosNumber(0));
					pathVertices.Add(new PdfCosNumber(1));
					pathVertices.Add(new PdfCosNumber(1));
					this.AnnotationDictionary[PdfNames.L] = pathVertices;
				}

				value = PdfPageHelper.ConvertVisualPointToStandard(value, this.Page);

				pathVertices[0] = new PdfCosNumber(value.X);
				pathVertices[1] = new PdfCosNumber(value.Y);

				// The other end is taken from the stored L entries, which are already in standard
				// coordinates. Rect is then the box around both ends, widened by five times the
				// line width on every side.
				double x = pathVertices.GetElementAsNumber(2);
				double y = pathVertices.GetElementAsNumber(3);

				double borderWidth = this.LineWidth;

				this.AnnotationDictionary[PdfNames.Rect] = new PdfCosArray(new double[] {
					Math.Min(value.X, x) - (borderWidth * 5),
					Math.Min(value.Y, y) - (borderWidth * 5),
					Math.Max(value.X, x) + (borderWidth * 5),
					Math.Max(value.Y, y) + (borderWidth * 5) });
				this.CreateAppearance();
			}
		}

		/// <summary>
		/// Gets or sets the line End Point.
		/// </summary>
		public PdfPoint EndPoint
		{
			get
			{
				PdfPoint point = null;
				// Mirrors StartPoint but uses L entries 2 and 3.
				PdfCosArray pathVertices = this.AnnotationDictionary[PdfNames.L] as PdfCosArray;

				if(pathVertices != null)
				{
					if(pathVertices.Length == 4)
					{
						point = new PdfPoint();
						point.X = pathVertices.GetElementAsNumber(2);
						point.Y = pathVertices.GetElementAsNumber(3);

						if(this.Page != null)
						{
							point = PdfPageHelper.ConvertStandardPointToVisual(point, Page);
						}
					}
				}

				return point;
			}
			set
			{
				// The same page and null checks as StartPoint apply, for the same coordinate
				// conversion.
				if(this.Page == null)
				{
					throw new ArgumentException("The annotation must be added to a page before setting the EndPoint property.");
				}
				if(value == null)
				{
					throw new ArgumentNullException("EndPoint");
				}

				PdfCosArray pathVertices = this.AnnotationDictionary[PdfNames.L] as PdfCosArray;

				if(pathVertices == null || pathVertices.Length != 4)
				{
					pathVertices = new PdfCosArray();
					pathVertices.Add(new PdfCosNumber(0));
					pathVertices.Add(new PdfCosNumber(0));
					pathVertices.Add(new PdfCosNumber(1));
					pathVertices.Add(new PdfCosNumber(1));
					this.AnnotationDictionary[PdfNames.L] = pathVertices;
				}

				value = PdfPageHelper.ConvertVisualPointToStandard(value, this.Page);

				pathVertices[2] = new PdfCosNumber(value.X);
				pathVertices[3] = new PdfCosNumber(value.Y);

				// The start point is read back from L entries 0 and 1 so that Rect covers both
				// ends after the move.
				double x = pathVertices.GetElementAsNumber(0);
				double y = pathVertices.GetElementAsNumber(1);

				double borderWidth = this.LineWidth;

				this.AnnotationDictionary[PdfNames.Rect] = new PdfCosArray(new double[] {
					Math.Min(value.X, x) - (borderWidth * 5),
					Math.Min(value.Y, y) - (borderWidth * 5),
					Math.Max(value.X, x) + (borderWidth * 5),
					Math.Max(value.Y, y) + (borderWidth * 5) });
				this.CreateAppearance();
			}
		}

		/// <summary>
		/// Builds a form XObject whose BBox matches the annotation rectangle, writes the drawing
		/// commands, Flate-compresses them and installs the stream as the normal appearance (AP
		/// /N).
		/// </summary>
		internal override void CreateAppearance()
		{
			PdfCosStream stream = new PdfCosStream();
			stream[PdfNames.Type] = PdfNames.XObject;
			stream[PdfNames.Subtype] = PdfNames.Form;
			stream[PdfNames.FormType] = new PdfCosNumber(1);

			PdfCosArray procSet = new PdfCosArray();
			procSet.Add(PdfNames.PDF);

			PdfCosDictionary resources = new PdfCosDictionary();
			resources[PdfNames.ProcSet] = procSet;

			string opacity = "";

			// An opacity in the range [0,1) adds an ExtGState resource named /Opacity, which sets
			// both stroke and fill alpha. Its gs operator is written first, so it applies to
			// everything drawn after it.
			if(this.Opacity < 1 && this.Opacity >= 0)
			{
				PdfCosDictionaryContainer opacityDictionary = new PdfCosDictionaryContainer();
				opacityDictionary[PdfNames.Type] = PdfNames.ExtGState;
				opacityDictionary[PdfNames.CA] = new PdfCosNumber(this.Opacity);
				opacityDictionary[PdfNames.ca] = new PdfCosNumber(this.Opacity);

				PdfCosDictionary extGStateDictionary = new PdfCosDictionary();
				extGStateDictionary["/Opacity"] = opacityDictionary;
				resources[PdfNames.ExtGState] = extGStateDictionary;

				opacity = "/Opacity gs\r\n";
			}

			stream[PdfNames.Resources] = resources;				
			stream.InternalStream = new PdfBlockStream();
			PdfTokenWriter.WriteString(stream.InternalStream, opacity);

			PdfStandardRectangle vr = this.AnnotationRectangle;
			double width = vr.Width;
			double height = vr.Height;
			int rotation = this.Rotation;

			// For quarter turns, width and height are swapped and a scaling cm is written. For a
			// 200x100 rectangle this gives width 100, height 200, scaleW 2 and scaleH 0.5, so the
			// stream gets "0.5 0 0 2 0 0 cm".
			if(rotation == 90 || rotation == -90 || rotation == 270 || rotation == -270)
			{
				width = vr.Height;
				height = vr.Width;
				double scaleW = vr.Width / width;
				double scaleH = vr.Height / height;
				PdfTokenWriter.WriteNumbers((Stream)stream.InternalStream, new double[] {scaleH, 0, 0, scaleW});
				PdfTokenWriter.WriteString(stream.InternalStream, "0 0 cm\n");
			}

			double[] bbox = new double[] { 0, 0, width, height};
			stream[PdfNames.BBox] = new PdfCosArray(bbox);

			// The Matrix is derived from the (possibly swapped) bbox and the rotation angle.
			double[] matrix = ContentStreamWriter.PageRotationMatrix(bbox, rotation);
			stream[PdfNames.Matrix] = new PdfCosArray(matrix);

			double lineWidth = this.LineWidth;
			// The operator index counts what is drawn: 2 for a visible line colour, plus 1 for an
			// interior colour. This gives f (fill only), S (stroke only) or B (fill and stroke),
			// and 0 selects the empty string.
			string[] operators = new string[] { "", "f", "S", "B" };

			int opIndex = 0;
			if(this.LineColor != null && lineWidth > 0)
			{
				// The line colour goes into the shared doubleBuffer and is written with the flag
				// set. The interior colour below is written with the flag cleared.
				int colorLength = this.LineColor.GetComponents(doubleBuffer, 0);
				PdfTokenWriter.WriteDeviceColor(stream.InternalStream, doubleBuffer, 0, colorLength, true);
				opIndex = 2;
			}

			if(this.InteriorColor != null)
			{
				int colorLength = this.InteriorColor.GetComponents(doubleBuffer, 0);
				PdfTokenWriter.WriteDeviceColor(stream.InternalStream, doubleBuffer, 0, colorLength, false);
				opIndex++;
			}

			if(lineWidth > 0)
			{
				PdfTokenWriter.WriteNumbers((Stream)stream.InternalStream, new double[] { lineWidth });
				PdfTokenWriter.WriteString(stream.InternalStream, "w\n");
			}

			PdfCosArray pathVertices = this.AnnotationDictionary[PdfNames.L] as PdfCosArray;

			if(pathVertices != null)
			{
				if(pathVertices.Length == 4)
				{
					// L is shifted by the rectangle's lower-left corner, so the drawing is in
					// coordinates relative to the BBox origin.
					PdfPoint startPoint = new PdfPoint(pathVertices.GetElementAsNumber(0) - vr.LLX, pathVertices.GetElementAsNumber(1) - vr.LLY);
					PdfPoint endPoint = new PdfPoint(pathVertices.GetElementAsNumber(2) - vr.LLX, pathVertices.GetElementAsNumber(3) - vr.LLY);

					// The symbols are written first as extra subpaths with no painting operator of
					// their own. They are painted together with the line by the operator after
					// "l". The points they return are where the main segment starts and ends.
					PdfPoint startEnd = this.DrawStartSymbol(stream.InternalStream, startPoint, endPoint);
					PdfPoint endEnd = this.DrawEndSymbol(stream.InternalStream, startPoint, endPoint);

					PdfTokenWriter.WriteNumbers((Stream)stream.InternalStream, new double[] { startEnd.X, startEnd.Y });
					PdfTokenWriter.WriteString(stream.InternalStream, "m\n");

					PdfTokenWriter.WriteNumbers((Stream)stream.InternalStream, new double[] { endEnd.X, endEnd.Y });
					PdfTokenWriter.WriteString(stream.InternalStream, "l " + operators[opIndex] + "\n");
				}
			}

			// The content is compressed, and the Filter entry is set so that readers decode it.
			stream.InternalStream = StreamFilters.FlateEncode((Stream)stream.InternalStream);

			stream[PdfNames.Filter] = PdfNames.FlateDecode;

			PdfCosDictionary appDict = new PdfCosDictionary();
			appDict[PdfNames.N] = stream;
			this.AnnotationDictionary[PdfNames.AP] = appDict;

			this.appearance = new PdfAnnotationAppearance(stream);
		}

		/// <summary>
		/// None returns the start point unchanged. Circle and arrow return the point where the main
		/// line should begin, next to the symbol.
		/// </summary>
		private PdfPoint DrawStartSymbol(Stream output, PdfPoint startPoint, PdfPoint endPoint)
		{
			PdfLineEndSymbol symbol = this.StartLineSymbol;
			PdfPoint lineEnd = null;

			switch(symbol)
			{
				case PdfLineEndSymbol.None:
					lineEnd = startPoint;
					break;
				case PdfLineEndSymbol.Circle:
					lineEnd = this.DrawCircle(output, startPoint, endPoint);
					break;
				case PdfLineEndSymbol.ClosedArrow:
					lineEnd = this.DrawArrow(output, startPoint, endPoint, false);
					break;
				case PdfLineEndSymbol.OpenArrow:
					lineEnd = this.DrawArrow(output, startPoint, endPoint, true);
					break;
			}

			return lineEnd;
		}

		private PdfPoint DrawEndSymbol(Stream output, PdfPoint startPoint, PdfPoint endPoint)
		{
			PdfLineEndSymbol symbol = this.EndLineSymbol;
			PdfPoint lineEnd = null;

			switch(symbol)
			{
				case PdfLineEndSymbol.None:
					lineEnd = endPoint;
					break;
				case PdfLineEndSymbol.Circle:
					// The arguments are swapped so that the symbol sits at the end point and
					// points away from the start.
					lineEnd = this.DrawCircle(output, endPoint, startPoint);
					break;
				case PdfLineEndSymbol.ClosedArrow:
					lineEnd = this.DrawArrow(output, endPoint, startPoint, false);
					break;
				case PdfLineEndSymbol.OpenArrow:
					lineEnd = this.DrawArrow(output, endPoint, startPoint, true);
					break;
			}

			return lineEnd;
		}

		private PdfPoint DrawArrow(Stream output, PdfPoint tip, PdfPoint otherEnd, bool isOpen)
		{
			double lineWidth = this.LineWidth;
			// The arrow length is a third of the line length, capped at five times the width. For
			// a tip at (0,0), the other end at (30,0) and width 1: min(10, 5) = 5 and theta = 0,
			// so the head runs (5,-2.5) to (0,0) to (5,2.5).
			double arrowLength = Math.Min(Math.Sqrt((tip.X - otherEnd.X) * (tip.X - otherEnd.X) + (tip.Y - otherEnd.Y) * (tip.Y - otherEnd.Y)) / 3, lineWidth * 5);
			// The y difference is taken tip minus other, while x is taken other minus tip. The
			// sine is then subtracted in y2, so the base point still lies on the segment toward
			// the other end.
			double theta = Math.Atan2(tip.Y - otherEnd.Y, otherEnd.X - tip.X);

			double x2 = tip.X + arrowLength * Math.Cos(theta);
			double y2 = tip.Y - arrowLength * Math.Sin(theta);

			// The two back corners sit half the arrow length on either side of the base point,
			// perpendicular to the line.
			double x1 = x2 - arrowLength / 2 * Math.Sin(theta);
			double y1 = y2 - arrowLength / 2 * Math.Cos(theta);

			double x3 = x2 + arrowLength / 2 * Math.Sin(theta);
			double y3 = y2 + arrowLength / 2 * Math.Cos(theta);

			PdfTokenWriter.WriteNumbers(output, new double[] { x1, y1 });
			PdfTokenWriter.WriteString(output, "m ");

			PdfTokenWriter.WriteNumbers(output, new double[] { tip.X, tip.Y });
			PdfTokenWriter.WriteString(output, "l ");

			PdfTokenWriter.WriteNumbers(output, new double[] { x3, y3 });
			PdfTokenWriter.WriteString(output, "l ");

			if(!isOpen)
				PdfTokenWriter.WriteString(output, "h ");

			// A closed arrow returns its base midpoint, so the line stops at the head. An open
			// arrow returns the tip, so the line runs all the way to it.
			if(!isOpen)
				return new PdfPoint(x2, y2);
			else
				return tip;
		}

		private PdfPoint DrawCircle(Stream output, PdfPoint center, PdfPoint otherEnd)
		{
			double lineWidth = this.LineWidth;
			// The radius is a third of the line length, capped at three times the width. For a
			// centre at (0,0), the other end at (30,0) and width 2: min(10, 6) = 6, and the
			// returned point is (6,0) on the circle's edge toward the other end.
			double arrowLength = Math.Min(Math.Sqrt((center.X - otherEnd.X) * (center.X - otherEnd.X) + (center.Y - otherEnd.Y) * (center.Y - otherEnd.Y)) / 3, lineWidth * 3);
			double theta = Math.Atan2(center.Y - otherEnd.Y, otherEnd.X - center.X);
			double x2 = center.X + arrowLength * Math.Cos(theta);
			double y2 = center.Y - arrowLength * Math.Sin(theta);

			// This is the control-point factor for approximating a quarter circle with one cubic
			// Bézier curve. Four such curves, starting at the rightmost point and running
			// counterclockwise, form the full circle.
			const double kappa = 0.5522999763488770F;

			PdfTokenWriter.WriteNumbers(output, new double[] {center.X + arrowLength, center.Y});
			PdfTokenWriter.WriteString(output, "m\n");
			PdfTokenWriter.WriteNumbers(output, new double[] {center.X + arrowLength, center.Y + arrowLength * kappa,
																center.X + arrowLength * kappa, center.Y + arrowLength,
																center.X, center.Y + arrowLength});
			PdfTokenWriter.WriteString(output, "c\n");
			PdfTokenWriter.WriteNumbers(output, new double[] {center.X - arrowLength * kappa, center.Y + arrowLength,
																center.X - arrowLength, center.Y + arrowLength * kappa,
																center.X - arrowLength, center.Y});
			PdfTokenWriter.WriteString(output, "c\n");
			PdfTokenWriter.WriteNumbers(output, new double[] {center.X - arrowLength, center.Y - arrowLength * kappa,
																center.X - arrowLength * kappa, center.Y - arrowLength,
																center.X, center.Y - arrowLength});
			PdfTokenWriter.WriteString(output, "c\n");
			PdfTokenWriter.WriteNumbers(output, new double[] {center.X + arrowLength * kappa, center.Y - arrowLength,
																center.X + arrowLength, center.Y - arrowLength * kappa,
																center.X + arrowLength, center.Y});
			PdfTokenWriter.WriteString(output, "c\n");

			return new PdfPoint(x2, y2);
		}
	}
}
