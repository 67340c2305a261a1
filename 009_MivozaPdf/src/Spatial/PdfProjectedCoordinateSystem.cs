using System;
using Mivoza.Pdf.Core;
using Mivoza.Pdf.Core.Cos;
using Mivoza.Pdf.Graphics;

namespace Mivoza.Pdf.Spatial
{
	/// <summary>
	/// Projected coordinate system.
	/// </summary>
	public class PdfProjectedCoordinateSystem : PdfCoordinateSystem
	{
		/// <summary>
		/// Initializes new instance of PdfProjectedCoordinateSystem class.
		/// </summary>
		public PdfProjectedCoordinateSystem()
		{
			// The base constructor is expected to create cosCoodinateSystem; only the type entry
			// is added here.
			cosCoodinateSystem[PdfNames.Type] = PdfNames.PROJCS;
		}

		internal PdfProjectedCoordinateSystem(PdfCosDictionary root)
		{
			// Wraps an existing dictionary as is, so the type entry is neither set nor checked.
			cosCoodinateSystem = root;
		}
	}
}
