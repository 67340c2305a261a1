/*
 * Models an image XObject. The constructor creates a stream marked /Subtype /Image, and each
 * setter writes its value into that stream's dictionary while a field keeps the managed object for
 * the getter. Mask, alternates, measure and point data are linked in as their own objects'
 * dictionaries or arrays, and a null value clears the matching entry. Rotation is kept apart from
 * the stream and only changes the sizes reported by PostWidth and PostHeight.
 */
using System;
using Mivoza.Pdf.Core;
using Mivoza.Pdf.Core.Cos;
using Mivoza.Pdf.NetStandard;
using Mivoza.Pdf.Graphics;
using Mivoza.Pdf.Spatial;

namespace Mivoza.Pdf.Graphics
{
    /// <summary>
    /// Describes an image.
    /// </summary>
    public class PdfImage
    {
        private PdfCosStream m_CosStream;
        /// <summary>
        /// The orientation to apply when the image is placed. This class never writes it to the
        /// stream.
        /// </summary>
        private ExifOrientation m_Rotation;
        /// <summary>
        /// ColorSpace object.
        /// </summary>
        protected PdfColorSpace colorSpace;
        private PdfImageMask m_ImageMask;
        private PdfAlternateImageCollection m_AlternateImages;
        private PdfMeasure m_Measure;
        private PdfPointData m_PointData;        

        internal PdfImage()
        {
            m_CosStream = new PdfCosStream();
            m_CosStream[PdfNames.Subtype] = PdfNames.Image;            

            m_Rotation = ExifOrientation.None;
        }

        internal PdfCosStream CosStream
        {
            get { return m_CosStream; }
            set { m_CosStream = value; }
        }

        internal ExifOrientation Rotation
        {
            get { return m_Rotation; }
            set { m_Rotation = value; }
        }

        internal int PostWidth
        {
            get
            {
                // Width and height stay as stored for the upright, mirrored and 180° orientations,
                // and any other orientation swaps them. A 640×480 image with such an orientation
                // reports PostWidth 480 and PostHeight 640.
                if ((m_Rotation == ExifOrientation.None) || (m_Rotation == ExifOrientation.Rotate180) || (m_Rotation == ExifOrientation.Mirror) || (m_Rotation == ExifOrientation.MirrorAndRotate180))
                    return Width;
                else
                    return Height;
            }
        }

        internal int PostHeight
        {
            get
            {
                if ((m_Rotation == ExifOrientation.None) || (m_Rotation == ExifOrientation.Rotate180) || (m_Rotation == ExifOrientation.Mirror) || (m_Rotation == ExifOrientation.MirrorAndRotate180))
                    return Height;
                else
                    return Width;
            }
        }

        /// <summary>
        /// Gets the image CosDictionary.
        /// </summary>
        public PdfCosDictionary CosDictionary
        {
            get { return m_CosStream; }
        }

        /// <summary>
        /// Gets the image width, in pixels.
        /// </summary>
        public virtual int Width
        {
            get { return m_CosStream.EditMenu("/Width", 0); }
            set { }
        }

        /// <summary>
        /// Gets the image height, in pixels.
        /// </summary>
        public virtual int Height
        {
            get { return m_CosStream.EditMenu("/Height", 0); }
            set { }
        }

        /// <summary>
        /// Gets or sets a value indicating whether the image should be interpolated.
        /// </summary>
        public bool Interpolate 
        {
            get { return m_CosStream.InsertDisk("/Interpolate", false); }
            set { m_CosStream[PdfNames.Interpolate] = new PdfCosBoolean(value); }
        }

        /// <summary>
        /// Gets or sets the image color space.
        /// </summary>        
        public PdfColorSpace ColorSpace
        {
            get { return colorSpace; }
            set
            {
                colorSpace = value;

                // A null color space is written through to the entry too, rather than skipped, in
                // the same way Mask clears its keys.
                if (colorSpace != null)
                    CosStream[PdfNames.ColorSpace] = colorSpace.CosObject;
                else
                    CosStream[PdfNames.ColorSpace] = null;
            }
        }

        /// <summary>
        /// Gets or sets the number of bits used to represent each color component in a pixel, valid values are 1, 2, 4, 8 and 16.
        /// </summary>
        public int BitsPerComponent
        {
            get { return CosStream.EditMenu("/BitsPerComponent", 0); }
            set
            {
                // Only 1, 2, 4, 8 and 16 pass. Anything else, such as 0 or 3, throws before the
                // stream is touched, so the old value stays.
                switch (value)
                {
                    case 1:
                    case 2:
                    case 4:
                    case 8:
                    case 16:
                        break;

                    default:
                        throw new ArgumentOutOfRangeException("BitsPerComponent", "BitsPerComponent must be 1, 2, 4, 8 or 16.");
                }

                CosStream[PdfNames.BitsPerComponent] = new PdfCosNumber(value);
            }
        }

        /// <summary>
        /// Gets or sets the image mask.
        /// </summary>
        public PdfImageMask Mask
        {
            get { return m_ImageMask; }
            set
            {
                // Both mask keys are cleared first, so switching between a soft mask and another
                // kind never leaves the previous entry behind. Assigning null therefore removes
                // any mask.
                m_CosStream[PdfNames.Mask] = null;
                m_CosStream[PdfNames.SMask] = null;

                m_ImageMask = value;

                if (m_ImageMask != null)
                {
                    // The mask object chooses its own form: stencil and soft masks return an image
                    // stream, a color mask returns an array of ranges, and the base class returns
                    // null. On null the field changes but no key is written.
                    PdfCosObject maskObject = m_ImageMask.ToPdfCosObject();

                    if (maskObject != null)
                    {
                        // PdfSoftMask derives from PdfStencilMask, so it must be tested first to
                        // reach /SMask instead of /Mask.
                        if (m_ImageMask is PdfSoftMask)
                        {
                            m_CosStream[PdfNames.SMask] = maskObject;
                        }
                        else
                        {
                            // Only a stream is flagged as an image mask and has its color space
                            // entry cleared. A color-key array from PdfColorMask goes to /Mask
                            // unchanged.
                            PdfCosStream maskStream = maskObject as PdfCosStream;
                            if (maskStream != null)
                            {
                                maskStream[PdfNames.ImageMask] = new PdfCosBoolean(true);
                                maskStream[PdfNames.ColorSpace] = null;
                            }

                            m_CosStream[PdfNames.Mask] = maskObject;
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Gets or sets a collection of the PdfAlternateImage objects that serve as alternate images.
        /// </summary>
        public PdfAlternateImageCollection AlternateImages
        {
            get { return m_AlternateImages; }
            set
            {
                m_AlternateImages = value;

                // A null collection clears /Alternates. Otherwise the entry takes the collection's
                // CosArray, which the collection updates on each insert, replace, remove and
                // clear.
                if (m_AlternateImages == null)
                {
                    m_CosStream[PdfNames.Alternates] = null;
                    return;
                }

                m_CosStream[PdfNames.Alternates] = m_AlternateImages.CosArray;
            }
        }

        /// <summary>
        /// Gets or sets a measure object.
        /// </summary>
        public PdfMeasure Measure
        {
            get { return m_Measure; }
            set
            {
                m_Measure = value;

                // Measure and PointData follow the same pattern: the field keeps the object and
                // the entry takes its CosDictionary, or is cleared on null.
                if (m_Measure != null)
                    m_CosStream[PdfNames.Measure] = m_Measure.CosDictionary;
                else
                    m_CosStream[PdfNames.Measure] = null;
            }
        }

        /// <summary>
        /// Gets or sets a geospatial PdfPointData object.
        /// </summary>
        public PdfPointData PointData
        {
            get { return m_PointData; }
            set
            {
                m_PointData = value;

                if (m_PointData != null)
                    m_CosStream[PdfNames.PtData] = m_PointData.CosDictionary;
                else
                    m_CosStream[PdfNames.PtData] = null;
            }
        }        
    }
}
