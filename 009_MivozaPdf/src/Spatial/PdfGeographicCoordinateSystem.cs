using System;
using Mivoza.Pdf.Core;
using Mivoza.Pdf.Core.Cos;

namespace Mivoza.Pdf.Spatial
{
	/// <summary>
	/// Geographic coordinate system.
	/// </summary>
	public class PdfGeographicCoordinateSystem : PdfCoordinateSystem
	{
		/// <summary>
		/// Initializes a new instance of the <see cref="PdfGeographicCoordinateSystem"/> class.
		/// </summary>
		public PdfGeographicCoordinateSystem()
		{
			// The Type entry set here is what CreateCoordinateSystem later matches to rebuild this
			// subclass.
			cosCoodinateSystem[PdfNames.Type] = PdfNames.GEOGCS;
		}

		/// <summary>
		/// Initializes a new instance of the <see cref="PdfGeographicCoordinateSystem"/> class.
		/// </summary>
		/// <param name="cosCoodinateSystem">The PDF dictionary.</param>
		internal PdfGeographicCoordinateSystem(PdfCosDictionary cosCoodinateSystem)
		{
			// Wraps the existing dictionary so edits write straight back into the document.
			this.cosCoodinateSystem = cosCoodinateSystem;
		}
	}
}
