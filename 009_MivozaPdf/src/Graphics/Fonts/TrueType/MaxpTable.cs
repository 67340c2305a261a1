using System;
using System.ComponentModel;
using Mivoza.Pdf.Graphics;
using Mivoza.Pdf.Graphics.Fonts;
using Mivoza.Pdf.Core;
using Mivoza.Pdf.Core.Cos;

namespace Mivoza.Pdf.Graphics.Fonts.TrueType
{
    /// <summary>
    /// Maximum profile. NumGlyphs sets how many glyph entries the glyph and metrics tables hold.
    /// </summary>
    [EditorBrowsable(EditorBrowsableState.Never)]
    public class MaxpTable
    {
        /// <summary>
        /// a 32-bit (16.16) fixed-point, number that indicates the version of the font maximum profile table. 
        /// 1.0 (0x00010000) for version 1.0.
        /// </summary>
        public double Version;

        /// <summary>
        /// an unsigned 16-bit integer that specifies how many glyphs are in the font.
        /// </summary>
        public uint NumGlyphs;

        public MaxpTable()
        {
        }
    }
}
