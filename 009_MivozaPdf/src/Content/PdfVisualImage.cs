/*
 * Wraps one PDF image, either drawn through a resource stream or given inline, and turns its
 * pixels into saved files or cleared areas. A collector fills the pixel size, the corners on the
 * page, the colour space and the bit depth through internal setters; setting the corners also
 * derives the display size. Save then writes the bytes unchanged, or sends them through the TIFF
 * or PNG path, which can convert to RGB and add alpha from the mask or chroma key. The Clear
 * methods zero pixel ranges in place in a memory-backed stream, choosing the byte layout from bits
 * per component times component count.
 */
using System;
using System.Collections.Generic;
using System.IO;
using Mivoza.Pdf.Core;
using Mivoza.Pdf.Core.Cos;
using Mivoza.Pdf.Graphics;
using Mivoza.Pdf.Imaging;
using Mivoza.Pdf.Imaging.Png;
using Mivoza.Pdf.Imaging.Tiff;
using Mivoza.Pdf.Core.Filters;
using System.Collections.ObjectModel;
using Mivoza.Pdf.Core.Exceptions;

namespace Mivoza.Pdf.Content;

/// <summary>
/// Represents a visual image extracted from or to be used in PDF content stream.
/// </summary>
public class PdfVisualImage
{
    /// <summary>
    /// Image stream dictionary; Interpolate, SaveAsTiff and JPEG decoding read keys from it.
    /// </summary>
    private PdfCosStream _imageDictionary;
    private bool _isMask;
    private PdfVisualImageFormat _imageFormat;
    private int _width;
    private int _height;
    private double _displayWidth;
    private double _displayHeight;
    private double _dpiX;
    private double _dpiY;
    private string _id;
    private PdfPoint[] _imageCorners;
    private PdfStream _imageStream;
    private PdfVisualImage _mask;
    private int[] _chromaKeyMask;
    private int _bitsPerComponent;
    private PdfColorSpace _colorSpace;

    internal PdfVisualImage()
    {
    }

    /// <summary>
    /// Creates a copy of a existing <see cref="PdfVisualImage"/> object.
    /// </summary>
    /// <param name="source">Source <see cref="PdfVisualImage"/> object.</param>
    [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
    public PdfVisualImage(PdfVisualImage source)
    {
        // The dictionary, corners, chroma key and colour space are shared by reference. The pixel
        // stream is cloned, and the mask is copied recursively, so the copy has its own stream
        // positions. The source must hold an image stream, because Clone is called on it directly.
        _imageDictionary = source._imageDictionary;

        _isMask = source._isMask;
        _imageFormat = source._imageFormat;
        _width = source._width;
        _height = source._height;
        _displayWidth = source._displayWidth;
        _displayHeight = source._displayHeight;
        _dpiX = source._dpiX;
        _dpiY = source._dpiY;
        _id = source._id;
        _imageCorners = source._imageCorners;
        _imageStream = source._imageStream.Clone();

        _bitsPerComponent = source._bitsPerComponent;
        _colorSpace = source._colorSpace;
        _chromaKeyMask = source._chromaKeyMask;
        if (source._mask != null)
        {
            _mask = new PdfVisualImage(source._mask);
        }
    }

    internal PdfCosStream CosStream
    {
        get { return _imageDictionary; }
        set { _imageDictionary = value; }
    }

    /// <summary>
    /// Gets or sets flag indicating whether image is image mask.
    /// </summary>
    public bool IsImageMask
    {
        get { return _isMask; }
        internal set { _isMask = value; }
    }

    /// <summary>
    /// Gets the value specifying whether image interpolate property has been set.
    /// </summary>
    [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
    public bool Interpolate
    {
        get
        {
            bool returnValue = false;
            // A missing key, or a value that is not a boolean, gives false.
            PdfCosBoolean interpolate = _imageDictionary[PdfNames.Interpolate] as PdfCosBoolean;
            if (interpolate != null)
            {
                returnValue = interpolate.Value;
            }
            return returnValue;
        }
    }

    /// <summary>
    /// Gets or sets the image format.
    /// </summary>
    public PdfVisualImageFormat ImageFormat
    {
        get { return _imageFormat; }
        internal set { _imageFormat = value; }
    }

    /// <summary>
    /// Gets or sets the image width in pixels.
    /// </summary>
    public int Width
    {
        get { return _width; }
        internal set { _width = value; }
    }

    /// <summary>
    /// Gets or sets the image height in pixels.
    /// </summary>
    public int Height
    {
        get { return _height; }
        internal set { _height = value; }
    }

    /// <summary>
    /// Gets or sets the image width on display.
    /// </summary>
    public double DisplayWidth
    {
        get { return _displayWidth; }
        internal set { _displayWidth = value; }
    }

    /// <summary>
    /// Gets or sets the image height on display.
    /// </summary>
    public double DisplayHeight
    {
        get { return _displayHeight; }
        internal set { _displayHeight = value; }
    }

    /// <summary>
    /// Gets or sets the image horizontal resolution.
    /// </summary>
    public double DpiX
    {
        get { return _dpiX; }
        internal set { _dpiX = value; }
    }

    /// <summary>
    /// Gets or sets the image vertical resolution.
    /// </summary>
    public double DpiY
    {
        get { return _dpiY; }
        internal set { _dpiY = value; }
    }

    /// <summary>
    /// Gets or sets the image ID.
    /// </summary>
    public string ImageID
    {
        get { return _id; }
        internal set { _id = value; }
    }

    /// <summary>
    /// Gets or sets the image points.
    /// </summary>
    public PdfPoint[] ImageCorners
    {
        get { return _imageCorners; }
        internal set
        {
            // The value needs at least four points: side 0→1 gives the display width and side 0→3
            // gives the height. For example, the unit square under the matrix [200 0 0 100 50 50]
            // gives (50,50), (250,50), (250,150), (50,150), so the width is 200 and the height is
            // 100. Rotated or skewed placements still give the true side lengths.
            _imageCorners = value;
            // sqrt((x1-x2)^2 + (y1-y2)^2)
            _displayWidth = Math.Sqrt(((_imageCorners[0].X - _imageCorners[1].X) * (_imageCorners[0].X - _imageCorners[1].X)) + ((_imageCorners[0].Y - _imageCorners[1].Y) * (_imageCorners[0].Y - _imageCorners[1].Y)));
            _displayHeight = Math.Sqrt(((_imageCorners[0].X - _imageCorners[3].X) * (_imageCorners[0].X - _imageCorners[3].X)) + ((_imageCorners[0].Y - _imageCorners[3].Y) * (_imageCorners[0].Y - _imageCorners[3].Y)));
        }
    }

    /// <summary>
    /// Gets the <see cref="Core.PdfStream"/> that represent this PDF image.
    /// </summary>
    [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
    public PdfStream ImageStream
    {
        get { return _imageStream; }
        set { _imageStream = value; }
    }

    /// <summary>
    /// Gets the mask image.
    /// </summary>
    public PdfVisualImage Mask
    {
        get { return _mask; }
        internal set { _mask = value; }
    }

    /// <summary>
    /// Gets chroma key mask values.
    /// </summary>
    public int[] ChromaKeyMask
    {
        get { return _chromaKeyMask; }
        internal set { _chromaKeyMask = value; }
    }
    
    /// <summary>
    /// Gets the number of bits per color component; must be 1, 2, 4, 8 or 16.
    /// </summary>
    public int BitsPerComponent
    {
        get { return _bitsPerComponent; }
        internal set { _bitsPerComponent = value; }
    }

    /// <summary>
    /// Gets the color space of the image.
    /// </summary>
    public PdfColorSpace ColorSpace
    {
        get { return _colorSpace; }
        internal set { _colorSpace = value; }
    }

    /// <summary>
    /// Saves image to the specified stream.
    /// </summary>
    /// <param name="stream">Stream where image need to be saved.</param>
    /// <param name="imageSaveFormat">Image format in which to save image stream.</param>
    public void Save(Stream stream, PdfVisualImageSaveFormat imageSaveFormat)
    {
        if (_imageStream == null)
        {
            throw new InvalidOperationException("Image data has not been extracted for this image.");
        }

        // A JPEG2000 stream is never decoded here, so the only output it can have is its own
        // bytes.
        if (_imageFormat == PdfVisualImageFormat.Jpeg2000 && imageSaveFormat != PdfVisualImageSaveFormat.Native)
        {
            throw new InvalidOperationException("JPEG2000 images can be saved only in JPEG2000 format (PdfEmbeddedImageSaveFormat.Native).");
        }

        if (imageSaveFormat == PdfVisualImageSaveFormat.Native)
        {
            _imageStream.WriteTo(stream);
        }
        else
        {
            PdfStream imageStream = _imageStream;
            // JPEG data is decoded into pixels first, so that Raw, TIFF and PNG get samples and
            // not compressed bytes. Other formats use the stored stream as it is.
            if (_imageFormat == PdfVisualImageFormat.Jpeg)
            {
                imageStream = PdfImageDecoder.Decode(_imageDictionary, true).ImageStream;
            }

            switch (imageSaveFormat)
            {
                case PdfVisualImageSaveFormat.Raw:
                    imageStream.WriteTo(stream);
                    break;
                case PdfVisualImageSaveFormat.Tiff:
                    SaveAsTiff(imageStream, stream);
                    break;
                case PdfVisualImageSaveFormat.Png:
                    SaveAsPng(imageStream, stream);
                    break;
                // Any other format value writes nothing.
                default:
                    break;
            }
        }

        // The read position is rewound so that a later Save, or another caller, reads the stream
        // from its start.
        _imageStream.Position = 0;
    }

    private void SaveAsTiff(PdfStream imageStream, Stream stream)
    {
        // One-bit images with no colour space or a gray one are CCITT-compressed. All other cases
        // fall through to the general encoder below.
        if (_bitsPerComponent == 1)
        {
            if (_colorSpace == null || (_colorSpace != null && (_colorSpace.Type == PdfColorSpaceType.Gray)))
            {
                CcittEncoder ccittEncoder = new CcittEncoder(_width, _height, imageStream);
                PdfStream encodedData = ccittEncoder.Encode();
                // TIFF photometric 1 is BlackIsZero, the default. It becomes 0 (WhiteIsZero) when
                // InsertDisk returns true, for /ImageMask on the image dictionary or, with no
                // ImageMask key, for /BlackIs1 in DecodeParms.
                short tiffphotnometricInterpretation = 1;
                if (_imageDictionary[PdfNames.ImageMask] != null)
                {
                    tiffphotnometricInterpretation = (short)(_imageDictionary.InsertDisk("/ImageMask", false) ? 0 : 1);
                }
                else
                {
                    PdfCosDictionary parms = _imageDictionary[PdfNames.DecodeParms] as PdfCosDictionary;
                    if (parms != null)
                    {
                        tiffphotnometricInterpretation = (short)(parms.InsertDisk("/BlackIs1", false) ? 0 : 1);
                    }
                }

                TiffEncoder tiffEncoder = new TiffEncoder(_width, _height, encodedData);
                tiffEncoder.BitsPerComponent = _bitsPerComponent;
                tiffEncoder.PhotometricInterpretation = tiffphotnometricInterpretation;
                tiffEncoder.Encode(stream);
                return;
            }
        }

        // This path needs a non-null colour space, since its Type is read directly.
        TiffEncoder tiffEncoderX = new TiffEncoder(_width, _height, imageStream);
        tiffEncoderX.BitsPerComponent = _bitsPerComponent;
        switch (_colorSpace.Type)
        {
            case PdfColorSpaceType.Rgb:
            case PdfColorSpaceType.CalRgb:
                // RGB
                tiffEncoderX.PhotometricInterpretation = 2;
                break;
            case PdfColorSpaceType.Gray:
            case PdfColorSpaceType.CalGray:
                // BlackIsZero
                tiffEncoderX.PhotometricInterpretation = 1;
                break;
            case PdfColorSpaceType.Indexed:
                // Palette
                tiffEncoderX.PhotometricInterpretation = 3;
                (this._colorSpace as PdfIndexedColorSpace).Init();
                tiffEncoderX.Palette = (this._colorSpace as PdfIndexedColorSpace).RgbColorTable;
                break;
            case PdfColorSpaceType.Cmyk:
                // CMYK
                tiffEncoderX.PhotometricInterpretation = 5;
                break;
            default:
                // Other colour spaces are converted pixel by pixel into a new RGB stream. Each
                // pixel takes ColorComponentCount bytes, one per component, and each byte is
                // scaled to 0..1: byte 255 gives 1.0, and byte 51 gives 0.2. Three RGB bytes are
                // written per pixel, and the TIFF is then tagged as RGB.
                PdfBlockStream rgbImageStream = new PdfBlockStream();
                byte[] rgb = new byte[3];
                byte[] rawData = new byte[this._colorSpace.ColorComponentCount];
                double[] cs = new double[this._colorSpace.ColorComponentCount];
                for (int i = 0; i < this._height; i++)
                {
                    for (int j = 0; j < this._width; j++)
                    {
                        int read = imageStream.Read(rawData, 0, rawData.Length);
                        for (int k = 0; k < cs.Length; k++)
                        {
                            cs[k] = rawData[k] / 255.0;
                        }

                        this._colorSpace.ConvertToRgb(cs, 0, rgb, 0);
                        rgbImageStream.Write(rgb, 0, 3);
                    }
                }

                rgbImageStream.Position = 0;
                tiffEncoderX.Input = rgbImageStream;
                // RGB
                tiffEncoderX.PhotometricInterpretation = 2;
                break;
        }

        tiffEncoderX.Encode(stream);
    }

    private void SaveAsPng(PdfStream imageStream, Stream stream)
    {
        bool alphaValuesOptional = false;
        PdfStream strAlpha = null;
        // The mask is used as alpha only when it matches the image in width and height and has 8
        // bits per component, giving one alpha byte per pixel that is read in step with the
        // pixels.
        if (_mask != null)
        {
            if (_mask.Width == Width)
            {
                if (_mask.Height == Height)
                {
                    if (_mask.BitsPerComponent == 8)
                    {
                        strAlpha = _mask._imageStream;
                        strAlpha.Position = 0;
                        alphaValuesOptional = true;
                    }
                }
            }
        }

        if (_chromaKeyMask != null)
        {
            // A chroma key needs min/max pairs for three channels, that is at least six values. A
            // shorter array gives no alpha.
            if (_chromaKeyMask.Length >= 6)
            {
                alphaValuesOptional = true;
            }
        }

        // RGB, gray, indexed or absent colour spaces are encoded directly. Anything else goes to
        // the RGB conversion in the else branch.
        if (_colorSpace == null || _colorSpace.Type == PdfColorSpaceType.Rgb ||
            _colorSpace.Type == PdfColorSpaceType.CalRgb ||
            (_colorSpace.Type == PdfColorSpaceType.Gray ||
            _colorSpace.Type == PdfColorSpaceType.CalGray || _colorSpace.Type == PdfColorSpaceType.Indexed))
        {
            // Alpha is added only for RGB and CalRGB. Gray and indexed images are encoded without
            // it.
            if (_colorSpace != null &&
                alphaValuesOptional &&
                (_colorSpace.Type == PdfColorSpaceType.Rgb ||
                _colorSpace.Type == PdfColorSpaceType.CalRgb))
            {
                byte[] b = new byte[4];
                imageStream.Position = 0;
                PdfBlockStream tempImageStream = new PdfBlockStream();
                // The image is rebuilt as 4 bytes per pixel: 3 read from the source plus alpha.
                // When both are present, mask alpha wins over the chroma key.
                for (int i = 0; i < _width * _height; i++)
                {
                    int read = imageStream.Read(b, 0, 3);
                    if (strAlpha != null)
                    {
                        b[3] = (byte)strAlpha.ReadByte();
                    }
                    else
                    {
                        byte alpha = 255;
                        // A pixel is fully transparent only when each channel lies inside its
                        // inclusive range. With the key [250,255,250,255,250,255], the pixel
                        // (252,253,255) gets alpha 0, while (200,255,255) keeps 255.
                        if (b[0] >= _chromaKeyMask[0] && b[0] <= _chromaKeyMask[1] &&
                            b[1] >= _chromaKeyMask[2] && b[1] <= _chromaKeyMask[3] &&
                            b[2] >= _chromaKeyMask[4] && b[2] <= _chromaKeyMask[5])
                        {
                            alpha = 0;
                        }
                        b[3] = alpha;
                    }

                    tempImageStream.Write(b, 0, b.Length);
                }

                tempImageStream.Position = 0;
                imageStream = tempImageStream;
            }

            PngEncoder pngEncoder = new PngEncoder(_width, _height, imageStream);
            pngEncoder.BitsPerComponent = _bitsPerComponent;
            // A missing colour space is encoded as gray.
            if (_colorSpace == null)
            {
                pngEncoder.ColorSpaceType = PdfColorSpaceType.Gray;
            }
            else
            {
                pngEncoder.ColorSpaceType = _colorSpace.Type;
                if (_colorSpace.Type == PdfColorSpaceType.Indexed)
                {
                    (this._colorSpace as PdfIndexedColorSpace).Init();
                    pngEncoder.Palette = (this._colorSpace as PdfIndexedColorSpace).RgbColorTable;
                }
            }

            pngEncoder.Encode(stream);
        }
        else
        {
            // Each pixel is converted to three RGB bytes, with a fourth mask alpha byte when a
            // mask stream was found. The chroma key is not applied on this branch.
            PdfBlockStream pdfMemoryStream = new PdfBlockStream();
            int length = 3;
            if (strAlpha != null)
            {
                length++;
            }

            byte[] rgb = new byte[length];
            byte[] rawData = new byte[_colorSpace.ColorComponentCount];
            double[] cs = new double[this._colorSpace.ColorComponentCount];
            for (int i = 0; i < this._height; i++)
            {
                for (int j = 0; j < this._width; j++)
                {
                    imageStream.Read(rawData, 0, rawData.Length);
                    for (int k = 0; k < cs.Length; k++)
                    {
                        cs[k] = rawData[k] / 255.0;
                    }

                    this._colorSpace.ConvertToRgb(cs, 0, rgb, 0);
                    if (strAlpha != null)
                    {
                        rgb[3] = (byte)strAlpha.ReadByte();
                    }

                    pdfMemoryStream.Write(rgb, 0, rgb.Length);
                }
            }

            pdfMemoryStream.Position = 0;
            PngEncoder pngEncoder = new PngEncoder(_width, _height, pdfMemoryStream);
            pngEncoder.BitsPerComponent = _bitsPerComponent;
            pngEncoder.Encode(stream);
        }

        // The mask's stream is shared with the mask image, so it is rewound for its next reader.
        if (strAlpha != null)
        {
            strAlpha.Position = 0;
        }
    }

    internal void SelectAssembly()
    {
        // The whole pixel buffer is set to zero. The stream must be a PdfMemoryStream.
        PdfMemoryStream pdfMemoryStream = this._imageStream as PdfMemoryStream;
        Array.Clear(pdfMemoryStream.Buffer, 0, pdfMemoryStream.Buffer.Length);
    }

    internal void ClearRegion(int fromColumn, int fromLine, int toColumn, int toLine)
    {
        // Rows fromLine through toLine are cleared inclusively, each one using the same column
        // range.
        for (int i = fromLine; i <= toLine; i++)
        {
            ClearRow(fromColumn, toColumn, i);
        }
    }

    internal void ClearRow(int left, int right, int y)
    {
        // A right edge of -1 means the row has nothing to clear.
        if (right == -1)
        {
            return;
        }

        // The column ends may come in either order; after the swap left ≤ right.
        if (right < left)
        {
            int tempPos = right;
            right = left;
            left = tempPos;
        }

        // Bits per pixel select the layout: 1 bit, 1 byte, 3 bytes or 4 bytes per pixel. Any other
        // product throws. The colour space must be non-null, and the buffer must hold uncompressed
        // rows.
        switch (_bitsPerComponent * this._colorSpace.ColorComponentCount)
        {
            case 1:
                ClearPixels1Bit(left, right, y);
                break;
            case 8:
                ClearPixels8Bit(left, right, y);
                break;
            case 24:
                ClearPixels24Bit(left, right, y);
                break;
            case 32:
                ClearPixels32Bit(left, right, y);
                break;
            default:
                throw new PdfUnsupportedDataException("Image format not supported for redaction.");
        }
    }

    private void ClearPixels1Bit(int left, int right, int y)
    {
        PdfMemoryStream pdfMemoryStream = this._imageStream as PdfMemoryStream;
        int len = right - left + 1;
        // One-bit rows are padded to whole bytes, so the stride is (width+7)/8. With width 20,
        // left 5, right 14 and y 2, the stride is 3, bytePos is 6, modPos is 5 and len is 10.
        int bytePos = (this._width + 7) / 8 * y + left / 8;
        int modPos = left % 8;
        byte b = pdfMemoryStream.Buffer[bytePos];
        // The first byte is cleared from bit modPos onward, with the most significant bit as the
        // leftmost pixel. In the example, loopLen is min(10,3) = 3, and the mask 00000111 clears
        // the low three bits, which are pixels 5 to 7. The additive operators bind tighter than
        // the shift, so 8-(modPos+loopLen) is the shift count.
        int loopLen = Math.Min(len, 8 - modPos);
        int val1 = 255 >> modPos;
        val1 &= 255 << 8 - (modPos + loopLen);
        val1 = ~val1;
        pdfMemoryStream.Buffer[bytePos] = (byte)(b & val1);
        bytePos++;
        len -= loopLen;
        // Whole bytes inside the range are zeroed at once. In the example, len is 7 here, so this
        // loop is skipped.
        while (len >= 8)
        {
            pdfMemoryStream.Buffer[bytePos] = 0;
            bytePos++;
            len -= 8;
        }

        // The tail clears the top len bits of the last byte. With len 7, ~(255<<1) keeps only bit
        // 0, which clears pixels 8 to 14.
        if (len > 0)
        {
            b = pdfMemoryStream.Buffer[bytePos];
            int val2 = ~(255 << 8 - len);
            b = (byte)(b & val2);
            pdfMemoryStream.Buffer[bytePos] = b;
        }
    }

    private void ClearPixels8Bit(int left, int right, int y)
    {
        PdfMemoryStream pdfMemoryStream = this._imageStream as PdfMemoryStream;
        // Eight-bit rows have no padding, so the offset is width·y+left. With width 10, y 2 and
        // left 4, the offset is 24.
        int pos = this._width * y + left;
        for (int loopX = left; loopX <= right; loopX++)
        {
            pdfMemoryStream.Buffer[pos++] = 0;
        }
    }

    private void ClearPixels24Bit(int left, int right, int y)
    {
        PdfMemoryStream pdfMemoryStream = this._imageStream as PdfMemoryStream;
        // Three bytes per pixel: with width 10, y 2 and left 4, the start is 60+12 = 72.
        int pos = this._width * 3 * y + 3 * left;
        for (int loopX = left; loopX <= right; loopX++)
        {
            pdfMemoryStream.Buffer[pos++] = 0;
            pdfMemoryStream.Buffer[pos++] = 0;
            pdfMemoryStream.Buffer[pos++] = 0;
        }
    }

    private void ClearPixels32Bit(int left, int right, int y)
    {
        PdfMemoryStream pdfMemoryStream = this._imageStream as PdfMemoryStream;
        // Four bytes per pixel, so the row stride is width·4.
        int pos = this._width * 4 * y + 4 * left;
        for (int loopX = left; loopX <= right; loopX++)
        {
            pdfMemoryStream.Buffer[pos++] = 0;
            pdfMemoryStream.Buffer[pos++] = 0;
            pdfMemoryStream.Buffer[pos++] = 0;
            pdfMemoryStream.Buffer[pos++] = 0;
        }
    }
}

/// <summary>
/// Represents a read only collection of embedded images.
/// </summary>
public class PdfVisualImageCollection : ReadOnlyCollection<PdfVisualImage>
{
    internal PdfVisualImageCollection(IList<PdfVisualImage> list) : base(list)
    {
    }
}
