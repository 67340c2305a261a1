using System;
using System.ComponentModel;
using Mivoza.Pdf.Graphics;
using Mivoza.Pdf.Graphics.Fonts;
using Mivoza.Pdf.Core;
using Mivoza.Pdf.Core.Cos;

namespace Mivoza.Pdf.Graphics.Fonts.TrueType
{
    /// <summary>
    /// Font header fields. IndexToLocFormat decides whether glyph offsets are 16-bit or 32-bit, so
    /// it has to be read before the glyph locations.
    /// </summary>
    [EditorBrowsable(EditorBrowsableState.Never)]
    public class HeadTable
    {
        /// <summary>
        /// a 32-bit (16.16) fixed-point, number that indicates the version of the font header table. 
        /// 1.0 (0x00010000) for version 1.0.
        /// </summary>
        public double Version;

        /// <summary>
        /// a 32-bit (16.16) fixed-point number that indicates the font revision. 
        /// Set by font Manufacturer.
        /// </summary>
        public double FontRevision;

        /// <summary>
        /// an unsigned sixteen-bit bit field. The bits are numbered with bit 0 as the least significant bit.
        /// </summary>
        public ushort Flags;

        /// <summary>
        /// an unsigned 16-bit number that specifies how many font units there are in the em 
        /// square for this font. The smallest recommended value is 64. 
        /// The largest value is 16384; the allowed range is 16 to 16384. 
        /// </summary>
        public ushort UnitsPerEm;

        /// <summary>
        /// Creation time, stored as two 32-bit halves of a 64-bit value.
        /// </summary>
        public int Created1;

        public int Created2;

        /// <summary>
        /// Modification time, stored as two 32-bit halves of a 64-bit value.
        /// </summary>
        public int Modified1;

        public int Modified2;

        /// <summary>
        /// As a convenience, the minimum and maximum x and y coordinate values for all glyphs in the font are also
        /// included in this table. These values are based simply on the control points in the glyph outlines 
        /// (including the control points that are off curves in a quadratic spline contour); they are not based 
        /// on the minimum values required to bound the glyph shape exactly. 
        /// (0 xMin), (1 yMin), (2 xMax), (3 yMax)
        /// </summary>
        public double[] Bounds;

        /// <summary>
        /// Mac style flags of the font.
        /// </summary>
        public ushort MacStyle;

        /// <summary>
        /// The font direction hint is not used by current versions of the TrueType rasterizers and should be 
        /// considered obsolete.
        /// </summary>
        public short FontDirection;

        /// <summary>
        /// 0 for short (Offset16) offsets or 1 for long (Offset32).
        /// </summary>
        public int IndexToLocFormat;

        /// <summary>
        /// 0 for current format.
        /// </summary>
        public int GlyphDataFormat;

        public HeadTable()
        {
        }
    }
}
