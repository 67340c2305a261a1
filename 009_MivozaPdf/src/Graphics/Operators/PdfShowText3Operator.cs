/*
 * Writes a text-showing operator with one string operand, written as a literal from its raw bytes
 * or else its text encoded by PdfStringHelper, then the base class output. A null Text writes
 * nothing, not even the operator.
 */
using System.IO;
using Mivoza.Pdf.Core.Cos;
using Mivoza.Pdf.NetStandard;

namespace Mivoza.Pdf.Graphics.Operators
{
	public class PdfShowText3Operator : PdfContentStreamOperator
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

		public PdfShowText3Operator()
			: base(PdfContentStreamOperatorType.ShowText3)
		{
		}

		public PdfShowText3Operator(PdfCosString text)
			: base(PdfContentStreamOperatorType.ShowText3)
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
