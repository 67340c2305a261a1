/*
 * Turns one frame of a multi-page TIFF into a PDF image stream. The whole file is parsed once into
 * directories, and the ActiveFrame setter does the actual loading. It clamps the index, rejects
 * unsupported compression and empty sizes, then replaces CosStream and the color space with ones
 * built from the chosen directory. Switching frames repeats that work, so edits made to the
 * earlier CosStream, such as a new Width, are not carried over.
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
    public class PdfTiffImage : PdfImage
    {
        /// <summary>
        /// The parsed file is kept for the object's life so ActiveFrame can build the stream for
        /// any frame later.
        /// </summary>
        private TiffFile tiffDirectories;

        private int frameCount;

        private int activeFrame;

        public PdfTiffImage(Stream stream)
            : this(stream, 0)
        {
        }

        public PdfTiffImage(Stream stream, int frameIndex)
        {
            LoadImage(stream, frameIndex);
        }

        private void LoadImage(Stream stream, int frameIndex)
        {
            tiffDirectories = new TiffFile();
            tiffDirectories.Read(stream);
            frameCount = tiffDirectories.Directories.Count;
            // Starting at -1 makes the first ActiveFrame assignment differ from the stored value,
            // so frame 0 is still loaded and not skipped by the early return.
            activeFrame = -1;
            ActiveFrame = frameIndex;
        }

        public int FrameCount
        {
            get
            {
                return frameCount;
            }
        }

        public int ActiveFrame
        {
            get
            {
                return activeFrame;
            }
            set
            {
                // The check runs before clamping. With 3 frames and frame 2 active, setting 7 is
                // not equal to 2, so frame 2 is reloaded.
                if (value == activeFrame)
                {
                    return;
                }
                activeFrame = value;
                // Out-of-range values are clamped rather than rejected: with 3 frames, 7 becomes 2
                // and -5 becomes 0.
                if (activeFrame > tiffDirectories.Directories.Count - 1)
                {
                    activeFrame = tiffDirectories.Directories.Count - 1;
                }
                if (activeFrame < 0)
                {
                    activeFrame = 0;
                }
                TiffDirectory directory = tiffDirectories.Directories[activeFrame];
                if (directory.Entries.ContainsKey(TiffTag.Compression))
                {
                    TiffCompression compression = (TiffCompression)(int)directory.Entries[TiffTag.Compression].Value;
                    // Frames using these compressions are refused with TiffDecodeException before
                    // CosStream is replaced.
                    if (compression == TiffCompression.OldJpeg || compression == TiffCompression.Jpeg || compression == TiffCompression.PackBits)
                    {
                        throw new TiffDecodeException("Unsupported compression mode in TIFF image.");
                    }
                }
                int width = directory.Width;
                int height = directory.Height;
                if (width * height == 0)
                {
                    throw new TiffDecodeException("Invalid TIFF image, width or height is zero.");
                }
                // Passes false here, while PdfXLTiffImage forwards its caller's choice.
                CosStream = directory.CreateImageStream(false);
                colorSpace = PdfColorSpace.CreateFromCosColorSpace(CosStream[PdfNames.ColorSpace]);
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
    }
}
