/*
 * Writes a text-showing operator that carries word spacing and character spacing with its string.
 * WriteTo emits the two spacing numbers, then the string as a literal from its raw bytes or else
 * its encoded text, then the base class output.
 */
using System.IO;
using Mivoza.Pdf.Core.Cos;
using Mivoza.Pdf.NetStandard;

namespace Mivoza.Pdf.Graphics.Operators
{
	public class PdfShowText4Operator : PdfContentStreamOperator
	{
		private PdfCosString textValue;

		private double wordSpacingValue;

		private double characterSpacingValue;

		public PdfCosString Text
		{
			get
			{
				return textValue;
			}
			set
			{
				textValue = value;
			}
		}

		public double WordSpacing
		{
			get
			{
				return wordSpacingValue;
			}
			set
			{
				wordSpacingValue = value;
			}
		}

		public double CharacterSpacing
		{
			get
			{
				return characterSpacingValue;
			}
			set
			{
				characterSpacingValue = value;
			}
		}

		public PdfShowText4Operator()
			: base(PdfContentStreamOperatorType.ShowText4)
		{
		}

		public PdfShowText4Operator(PdfCosString text, double wordSpacing, double characterSpacing)
			: base(PdfContentStreamOperatorType.ShowText4)
		{
			textValue = text;
			wordSpacingValue = wordSpacing;
			characterSpacingValue = characterSpacing;
		}

		internal override void WriteTo(Stream stream)
		{
			// A null Text suppresses the whole operator, including the spacing values.
			if (textValue != null)
			{
				PdfTokenWriter.WriteNumbers(stream, new double[2] { wordSpacingValue, characterSpacingValue });
				byte[] array = ((textValue.BinaryValue == null) ? PdfStringHelper.EncodeTextString(textValue.Value) : textValue.BinaryValue);
				textValue.WriteLiteral(stream, array);
				base.WriteTo(stream);
			}
		}
	}
}
