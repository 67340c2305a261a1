using System;
using System.ComponentModel;
using System.Collections.Generic;
using System.Text;
using Mivoza.Pdf.Graphics;
using Mivoza.Pdf.Graphics.Fonts;
using Mivoza.Pdf.Core;
using Mivoza.Pdf.Core.Cos;
using Mivoza.Pdf.Core.Encodings;

namespace Mivoza.Pdf.Graphics.Fonts.TrueType
{
    /// <summary>
    /// One cmap subtable. EncodingMap maps each character to a glyph index once the subtable has
    /// been read.
    /// </summary>
    [EditorBrowsable(EditorBrowsableState.Never)]
    public class EncodingRecord
    {
        /// <summary>
        /// 0 – Unicode
        /// 1 – Macintosh (discouraged)
        /// 2 – ISO (discouraged)
        /// 3 – Microsoft
        /// 4 – Custom
        /// </summary>
        public ushort PlatformID;

        /// <summary>
        /// values are platform specific.
        /// Unicode – custom; Unicode 2.0 and onwards semantics 
        /// Macintosh – Platform ID 
        /// ISO – ISO encoding 
        /// Microsoft – Windows encoding 
        /// Custom – custom 
        /// </summary>
        public ushort EncodingID;

        /// <summary>
        /// Offset to the subtable for this encoding
        /// </summary>
        public int Offset;

        /// <summary>
        /// format == Subtable3: mac language
        /// format == Subtable14: language)
        /// </summary>
        public ushort Language;

        /// <summary>
        /// The subtable's type.
        /// </summary>
        public ushort Format;

        public PdfFontEncoding Encoding;

        /// <summary>
        /// Starts empty for every record, so lookups never see null.
        /// </summary>
        public Dictionary<char, int> EncodingMap = new Dictionary<char, int>();
    }

    /// <summary>
    /// The character-to-glyph mapping table. NumTables is the count of EncodingRecords.
    /// </summary>
    [EditorBrowsable(EditorBrowsableState.Never)]
    public class CmapTable
    {
        /// <summary>
        /// Table version number (0).
        /// </summary>
        public double Version;

        /// <summary>
        /// Number of encoding tables that follow
        /// </summary>
        public ushort NumTables;

        public EncodingRecord[] EncodingRecords;
    }
}
