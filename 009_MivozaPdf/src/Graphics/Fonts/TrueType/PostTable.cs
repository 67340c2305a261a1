using System;
using System.ComponentModel;
using Mivoza.Pdf.Graphics;
using Mivoza.Pdf.Graphics.Fonts;
using Mivoza.Pdf.Core;
using Mivoza.Pdf.Core.Cos;
using Mivoza.Pdf.NetStandard;

namespace Mivoza.Pdf.Graphics.Fonts.TrueType
{
    /// <summary>
    /// PostScript data for the font. GlyphNames is filled only for the versions that carry names.
    /// </summary>
    [EditorBrowsable(EditorBrowsableState.Never)]
    public class PostTable
    {
        /// <summary>
        /// 0x00010000 for version 1.0; 0x00020000 for version 2.0; 0x00025000 for version 2.5 (deprecated); 0x00030000 for version 3.0.
        /// </summary>
        public double Version;

        /// <summary>
        /// a 32-bit (16.16) fixed-point number. Italic angle in counter-clockwise degrees from the vertical. 
        /// Zero for upright text, negative for text that leans to the right (forward).
        /// </summary>
        public double ItalicAngle;

        /// <summary>
        /// Suggested values for the underline position (for this value, negative values are below the baseline). 
        /// </summary>
        public int UnderlinePosition;

        /// <summary>
        /// Suggested values for the underline thickness. 
        /// </summary>
        public int UnderlineThickness;

        /// <summary>
        /// Set to 0 if the font is proportionally spaced, non-zero if the font is not proportionally spaced (i.e. monospaced).
        /// </summary>
        public uint IsFixedPitch;

        /// <summary>
        /// used in version 2.0 and 3.0.
        /// </summary>
        public string[] GlyphNames;

        public PostTable()
        {
        }
    }
}
