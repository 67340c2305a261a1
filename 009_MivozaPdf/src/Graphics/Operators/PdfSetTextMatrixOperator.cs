/*
 * Writes the text matrix operator: six numbers followed by the operator. The numbers are written
 * in the order M11, M12, M21, M22, DX, DY, which are PDF's a, b, c, d, e, f operands.
 */
using System;
using System.IO;
using Mivoza.Pdf.NetStandard;

namespace Mivoza.Pdf.Graphics.Operators
{
	public class PdfSetTextMatrixOperator : PdfContentStreamOperator
	{
		/// <summary>
		/// These four fields are the linear part of the matrix. For example, 1 0 0 1 is identity,
		/// and 2 0 0 2 doubles the size.
		/// </summary>
		private double m11;
		private double m12;
		private double m21;
		private double m22;
		/// <summary>
		/// This field and dy are the translation. For example, dx 72 and dy 720 place the text
		/// origin at (72, 720) in user space.
		/// </summary>
		private double dx;
		private double dy;

		public PdfSetTextMatrixOperator() : base(PdfContentStreamOperatorType.SetTextMatrix)
		{
		}

		public PdfSetTextMatrixOperator(Double m11, Double m12, Double m21, Double m22, Double dx, Double dy) : base(PdfContentStreamOperatorType.SetTextMatrix)
		{
			M11 = m11;
			M12 = m12;
			M21 = m21;
			M22 = m22;
			DX = dx;
			DY = dy;
		}

		public Double M11 {
			get => m11;
			set => m11 = value;
		}

		public Double M12 {
			get => m12;
			set => m12 = value;
		}

		public Double M21 {
			get => m21;
			set => m21 = value;
		}

		public Double M22 {
			get => m22;
			set => m22 = value;
		}

		public Double DX {
			get => dx;
			set => dx = value;
		}

		public Double DY {
			get => dy;
			set => dy = value;
		}

		internal override void WriteTo(Stream output)
		{
			// Write the text matrix
            PdfTokenWriter.WriteNumbers(output, new double[] { m11, m12, m21, m22, dx, dy });

			// Write this operator
			base.WriteTo(output);
		}
	}
}
