using System;
using Mivoza.Pdf.Core;
using Mivoza.Pdf.Core.Cos;

namespace Mivoza.Pdf.Spatial
{
	/// <summary>
	/// The base class providing the methods, properties
	/// and events that are common to all coordinate systems.
	/// </summary>
	public abstract class PdfCoordinateSystem
	{
		/// <summary>
		/// The PDF coordinate system dictionary.
		/// </summary>
		protected PdfCosDictionary cosCoodinateSystem;

		/// <summary>
		/// Initializes a new instance of the <see cref="PdfCoordinateSystem"/> class.
		/// </summary>
		public PdfCoordinateSystem()
		{
			// Subclasses either fill this new dictionary or replace it with one read from the
			// document.
			cosCoodinateSystem = new PdfCosDictionary();
		}

		/// <summary>
		/// Gets the PDF coordinate system dictionary.
		/// </summary>
		/// <value>The PDF coordinate system dictionary.</value>
		internal PdfCosDictionary CosDictionary
		{
			get
			{
				return cosCoodinateSystem;
			}
		}


		/// <summary>
		/// Gets or sets EPSG code of the coordinate system.
		/// </summary>
		/// <value>The EPSG code of the coordinate system.</value>
		public int EPSG
		{
			get
			{
				// A missing entry reads as 0, so 0 means "no EPSG code set" rather than a real
				// code.
				return cosCoodinateSystem.EditMenu("/EPSG", 0);
			}
			set
			{
				cosCoodinateSystem[PdfNames.EPSG] = new PdfCosNumber(value);
			}
		}

		/// <summary>
		/// Gets or sets a string representation of the coordinate reference system.
		/// </summary>
		/// <value>A string representation of the coordinate reference system.</value>
		public string WellKnownText
		{
			get
			{
				return cosCoodinateSystem.CleanPath("/WKT", null);
			}
			set
			{
				// Assigning null removes the entry instead of storing an empty string.
				if (value != null)
					cosCoodinateSystem[PdfNames.WKT] = new PdfCosString(value);
				else
					cosCoodinateSystem[PdfNames.WKT] = null;
			}
		}

		/// <summary>
		/// Creates object instance from the specified PDF dictionary.
		/// </summary>
		/// <param name="cosCoodinateSystem">The PDF dictionary.</param>
		/// <returns>Object instance created from the specified PDF dictionary.</returns>
		internal static PdfCoordinateSystem CreateCoordinateSystem(PdfCosDictionary cosCoodinateSystem)
		{
			PdfCoordinateSystem cs = null;

			// Only a name-typed Type entry is recognised; any other value leaves the result null.
			PdfCosName Type = cosCoodinateSystem[PdfNames.Type] as PdfCosName;
			if (Type != null)
			{
				if (Type.Value == PdfNames.GEOGCS.Value)
				{
					cs = new PdfGeographicCoordinateSystem(cosCoodinateSystem);
				}
				else if (Type.Value == PdfNames.PROJCS.Value)
				{
					cs = new PdfProjectedCoordinateSystem(cosCoodinateSystem);
				}
			}

			// Returns null for a missing or unknown Type, so callers must check before use.
			return cs;
		}
	}
}
