using System;
using Mivoza.Pdf.Core.Cos;
using Mivoza.Pdf.Core.Encodings;
using Mivoza.Pdf.Graphics;
using Mivoza.Pdf.NetStandard;
namespace Mivoza.Pdf.Core
{
	/// <summary>
	/// Represents basic information about PDF page.
	/// </summary>
	public class PdfPageInfo
	{
		private PdfStandardRectangle m_MediaBox;
		private PdfStandardRectangle m_CropBox;
		private PdfStandardRectangle m_ArtBox;
		private PdfStandardRectangle m_TrimBox;
		private PdfStandardRectangle m_BleedBox;
		private int m_Rotation;

		/// <summary>
		/// Each box is set only when the page dictionary holds an array under that key; a missing
		/// or non-array entry leaves the box null, and callers must allow for that.
		/// </summary>
		internal PdfPageInfo(PdfCosDictionary pageDictionary)
		{
			PdfCosArray mediaBoxArray = PdfPageHelper.GetInheritedAttribute(pageDictionary, PdfNames.MediaBox) as PdfCosArray;
			if (mediaBoxArray != null)
			{
				m_MediaBox = new PdfStandardRectangle(mediaBoxArray);
			}

			PdfCosArray cropBoxArray = PdfPageHelper.GetInheritedAttribute(pageDictionary, PdfNames.CropBox) as PdfCosArray;
			if (cropBoxArray != null)
			{
				m_CropBox = new PdfStandardRectangle(cropBoxArray);
			}

			PdfCosArray artBoxArray = PdfPageHelper.GetInheritedAttribute(pageDictionary, PdfNames.ArtBox) as PdfCosArray;
			if (artBoxArray != null)
			{
				m_ArtBox = new PdfStandardRectangle(artBoxArray);
			}

			PdfCosArray trimBoxArray = PdfPageHelper.GetInheritedAttribute(pageDictionary, PdfNames.TrimBox) as PdfCosArray;
			if (trimBoxArray != null)
			{
				m_TrimBox = new PdfStandardRectangle(trimBoxArray);
			}

			PdfCosArray bleedBoxArray = PdfPageHelper.GetInheritedAttribute(pageDictionary, PdfNames.BleedBox) as PdfCosArray;
			if (bleedBoxArray != null)
			{
				m_BleedBox = new PdfStandardRectangle(bleedBoxArray);
			}

			// A non-number Rotate entry leaves rotation at 0. The value is truncated to int and is
			// not normalized here, so a stored -90 stays -90.
			PdfCosNumber rotateNumber = PdfPageHelper.GetInheritedAttribute(pageDictionary, PdfNames.Rotate) as PdfCosNumber;
			if (rotateNumber != null)
			{
				m_Rotation = (int)rotateNumber.Value;
			}
		}

		/// <summary>
		/// Gets media box rectangle. Measured in points.
		/// </summary>
		public PdfStandardRectangle MediaBox
		{
			get
			{
				return m_MediaBox;
			}
		}

		/// <summary>
		/// Gets crop box rectangle. Measured in points.
		/// </summary>
		public PdfStandardRectangle CropBox
		{
			get { return m_CropBox; }
		}

		/// <summary>
		/// Returns art box rectangle. Measured in points.
		/// </summary>
		public PdfStandardRectangle ArtBox
		{
			get
			{
				return m_ArtBox;
			}
		}

		/// <summary>
		/// Returns trim box rectangle. Measured in points.
		/// </summary>
		public PdfStandardRectangle TrimBox
		{
			get
			{
				return m_TrimBox;
			}
		}

		/// <summary>
		/// Returns bleed box rectangle. Measured in points.
		/// </summary>
		public PdfStandardRectangle BleedBox
		{
			get
			{
				return m_BleedBox;
			}
		}

		/// <summary>
		/// Returns page width in points. Accounts for page rotation. Measured in points.
		/// </summary>
		public double Width
		{
			get
			{
				// Rotation read from the dictionary may be negative, so the absolute value is
				// used; -90 and 90 both swap width and height.
				int absRotation = Math.Abs(Rotation);

				PdfStandardRectangle cropOrMediaBox = this.CropBox;

				// Crop box takes priority; when neither box is present this throws on the null
				// media box.
				if (cropOrMediaBox == null)
				{
					cropOrMediaBox = this.MediaBox;
				}

				switch (absRotation)
				{
					case 0:
					case 180:
						return cropOrMediaBox.Width;
					case 90:
					case 270:
					// Any rotation other than 0 or 180, including values such as 45 or 450, falls
					// through to the swapped dimension.
					default:
						return cropOrMediaBox.Height;
				}
			}
		}

		/// <summary>
		/// Returns page height in points. Accounts for page rotation. Measured in points.
		/// </summary>
		public double Height
		{
			get
			{
				int absRotation = Math.Abs(Rotation);

				PdfStandardRectangle cropOrMediaBox = this.CropBox;

				if (cropOrMediaBox == null)
				{
					cropOrMediaBox = this.MediaBox;
				}

				switch (absRotation)
				{
					case 0:
					case 180:
						return cropOrMediaBox.Height;
					case 90:
					case 270:
					default:
						return cropOrMediaBox.Width;
				}
			}
		}

		/// <summary>
		/// Gets page rotation.
		/// </summary>
		public int Rotation
		{
			get
			{
				return m_Rotation;
			}

			// Normalizes into the range 0 to 359, so -90 becomes 270 and 720 becomes 0. Only this
			// setter normalizes; the constructor stores the raw value.
			internal set
			{
				m_Rotation = value;

				// normalize rotation, to value between 0 and 360
				while (m_Rotation < 0)
				{
					m_Rotation += 360;
				}

				while (m_Rotation >= 360)
				{
					m_Rotation -= 360;
				}
			}
		}
	}
}
