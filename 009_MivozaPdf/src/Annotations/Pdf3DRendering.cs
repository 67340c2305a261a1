/*
 * Wraps a 3D render mode dictionary and maps its entries to typed properties: the subtype name to
 * a rendering mode enum, DeviceRGB arrays to RGB colours, and clamped numbers for opacity and
 * crease value. A new instance starts as Solid with opacity 0.5 and crease value 45. The internal
 * constructor adopts an existing dictionary unchanged. Pdf3DView stores CosDictionary under its
 * /RM entry.
 */
using System;
using Mivoza.Pdf.Core;
using Mivoza.Pdf.Core.Cos;
using Mivoza.Pdf.Graphics;

namespace Mivoza.Pdf.Annotations
{
    /// <summary>
    /// Represents 3D Rendering mode.
    /// </summary>
    public class Pdf3DRendering
    {

        PdfCosDictionary m_cosDic;

        /// <summary>
        /// Creates a new instance of Pdf3DRendering class.
        /// </summary>
        public Pdf3DRendering()
        {
            // Seeds /Type, a /Solid subtype and the entries /O 0.5 and /CV 45. These match the
            // second arguments that the Opacity and CreaseValue getters pass.
            m_cosDic = new PdfCosDictionaryContainer();
            m_cosDic[PdfNames.Type] = PdfNames._3DRenderMode;
            m_cosDic[PdfNames.Subtype] = PdfNames.GetMatchingName("/Solid"); // default rendering.
            m_cosDic[PdfNames.O] = new PdfCosNumber(0.5);
            m_cosDic[PdfNames.CV] = new PdfCosNumber(45);
        }

        /// <summary>
        /// Adopts the given dictionary without adding entries, so every setter edits that
        /// dictionary object.
        /// </summary>
        internal Pdf3DRendering(PdfCosDictionary p_cosDic)
        {
            m_cosDic = p_cosDic;
        }

        internal PdfCosDictionary CosDictionary
        {
            get
            {
                return m_cosDic;
            }
            // Because this is settable, the wrapper can be pointed at another dictionary, and
            // later property calls then read and write the new one.
            set
            {
                m_cosDic = value;
            }
        }

        public PdfRgbColor AuxiliaryColor
        {
            get
            {
                PdfRgbColor retVal = null;
                // The array is laid out as a colour space name followed by three components. Only
                // a four-element array is read, index 0 is skipped, and any other shape yields
                // null.
                PdfCosArray array = m_cosDic[PdfNames.AC] as PdfCosArray;
                if (array != null)
                {
                    if (array.Length == 4)
                    {
                        // Each component in 0..1 is scaled to 0..255 and rounded by adding 0.5
                        // before truncating. For example, 0.5 gives 127.5 + 0.5 = 128.
                        byte red = (byte)(array.GetElementAsNumber(1) * 255 + 0.5);
                        byte green = (byte)(array.GetElementAsNumber(2) * 255 + 0.5);
                        byte blue = (byte)(array.GetElementAsNumber(3) * 255 + 0.5);
                        retVal = new PdfRgbColor(red, green, blue);
                    }
                }
                return retVal;
            }
            set
            {
                if (value != null)
                {
                    // Writes /DeviceRGB and then each channel divided by 255.0. For example, R =
                    // 128 is stored as about 0.502, which the getter rounds back to 128. Assigning
                    // null clears /AC.
                    PdfCosArray array = new PdfCosArray();
                    array.Add(PdfNames.DeviceRGB);
                    array.Add(new PdfCosNumber(value.R / 255.0));
                    array.Add(new PdfCosNumber(value.G / 255.0));
                    array.Add(new PdfCosNumber(value.B / 255.0));
                    m_cosDic[PdfNames.AC] = array;
                }
                else
                {
                    m_cosDic[PdfNames.AC] = null;
                }
            }
        }

        public PdfRgbColor FaceColor
        {
            get
            {
                PdfRgbColor retVal = null;
                // Uses the same four-element layout and rounding as AuxiliaryColor, but reads /FC
                // instead of /AC.
                PdfCosArray array = m_cosDic[PdfNames.FC] as PdfCosArray;
                if (array != null)
                {
                    if (array.Length == 4)
                    {
                        byte red = (byte)(array.GetElementAsNumber(1) * 255 + 0.5);
                        byte green = (byte)(array.GetElementAsNumber(2) * 255 + 0.5);
                        byte blue = (byte)(array.GetElementAsNumber(3) * 255 + 0.5);
                        retVal = new PdfRgbColor(red, green, blue);
                    }
                }
                return retVal;
            }
            set
            {
                if (value != null)
                {
                    // Mirrors the AuxiliaryColor setter for /FC, and null clears the entry.
                    PdfCosArray array = new PdfCosArray();
                    array.Add(PdfNames.DeviceRGB);
                    array.Add(new PdfCosNumber(value.R / 255.0));
                    array.Add(new PdfCosNumber(value.G / 255.0));
                    array.Add(new PdfCosNumber(value.B / 255.0));
                    m_cosDic[PdfNames.FC] = array;
                }
                else
                {
                    m_cosDic[PdfNames.FC] = null;
                }
            }
        }

        public Pdf3DRenderingMode Mode
        {
            get
            {
                Pdf3DRenderingMode retVal = Pdf3DRenderingMode.Solid;
                // Each recognised subtype name maps to the enum member with the same text. An
                // unrecognised name keeps the initial Solid.
                string name = m_cosDic.CleanPath("/Subtype", "/Solid");
                if (name == "/Solid")
                {
                    retVal = Pdf3DRenderingMode.Solid;
                }
                else if (name == "/SolidWireframe")
                {
                    retVal = Pdf3DRenderingMode.SolidWireframe;
                }
                else if (name == "/Transparent")
                {
                    retVal = Pdf3DRenderingMode.Transparent;
                }
                else if (name == "/TransparentWireframe")
                {
                    retVal = Pdf3DRenderingMode.TransparentWireframe;
                }
                else if (name == "/BoundingBox")
                {
                    retVal = Pdf3DRenderingMode.BoundingBox;
                }
                else if (name == "/TransparentBoundingBox")
                {
                    retVal = Pdf3DRenderingMode.TransparentBoundingBox;
                }
                else if (name == "/TransparentBoundingBoxOutline")
                {
                    retVal = Pdf3DRenderingMode.TransparentBoundingBoxOutline;
                }
                else if (name == "/Wireframe")
                {
                    retVal = Pdf3DRenderingMode.Wireframe;
                }
                else if (name == "/ShadedWireframe")
                {
                    retVal = Pdf3DRenderingMode.ShadedWireframe;
                }
                else if (name == "/HiddenWireframe")
                {
                    retVal = Pdf3DRenderingMode.HiddenWireframe;
                }
                else if (name == "/Vertices")
                {
                    retVal = Pdf3DRenderingMode.Vertices;
                }
                else if (name == "/ShadedVertices")
                {
                    retVal = Pdf3DRenderingMode.ShadedVertices;
                }
                else if (name == "/Illustration")
                {
                    retVal = Pdf3DRenderingMode.Illustration;
                }
                else if (name == "/SolidOutline")
                {
                    retVal = Pdf3DRenderingMode.SolidOutline;
                }
                else if (name == "/ShadedIllustration")
                {
                    retVal = Pdf3DRenderingMode.ShadedIllustration;
                }
                return retVal;
            }
            set
            {
                // Builds the name from the enum member's text, so SolidWireframe becomes
                // /SolidWireframe, which is the exact string the getter compares. Renaming an enum
                // member therefore changes what is written.
                m_cosDic[PdfNames.Subtype] = PdfNames.GetMatchingName("/" + value.ToString());
            }
        }

        public double Opacity
        {
            get
            {
                return m_cosDic.AttachTemplate("/O", 0.5);
            }
            set
            {
                // Clamped to the range 0..1, so 1.7 is stored as 1 and -0.2 as 0.
                if (value < 0)
                {
                    value = 0;
                }
                if (value > 1)
                {
                    value = 1;
                }
                m_cosDic[PdfNames.O] = new PdfCosNumber(value);
            }
        }

        public double CreaseValue
        {
            get
            {
                return m_cosDic.AttachTemplate("/CV", 45);
            }
            set
            {
                // Clamped to the range 0..360, so 400 is stored as 360 and -10 as 0.
                if (value < 0)
                {
                    value = 0;
                }
                if (value > 360)
                {
                    value = 360;
                }
                m_cosDic[PdfNames.CV] = new PdfCosNumber(value);
            }
        }
    }
}
