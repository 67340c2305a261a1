/*
 * Writes a text-showing operator whose single operand is an array mixing strings and numbers.
 */
using System;
using System.IO;
using Mivoza.Pdf.Core.Cos;
using Mivoza.Pdf.NetStandard;

namespace Mivoza.Pdf.Graphics.Operators
{
	public class PdfShowText2Operator : PdfContentStreamOperator
	{
		private PdfCosArray textArray;

		public PdfCosArray Text
		{
			get
			{
				return textArray;
			}
			set
			{
				textArray = value;
			}
		}

		public PdfShowText2Operator()
			: base(PdfContentStreamOperatorType.ShowText2)
		{
		}

		public PdfShowText2Operator(PdfCosArray text)
			: base(PdfContentStreamOperatorType.ShowText2)
		{
			textArray = text;
		}

		/// <summary>
		/// A null Text writes nothing at all. Numbers are written as numbers, and strings as
		/// literals from their raw bytes or else their encoded text. Elements of other types are
		/// dropped, and bytes 91 and 93 are the ASCII brackets around the array.
		/// </summary>
		internal override void WriteTo(Stream stream)
		{
			if (textArray != null)
			{
				stream.WriteByte(91);
				for (int i = 0; i < textArray.Length; i++)
				{
					if (textArray[i].Type == PdfCosObjectType.Number)
					{
						PdfTokenWriter.WriteNumbers(stream, new double[1] { (textArray[i] as PdfCosNumber).Value });
						continue;
					}
					if (textArray[i].Type != PdfCosObjectType.String)
					{
						continue;
					}
					PdfCosString pdfCosString = textArray[i] as PdfCosString;
					byte[] array = ((pdfCosString.BinaryValue == null) ? PdfStringHelper.EncodeTextString(pdfCosString.Value) : pdfCosString.BinaryValue);
					pdfCosString.WriteLiteral(stream, array);
				}
				stream.WriteByte(93);
				base.WriteTo(stream);
			}
		}
	}
}
