using System;
using Mivoza.Pdf.Core;
using Mivoza.Pdf.Core.Cos;

namespace Mivoza.Pdf.Spatial
{
	/// <summary>
	/// The base class representing a range method 
	/// for converting user space units to real world units.
	/// </summary>
	public abstract class PdfMeasure
	{
		/// <summary>
		/// The PDF measurement dictionary.
		/// </summary>
		protected PdfCosDictionary cosMeasure;

		/// <summary>
		/// Initializes a new instance of the <see cref="PdfMeasure"/> class.
		/// </summary>
		public PdfMeasure()
		{
			// Every measure begins with Type set to Measure; subclasses add their own Subtype.
			cosMeasure = new PdfCosDictionaryContainer();
			cosMeasure[PdfNames.Type] = PdfNames.Measure;
		}

		/// <summary>
		/// Gets or sets the PDF measurement dictionary.
		/// </summary>
		/// <value>The PDF measurement dictionary.</value>
		internal PdfCosDictionary CosDictionary
		{
			get
			{
				return cosMeasure;
			}
			set
			{
				// Replacing the dictionary does not refresh any wrapper state a subclass built
				// from the old one.
				cosMeasure = value;
			}
		}

		/// <summary>
		/// Creates object instance from the specified PDF dictionary.
		/// </summary>
		/// <param name="cosMeasure">The PDF dictionary.</param>
		/// <returns>Object instance created from the specified PDF dictionary.</returns>
		internal static PdfMeasure CreateMeasure(PdfCosDictionary cosMeasure)
		{
			PdfMeasure measure = null;

			// GEO gives a geospatial measure and RL, the default when /Subtype is missing, a
			// rectilinear one; any other subtype yields null.
			PdfCosName subtype = cosMeasure[PdfNames.Subtype] as PdfCosName ?? PdfNames.RL;
			if (subtype != null)
			{
				if (subtype.Value == PdfNames.GEO.Value)
				{
					measure = new PdfGeospatialMeasure(cosMeasure);
				}
				else if (subtype.Value == PdfNames.RL.Value)
				{
					measure = new PdfRectilinearMeasure(cosMeasure);
				}
			}
			return measure;
		}
	}
}
