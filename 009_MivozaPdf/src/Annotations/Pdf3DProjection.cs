/*
 * Wraps a 3D view's projection dictionary and reads and writes its entries directly, so each
 * property change lands in the dictionary at once. A new instance starts as a perspective
 * projection with automatic near/far clipping and a field of view of 90. The internal constructor
 * wraps an existing dictionary unchanged. Pdf3DView stores CosDictionary under its /P entry.
 * Scaling picks its key from Type, so Type should be set before Scaling.
 */
using System;
using Mivoza.Pdf.Core;
using Mivoza.Pdf.Core.Cos;

namespace Mivoza.Pdf.Annotations
{
    /// <summary>
    /// Represents 3D view projection.
    /// </summary>
    public class Pdf3DProjection
    {
        PdfCosDictionary m_cosDic;

        /// <summary>
        /// Creates a new instance of Pdf3DProjection class.
        /// </summary>
        public Pdf3DProjection()
        {
            // Seeds /Subtype /P, /CS /ANF and /FOV 90, so Type, ClippingStyle and FieldOfView read
            // back as Perspective, AutomaticNearFar and 90 without any setter call.
            m_cosDic = new PdfCosDictionaryContainer();
            m_cosDic[PdfNames.Subtype] = PdfNames.GetMatchingName("/P"); // defaults to perspective.
            m_cosDic[PdfNames.CS] = PdfNames.GetMatchingName("/ANF");
            m_cosDic[PdfNames.FOV] = new PdfCosNumber(90);
        }

        /// <summary>
        /// Adopts the given dictionary as it is and adds no defaults. Since PdfCosDictionary is a
        /// reference type, every setter here writes into that same dictionary object.
        /// </summary>
        internal Pdf3DProjection(PdfCosDictionary p_cosDic)
        {
            m_cosDic = p_cosDic;
        }

        /// <summary>
        /// Pdf3DView.Projection stores this dictionary under /P when the projection is assigned to
        /// a view.
        /// </summary>
        internal PdfCosDictionary CosDictionary
        {
            get
            {
                return m_cosDic;
            }
        }

        public Pdf3DProjectionType Type
        {
            get
            {
                // Only a CleanPath result equal to /O means Orthographic. Any other result, such
                // as /P or an unrecognised name, reads as Perspective.
                if (m_cosDic.CleanPath("/Subtype", "/O") == "/O")
                {
                    return Pdf3DProjectionType.Orthographic;
                }
                else
                {
                    return Pdf3DProjectionType.Perspective;
                }
            }
            set
            {
                // Starts from /P, so every value other than Orthographic is written as
                // perspective.
                string name = "/P";
                if (value == Pdf3DProjectionType.Orthographic)
                {
                    name = "/O";
                }
                m_cosDic[PdfNames.Subtype] = PdfNames.GetMatchingName(name);
            }
        }

        public Pdf3DProjectionClippingStyle ClippingStyle
        {
            get
            {
                // Only /ANF reads as AutomaticNearFar. /XNF or any other name reads as
                // ExplicitNearFar.
                if (m_cosDic.CleanPath("/CS", "/ANF") == "/ANF")
                {
                    return Pdf3DProjectionClippingStyle.AutomaticNearFar;
                }
                else
                {
                    return Pdf3DProjectionClippingStyle.ExplicitNearFar;
                }
            }
            set
            {
                string name = "/ANF";
                if (value == Pdf3DProjectionClippingStyle.ExplicitNearFar)
                {
                    name = "/XNF";
                }
                m_cosDic[PdfNames.CS] = PdfNames.GetMatchingName(name);
            }
        }

        /// <summary>
        /// The near and far distances are stored whatever ClippingStyle holds, because nothing in
        /// this class ties them to /XNF.
        /// </summary>
        public double FarClippingDistance
        {
            get
            {
                return m_cosDic.AttachTemplate("/F", 0);
            }
            set
            {
                m_cosDic[PdfNames.F] = new PdfCosNumber(value);
            }
        }

        public double NearClippingDistance
        {
            get
            {
                return m_cosDic.AttachTemplate("/N", 0);
            }
            set
            {
                m_cosDic[PdfNames.N] = new PdfCosNumber(value);
            }
        }

        public double FieldOfView
        {
            get
            {
                return m_cosDic.AttachTemplate("/FOV", 0);
            }
            set
            {
                // Clamps to the range 0 to 180 before storing, so 200 is stored as 180 and -5 as
                // 0.
                if (value > 180)
                {
                    value = 180;
                }
                if (value < 0)
                {
                    value = 0;
                }
                m_cosDic[PdfNames.FOV] = new PdfCosNumber(value);
            }
        }

        public double Scaling
        {
            get
            {
                // The key follows the current Type: /OS for orthographic and /PS for perspective.
                // The value read therefore depends on Type at the moment of the call.
                if (Type == Pdf3DProjectionType.Orthographic)
                {
                    return m_cosDic.AttachTemplate("/OS", 0);
                }
                else
                {
                    return m_cosDic.AttachTemplate("/PS", 0);
                }
            }
            set
            {
                // A negative scale is stored as 0. If Scaling is set and Type is then switched,
                // the value stays under the old key and the getter reads the other one.
                if (value < 0)
                {
                    value = 0;
                }

                if (Type == Pdf3DProjectionType.Orthographic)
                {
                    m_cosDic[PdfNames.OS] = new PdfCosNumber(value);
                }
                else
                {
                    m_cosDic[PdfNames.PS] = new PdfCosNumber(value);
                }
            }
        }

        public Pdf3DProjectionOrthoScaleStrategy OrthoScaleStrategy
        {
            get
            {
                Pdf3DProjectionOrthoScaleStrategy retVal = Pdf3DProjectionOrthoScaleStrategy.Absolute;
                // /W, /H, /Min and /Max map to their members. Any other name, including the
                // /Absolute that the setter writes, falls through to Absolute.
                string name = m_cosDic.CleanPath("/OB", "");
                if (name == "/W")
                {
                    retVal = Pdf3DProjectionOrthoScaleStrategy.Width;
                }
                else if (name == "/H")
                {
                    retVal = Pdf3DProjectionOrthoScaleStrategy.Height;
                }
                else if (name == "/Min")
                {
                    retVal = Pdf3DProjectionOrthoScaleStrategy.Min;
                }
                else if (name == "/Max")
                {
                    retVal = Pdf3DProjectionOrthoScaleStrategy.Max;
                }
                return retVal;
            }
            set
            {
                // Absolute, and any value that matches no case below, is written as /Absolute.
                string name = "/Absolute";
                switch (value)
                {
                    case Pdf3DProjectionOrthoScaleStrategy.Width:
                        {
                            name = "/W";
                            break;
                        }
                    case Pdf3DProjectionOrthoScaleStrategy.Height:
                        {
                            name = "/H";
                            break;
                        }
                    case Pdf3DProjectionOrthoScaleStrategy.Min:
                        {
                            name = "/Min";
                            break;
                        }
                    case Pdf3DProjectionOrthoScaleStrategy.Max:
                        {
                            name = "/Max";
                            break;
                        }
                }
                m_cosDic[PdfNames.OB] = PdfNames.GetMatchingName(name);
            }
        }
    }
}
