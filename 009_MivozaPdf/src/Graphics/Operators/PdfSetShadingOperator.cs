/*
 * Writes the shading operator, whose only operand is the shading's resource name. It can also
 * expose the shading itself, wrapped around a dictionary container supplied at construction. Only
 * the name is written; the container is never changed or registered by WriteTo.
 */
using System;
using System.IO;
using Mivoza.Pdf.Core.Cos;
using Mivoza.Pdf.NetStandard;

namespace Mivoza.Pdf.Graphics.Operators
{
	public class PdfSetShadingOperator : PdfContentStreamOperator
	{
		private PdfCosDictionaryContainer shadingContainer;
		private PdfCosName shadingID;
		private PdfShading shading;

		public PdfSetShadingOperator() : base(PdfContentStreamOperatorType.SetShading)
		{                
		}

		/// <summary>
		/// This public constructor passes a null container, so Shading returns null for instances
		/// built this way.
		/// </summary>
		public PdfSetShadingOperator(PdfCosName shadingID) : this(shadingID, null)
		{
		}

		internal PdfSetShadingOperator(PdfCosName shadingID, PdfCosDictionaryContainer shadingContainer) : base(PdfContentStreamOperatorType.SetShading)
		{
			this.shadingID = shadingID;
			this.shadingContainer = shadingContainer;
		}

		public PdfCosName ShadingID {
			get {
				return shadingID;
			}
			set {
				if (value == null) {
					throw new System.ArgumentNullException("ShadingID");
				}
				shadingID = value;
			}
		}

		public PdfShading Shading {
			get {
				// The PdfShading wrapper is created on first access and cached. Later reads return
				// the same object, and the result stays null when there is no container.
				if ((shading == null) && (shadingContainer != null))
				{
					shading = new PdfShading(shadingContainer);
				}

				return shading;
			}
		}

		internal override void WriteTo(Stream output)
		{
			if (shadingID != null)
			{
				PdfTokenWriter.WriteString(output, shadingID.Value);
				output.WriteByte(32);

				// Write this operator
				base.WriteTo(output);
			}
		}
	}
}
