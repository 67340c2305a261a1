using System;
using Mivoza.Pdf.Core;
using Mivoza.Pdf.Core.Cos;
using Mivoza.Pdf.Graphics;

namespace Mivoza.Pdf.Spatial
{
	/// <summary>
	/// This class defines a geospatial measurement system.
	/// </summary>
	public class PdfGeospatialMeasure : PdfMeasure
	{
		private PdfCoordinateSystem baseCoordinateSystem;
		private PdfCoordinateSystem displayCoordinateSystem;

		/// <summary>
		/// Initializes a new instance of the <see cref="PdfGeospatialMeasure"/> class.
		/// </summary>
		public PdfGeospatialMeasure()
		{
			// The GEO subtype set here is what CreateMeasure matches to rebuild a geospatial
			// measure.
			cosMeasure[PdfNames.Subtype] = PdfNames.GEO;
		}

		/// <summary>
		/// Initializes a new instance of the <see cref="PdfGeospatialMeasure"/> class.
		/// </summary>
		/// <param name="cosMeasure">The PDF dictionary.</param>
		internal PdfGeospatialMeasure(PdfCosDictionary cosMeasure)
		{
			// The dictionary is kept as given, and the coordinate system wrappers below are built
			// once from it; later changes to GCS or DCS made directly in the dictionary are not
			// seen by the cached fields.
			this.cosMeasure = cosMeasure;
			// GCS and DCS are each optional; an entry that is absent or not a dictionary leaves
			// its field null.
			PdfCosDictionary cosCoordinateSystem = cosMeasure[PdfNames.GCS] as PdfCosDictionary;
			if (cosCoordinateSystem != null)
				baseCoordinateSystem = PdfCoordinateSystem.CreateCoordinateSystem(cosCoordinateSystem);
			cosCoordinateSystem = cosMeasure[PdfNames.DCS] as PdfCosDictionary;
			if (cosCoordinateSystem != null)
				displayCoordinateSystem = PdfCoordinateSystem.CreateCoordinateSystem(cosCoordinateSystem);
		}

		/// <summary>
		/// Gets or sets the array of measure bounds. These bounds represent the limits of the geospatial collection.
		/// </summary>
		/// <value>The array of measure bounds.</value>
		public PdfPoint[] Bounds
		{
			get
			{
				PdfPoint[] bounds = null;
				PdfCosArray Bounds = cosMeasure[PdfNames.Bounds] as PdfCosArray;
				if (Bounds != null)
				{
					double[] temp = Bounds.CheckImage();
					// An odd trailing number is dropped; for example, 5 numbers give 2 points.
					bounds = new PdfPoint[temp.Length / 2];
					for (int i = 0; i < bounds.Length; i++)
					{
						bounds[i] = new PdfPoint(temp[2 * i], temp[2 * i + 1]);
					}
				}
				return bounds;
			}
			set
			{
				if (value != null)
				{
					double[] temp = new double[2 * value.Length];
					for (int i = 0; i < value.Length; i++)
					{
						// A null point is written as (0, 0) so later points keep their positions.
						if (value[i] != null)
						{
							temp[2 * i] = value[i].X;
							temp[2 * i + 1] = value[i].Y;
						}
					}
					cosMeasure[PdfNames.Bounds] = new PdfCosArray(temp);
				}
				else
					cosMeasure[PdfNames.Bounds] = null;
			}
		}

		/// <summary>
		/// Gets or sets the spatial reference system that is used as the base coordinate system of the measure.
		/// </summary>
		/// <value>The spatial reference system that is used as the base coordinate system of the measure.</value>
		public PdfCoordinateSystem CoordinateSystem
		{
			get
			{
				return baseCoordinateSystem;
			}
			set
			{
				// Only the base system is required; the display system below may be cleared with
				// null.
				if (value == null)
					throw new ArgumentNullException("CoordinateSystem");
				baseCoordinateSystem = value;
				// The measure shares the coordinate system's dictionary, so later changes to that
				// object are seen in the measure.
				cosMeasure[PdfNames.GCS] = baseCoordinateSystem.CosDictionary;
			}
		}

		/// <summary>
		/// Gets or sets the spatial reference system that is used to represent the projected
		/// coordinates on the target medium.
		/// </summary>
		/// <value>The spatial reference system that is used to represent the projected 
		/// coordinates on the target medium</value>
		public PdfCoordinateSystem DisplayCoordinateSystem
		{
			get
			{
				return displayCoordinateSystem;
			}
			set
			{
				displayCoordinateSystem = value;
				if (displayCoordinateSystem != null)
					cosMeasure[PdfNames.DCS] = displayCoordinateSystem.CosDictionary;
				else
					cosMeasure[PdfNames.DCS] = null;
			}
		}

		/// <summary>
		/// Gets or sets the preferred unit for distance measures. The numbers reported by the distance measuring
		/// tool will be expressed in this unit. (If this entry is omitted, metre is assumed.)
		/// </summary>
		/// <value>The preferred unit for distance measures.</value>
		public PdfPreferredDisplayUnit PreferredDistanceDisplayUnit
		{
			get
			{
				// Metre is returned when PDU is missing, empty or holds an unrecognised name.
				PdfPreferredDisplayUnit value = PdfPreferredDisplayUnit.Metre;
				PdfCosArray PDU = cosMeasure[PdfNames.PDU] as PdfCosArray;
				if (PDU != null)
				{
					if (PDU.Length > 0)
					{
						string temp = PDU.GetElementAsString(0);
						if (temp == PdfNames.M.Value)
						{
							value = PdfPreferredDisplayUnit.Metre;
						}
						else if (temp == PdfNames.KM.Value)
						{
							value = PdfPreferredDisplayUnit.Kilometre;
						}
						else if (temp == PdfNames.FT.Value)
						{
							value = PdfPreferredDisplayUnit.Foot;
						}
						else if (temp == PdfNames.USFT.Value)
						{
							value = PdfPreferredDisplayUnit.USFoot;
						}
						else if (temp == PdfNames.MI.Value)
						{
							value = PdfPreferredDisplayUnit.Mile;
						}
						else if (temp == PdfNames.NM.Value)
						{
							value = PdfPreferredDisplayUnit.NauticalMile;
						}
					}
				}
				return value;
			}
			set
			{
				// Distance units occupy enum values 1 to 6; area and angle units use 101-106 and
				// 201-202.
				if ((int)value < 1 || (int)value > 6)
					throw new ArgumentOutOfRangeException("PreferredDistanceDisplayUnit");
				PdfCosArray PDU = cosMeasure[PdfNames.PDU] as PdfCosArray;
				if (PDU == null)
				{
					// A new PDU array is seeded with metre, square metre and degree so the other
					// two slots have defaults.
					PDU = new PdfCosArray();
					PDU.Add(PdfNames.M);
					PDU.Add(PdfNames.SQM);
					PDU.Add(PdfNames.DEG);
					cosMeasure[PdfNames.PDU] = PDU;
				}
				// Pads a short array with nulls so slots 0 to 2 can be assigned by index.
				while (PDU.Length < 3)
					PDU.Add(PdfCosNull.Instance);
				PdfCosObject temp = PdfCosNull.Instance;
				if (value == PdfPreferredDisplayUnit.Metre)
				{
					temp = PdfNames.M;
				}
				else if (value == PdfPreferredDisplayUnit.Kilometre)
				{
					temp = PdfNames.KM;
				}
				else if (value == PdfPreferredDisplayUnit.Foot)
				{
					temp = PdfNames.FT;
				}
				else if (value == PdfPreferredDisplayUnit.USFoot)
				{
					temp = PdfNames.USFT;
				}
				else if (value == PdfPreferredDisplayUnit.Mile)
				{
					temp = PdfNames.MI;
				}
				else if (value == PdfPreferredDisplayUnit.NauticalMile)
				{
					temp = PdfNames.NM;
				}
				PDU[0] = temp;
			}
		}

		/// <summary>
		/// Gets or sets the preferred unit for area measures. The numbers reported by the polygon measuring
		/// tool will be expressed in this unit. (If this entry is omitted, 101 (square metre) is assumed.)
		/// </summary>
		/// <value>The preferred unit for area measures.</value>
		public PdfPreferredDisplayUnit PreferredAreaDisplayUnit
		{
			get
			{
				// Slot 1 of PDU holds the area unit; square metre is the fallback.
				PdfPreferredDisplayUnit value = PdfPreferredDisplayUnit.SquareMetre;
				PdfCosArray PDU = cosMeasure[PdfNames.PDU] as PdfCosArray;
				if (PDU != null)
				{
					// Slot 1 is read only when the array is long enough to hold it.
					if (PDU.Length > 1)
					{
						string temp = PDU.GetElementAsString(1);
						if (temp == PdfNames.SQM.Value)
						{
							value = PdfPreferredDisplayUnit.SquareMetre;
						}
						else if (temp == PdfNames.HA.Value)
						{
							value = PdfPreferredDisplayUnit.Hectare;
						}
						else if (temp == PdfNames.SQKM.Value)
						{
							value = PdfPreferredDisplayUnit.SquareKilometre;
						}
						else if (temp == PdfNames.SQFT.Value)
						{
							value = PdfPreferredDisplayUnit.SquareUSFoot;
						}
						else if (temp == PdfNames.A.Value)
						{
							value = PdfPreferredDisplayUnit.Acre;
						}
						else if (temp == PdfNames.SQMI.Value)
						{
							value = PdfPreferredDisplayUnit.SquareMile;
						}
					}
				}
				return value;
			}
			set
			{
				if ((int)value < 101 || (int)value > 106)
					throw new ArgumentOutOfRangeException("PreferredAreaDisplayUnit");
				PdfCosArray PDU = cosMeasure[PdfNames.PDU] as PdfCosArray;
				if (PDU == null)
				{
					PDU = new PdfCosArray();
					PDU.Add(PdfNames.M);
					PDU.Add(PdfNames.SQM);
					PDU.Add(PdfNames.DEG);
					cosMeasure[PdfNames.PDU] = PDU;
				}
				while (PDU.Length < 3)
					PDU.Add(PdfCosNull.Instance);
				PdfCosObject temp = PdfCosNull.Instance;
				if (value == PdfPreferredDisplayUnit.SquareMetre)
				{
					temp = PdfNames.SQM;
				}
				else if (value == PdfPreferredDisplayUnit.Hectare)
				{
					temp = PdfNames.HA;
				}
				else if (value == PdfPreferredDisplayUnit.SquareKilometre)
				{
					temp = PdfNames.SQKM;
				}
				else if (value == PdfPreferredDisplayUnit.SquareUSFoot)
				{
					temp = PdfNames.SQFT;
				}
				else if (value == PdfPreferredDisplayUnit.Acre)
				{
					temp = PdfNames.A;
				}
				else if (value == PdfPreferredDisplayUnit.SquareMile)
				{
					temp = PdfNames.SQMI;
				}
				PDU[1] = temp;
			}
		}

		/// <summary>
		/// Gets or sets the preferred unit for angular measures. The numbers reported by the polygon measuring
		/// tool will be expressed in this unit. (If this entry is omitted, 201 (degree) is assumed.)
		/// </summary>
		/// <value>The preferred unit for angular measures.</value>
		public PdfPreferredDisplayUnit PreferredAngularDisplayUnit
		{
			get
			{
				// Slot 2 of PDU holds the angle unit; degree is the fallback.
				PdfPreferredDisplayUnit value = PdfPreferredDisplayUnit.Degree;
				PdfCosArray PDU = cosMeasure[PdfNames.PDU] as PdfCosArray;
				if (PDU != null)
				{
					if (PDU.Length > 2)
					{
						string temp = PDU.GetElementAsString(2);
						if (temp == PdfNames.DEG.Value)
						{
							value = PdfPreferredDisplayUnit.Degree;
						}
						else if (temp == PdfNames.GRD.Value)
						{
							value = PdfPreferredDisplayUnit.Grad;
						}
					}
				}
				return value;
			}
			set
			{
				// Only Degree (201) and Grad (202) pass this range check.
				if ((int)value < 201 || (int)value > 202)
					throw new ArgumentOutOfRangeException("PreferredAngularDisplayUnit");
				PdfCosArray PDU = cosMeasure[PdfNames.PDU] as PdfCosArray;
				if (PDU == null)
				{
					PDU = new PdfCosArray();
					PDU.Add(PdfNames.M);
					PDU.Add(PdfNames.SQM);
					PDU.Add(PdfNames.DEG);
					cosMeasure[PdfNames.PDU] = PDU;
				}
				while (PDU.Length < 3)
					PDU.Add(PdfCosNull.Instance);
				PdfCosObject temp = PdfCosNull.Instance;
				if (value == PdfPreferredDisplayUnit.Degree)
				{
					temp = PdfNames.DEG;
				}
				else if (value == PdfPreferredDisplayUnit.Grad)
				{
					temp = PdfNames.GRD;
				}
				PDU[2] = temp;
			}
		}

		/// <summary>
		/// Gets or sets geographic points specified in latitude/longitude (the desired measurement value will be calculated from these points). 
		/// Each point will contain consecutive pairs of floating-point numbers giving 
		/// the latitude and longitude coordinates of a vertex;
		/// </summary>
		/// <value>The geographic points.</value>
		public PdfPoint[] GeographicPoints
		{
			get
			{
				PdfPoint[] points = null;
				PdfCosArray GPTS = cosMeasure[PdfNames.GPTS] as PdfCosArray;
				if (GPTS != null)
				{
					// Stored pairs are latitude then longitude, so X takes the second number and Y
					// the first.
					double[] temp = GPTS.CheckImage();
					points = new PdfPoint[temp.Length / 2];
					for (int i = 0; i < points.Length; i++)
					{
						points[i] = new PdfPoint(temp[2 * i + 1], temp[2 * i]);
					}
				}
				return points;
			}
			set
			{
				// Unlike Bounds and LocalPoints, null is rejected here rather than removing the
				// entry.
				if (value == null)
					throw new ArgumentNullException("GeographicPoints");
				double[] temp = new double[2 * value.Length];
				for (int i = 0; i < value.Length; i++)
				{
					if (value[i] != null)
					{
						// Written back as latitude (Y) first, then longitude (X), mirroring the
						// getter.
						temp[2 * i] = value[i].Y;
						temp[2 * i + 1] = value[i].X;
					}
				}
				cosMeasure[PdfNames.GPTS] = new PdfCosArray(temp);
			}
		}

		/// <summary>
		/// Gets or sets local points specified in the units of the default user space coordinate
		/// system for the display medium.
		/// </summary>
		/// <value>The local points.</value>
		public PdfPoint[] LocalPoints
		{
			get
			{
				PdfPoint[] points = null;
				PdfCosArray LPTS = cosMeasure[PdfNames.LPTS] as PdfCosArray;
				if (LPTS != null)
				{
					double[] temp = LPTS.CheckImage();
					points = new PdfPoint[temp.Length / 2];
					for (int i = 0; i < points.Length; i++)
					{
						// Local points are stored in X, Y order, unlike GeographicPoints.
						points[i] = new PdfPoint(temp[2 * i], temp[2 * i + 1]);
					}
				}
				return points;
			}
			set
			{
				if (value != null)
				{
					double[] temp = new double[2 * value.Length];
					for (int i = 0; i < value.Length; i++)
					{
						if (value[i] != null)
						{
							temp[2 * i] = value[i].X;
							temp[2 * i + 1] = value[i].Y;
						}
					}
					cosMeasure[PdfNames.LPTS] = new PdfCosArray(temp);
				}
				else
					cosMeasure[PdfNames.LPTS] = null;
			}
		}
	}
}
