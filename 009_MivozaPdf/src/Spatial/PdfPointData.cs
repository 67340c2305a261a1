using System;
using Mivoza.Pdf.Core;
using Mivoza.Pdf.Core.Cos;

namespace Mivoza.Pdf.Spatial
{
	/// <summary>
	/// Declares that a set of points are geographic in that they represent locations on the surface of the Earth or other celestial body.
	/// </summary>
	public class PdfPointData
	{
		private PdfCosDictionary cosPointData;

		/// <summary>
		/// Initializes a new instance of the <see cref="PdfPointData"/> class.
		/// </summary>
		public PdfPointData()
		{
			cosPointData = new PdfCosDictionaryContainer();
			// The PtData type with subtype Cloud marks this dictionary as point-cloud data.
			cosPointData[PdfNames.Type] = PdfNames.PtData;
			cosPointData[PdfNames.Subtype] = PdfNames.Cloud;
		}

		/// <summary>
		/// Initializes a new instance of the <see cref="PdfPointData"/> class.
		/// </summary>
		/// <param name="cosPointData">The PDF point data dictionary.</param>
		internal PdfPointData(PdfCosDictionary cosPointData)
		{
			this.cosPointData = cosPointData;
		}

		internal PdfCosDictionary CosDictionary
		{
			get
			{
				return cosPointData;
			}
		}

		/// <summary>
		/// Gets or sets the point data types. 
		/// Names identifying the types of entries contained in each element of XPTS.
		/// </summary>
		/// <value>The point data types.</value>
		public PdfPointDataType[] PointTypes
		{
			get
			{
				PdfPointDataType[] value = null;
				PdfCosArray Names = cosPointData[PdfNames.Names] as PdfCosArray;
				if (Names != null)
				{
					// The result has one entry per name; names that are not recognised keep the
					// default enum value.
					value = new PdfPointDataType[Names.Length];
					for (int i = 0; i < value.Length; i++)
					{
						string temp = Names.GetElementAsString(i);
						if (temp == PdfNames.LAT.Value)
						{
							value[i] = PdfPointDataType.Latitude;
						}
						else if (temp == PdfNames.LON.Value)
						{
							value[i] = PdfPointDataType.Longitude;
						}
						else if (temp == PdfNames.ALT.Value)
						{
							value[i] = PdfPointDataType.Altitude;
						}
					}
				}
				return value;
			}
			set
			{
				if (value == null)
					throw new ArgumentNullException("PointTypes");
				// Unknown enum values are skipped, so the stored array can be shorter than the
				// input.
				PdfCosArray Names = new PdfCosArray();
				for (int i = 0; i < value.Length; i++)
				{
					if (value[i] == PdfPointDataType.Latitude)
					{
						Names.Add(PdfNames.LAT);
					}
					else if (value[i] == PdfPointDataType.Longitude)
					{
						Names.Add(PdfNames.LON);
					}
					else if (value[i] == PdfPointDataType.Altitude)
					{
						Names.Add(PdfNames.ALT);
					}
				}
				cosPointData[PdfNames.Names] = Names;
			}
		}

		/// <summary>
		/// Gets or sets the extended point data. An array of vertex coordinates; each array element is another array containing a vertex in consecutive dimensions. 
		/// </summary>
		/// <value>The extended point data.</value>
		public double[][] ExtendedPoints
		{
			get
			{
				double[][] value = null;
				PdfCosArray XPTS = cosPointData[PdfNames.XPTS] as PdfCosArray;
				if (XPTS != null)
				{
					// A non-array element leaves a null inner array at that position.
					value = new double[XPTS.Length][];
					for (int i = 0; i < XPTS.Length; i++)
					{
						PdfCosArray temp = XPTS[i] as PdfCosArray;
						if (temp != null)
							value[i] = temp.CheckImage();
					}
				}
				return value;
			}
			set
			{
				if (value == null)
					throw new ArgumentNullException("ExtendedPoints");
				PdfCosArray XPTS = new PdfCosArray();
				// The old array is replaced before filling, and null rows are dropped, so the
				// stored count can be smaller than the input.
				cosPointData[PdfNames.XPTS] = XPTS;
				for (int i = 0; i < value.Length; i++)
				{
					double[] temp = value[i];
					if (temp != null)
					{
						XPTS.Add(new PdfCosArray(temp));
					}
				}
			}
		}
	}
}
