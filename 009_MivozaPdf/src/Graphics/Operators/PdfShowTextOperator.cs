/*
 * Writes a text-showing operator with one string operand. The literal comes from the string's raw
 * bytes when set, otherwise from its encoded text, followed by the base class output. A null Text
 * writes nothing.
 */
using System.IO;
using Mivoza.Pdf.Core.Cos;
using Mivoza.Pdf.NetStandard;

namespace Mivoza.Pdf.Graphics.Operators
{
	public class PdfShowTextOperator : PdfContentStreamOperator
	{
		private PdfCosString textValue;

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

		public PdfShowTextOperator()
			: base(PdfContentStreamOperatorType.ShowText)
		{
		}

		public PdfShowTextOperator(PdfCosString text)
			: base(PdfContentStreamOperatorType.ShowText)
		{
			textValue = text;
		}

		internal override void WriteTo(Stream stream)
		{
			if (textValue != null)
			{
				byte[] array = ((textValue.BinaryValue == null) ? PdfStringHelper.EncodeTextString(textValue.Value) : textValue.BinaryValue);
				textValue.WriteLiteral(stream, array);
				base.WriteTo(stream);
			}
		}
	}
}
