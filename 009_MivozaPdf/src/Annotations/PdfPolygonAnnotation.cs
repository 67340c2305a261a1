using Mivoza.Pdf.Core;
using Mivoza.Pdf.Core.Cos;

namespace Mivoza.Pdf.Annotations
{
	/// <summary>
	/// Represents a Polygon annotation that displays a polygon.
	/// </summary>
    public class PdfPolygonAnnotation : PdfPolylineAnnotation
    {
        /// <summary>
		/// Initializes a new instance of the PdfPolygonAnnotation class.
		/// </summary>
		public PdfPolygonAnnotation()
		{
			//Create annotation dictionary.
			AnnotationDictionary[PdfNames.Subtype] = PdfNames.Polygon;

			//Initialize default property values.
			AnnotationDictionary[PdfNames.Rect] = new PdfCosArray(new double[] { 0.0, 0.0, 1.0, 1.0 });
			// The default colour is pure red in RGB.
			AnnotationDictionary[PdfNames.C] = new PdfCosArray(new double[] { 1, 0, 0 });

			annotationType = PdfAnnotationType.Polygon;
			// The appearance is built right away so the new annotation is visible without further
			// setup.
			CreateAppearance();
		}

		/// <summary>
		/// Initializes a new instance of the PdfPolygonAnnotation class that represents existing annotation dictionary.
		/// </summary>
		/// <param name="cosDictionary"></param>
		internal PdfPolygonAnnotation(PdfCosDictionary cosDictionary) : base(cosDictionary)
		{
			// The dictionary is used as it is; no defaults or appearance are applied.
			annotationType = PdfAnnotationType.Polygon;
		}
    }
}
