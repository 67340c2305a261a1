/*
 * Writes a stroke colour space operator, whose only operand is the colour space name. It can also
 * record that name in the Resources of the content stream's container. Registration runs after the
 * operator is written. It needs a non-null ColorSpaceID, a ColorSpace assigned through the
 * property, and a non-null Context.
 */
using System;
using System.IO;
using Mivoza.Pdf.Core.Cos;
using Mivoza.Pdf.NetStandard;
using Mivoza.Pdf.Core;

namespace Mivoza.Pdf.Graphics.Operators
{
	public class PdfSetStrokeColorSpaceOperator : PdfContentStreamOperator
	{
		private PdfCosName colorSpaceID;
		private bool colorSpaceChanged;
		private PdfColorSpace colorSpace;

		public PdfSetStrokeColorSpaceOperator() : base(PdfContentStreamOperatorType.SetStrokeColorSpace)
		{
		}

		public PdfSetStrokeColorSpaceOperator(PdfCosName colorSpaceID) : base(PdfContentStreamOperatorType.SetStrokeColorSpace)
		{
			this.colorSpaceID = colorSpaceID;
		}

		/// <summary>
		/// The colour space is assigned to the field directly, so colorSpaceChanged remains false.
		/// WriteTo adds no resource entry until ColorSpace is set through the property.
		/// </summary>
		internal PdfSetStrokeColorSpaceOperator(PdfCosName colorSpaceID, PdfColorSpace colorSpace) : this(colorSpaceID)
		{
			this.colorSpace = colorSpace;
		}

		public PdfCosName ColorSpaceID {
			get {
				return colorSpaceID;
			}
			set {
				if (value == null) {
					throw new System.ArgumentNullException("ColorSpaceID");
				}
				colorSpaceID = value;
			}
		}

		public PdfColorSpace ColorSpace {
			get {
				return colorSpace;
			}
			set {
				// The flag reflects only the last assignment. Assigning the current value again,
				// as judged by !=, clears it.
				colorSpaceChanged = value != colorSpace;
				colorSpace = value;
			}
		}

		internal override void WriteTo(Stream output)
		{
			// Write color space id
			if (colorSpaceID != null)
			{
				PdfTokenWriter.WriteString(output, colorSpaceID.Value);
				output.WriteByte(32);

				// Write this operator
				base.WriteTo(output);

				// Add resources
				if ((colorSpaceChanged == true) && (colorSpace != null))
				{
					// When Context is null, the operator is still written but no resource is
					// recorded.
					if (Context != null)
					{
						var resources = Context.ContentStreamContainer[PdfNames.Resources] as PdfCosDictionary;
						if (resources == null)
						{
							resources = new PdfCosDictionary();
							Context.ContentStreamContainer[PdfNames.Resources] = resources;
						}

						var colorSpaces = resources[PdfNames.ColorSpace] as PdfCosDictionary;
						if (colorSpaces == null)
						{
							colorSpaces = new PdfCosDictionary();
							resources[PdfNames.ColorSpace] = colorSpaces;
						}

						// Missing or non-dictionary Resources and ColorSpace entries were replaced
						// above with new dictionaries. This line stores the COS object under the
						// name, overwriting any earlier entry with that name.
						colorSpaces[colorSpaceID] = colorSpace.CosObject;
					}
				}
			}
		}
	}
}
