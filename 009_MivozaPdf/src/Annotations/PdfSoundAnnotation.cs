using System;
using System.IO;
using Mivoza.Pdf.Core;
using Mivoza.Pdf.Core.Cos;
using Mivoza.Pdf.Graphics;
using Mivoza.Pdf.NetStandard;

namespace Mivoza.Pdf.Annotations
{
    /// <summary>
    /// Represents a Sound annotation.
    /// </summary>
    public class PdfSoundAnnotation : PdfMarkupAnnotation
    {
        /// <summary>
        /// Initialize instance of <see cref="PdfSoundAnnotation"/> class.
        /// </summary>
        public PdfSoundAnnotation()
        {
            // A new annotation is a Sound subtype with the Note icon name, a 20 by 20 rectangle
            // and a black color array, so the first CreateAppearance call has values to draw from.
            AnnotationDictionary[PdfNames.Subtype] = PdfNames.Sound;
            AnnotationDictionary[PdfNames.Name] = PdfNames.Note;
            AnnotationDictionary[PdfNames.Rect] = new PdfCosArray(new double[] { 0, 0, 20, 20 });
            AnnotationDictionary[PdfNames.C] = new PdfCosArray(new double[] { 0, 0, 0 });
            // The sound stream is kept in a field and also stored under /Sound. Later property
            // setters write into this same object, so the dictionary entry and the field stay in
            // step.
            soundStream = new PdfCosStream();
            AnnotationDictionary[PdfNames.Sound] = soundStream;
            soundStream[PdfNames.Type] = PdfNames.Sound;
            annotationType = PdfAnnotationType.Sound;
            // A fixed-size icon that does not zoom or rotate with the page, and is printed.
            NoZoom = true;
            NoRotate = true;
            Print = true;
            CreateAppearance();
        }

        /// <summary>
        /// Initialize instance of <see cref="PdfSoundAnnotation"/> class.
        /// </summary>
        /// <param name="dictionary">The annotation dictionary.</param>
        internal PdfSoundAnnotation(PdfCosDictionary dictionary)
            : base(dictionary)
        {
            annotationType = PdfAnnotationType.Sound;
            // A loaded dictionary may have no /Sound entry, or one that is not a stream. In that
            // case an empty stream is attached so that the sound properties never meet a null
            // field.
            soundStream = AnnotationDictionary[PdfNames.Sound] as PdfCosStream;
            if (soundStream == null)
            {
                soundStream = new PdfCosStream();
                AnnotationDictionary[PdfNames.Sound] = soundStream;
            }
            // /Type is written again on load, so a loaded stream always carries the Sound type.
            soundStream[PdfNames.Type] = PdfNames.Sound;
        }

        /// <summary>
        /// Gets or sets the name of an icon to be used in displaying the annotation.
        /// </summary>
        /// <value>
        /// The name of the icon. Standard names are: Speaker and Microphone.
        /// </value>
        public string IconName
        {
            get
            {
                // The stored name comes back with its leading slash, and Substring(1) drops it. A
                // missing /Name falls back to "/", which gives an empty string before ConnectPage.
                return PdfSyntax.UnescapeName((AnnotationDictionary.CleanPath("/Name" , "/")).Substring(1));
            }
            set
            {
                // An empty or null name is rejected, so /Name is never written as a bare slash.
                if (value == null || value == "")
                {
                    throw new ArgumentNullException("Name");
                }
                // Setting the current name again does nothing and does not rebuild the appearance.
                if (value != IconName)
                {
                    // A name this check does not accept is passed through ReplaceComponent before
                    // it is stored. The method then returns without calling CreateAppearance, so the
                    // appearance is left as it was.
                    if (!PdfTextAnnotationName.IsKnownName(value))
                    {
                        AnnotationDictionary[PdfNames.Name] = new PdfCosName("/" + PdfSyntax.EscapeName(value));
                        return;
                    }
                    AnnotationDictionary[PdfNames.Name] = new PdfCosName("/" + value);
                    CreateAppearance();
                }
            }
        }

        /// <summary>
        /// Gets or sets the interior color of the annotation.
        /// </summary>
        /// <value>
        /// The interior color.
        /// </value>
        /// <exception cref="System.ArgumentOutOfRangeException">InteriorColor must be Gray, RGB or CMYK.</exception>
        public PdfColor InteriorColor
        {
            get
            {
                PdfColor result = null;
                PdfCosArray cca = AnnotationDictionary[PdfNames.C] as PdfCosArray;
                if (cca != null)
                {
                    // The number of components decides the color space: 1 is gray, 3 is RGB and 4
                    // is CMYK. Any other count returns null.
                    double[] components = cca.CheckImage();
                    int count = components.Length;
                    if (count != 1)
                    {
                        if (count != 3)
                        {
                            if (count == 4)
                            {
                                result = new PdfCmykColor(components[0], components[1], components[2], components[3]);
                            }
                        }
                        else
                        {
                            // Components in the range 0..1 are scaled to bytes with rounding. For
                            // example, 0.5 becomes 255 * 0.5 + 0.5 = 128.
                            result = new PdfRgbColor((byte)(255.0 * components[0] + 0.5), (byte)(255.0 * components[1] + 0.5), (byte)(255.0 * components[2] + 0.5));
                        }

                    }
                    else
                    {
                        result = new PdfGrayColor(components[0]);
                    }
                }
                return result;
            }
            set
            {
                // A null value removes the /C entry, so the getter then returns null. Any other
                // color must be gray, RGB or CMYK.
                if (value != null)
                {
                    if (value.ColorSpace.Type != PdfColorSpaceType.Gray && value.ColorSpace.Type != PdfColorSpaceType.Rgb && value.ColorSpace.Type != PdfColorSpaceType.Cmyk)
                    {
                        throw new ArgumentOutOfRangeException("InteriorColor", "InteriorColor must be Gray, RGB or CMYK.");
                    }
                    double[] colorComponents = value.Components;
                    AnnotationDictionary[PdfNames.C] = new PdfCosArray(colorComponents);
                }
                else
                {
                    AnnotationDictionary[PdfNames.C] = null;
                }
                // The appearance is rebuilt after every set, even when the value has not changed.
                CreateAppearance();
            }
        }

        /// <summary>
        /// Gets or sets the color of the outline.
        /// </summary>
        /// <value>
        /// The color of the outline.
        /// </value>
        /// <exception cref="System.ArgumentNullException">OutlineColor</exception>
        /// <exception cref="System.ArgumentOutOfRangeException">OutlineColor must be Gray, RGB or CMYK.</exception>
        public PdfColor OutlineColor
        {
            get
            {
                // When the custom "/XFPDF:OC" entry is missing or has an unsupported count, the
                // result defaults to black RGB rather than null.
                PdfColor result = new PdfRgbColor(0, 0, 0);
                PdfCosArray pdfCosArray = AnnotationDictionary["/XFPDF:OC"] as PdfCosArray;
                if (pdfCosArray != null)
                {
                    double[] components = pdfCosArray.CheckImage();
                    int count = components.Length;
                    if (count != 1)
                    {
                        if (count != 3)
                        {
                            if (count == 4)
                            {
                                result = new PdfCmykColor(components[0], components[1], components[2], components[3]);
                            }
                        }
                        else
                        {
                            result = new PdfRgbColor((byte)(255.0 * components[0] + 0.5), (byte)(255.0 * components[1] + 0.5), (byte)(255.0 * components[2] + 0.5));
                        }
                    }
                    else
                    {
                        result = new PdfGrayColor(components[0]);
                    }
                }
                return result;
            }
            set
            {
                // Unlike InteriorColor, this property cannot be cleared, so null throws.
                if (value == null)
                {
                    throw new ArgumentNullException("OutlineColor");
                }
                if (value.ColorSpace.Type != PdfColorSpaceType.Gray && value.ColorSpace.Type != PdfColorSpaceType.Rgb && value.ColorSpace.Type != PdfColorSpaceType.Cmyk)
                {
                    throw new ArgumentOutOfRangeException("OutlineColor", "OutlineColor must be Gray, RGB or CMYK.");
                }
                double[] colorComponents = value.Components;
                AnnotationDictionary["/XFPDF:OC"] = new PdfCosArray(colorComponents);
                CreateAppearance();
            }
        }

        /// <summary>
        /// Gets or sets the normal annotation appearance.
        /// </summary>
        /// <value>
        /// The normal annotation appearance.
        /// </value>
        public override PdfAnnotationAppearance NormalAppearance
        {
            get
            {
                return appearance;
            }
            set
            {
                // Assigning the same object again is ignored. This avoids rewriting /AP and the
                // rectangle.
                if (appearance != value)
                {
                    appearance = value;
                    if (appearance != null)
                    {
                        PdfCosDictionary pdfCosDictionary = new PdfCosDictionary();
                        pdfCosDictionary[PdfNames.N] = appearance.ContentStreamContainer;
                        AnnotationDictionary[PdfNames.AP] = pdfCosDictionary;
                        // A custom appearance clears the standard-appearance flag.
                        isStandardAppearance = false;
                        PdfVisualRectangle visualRectangle = VisualRectangle;
                        if (visualRectangle != null)
                        {
                            // The visual rectangle takes on the appearance size. /Rect is
                            // recomputed only when the annotation is on a page. Off a page, /Rect
                            // keeps its old size.
                            visualRectangle.Width = appearance.Width;
                            visualRectangle.Height = appearance.Height;
                            if (page != null)
                            {
                                PdfStandardRectangle pdfStandardRectangle = PdfPageHelper.ConvertVisualRectangleToStandard(visualRectangle, page);
                                AnnotationDictionary[PdfNames.Rect] = pdfStandardRectangle.InsertPath;
                                return;
                            }
                        }
                    }
                    else
                    {
                        // Setting null removes /AP entirely.
                        AnnotationDictionary[PdfNames.AP] = null;
                    }
                }
            }
        }

        /// <summary>
        /// Gets or sets sound’s sampling rate in sound samples per second.
        /// </summary>
        /// <value>
        /// The sound sampling rate. Default value is 0.
        /// </value>
        /// <exception cref="System.ArgumentOutOfRangeException">SamplingRate cannot be less than zero.</exception>
        public double SamplingRate
        {
            get
            {
                // A missing /R reads as 0, which the setter also allows.
                return soundStream.AttachTemplate("/R", 0.0);
            }
            set
            {
                // Zero is accepted, while negative rates throw.
                if (value < 0.0)
                {
                    throw new ArgumentOutOfRangeException("SamplingRate", "SamplingRate cannot be less than zero.");
                }
                soundStream[PdfNames.R] = new PdfCosNumber(value);
            }
        }

        /// <summary>
        /// Gets or sets the number of sound channel.
        /// </summary>
        /// <value>
        /// The number of sound channel.
        /// </value>
        /// <exception cref="System.ArgumentOutOfRangeException">SoundChannels cannot be less than 1.</exception>
        public int SoundChannels
        {
            get
            {
                // A missing /C reads as 0, even though the setter only accepts 1 or more.
                return soundStream.EditMenu("/C", 0);
            }
            set
            {
                if (value < 1)
                {
                    throw new ArgumentOutOfRangeException("SoundChannels", "SoundChannels cannot be less than 1.");
                }
                soundStream[PdfNames.C] = new PdfCosNumber(value);
            }
        }

        /// <summary>
        /// Gets or sets the sound bits per sample value.
        /// </summary>
        /// <value>
        /// The sound bits per sample value. Default value is 0.
        /// </value>
        /// <exception cref="System.ArgumentOutOfRangeException">BitsPerSample cannot be less than 1.</exception>
        public int BitsPerSample
        {
            get
            {
                // A missing /B reads as 0, below the setter's minimum of 1.
                return soundStream.EditMenu("/B", 0);
            }
            set
            {
                if (value < 1)
                {
                    throw new ArgumentOutOfRangeException("BitsPerSample", "BitsPerSample cannot be less than 1.");
                }
                soundStream[PdfNames.B] = new PdfCosNumber(value);
            }
        }

        /// <summary>
        /// Gets or sets the sound encoding.
        /// </summary>
        /// <value>
        /// The sound encoding. Default value is Raw.
        /// </value>
        public PdfSoundAnnotationDataEncoding SoundEncoding
        {
            get
            {
                PdfSoundAnnotationDataEncoding result = PdfSoundAnnotationDataEncoding.Raw;
                // A missing /E gives an empty string, which falls into the default branch and
                // reads as Raw. Any unrecognized name also reads as Raw.
                string encodingName = soundStream.CleanPath("/E","");
                switch (encodingName)
                {
                    default:
                        if (!(encodingName == "/Signed"))
                        {
                            // The name is matched with exact case, so only "/muLaw" maps to MuLaw.
                            if (encodingName == "/muLaw")
                            {
                                result = PdfSoundAnnotationDataEncoding.MuLaw;
                            }
                            else if (encodingName == "/ALaw")
                            {
                                result = PdfSoundAnnotationDataEncoding.ALaw;
                            }
                        }
                        else
                        {
                            result = PdfSoundAnnotationDataEncoding.Signed;
                        }
                        break;
                    case "/Raw":
                        result = PdfSoundAnnotationDataEncoding.Raw;
                        break;
                }
                return result;
            }
            set
            {
                // Values outside the three named cases, including Raw, are written as /Raw.
                string text =  "/Raw";
                switch (value)
                {
                    case PdfSoundAnnotationDataEncoding.ALaw:
                        text =  "/ALaw";
                        break;
                    case PdfSoundAnnotationDataEncoding.Signed:
                        text =  "/Signed";
                        break;
                    case PdfSoundAnnotationDataEncoding.MuLaw:
                        text =  "/muLaw";
                        break;
                }
                soundStream[PdfNames.E] = new PdfCosName(text);
            }
        }

        /// <summary>
        /// Gets or sets the sound payload.
        /// </summary>
        /// <value>
        /// The sound payload.
        /// </value>
        /// <exception cref="System.ArgumentNullException">SoundPayload</exception>
        public byte[] SoundPayload
        {
            get
            {
                // The decoded stream is cast to PdfBlockStream. If the cast yields null, the call
                // throws a NullReferenceException.
                return (soundStream.DecodedStream as PdfBlockStream).ResolveDisk();
            }
            set
            {
                if (value == null)
                {
                    throw new ArgumentNullException("SoundPayload", "SoundPayload cannot be null.");
                }
                // The bytes are compressed before storage. /Filter must then be FlateDecode so
                // that readers decompress them, and the two must change together.
                MemoryStream memoryStream = new MemoryStream(value);
                soundStream.InternalStream = StreamFilters.FlateEncode(memoryStream);
                soundStream[PdfNames.Filter] = PdfNames.FlateDecode;
                // The compressed result is assigned before this point, so disposing the source
                // stream here does not affect the stored data.
                memoryStream.Dispose();
                memoryStream = null;
            }
        }

        private PdfCosStream soundStream;
    }
}
