/*
 * Holds a PDF soft mask's parameters and builds them from a soft mask dictionary: the form XObject
 * from G, the backdrop color from BC, the luminosity flag from S and a transfer function from TR.
 * SoftMaskSurface is a separate slot that FromDictionary leaves unset.
 */
using System;
using System.ComponentModel;
using Mivoza.Pdf.Graphics;
using Mivoza.Pdf.Core.Cos;
using Mivoza.Pdf.PdfFunctions;
using Mivoza.Pdf.Rendering.RenderingSurfaces;
using Mivoza.Pdf.Core;
using Mivoza.Pdf.Render.NetStandard;
namespace Mivoza.Pdf.Rendering.Core
{
	[EditorBrowsable(EditorBrowsableState.Never)]
	public class GraphicSoftMask
	{
		PdfFormXObject mask;
		bool luminosity;
		double[] backdropColor;
		PdfRenderingSurface softMaskSurface;
		PdfFunction transferFunction;

		public GraphicSoftMask()
		{
		}		
		[EditorBrowsable(EditorBrowsableState.Never)]
		public PdfFormXObject Mask
		{
			get
			{
				return mask;
			}
			set
			{
				mask = value;
			}
		}
		[EditorBrowsable(EditorBrowsableState.Never)]
		public bool Luminosity
		{
			get
			{
				return luminosity;
			}
			set
			{
				luminosity = value;
			}
		}
		[EditorBrowsable(EditorBrowsableState.Never)]
		public Double[] BackdropColor
		{
			get
			{
				return backdropColor;
			}
			set
			{
				backdropColor = value;
			}
		}
		[EditorBrowsable(EditorBrowsableState.Never)]
		public PdfRenderingSurface SoftMaskSurface
		{
			get
			{
				return softMaskSurface;
			}
			set
			{
				softMaskSurface = value;
			}
		}
		[EditorBrowsable(EditorBrowsableState.Never)]
		public PdfFunction TransferFunction
		{
			get
			{
				return transferFunction;
			}
			set
			{
				transferFunction = value;
			}
		}
		/// <summary>
		/// Returns null when G is missing or not a stream, so callers must check before using the
		/// mask.
		/// </summary>
		internal static GraphicSoftMask FromDictionary(PdfCosDictionary dictionary)
		{
			GraphicSoftMask softMask = null;
			PdfCosStream maskStream = dictionary[PdfNames.G] as PdfCosStream;
			if (maskStream != null)
			{
				softMask = new GraphicSoftMask();
				softMask.Mask = new PdfFormXObject(maskStream);
				PdfTransparencyGroup group = softMask.Mask.TransparencyGroup as PdfTransparencyGroup;
				// The group's color space, or a gray space when the group has none, only decides
				// the length of the default backdrop.
				PdfColorSpace colorSpace = new PdfGrayColorSpace();
				if (group != null)
				{
					if (group.ColorSpace != null)
						colorSpace = group.ColorSpace;
				}
				PdfCosArray backdrop = dictionary[PdfNames.BC] as PdfCosArray;
				if (backdrop != null)
				{
					softMask.BackdropColor = NumberArrays.ToDoubles(backdrop);
				}
				else
				{
					// Without BC the backdrop is all zeros, one per component of that color space.
					softMask.BackdropColor = new double[colorSpace.ColorComponentCount];
				}

				// The name is compared with its leading slash; a missing S yields the empty
				// default, and it or any other name counts as not luminosity.
				softMask.Luminosity = dictionary.GetKeyValueAsString(PdfNames.S, "") == "/Luminosity";
				// A TR that is not a dictionary leaves the transfer function null.
				PdfCosDictionary transfer = dictionary[PdfNames.TR] as PdfCosDictionary;
				if (transfer != null)
				{
					softMask.transferFunction = PdfFunction.CreateFromCosFunction(transfer);
				}
			}
			return softMask;
		}
	}
}
