/*
 * Writes the operator that selects a font and size. The operands are a font resource name and a
 * size, followed by the operator. When a font object has been assigned through Font, WriteTo also
 * stores that font's dictionary under its name in the container's Resources, so the name resolves.
 */
using System;
using System.IO;
using Mivoza.Pdf.NetStandard;
using Mivoza.Pdf.Core.Cos;
using Mivoza.Pdf.Core;

namespace Mivoza.Pdf.Graphics.Operators
{
	public class PdfSetTextFontAndSizeOperator : PdfContentStreamOperator
	{
		private PdfCosName fontID;
		private double fontSize;
		private bool fontChanged;
		private PdfFont font;

		public PdfSetTextFontAndSizeOperator() : base(PdfContentStreamOperatorType.SetTextFontAndSize)
		{
		}

		public PdfSetTextFontAndSizeOperator(PdfCosName fontID, Double fontSize) : base(PdfContentStreamOperatorType.SetTextFontAndSize)
		{
			this.fontID = fontID;
			this.fontSize = fontSize;
		}

		/// <summary>
		/// The font is assigned to the field directly, so fontChanged stays false. WriteTo will not
		/// register the font unless Font is assigned again.
		/// </summary>
		internal PdfSetTextFontAndSizeOperator(PdfCosName fontID, double fontSize, PdfFont font) : this(fontID, fontSize)
		{
			this.font = font;
		}

		public PdfCosName FontID {
			get => fontID;
			set {
				if (value == null) {
					throw new System.ArgumentNullException("FontID");
				}
				fontID = value;
			}
		}

		public double FontSize {
			get => fontSize;
			set => fontSize = value;
		}

		public PdfFont Font {
			get => font;
			set {
				// Only the last assignment counts. Assigning a font that equals the current one
				// under != resets the flag to false.
				fontChanged = value != font;
				font = value;
			}
		}

		internal override void WriteTo(Stream output)
		{
			if (fontID != null)
			{
                PdfTokenWriter.WriteString(output, fontID.Value);
				output.WriteByte(32);
                // The size is written as given with no range check. For example, a name plus 12
                // produces the name, a space, 12, and then the operator.
                PdfTokenWriter.WriteNumbers(output, new double[] { fontSize });

				// write this operator
				base.WriteTo(output);

				// Write font resources
				if ((fontChanged == true) && (font != null))
				{
					// Without a Context, the operator is emitted but the font is not added to any
					// resource dictionary.
					if (Context != null)
					{
						var resources = Context.ContentStreamContainer[PdfNames.Resources] as PdfCosDictionary;
						if (resources == null)
						{
							resources = new PdfCosDictionary();
							Context.ContentStreamContainer[PdfNames.Resources] = resources;
						}

						var fonts = resources[PdfNames.Font] as PdfCosDictionary;
						if (fonts == null)
						{
							fonts = new PdfCosDictionary();
							resources[PdfNames.Font] = fonts;
						}

						// Resources and its Font subdictionary are created above if they are
						// missing or are not dictionaries. This line overwrites any entry with the
						// same font name.
						fonts[fontID] = font.FontDictionary;
					}
				}
			}
		}
	}
}
