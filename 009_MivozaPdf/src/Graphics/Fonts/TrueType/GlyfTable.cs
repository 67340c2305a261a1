using System;
using System.ComponentModel;
using Mivoza.Pdf.Graphics;
using Mivoza.Pdf.Graphics.Fonts;
using Mivoza.Pdf.Core;
using Mivoza.Pdf.Core.Cos;

namespace Mivoza.Pdf.Graphics.Fonts.TrueType
{
    /// <summary>
    /// One part of a compound glyph. Flags decide whether the two arguments are offsets or point
    /// numbers, and which of the scale fields apply.
    /// </summary>
    [EditorBrowsable(EditorBrowsableState.Never)]
    public class CompositeGlyph
    {
        public int Flags;

        public int GlyphIndex;

        public int Argument1;

        public int Argument2;

        public double XScale, YScale;

        public double Scale01, Scale10;

        public CompositeGlyph() { }
    }

    /// <summary>
    /// One glyph's outline. Simple glyphs fill the contour and point arrays, and compound glyphs
    /// fill Composites.
    /// </summary>
    [EditorBrowsable(EditorBrowsableState.Never)]
    public class GlyfTable
    {
        /// <summary>
        /// If the number of contours is positive or zero, it is a single glyph; 
        /// If the number of contours less than zero, the glyph is compound. 
        /// </summary>
        public int NumberOfContours;

        /// <summary>
        /// the minimum and maximum x and y coordinate values for all glyphs in the font.
        /// Minimum x for coordinate data. 
        /// </summary>
        public int XMin;

        /// <summary>
        /// the minimum and maximum x and y coordinate values for all glyphs in the font.
        /// Minimum y for coordinate data. 
        /// </summary>
        public int YMin;

        /// <summary>
        /// the minimum and maximum x and y coordinate values for all glyphs in the font.
        /// Maximum x for coordinate data. 
        /// </summary>
        public int XMax;

        /// <summary>
        /// the minimum and maximum x and y coordinate values for all glyphs in the font.
        /// Maximum y for coordinate data. 
        /// </summary>
        public int YMax;

        /// <summary>
        /// Array of last points of each contour; n is the number of contours; array entries are point indices. 
        /// </summary>
        public ushort[] EndPtsOfContours;

        /// <summary>
        /// Type: FWORD. Array of x-coordinates; the first is absolute, the rest are relative to the previous point.
        /// </summary>
        public PdfPoint[] Points;

        /// <summary>
        /// Per-point outline flags, one for each entry in Points.
        /// </summary>
        public byte[] Flags;

        /// <summary>
        /// Used only when NumberOfContours is negative.
        /// </summary>
        public CompositeGlyph[] Composites;

        public GlyfTable()
        {
        }

        public override string ToString()
        {
            // Gives only the type name and no glyph data.
            return base.ToString();
        }
    }
}
