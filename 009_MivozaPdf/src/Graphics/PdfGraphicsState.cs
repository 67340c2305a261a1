using System;
using Mivoza.Pdf.Content;
using System.ComponentModel;
using Mivoza.Pdf.Core.Cos;
using Mivoza.Pdf.NetStandard;
using System.IO;
using Mivoza.Pdf.Graphics.Text;

namespace Mivoza.Pdf.Graphics
{
	/// <summary>
	/// Represents a graphics state of the PDF content stream.
	/// </summary>	 
	[EditorBrowsable(EditorBrowsableState.Never)]
	public class PdfGraphicsState
	{
		/// <summary>
		/// The reference is shared with the source state by the copy constructor, not duplicated.
		/// </summary>
		internal PdfPathVisualObject FindConnection
		{
			get { return pathVisualObject; }
			set { pathVisualObject = value; }
		}

		internal string FindPciture
		{
			get { return pictureID; }
			set { pictureID = value; }
		}

		#region constructors

		/// <summary>
		/// Creates instance of the <see cref="PdfGraphicsState"/> class.
		/// </summary>
		public PdfGraphicsState()
		{
			// These defaults follow the PDF initial graphics state: DeviceGray black, full
			// opacity, width 1, flat caps, miter joins, miter limit 10.
			strokeColorSpace = new PdfGrayColorSpace();
			strokeColorSpaceID = "/DeviceGray";

			strokePatternColorID = string.Empty;
			strokeColor = new double[] { 0 };

			fillColorSpace = new PdfGrayColorSpace();
			fillColorSpaceID = "/DeviceGray";

			fillPatternColorID = string.Empty;
			fillColor = new double[] { 0 };

			strokeAlpha = 1;
			fillAlpha = 1;

			lineWidth = 1;
			lineCap = PdfLineCap.Flat;
			lineJoin = PdfLineJoin.Miter;

			dashPhase = 0;
			// A null dash pattern stands for a solid line; WriteChanges passes it through
			// unchanged.
			dashPattern = null;

			miterLimit = 10;

			ctm = new PdfMatrix();

			tm = new PdfMatrix();
			tlm = new PdfMatrix();
			characterSpacing = 0;
			wordSpacing = 0;
			// Horizontal scaling is kept as a factor, so 1 here means unscaled rather than 100.
			horizontalScaling = 1;
			textLeading = 0;
			textRenderingMode = PdfTextRenderingMode.FillText;
			textRise = 0;
			clipDepth = 0;
			blendMode = PdfBlendMode.Normal;

			pictureID = string.Empty;
			pathVisualObject = null;
		}

		/// <summary>
		/// Creates instance of the <see cref="PdfGraphicsState"/> class.
		/// </summary>
		public PdfGraphicsState(PdfGraphicsState source)
		{
			// Colour spaces, the font dictionary and the path visual object are assigned as they
			// are and so are shared between the two states. Colour and dash arrays are cloned and
			// matrices are rebuilt, so edits to those in one state do not reach the other.
			strokeColorSpace = source.StrokeColorSpace;
			strokeColorSpaceID = source.StrokeColorSpaceID;

			strokePatternColorID = source.StrokePatternColorID;
			// A null array in the source stays null here instead of taking the default.
			if (source.StrokeColor != null)
			{
				strokeColor = (double[])source.StrokeColor.Clone();
			}

			fillColorSpace = source.FillColorSpace;
			fillColorSpaceID = source.FillColorSpaceID;

			fillPatternColorID = source.FillPatternColorID;
			if (source.FillColor != null)
			{
				fillColor = (double[])source.FillColor.Clone();
			}

			strokeAlpha = source.StrokeAlpha;
			fillAlpha = source.FillAlpha;

			lineWidth = source.LineWidth;
			lineCap = source.LineCap;
			lineJoin = source.LineJoin;

			dashPhase = source.DashPhase;
			if (source.DashPattern != null)
			{
				dashPattern = (double[])source.DashPattern.Clone();
			}

			miterLimit = source.MiterLimit;

			ctm = new PdfMatrix(source.CTM);

			tm = new PdfMatrix(source.Tm);
			tlm = new PdfMatrix(source.Tlm);
			characterSpacing = source.CharacterSpacing;
			wordSpacing = source.WordSpacing;
			horizontalScaling = source.HorizontalScaling;
			textLeading = source.TextLeading;
			textRenderingMode = source.TextRenderingMode;
			textRise = source.TextRise;
			fontSize = source.FontSize;
			fontDictionaryID = source.FontDictionaryID;
			fontDictionary = source.FontDictionary;
			clipDepth = source.ClipDepth;
			blendMode = source.BlendMode;

			pictureID = source.FindPciture;
			pathVisualObject = source.pathVisualObject; 
		}

		#endregion

		/// <summary>
		/// Gets or sets a stroke color.
		/// </summary>
		public virtual double[] StrokeColor
		{
			get { return strokeColor; }
			set { strokeColor = value; }
		}

		/// <summary>
		/// Gets or sets a color space 
		/// that is used to interpret values of the stroke color.
		/// </summary>
		public PdfColorSpace StrokeColorSpace
		{
			get { return strokeColorSpace; }
			set { strokeColorSpace = value; }
		}

		/// <summary>
		/// Gets or sets a name of the stroke pattern color space.
		/// </summary>
		public string StrokePatternColorID
		{
			get { return strokePatternColorID; }
			set { strokePatternColorID = value; }
		}

		/// <summary>
		/// Gets or sets a name of the stroke color space.
		/// </summary>
		public string StrokeColorSpaceID
		{
			get { return strokeColorSpaceID; }
			set { strokeColorSpaceID = value; }
		}

		/// <summary>
		/// Gets or sets a fill color.
		/// </summary>
		public virtual double[] FillColor
		{
			get { return fillColor; }
			set { fillColor = value; }
		}

		/// <summary>
		/// Gets or sets a color space 
		/// that is used to interpret values of the fill color.
		/// </summary>
		public PdfColorSpace FillColorSpace
		{
			get { return fillColorSpace; }
			set { fillColorSpace = value; }
		}

		/// <summary>
		/// Gets or sets a name of the fill pattern color space.
		/// </summary>
		public string FillPatternColorID
		{
			get { return fillPatternColorID; }
			set { fillPatternColorID = value; }
		}

		/// <summary>
		/// Gets or sets a name of the fill color space.
		/// </summary>
		public string FillColorSpaceID
		{
			get { return fillColorSpaceID; }
			set { fillColorSpaceID = value; }
		}

		/// <summary>
		/// Gets or sets a line width.
		/// </summary>
		public double LineWidth
		{
			get { return lineWidth; }
			set { lineWidth = value; }
		}

		/// <summary>
		/// Gets or sets a miter limit.
		/// </summary>
		public double MiterLimit
		{
			get { return miterLimit; }
			set { miterLimit = value; }
		}

		/// <summary>
		/// Gets or sets a line cap.
		/// </summary>
		public PdfLineCap LineCap
		{
			get { return lineCap; }
			set { lineCap = value; }
		}

		/// <summary>
		/// Gets or sets a line join.
		/// </summary>
		public PdfLineJoin LineJoin
		{
			get { return lineJoin; }
			set { lineJoin = value; }
		}

		/// <summary>
		/// Gets or sets a blend mode.
		/// </summary>
		public PdfBlendMode BlendMode
		{
			get { return blendMode; }
			set { blendMode = value; }
		}

		/// <summary>
		/// Gets or sets a stroke alpha.
		/// </summary>
		public double StrokeAlpha
		{
			get { return strokeAlpha; }
			set { strokeAlpha = value; }
		}

		/// <summary>
		/// Gets or sets a fill alpha.
		/// </summary>
		public double FillAlpha
		{
			get { return fillAlpha; }
			set { fillAlpha = value; }
		}
					
		/// <summary>
		/// Gets or sets a dash phase.
		/// </summary>
		public double DashPhase
		{
			get { return dashPhase; }
			set { dashPhase = value; }
		}
				
		/// <summary>
		/// Gets or sets a dash pattern.
		/// </summary>
		public double[] DashPattern
		{
			get { return dashPattern; }
			set { dashPattern = value; }
		}

		/// <summary>
		/// Gets or sets a current transformation matrix.
		/// </summary>
		public PdfMatrix CTM
		{
			get { return ctm; }
			set { ctm = value; }
		}

		/// <summary>
		/// Gets or sets a font dictionary.
		/// </summary>
		public PdfCosDictionary FontDictionary
		{
			get { return fontDictionary; }
			set { fontDictionary = value; }
		}

		/// <summary>
		/// Gets or sets a font size.
		/// </summary>
		public double FontSize
		{
			get { return fontSize; }
			set { fontSize = value; }
		}

		/// <summary>
		/// Gets or sets a name of the font dictionary.
		/// </summary>
		public string FontDictionaryID
		{
			get { return fontDictionaryID; }
			set { fontDictionaryID = value; }
		}

		/// <summary>
		/// Gets or sets a text matrix.
		/// </summary>
		public PdfMatrix Tm
		{
			get { return tm; }
			set { tm = value; }
		}

		/// <summary>
		/// Gets or sets a text line matrix.
		/// </summary>
		public PdfMatrix Tlm
		{
			get { return tlm; }
			set { tlm = value; }
		}

		/// <summary>
		/// Gets or sets a character spacing.
		/// </summary>
		public double CharacterSpacing
		{
			get { return characterSpacing; }
			set { characterSpacing = value; }
		}

		/// <summary>
		/// Gets or sets a word spacing.
		/// </summary>
		public double WordSpacing
		{
			get { return wordSpacing; }
			set { wordSpacing = value; }
		}

		/// <summary>
		/// Gets or sets a horizontal scaling.
		/// </summary>
		public double HorizontalScaling
		{
			get { return horizontalScaling; }
			set { horizontalScaling = value; }
		}

		/// <summary>
		/// Gets or sets a text leading.
		/// </summary>
		public double TextLeading
		{
			get { return textLeading; }
			set { textLeading = value; }
		}

		/// <summary>
		/// Gets or sets a text rendering mode.
		/// </summary>
		public PdfTextRenderingMode TextRenderingMode
		{
			get { return textRenderingMode; }
			set { textRenderingMode = value; }
		}

		/// <summary>
		/// Gets or sets a text rise.
		/// </summary>
		public double TextRise
		{
			get { return textRise; }
			set { textRise = value; }
		}

		/// <summary>
		/// Gets or sets a clip depth.
		/// </summary>
		public int ClipDepth
		{
			get { return clipDepth; }
			set { clipDepth = value; }
		}
		
		#region internal methods

		/// <summary>
		/// Writes to the stream only the pen settings that differ from this state, then records
		/// them so the next call compares against them. A null pen writes nothing. Miter limit,
		/// alpha and blend mode are never touched here.
		/// </summary>
		internal void WriteChanges(Stream stream, PdfPen pen, PdfContentStreamContainer container)
		{
			if (pen == null)
			{
				return;
			}

			// A pen without a colour still has its line settings compared below.
			if (pen.Color != null)
			{
				string colorSpaceGenerationStream = string.Empty;
				string patternID = null;

				double[] patternPaintColor = null;

				if (pen.Color.ColorSpace.Type == PdfColorSpaceType.Pattern)
				{
					PdfPattern pattern = (pen.Color.ColorSpace as PdfPatternColorSpace).Pattern;
					if (pattern is PdfUncoloredTilingPattern)
					{
						// For an uncolored tiling pattern the pen must be a PdfPatternPen; any
						// other pen type leaves patternPen null and fails on the next line.
						PdfPatternPen patternPen = pen as PdfPatternPen;

						if (patternPen.UncoloredPatternPaintColor == null)
						{
							throw new ArgumentException("The pattern pen uses an uncolored pattern but it does not specify a color for painting the pattern.");
						}

						patternPaintColor = patternPen.UncoloredPatternPaintColor.Components;
						string baseColorSpaceGenerationStream = container.GetColorSpaceName(patternPen.UncoloredPatternPaintColor.ColorSpace);
						// The base colour space name is obtained first so it can be stored at
						// index 1 of the pattern space's CosArray. This changes the colour
						// space object itself, so every pen or brush sharing it sees the new base.
						colorSpaceGenerationStream = container.GetColorSpaceName(pen.Color.ColorSpace);
						(pen.Color.ColorSpace as PdfPatternColorSpace).CosArray[1] = new PdfCosName(baseColorSpaceGenerationStream);
					}
					else
					{
						// Coloured patterns carry their own colours, so the plain /Pattern name is
						// used with no base space.
						colorSpaceGenerationStream = "/Pattern";
					}
					patternID = container.GetPatternName(pattern);
				}
				else
				{
					colorSpaceGenerationStream = container.GetColorSpaceName(pen.Color.ColorSpace);
				}

				// When HasComponents accepts the current stroke colour, nothing is written and
				// the tracked colour and space stay as they were.
				if (!pen.Color.HasComponents(strokeColor))
				{
					// The colour space is written only when it differs, so repeated colours in one
					// space emit just the colour values.
					if (!pen.Color.ColorSpace.Equals(strokeColorSpace))
					{
						ContentStreamWriter.SetStrokeColorSpace(stream, colorSpaceGenerationStream);
					}

					// The pen's array is kept as returned, not cloned, unlike the dash pattern
					// below.
					strokeColor = pen.Color.Components;

					strokeColorSpace = pen.Color.ColorSpace;

					// A null patternID means an ordinary colour. Otherwise the pattern name is
					// written with the paint colour for uncolored patterns, or with no components
					// for coloured ones.
					if (patternID == null)
					{
						ContentStreamWriter.SetStrokeColor(stream, strokeColorSpace, strokeColor, 0, strokeColor.Length);
					}
					else
					{
						if (patternPaintColor == null)
						{
							ContentStreamWriter.SetStrokeColorN(stream, strokeColorSpace, patternID, null, 0, 0);
						}
						else
						{
							ContentStreamWriter.SetStrokeColorN(stream, strokeColorSpace, patternID, patternPaintColor, 0, patternPaintColor.Length);
						}
					}
				}
			}

			// Exact double comparison is used: any difference, however small, rewrites the width.
			if (pen.Width != lineWidth)
			{
				lineWidth = pen.Width;
				ContentStreamWriter.SetLineWidth(stream, lineWidth);
			}
			if (pen.LineCap != lineCap)
			{
				lineCap = pen.LineCap;
				ContentStreamWriter.SetLineCap(stream, (int)lineCap);
			}
			if (pen.LineJoin != lineJoin)
			{
				lineJoin = pen.LineJoin;
				ContentStreamWriter.SetLineJoin(stream, (int)lineJoin);
			}
			if (pen.DashOffset != dashPhase || pen.DashPattern != dashPattern)
			{
				dashPhase = pen.DashOffset;
				// The dash array is cloned so later edits to the pen's array cannot change what
				// this state records.
				dashPattern = pen.DashPattern != null ? (double[])pen.DashPattern.Clone() : null;
				ContentStreamWriter.SetDashPattern(stream, dashPattern, dashPhase);
			}
		}

		/// <summary>
		/// The fill counterpart of the pen overload: only colour is tracked, and a null brush or a
		/// brush without a colour writes nothing. For an uncolored pattern the brush must be a
		/// PdfPatternBrush.
		/// </summary>
		internal void WriteChanges(Stream stream, PdfBrush brush, PdfContentStreamContainer container)
		{
			if (brush == null || brush.Color == null)
			{
				return;
			}

			string colorSpaceGenerationStream = string.Empty;
			string patternID = null;

			double[] patternPaintColor = null;

			if (brush.Color.ColorSpace.Type == PdfColorSpaceType.Pattern)
			{
				PdfPattern pattern = (brush.Color.ColorSpace as PdfPatternColorSpace).Pattern;
				if (pattern is PdfUncoloredTilingPattern)
				{
					PdfPatternBrush patternBrush = brush as PdfPatternBrush;

					if (patternBrush.UncoloredPatternPaintColor == null)
					{
						throw new ArgumentException("The pattern brush uses an uncolored pattern but it does not specify a color for painting the pattern.");
					}

					patternPaintColor = patternBrush.UncoloredPatternPaintColor.Components;
					string baseColorSpaceGenerationStream = container.GetColorSpaceName(patternBrush.UncoloredPatternPaintColor.ColorSpace);
					colorSpaceGenerationStream = container.GetColorSpaceName(brush.Color.ColorSpace);
					(brush.Color.ColorSpace as PdfPatternColorSpace).CosArray[1] = new PdfCosName(baseColorSpaceGenerationStream);
				}
				else
				{
					colorSpaceGenerationStream = "/Pattern";
				}
				patternID = container.GetPatternName(pattern);
			}
			else
			{
				colorSpaceGenerationStream = container.GetColorSpaceName(brush.Color.ColorSpace);
			}

			// Both the fill colour and the fill space are left untouched when HasComponents
			// accepts the current fill colour.
			if (!brush.Color.HasComponents(fillColor))
			{
				if (!brush.Color.ColorSpace.Equals(fillColorSpace))
				{
					ContentStreamWriter.SetFillColorSpace(stream, colorSpaceGenerationStream);
				}

				fillColor = brush.Color.Components;

				fillColorSpace = brush.Color.ColorSpace;

				if (patternID == null)
				{
					ContentStreamWriter.SetFillColor(stream, fillColorSpace, fillColor, 0, fillColor.Length);
				}
				else
				{
					if (patternPaintColor == null)
					{
						ContentStreamWriter.SetFillColorN(stream, fillColorSpace, patternID, null, 0, 0);
					}
					else
					{
						ContentStreamWriter.SetFillColorN(stream, fillColorSpace, patternID, patternPaintColor, 0, patternPaintColor.Length);
					}
				}
			}
		}

		/// <summary>
		/// Returns the /BaseFont name without a subset prefix or leading slash, or an empty string
		/// when there is no font dictionary. "/ABCDEF+Helvetica" gives "Helvetica", as does
		/// "/Helvetica".
		/// </summary>
		internal string GetBaseFontName()
		{
			string csFontName = string.Empty; 

			if(fontDictionary != null)
			{
				csFontName = fontDictionary.CleanPath("/BaseFont", string.Empty);
				int subsetDelimIndex = csFontName.IndexOf("+");
				if (subsetDelimIndex >= 0)
				{
					// Cutting after the first "+" also drops the leading slash, so no second trim
					// is needed.
					csFontName = csFontName.Substring(subsetDelimIndex + 1);
				}
				else if (csFontName.StartsWith("/"))
				{
					csFontName = csFontName.Substring(1);
				}
			}

			return csFontName;
		}

		#endregion

		#region private fields

		private Mivoza.Pdf.Content.PdfPathVisualObject pathVisualObject;
		private string pictureID;

		private PdfColorSpace strokeColorSpace;
		private string strokeColorSpaceID;
		private string strokePatternColorID;
		private double[] strokeColor;

		private PdfColorSpace fillColorSpace;
		private string fillColorSpaceID;
		private string fillPatternColorID;
		private double[] fillColor;

		private double strokeAlpha;
		private double fillAlpha;

		private double lineWidth;
		private PdfLineCap lineCap;
		private PdfLineJoin lineJoin;

		private double dashPhase;
		private double[] dashPattern;

		private double miterLimit;

		private PdfMatrix ctm;

		private PdfMatrix tm;
		private PdfMatrix tlm;
		private double characterSpacing;
		private double wordSpacing;
		private double horizontalScaling;
		private double textLeading;
		private PdfTextRenderingMode textRenderingMode;
		private double textRise;
		private double fontSize;
		private string fontDictionaryID;
		private PdfCosDictionary fontDictionary;

		private int clipDepth;
		private PdfBlendMode blendMode;

		#endregion				
	}
}
