/*
 * Builds a PDF image from one frame of a TIFF, chosen only at construction. The file's directories
 * are read once, then LoadFrame clamps the index, rejects unsupported compression or empty sizes,
 * and builds CosStream from the chosen directory. disposeStream is forwarded to CreateImageStream.
 */
using System;
using System.IO;
using Mivoza.Pdf.Core;
using Mivoza.Pdf.Core.Cos;
using Mivoza.Pdf.Imaging;
using Mivoza.Pdf.Imaging.Tiff;
using Mivoza.Pdf.NetStandard;

namespace Mivoza.Pdf.Graphics
{
	public class PdfXLTiffImage : PdfImage
	{
		private TiffFile tiffDirectories;

		private int frameCount;

		public PdfXLTiffImage(Stream stream)
			: this(stream, 0)
		{
		}

		public PdfXLTiffImage(Stream stream, bool disposeStream)
			: this(stream, 0, disposeStream)
		{
		}

		public PdfXLTiffImage(Stream stream, int frameIndex)
			: this(stream, frameIndex, false)
		{
		}

		public PdfXLTiffImage(Stream stream, int frameIndex, bool disposeStream)
		{
			LoadImage(stream, frameIndex, disposeStream);
		}

		private void LoadImage(Stream stream, int frameIndex, bool disposeStream)
		{
			tiffDirectories = new TiffFile();
			tiffDirectories.Read(stream, 0L, false, true);
			frameCount = tiffDirectories.Directories.Count;
			LoadFrame(frameIndex, disposeStream);
		}

		public int FrameCount
		{
			get
			{
				return frameCount;
			}
		}

		public override int Width
		{
			get
			{
				return CosStream.EditMenu("/Width", 0);
			}
			set
			{
				if (value <= 0)
				{
					throw new ArgumentOutOfRangeException(nameof(Width), "Width cannot be less than or equal to zero.");
				}
				CosStream[PdfNames.Width] = new PdfCosNumber(value);
			}
		}

		public override int Height
		{
			get
			{
				return CosStream.EditMenu("/Height", 0);
			}
			set
			{
				if (value <= 0)
				{
					throw new ArgumentOutOfRangeException(nameof(Height), "Height cannot be less than or equal to zero.");
				}
				CosStream[PdfNames.Height] = new PdfCosNumber(value);
			}
		}

		private void LoadFrame(int frameIndex, bool disposeStream)
		{
			// The index is clamped rather than rejected: with 4 frames, 9 loads frame 3 and -1
			// loads frame 0.
			if (frameIndex > tiffDirectories.Directories.Count - 1)
			{
				frameIndex = tiffDirectories.Directories.Count - 1;
			}
			if (frameIndex < 0)
			{
				frameIndex = 0;
			}
			TiffDirectory directory = tiffDirectories.Directories[frameIndex];
			if (directory.Entries.ContainsKey(TiffTag.Compression))
			{
				TiffCompression compression = (TiffCompression)(int)directory.Entries[TiffTag.Compression].Value;
				// TIFFs compressed with old JPEG, JPEG or PackBits throw TiffDecodeException
				// before any stream is created.
				if (compression == TiffCompression.OldJpeg || compression == TiffCompression.Jpeg || compression == TiffCompression.PackBits)
				{
					throw new TiffDecodeException("Unsupported compression mode in TIFF image.");
				}
			}
			int width = directory.Width;
			int height = directory.Height;
			// A zero width or height fails here with TiffDecodeException instead of producing an
			// empty image stream.
			if (width * height == 0)
			{
				throw new TiffDecodeException("Invalid TIFF image, width or height is zero.");
			}
			CosStream = directory.CreateImageStream(disposeStream);
			// The color space object is read back from the new stream's /ColorSpace entry.
			colorSpace = PdfColorSpace.CreateFromCosColorSpace(CosStream[PdfNames.ColorSpace]);
		}
	}
}
