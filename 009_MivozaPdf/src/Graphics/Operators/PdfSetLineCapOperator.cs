/*
 * Writes the line cap operator, whose single operand is a PdfLineCap value written as an integer.
 */
using System.IO;
using Mivoza.Pdf.NetStandard;

namespace Mivoza.Pdf.Graphics.Operators
{
	public class PdfSetLineCapOperator : PdfContentStreamOperator
	{
		private PdfLineCap lineCap;

		public PdfSetLineCapOperator() : base(PdfContentStreamOperatorType.SetLineCap)
		{
		}

		public PdfSetLineCapOperator(PdfLineCap lineCap) : base(PdfContentStreamOperatorType.SetLineCap)
		{
			LineCap = lineCap;
		}

		public PdfLineCap LineCap {
			get {
				return lineCap;
			}
			set {
				lineCap = value;
			}
		}

		/// <summary>
		/// The enum's underlying integer value is written as given, with no range check. A
		/// default-constructed instance writes the enum's zero value.
		/// </summary>
		internal override void WriteTo(Stream output)
		{
			// Write the line Cap
			PdfTokenWriter.WriteInteger(output, new long[] { (int)lineCap });

			// Write this operator
			base.WriteTo(output);
		}
	}
}
