/*
 * Writes the line join operator, whose single operand is a PdfLineJoin value written as an
 * integer.
 */
using System.IO;
using Mivoza.Pdf.NetStandard;

namespace Mivoza.Pdf.Graphics.Operators
{
	public class PdfSetLineJoinOperator : PdfContentStreamOperator
	{
		private PdfLineJoin lineJoin;

		public PdfSetLineJoinOperator() : base(PdfContentStreamOperatorType.SetLineJoin)
		{
		}

		public PdfSetLineJoinOperator(PdfLineJoin lineJoin) : base(PdfContentStreamOperatorType.SetLineJoin)
		{
			LineJoin = lineJoin;
		}

		public PdfLineJoin LineJoin {
			get {
				return lineJoin;
			}
			set {
				lineJoin = value;
			}
		}

		/// <summary>
		/// The enum's underlying integer value is written unchanged, with no range check. A
		/// default-constructed instance writes the enum's zero value.
		/// </summary>
		internal override void WriteTo(Stream output)
		{
			// Write the line join
			PdfTokenWriter.WriteInteger(output, new long[] { (int)lineJoin });

			// Write this operator
			base.WriteTo(output);
		}
	}
}
