/*
 * Builds a color-key mask. The start and end colors become a PDF array of interleaved minimum and
 * maximum component values, which PdfImage.Mask stores under /Mask. When either color is null no
 * array is produced, and the image then gets no mask entry.
 */
using System;
using Mivoza.Pdf.Core.Cos;
using Mivoza.Pdf.Core;
using Mivoza.Pdf.NetStandard;

namespace Mivoza.Pdf.Graphics
{
    ///<summary>
    /// Represents a color mask.
    ///</summary>    
    public class PdfColorMask : PdfImageMask
    {
        /// <summary>
        /// Creates instance of PdfColorMask class.
        /// </summary>
        public PdfColorMask()
        {
            // Both bounds default to the same white, so the default mask matches only that one
            // color.
            m_StartColor = new PdfRgbColor(255, 255, 255);
            m_EndColor = new PdfRgbColor(255, 255, 255);
        }

        /// <summary>
        /// Creates instance of PdfColorMask class.
        /// </summary>
        /// <param name="startColor">Start color.</param>
        /// <param name="endColor">End color.</param>
        public PdfColorMask(PdfColor startColor, PdfColor endColor)
        {
            m_StartColor = startColor;
            m_EndColor = endColor;
        }

        private PdfColor m_StartColor;
        /// <summary>
        /// Gets or sets the start color.
        /// </summary>        
        public PdfColor StartColor
        {
            get { return m_StartColor; }
            set { m_StartColor = value; }
        }

        private PdfColor m_EndColor;
        /// <summary>
        /// Gets or sets the end color.
        /// </summary>
        public PdfColor EndColor
        {
            get { return m_EndColor; }
            set { m_EndColor = value; }
        }

        internal override PdfCosObject ToPdfCosObject()
        {
            PdfCosArray maskArray = null;

            // If either color is missing the result is null. PdfImage.Mask then keeps this object
            // in its field but writes no /Mask entry.
            if (m_StartColor != null && m_EndColor != null)
            {
                double[] startComponents = m_StartColor.Components;
                // RGB components are scaled to 0–255 and rounded to the nearest integer, so 0.5
                // gives 127.5 + 0.5 = 128. Components of any other color space are written
                // unchanged.
                if (m_StartColor.ColorSpace.Type == PdfColorSpaceType.Rgb)
                {
                    startComponents = new double[]
                    {
                       (int)(startComponents[0] * 255.0 + 0.5),
                       (int)(startComponents[1] * 255.0 + 0.5),
                       (int)(startComponents[2] * 255.0 + 0.5)
                    };
                }

                double[] endComponents = m_EndColor.Components;
                if (m_EndColor.ColorSpace.Type == PdfColorSpaceType.Rgb)
                {
                    endComponents = new double[]
                    {
                       (int)(endComponents[0] * 255.0 + 0.5),
                       (int)(endComponents[1] * 255.0 + 0.5),
                       (int)(endComponents[2] * 255.0 + 0.5)
                    };
                }
                maskArray = new PdfCosArray();

                // Only as many pairs are written as the shorter color has components. An RGB start
                // with a one-component gray end gives a single pair made of the first component of
                // each.
                int count = Math.Min(startComponents.Length, endComponents.Length);
                for (int index = 0; index < count; index++)
                {
                    maskArray.Add(new PdfCosNumber(startComponents[index]));
                    maskArray.Add(new PdfCosNumber(endComponents[index]));
                }
            }

            return maskArray;
        }
    }
}
