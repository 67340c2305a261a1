using System;
using System.ComponentModel;
using Mivoza.Pdf.Graphics;
using Mivoza.Pdf.Graphics.Fonts;
using Mivoza.Pdf.Core;
using Mivoza.Pdf.Core.Cos;

namespace Mivoza.Pdf.Graphics.Fonts.TrueType
{
    /// <summary>
    /// Header at the start of a font file. SearchRange, EntryRange and RangeShift are kept in the
    /// form the binary search of the table directory expects.
    /// </summary>
    [EditorBrowsable(EditorBrowsableState.Never)]
    public class OffsetTable
    {
        /// <summary>
        /// a fixed, 32-bit (16.16) number that specifies the version of the sfnt (scalable font) table's contents. 
        /// Currently, the following versions are recognized: 
        /// 1.0 (czcionki TrueType oparte na Macintosh) 
        /// 0x74727565 ("true" – czcionki TrueType działające w każdym środowisku)
        /// 0x00020000 (tabele bitmap-only Microsoft Windows V2)
        /// (Type 1 fonts will store fonts in this container by using Type 1-specific tags defined below.) 
        /// </summary>
        public double SfntVersion;

        /// <summary>
        /// an unsigned 16-bit integer indicating the number of entries in the table directory for this font. 
        /// </summary>
        public ushort NumTables;

        /// <summary>
        /// an unsigned 16-bit integer indicating the maximum power of 2 less than or equal
        /// to the numTables value, times the directory entry size (16). 
        /// </summary>
        public ushort SearchRange;

        /// <summary>
        /// an unsigned 16-bit integer indicating the log2 of SearchRange, which corresponds to the maximum power of 2 less than SearchRange / 16.
        /// </summary>
        public ushort EntryRange;

        /// <summary>
        /// an unsigned 16-bit integer indicating numTables * 16 – searchRange.
        /// </summary>
        public ushort RangeShift;

        public OffsetTable()
        {
        }
    }
}
