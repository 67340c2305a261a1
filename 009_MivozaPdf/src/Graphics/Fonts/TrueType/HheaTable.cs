/*
 * A plain data holder for the fields of a TrueType 'hhea' horizontal header table; it neither
 * reads nor checks anything, so each field keeps whatever is assigned and stays zero otherwise.
 */
using System;
using System.ComponentModel;
using Mivoza.Pdf.Graphics;
using Mivoza.Pdf.Graphics.Fonts;
using Mivoza.Pdf.Core;
using Mivoza.Pdf.Core.Cos;

namespace Mivoza.Pdf.Graphics.Fonts.TrueType
{
    [EditorBrowsable(EditorBrowsableState.Never)]
    public class HheaTable
    {
        /// <summary>
        /// 0x00010000 (1.0)
        /// </summary>
        public uint Version;

        public int Ascender;
        
        public int Descender;
        
        public int LineGap;

        /// <summary>
        /// Maximum advance width value in 'hmtx' table.
        /// </summary>
        public int AdvanceWidthMax;

        public int MinLeftSideBearing;

        public int MinRightSideBearing;

        /// <summary>
        /// Max (lsb + (XMax-XMin)).
        /// </summary>
        public int XMaxExtent;
        
        public int CaretSlopRise;
        
        public int CaretSlopRun;

        public int CaretOffset;
        
        public int MetricDataFormat;
        
        /// <summary>
        /// In the TrueType format, this counts the leading hmtx entries that carry their own
        /// advance width; any later glyph reuses the last one.
        /// </summary>
        public int NumberOfHMetrics;

        public HheaTable()
        {
        }
    }
}
