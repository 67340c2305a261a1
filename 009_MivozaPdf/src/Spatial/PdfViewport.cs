using System;
using Mivoza.Pdf.Core;
using Mivoza.Pdf.Core.Cos;
using Mivoza.Pdf.Graphics;

namespace Mivoza.Pdf.Spatial
{
	/// <summary>
	/// Viewport.
	/// </summary>
	public class PdfViewport
	{
		#region Internal Fields

		private PdfCosDictionary _viewportCosDictionary;

		private PdfStandardRectangle _bounds;

		private PdfMeasure _measure;

		private PdfPointData _pointData;

		#endregion

		#region Constructors    

		/// <summary>
		/// Initializes new instance of PdfViewport class.
		/// </summary>
		public PdfViewport()
		{
			_viewportCosDictionary = new PdfCosDictionaryContainer();
			_viewportCosDictionary[PdfNames.Type] = PdfNames.Viewport;
			// Going through the setter writes a zero-size /BBox into the dictionary, so a new
			// viewport always has bounds.
			Bounds = new PdfStandardRectangle(0,0,0,0);
		}

		/// <summary>
		/// Builds wrappers only for entries of the expected type; a missing or mistyped entry
		/// leaves its field null.
		/// </summary>
		internal PdfViewport(PdfCosDictionary root)
		{
			_viewportCosDictionary = root;

			PdfCosArray boundsCosArray = root[PdfNames.BBox] as PdfCosArray;

			if (boundsCosArray != null)
			{
				_bounds = new PdfStandardRectangle();
				// The rectangle wraps the existing array, so edits to it change the page data.
				_bounds.InsertPath = boundsCosArray;
			}

			PdfCosDictionary measureCosDictionary = root[PdfNames.Measure] as PdfCosDictionary;

			if (measureCosDictionary != null)
			{
				// The factory picks the measure type from the dictionary contents.
				_measure = PdfMeasure.CreateMeasure(measureCosDictionary);
			}

			PdfCosDictionary pointDataCosDictionary = root[PdfNames.PtData] as PdfCosDictionary;

			if (pointDataCosDictionary != null)
			{
				_pointData = new PdfPointData(pointDataCosDictionary);
			}
		}

		/// <summary>
		/// The dictionary this viewport reads and writes; the collection uses it to keep its array
		/// in step.
		/// </summary>
		internal PdfCosDictionary CosDictionary
		{
			get
			{
				return _viewportCosDictionary;
			}
		}
		#endregion

		#region Public Properties

		/// <summary>
		/// Gets or sets rectangle specifying the rectangular region of the page occupied by a rectangular measurements viewport; see below. The lower left corner of the rectangle. Optional. Used in making measurements.
		/// </summary>
		public PdfStandardRectangle Bounds
		{
			get
			{
				return _bounds;
			}

			set
			{
				if (value == null)
					throw new ArgumentNullException("Bounds");

				_bounds = value;
				_viewportCosDictionary[PdfNames.BBox] = value.InsertPath;
			}
		}

		/// <summary>
		/// Gets or sets descriptive text that can be used to distinguish among multiple viewports. Optional.
		/// </summary>
		public string Name
		{
			get
			{
				return _viewportCosDictionary.CleanPath("/Name", null);
			}

			set
			{
				// Setting null removes /Name instead of writing an empty string.
				if (value != null)
				{
					_viewportCosDictionary[PdfNames.Name] = new PdfCosString(value);
				}
				else
				{
					_viewportCosDictionary[PdfNames.Name] = null;
				}
			}
		}

		/// <summary>
		/// Gets or sets measure dictionary that specifies the scale and units that apply to the rectangular viewport's BBox; see "Rectilinear Measure for Viewports" on page 730 for a description. Optional.
		/// </summary>
		public PdfMeasure Measure
		{
			get
			{
				return _measure;
			}

			set
			{
				_measure = value;

				// Null clears /Measure so the dictionary does not keep a stale entry.
				if (_measure != null)
				{
					_viewportCosDictionary[PdfNames.Measure] = _measure.CosDictionary;
				}
				else
				{
					_viewportCosDictionary[PdfNames.Measure] = null;
				}
			}
		}

		/// <summary>
		/// Gets or sets number dictionary containing additional geospatial data for a rectangular viewport on the page.
		/// </summary>
		public PdfPointData PointData
		{
			get
			{
				return _pointData;
			}

			set
			{
				_pointData = value;

				if (_pointData != null)
				{
					_viewportCosDictionary[PdfNames.PtData] = _pointData.CosDictionary;
				}
				else
				{
					_viewportCosDictionary[PdfNames.PtData] = null;
				}
			}
		}

		#endregion
	}
}
