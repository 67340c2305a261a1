/*
 * Wraps a PDF form XObject stream, keeping its dictionary entries in step with typed properties
 * and exposing a PdfGraphics that writes into the same stream. The size-based constructor builds a
 * form whose BBox starts at the origin, with a fresh block stream and an initial transform already
 * written. The stream-wrapping constructor keeps the existing content and recovers any Group
 * entry. The internal image constructor draws an image into a new form, turning its EXIF
 * orientation into explicit angle and flip arguments. Width and Height are recomputed from BBox on
 * every read, and the coordinate-system overrides write transform operators into the content
 * stream from those bounds.
 */
using System;
using System.ComponentModel;
using Mivoza.Pdf.Core;
using Mivoza.Pdf.Core.Cos;
using Mivoza.Pdf.NetStandard;
using Mivoza.Pdf.Spatial;

namespace Mivoza.Pdf.Graphics
{
    /// <summary>
    /// PdfFormXObject - Represents form XObject.
    /// </summary>
    public class PdfFormXObject : PdfContentStreamContainer
    {
        /// <summary>
        /// Its ContentStream is set to this form's own stream in every constructor, so drawing
        /// through Graphics appends to this form's content.
        /// </summary>
        PdfGraphics _graphics;
        /// <summary>
        /// Only the Measure setter assigns this field, so for a wrapped stream that already has
        /// /Measure it stays null until the setter is called; the same holds for _pointData and
        /// /PtData.
        /// </summary>
        PdfMeasure _measure;
        PdfPointData _pointData;
        /// <summary>
        /// Set by the Group-reading constructor or the TransparencyGroup setter.
        /// </summary>
        PdfGroupXObject _transparencyGroup;

        /// <summary>
        /// Initializes a new instance of the PdfFormXObject class with the specified width and height.
        /// </summary>
        /// <param name="width">The width of the form XObject.</param>
        /// <param name="height">The height of the form XObject.</param>
        public PdfFormXObject(double width, double height) : base(new PdfCosStream())
        {
            contentStreamContainer[PdfNames.Type] = PdfNames.XObject;
            contentStreamContainer[PdfNames.Subtype] = PdfNames.Form;
            // The box is anchored at the origin, so width 200 and height 100 give [0 0 200 100],
            // and Width and Height return 200 and 100.
            PdfCosArray bbox = new PdfCosArray(new double[] { 0, 0, width, height });
            contentStreamContainer[PdfNames.BBox] = bbox;
            PdfCosArray procSetArray = new PdfCosArray();
            procSetArray.Add(new PdfCosName("/PDF"));
            procSetArray.Add(new PdfCosName("/Text"));
            procSetArray.Add(new PdfCosName("/ImageB"));
            procSetArray.Add(new PdfCosName("/ImageC"));
            // The Resources dictionary starts out holding only the four-name ProcSet array built
            // above.
            PdfCosDictionary resources = new PdfCosDictionary();
            resources[PdfNames.ProcSet] = procSetArray;
            contentStreamContainer[PdfNames.Resources] = resources;
            _graphics = new PdfGraphics(this);
            // The cast holds because the base constructor was given a PdfCosStream.
            _graphics.ContentStream = (PdfCosStream)contentStreamContainer;
            // The empty block stream must be in place before the next line writes the initial
            // transform into it.
            _graphics.ContentStream.InternalStream = new PdfBlockStream();
            // Writes the transform for the box 0,0,width,height with rotation 0 before any
            // drawing, so everything drawn later through Graphics comes after it in the stream.
            ContentStreamWriter.PageRotationTransform(_graphics.ContentStream.InternalStream, 0, 0, width, height, 0);
        }

        /// <summary>
        /// Do not use this constructor.
        /// </summary>
        /// <param name="cosFormXObject">The PdfCosStream that represents the form XObject.</param>
        [EditorBrowsable(EditorBrowsableState.Never)]
        public PdfFormXObject(PdfCosStream cosFormXObject) : base(cosFormXObject)
        {
            // Subtype is forced to Form even on a wrapped stream; Type and the existing stream
            // data are left as they are.
            contentStreamContainer[PdfNames.Subtype] = PdfNames.Form;
            _graphics = new PdfGraphics(this);
            _graphics.ContentStream = (PdfCosStream)contentStreamContainer;
            // Read with "as", so a missing or non-dictionary Group leaves TransparencyGroup null.
            PdfCosDictionary groupDict = contentStreamContainer[PdfNames.Group] as PdfCosDictionary;
            if (groupDict != null)
            {
                // CreateInstance returns a PdfTransparencyGroup when /S is /Transparency and a
                // plain PdfGroupXObject otherwise.
                _transparencyGroup = PdfGroupXObject.CreateInstance(groupDict);
            }
        }

        internal PdfFormXObject(PdfImage image) : base(new PdfCosStream())
        {

            contentStreamContainer[PdfNames.Type] = PdfNames.XObject;
            contentStreamContainer[PdfNames.Subtype] = PdfNames.Form;
            // The form is sized from PostWidth and PostHeight, so its BBox is [0 0 PostWidth
            // PostHeight].
            double width = image.PostWidth;
            double height = image.PostHeight;
            PdfCosArray bbox = new PdfCosArray(new double[] { 0, 0, width, height });
            contentStreamContainer[PdfNames.BBox] = bbox;
            PdfCosArray procSetArray = new PdfCosArray();
            procSetArray.Add(new PdfCosName("/PDF"));
            procSetArray.Add(new PdfCosName("/Text"));
            procSetArray.Add(new PdfCosName("/ImageB"));
            procSetArray.Add(new PdfCosName("/ImageC"));
            PdfCosDictionary resources = new PdfCosDictionary();
            resources[PdfNames.ProcSet] = procSetArray;
            contentStreamContainer[PdfNames.Resources] = resources;
            _graphics = new PdfGraphics(this);
            _graphics.ContentStream = (PdfCosStream)contentStreamContainer;
            _graphics.ContentStream.InternalStream = new PdfBlockStream();
            ContentStreamWriter.PageRotationTransform(_graphics.ContentStream.InternalStream, 0, 0, width, height, 0);
            // Rotation is saved and cleared for the DrawImage calls below, which receive the
            // orientation as explicit angle and flip arguments, and it is restored afterwards so
            // the caller's image keeps its value.
            ExifOrientation rotation = image.Rotation;
            image.Rotation = ExifOrientation.None;
            // Each case chooses the anchor point, size, angle and flip that DrawImage receives for
            // one orientation.
            switch (rotation)
            {
                // Unrecognized orientation values share the None branch and are drawn unrotated at
                // the origin.
                default:
                case ExifOrientation.None:
                {
                    _graphics.DrawImage(image, 0, 0, width, height);
                }
                break;
                case ExifOrientation.Mirror:
                {
                    _graphics.DrawImage(image, 0, 0, width, height, 0, PdfFlipDirection.HorizontalFlip);
                }
                break;
                case ExifOrientation.Rotate180:
                {
                    _graphics.DrawImage(image, width, height, width, height, 180);
                }
                break;
                case ExifOrientation.MirrorAndRotate180:
                {
                    _graphics.DrawImage(image, width, height, width, height, 180, PdfFlipDirection.HorizontalFlip);
                }
                break;
                case ExifOrientation.MirrorAndRotate270:
                {
                    _graphics.DrawImage(image, width, 0, width, height, -90, PdfFlipDirection.HorizontalFlip);
                }
                break;
                case ExifOrientation.Rotate90:
                {
                    _graphics.DrawImage(image, width, 0, height, width, -90);
                }
                break;
                case ExifOrientation.MirrorAndRotate90:
                {
                    _graphics.DrawImage(image, 0, height, width, height, 90, PdfFlipDirection.HorizontalFlip);
                }
                break;
                case ExifOrientation.Rotate270:
                {
                    _graphics.DrawImage(image, 0, height, width, height, 90);
                }
                break;
            }
            image.Rotation = rotation;
        }

        internal override void ResetPdfCoordinateSystem()
        {
            // Together with the next line this maps y to Height minus y; with Height 100, y 0
            // becomes 100 and y 100 becomes 0. Height is virtual, so a subclass override supplies
            // the offset.
            ContentStreamWriter.ConcatMatrix(_graphics.ContentStream.InternalStream, 1, 0, 0, 1, 0, Height);
            ContentStreamWriter.ConcatMatrix(_graphics.ContentStream.InternalStream, 1, 0, 0, -1, 0, 0);
        }

        internal override void RestoreVisualCoordinateSystem()
        {
            // Unlike the constructors, all four BBox values are read, so a box that doesn't start
            // at the origin is passed through as it stands, with rotation 0.
            PdfCosArray bbox = contentStreamContainer[PdfNames.BBox] as PdfCosArray;
            double left = bbox.GetElementAsNumber(0);
            double bottom = bbox.GetElementAsNumber(1);
            double right = bbox.GetElementAsNumber(2);
            double top = bbox.GetElementAsNumber(3);

            ContentStreamWriter.PageRotationTransform(_graphics.ContentStream.InternalStream, left, bottom, right, top, 0);
        }


        /// <summary>
        /// Gets the PdfCosDictionary representation of this form XObject.
        /// </summary>
        public PdfCosDictionary CosDictionary { get { return contentStreamContainer; } }

        /// <summary>
        /// Gets the width of the form XObject.
        /// </summary>
        public virtual double Width 
        {
            get
            {
                // Computed on each read as right minus left; a BBox of [10 20 110 70] gives width
                // 100, and Height below gives 50.
                PdfCosArray bbox = contentStreamContainer[PdfNames.BBox] as PdfCosArray;
                double left = bbox.GetElementAsNumber(0);
                double right = bbox.GetElementAsNumber(2);
                return right - left;
            }
        }

        /// <summary>
        /// Gets the height of the form XObject.
        /// </summary>
        public virtual double Height
        {
            get
            {
                PdfCosArray bbox = contentStreamContainer[PdfNames.BBox] as PdfCosArray;
                double bottom = bbox.GetElementAsNumber(1);
                double top = bbox.GetElementAsNumber(3);
                return top - bottom;
            }
        }

        /// <summary>
        /// Gets the graphics object used to draw content on this form XObject.
        /// </summary>
        public PdfGraphics Graphics { get { return _graphics; } }

        /// <summary>
        /// Gets or sets the measure dictionary of this form XObject.
        /// </summary>
        public PdfMeasure Measure 
        { 
            get { return _measure; }
            set
            {
                // The wrapper is cached and its dictionary is written under /Measure at once; null
                // is passed to the indexer when cleared.
                _measure = value;
                if(_measure != null)
                {
                    contentStreamContainer[PdfNames.Measure] = _measure.CosDictionary;
                }
                else
                {
                    contentStreamContainer[PdfNames.Measure] = null;
                }
            }
        } 

        /// <summary>
        /// Gets or sets point data dictionary containing extended geospatial point data.
        /// </summary>
        public PdfPointData PointData 
        { 
            get { return _pointData; }
            set
            {
                // Same pattern as Measure, writing under /PtData.
                _pointData = value;
                if(_pointData != null)
                {
                    contentStreamContainer[PdfNames.PtData] = _pointData.CosDictionary;
                }
                else
                {
                    contentStreamContainer[PdfNames.PtData] = null;
                }
            }
        }

        /// <summary>
        /// Gets or sets the group attributes dictionary indicating that the contents of this form are to be treated as a group and specifying the attributes of that group.
        /// </summary>
        public PdfGroupXObject TransparencyGroup
        {
            get { return _transparencyGroup; }
            set 
            {
                // Same pattern, writing under /Group; the getter returns the cached wrapper, not a
                // re-read of the dictionary.
                _transparencyGroup = value;
                if(_transparencyGroup != null)
                {
                    contentStreamContainer[PdfNames.Group] = _transparencyGroup.CosDictionary;
                }
                else
                {
                    contentStreamContainer[PdfNames.Group] = null;
                }
            }
        }

        /// <summary>
        /// Gets or sets the transformation matrix to apply to the content of this form XObject.
        /// </summary>
        /// <remarks>If the matrix is invalid, getter returns null.</remarks>
        public PdfMatrix Matrix
        {
            get
            {
                PdfMatrix matrix = null;
                // A missing entry, an entry that isn't an array, or an array whose length isn't 6
                // all give null; otherwise a new PdfMatrix is built on every read.
                PdfCosArray matrixArray = contentStreamContainer[PdfNames.Matrix] as PdfCosArray;
                if (matrixArray != null)
                {
                    if (matrixArray.Length == 6)
                    {
                        matrix = new PdfMatrix(matrixArray.CheckImage());
                    }
                }

                return matrix;
            }
            set 
            {
                if (value != null)
                {
                    // Written in the order M11 M12 M21 M22 TX TY, which is PDF's [a b c d e f]
                    // matrix order.
                    contentStreamContainer[PdfNames.Matrix] = new PdfCosArray(new double[] { value.M11, value.M12, value.M21, value.M22, value.TX, value.TY });
                }
                else
                {
                    contentStreamContainer[PdfNames.Matrix] = null;
                }
            }
        }
    }
}
