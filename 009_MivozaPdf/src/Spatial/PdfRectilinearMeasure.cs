using System;
using Mivoza.Pdf.Core;
using Mivoza.Pdf.Core.Cos;
using Mivoza.Pdf.Graphics;

namespace Mivoza.Pdf.Spatial
{
	/// <summary>
	/// Rectilinear measure.
	/// </summary>
	public class PdfRectilinearMeasure : PdfMeasure
	{
		private PdfNumberFormatCollection _x;

		private PdfNumberFormatCollection _y;

		private PdfNumberFormatCollection _distance;

		private PdfNumberFormatCollection _area;

		private PdfNumberFormatCollection _angle;

		private PdfNumberFormatCollection _slope;

		/// <summary>
		/// Initializes new instance of PdfRectilinearMeasure class.
		/// </summary>
		public PdfRectilinearMeasure() : base()
		{
			cosMeasure[PdfNames.Subtype] = PdfNames.RL;
		}

		/// <summary>
		/// Wraps the number format arrays of an existing dictionary, so X, Y, Distance and the
		/// others read its entries; a missing entry reads null.
		/// </summary>
		internal PdfRectilinearMeasure(PdfCosDictionary root)
		{
			cosMeasure = root;
			_x = root[PdfNames.X] is PdfCosArray x ? new PdfNumberFormatCollection(x) : null;
			_y = root[PdfNames.Y] is PdfCosArray y ? new PdfNumberFormatCollection(y) : null;
			_distance = root[PdfNames.D] is PdfCosArray distance ? new PdfNumberFormatCollection(distance) : null;
			_area = root[PdfNames.A] is PdfCosArray area ? new PdfNumberFormatCollection(area) : null;
			_angle = root[PdfNames.T] is PdfCosArray angle ? new PdfNumberFormatCollection(angle) : null;
			_slope = root[PdfNames.S] is PdfCosArray slope ? new PdfNumberFormatCollection(slope) : null;
		}

		/// <summary>
		/// Gets or sets string representing a ratio. Note that it has to conform to the specification. For instance "1 pt = 3 by" is invalid, while "1 cm = 2.5m" is not.
		/// </summary>
		public string ScaleRatio
		{
			get
			{
				// Returns null when the dictionary has no /R entry.
				return cosMeasure.CleanPath("/R", null);
			}

			set
			{
				// The ratio is mandatory, so null is rejected instead of removing the entry.
				if (value == null)
					throw new ArgumentNullException("ScaleRatio");

				cosMeasure[PdfNames.R] = new PdfCosString(value);
			}
		}

		/// <summary>
		/// Gets or sets number format collection describing how geometric X values on the page are converted to real-world units.Mandatory.
		/// </summary>
		public PdfNumberFormatCollection X
		{
			get
			{
				return _x;
			}

			set
			{
				if (value == null)
					throw new ArgumentNullException("X");

				_x = value;
				// The field and the dictionary entry are set together so the getter matches what
				// is written out.
				cosMeasure[PdfNames.X] = _x.CosArray;
			}
		}

		/// <summary>
		/// Gets or sets number format collection describing how geometric Y values on the page are converted to real-world units.Optional.
		/// </summary>
		public PdfNumberFormatCollection Y
		{
			get
			{
				return _y;
			}

			set
			{
				// Null is allowed here and clears the /Y entry as well as the field.
				_y = value;

				if (_y != null)
					cosMeasure[PdfNames.Y] = _y.CosArray;
				else
					cosMeasure[PdfNames.Y] = null;
			}
		}

		/// <summary>
		/// Gets or sets number format collection describing how distances on the page are converted to real-world units. Measurements in any direction may be made using this scale. Mandatory.
		/// </summary>
		public PdfNumberFormatCollection Distance
		{
			get
			{
				return _distance;
			}

			set
			{
				if (value == null)
					throw new ArgumentNullException("Distance");

				_distance = value;
				// Distance is stored under /D, not under a key named after the property.
				cosMeasure[PdfNames.D] = _distance.CosArray;
			}
		}

		/// <summary>
		/// Gets or sets number format collection describing how areas on the page are converted to real-world units. Areas are assumed to be two-dimensional; three-dimensional volumes may be added in a future version. Mandatory.
		/// </summary>
		public PdfNumberFormatCollection Area
		{
			get
			{
				return _area;
			}

			set
			{
				if (value == null)
					throw new ArgumentNullException("Area");

				_area = value;
				// Area is stored under /A.
				cosMeasure[PdfNames.A] = _area.CosArray;
			}
		}

		/// <summary>
		/// Gets or sets number format collection describing how angles on the page are converted to real-world units. Optional.
		/// </summary>
		public PdfNumberFormatCollection Angle
		{
			get
			{
				return _angle;
			}

			set
			{
				_angle = value;

				// Angle is stored under /T; null clears it.
				if (_angle != null)
					cosMeasure[PdfNames.T] = _angle.CosArray;
				else
					cosMeasure[PdfNames.T] = null;
			}
		}

		/// <summary>
		/// Gets or sets number format collection describing how slopes on the page are converted to real-world units. Optional.
		/// </summary>
		public PdfNumberFormatCollection Slope
		{
			get
			{
				return _slope;
			}

			set
			{
				_slope = value;

				// Slope is stored under /S; null clears it.
				if (_slope != null)
					cosMeasure[PdfNames.S] = _slope.CosArray;
				else
					cosMeasure[PdfNames.S] = null;
			}
		}

		/// <summary>
		/// Gets array of two numbers, specifying the origin point of the measurement coordinate system, that is, the location where the two axes intersect, in user space coordinates. Optional; default value [0 0].
		/// </summary>
		public PdfPoint Origin
		{
			get
			{
				// Stays null unless /O is an array of exactly two numbers, so a missing or
				// malformed origin gives null rather than the [0 0] default.
				PdfPoint origin = null;

				PdfCosArray originArray = cosMeasure[PdfNames.O] as PdfCosArray;

				if (originArray != null)
				{
					double[] coordinates = originArray.CheckImage();

					if (coordinates.Length == 2)
					{
						origin = new PdfPoint(coordinates[0], coordinates[1]);
					}
				}

				return origin;
			}
		}

		/// <summary>
		/// Gets or sets number indicating rotation of x axis relative to true East, as measured counterclockwise in degrees. Used to specify the orientation of a measurement. Optional; default value 0.
		/// </summary>
		public double CXY
		{
			get
			{
				// Falls back to 0 when /CXY is absent.
				return cosMeasure.AttachTemplate("/CXY", 0D);
			}

			set
			{
				cosMeasure[PdfNames.CXY] = new PdfCosNumber(value);
			}
		}
	}
}
