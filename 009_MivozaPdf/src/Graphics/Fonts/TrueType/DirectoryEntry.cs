using System;
using System.ComponentModel;
using Mivoza.Pdf.Core;
using Mivoza.Pdf.Core.Cos;
using Mivoza.Pdf.Graphics.Fonts;
using System.Globalization;

namespace Mivoza.Pdf.Graphics.Fonts.TrueType
{
    /// <summary>
    /// One record in the font's table directory. TableData holds the table bytes once they are
    /// read.
    /// </summary>
    [EditorBrowsable(EditorBrowsableState.Never)]
    public class DirectoryEntry
    {
        /// <summary>
        /// a tag consisting of four 8-bit ASCII character sequences. 
        /// </summary>
        public uint Tag;

        /// <summary>
        /// an unsigned 32-bit integer that specifies the checksum calculated for this table. 
        /// </summary>
        public uint CheckSum;

        /// <summary>
        /// an unsigned 32-bit integer (Offset32) that specifies the offset from the beginning of the font data to this table.
        /// </summary>
        public uint Offset;

        /// <summary>
        /// an unsigned 32-bit integer that indicates the length of this table.
        /// </summary>
        public uint Length;

        public byte[] TableData;

        public DirectoryEntry()
        {
        }

        /// <summary>
        /// Turns the big-endian tag into its four characters, most significant byte first. For
        /// example, 0x68656164 becomes "head".
        /// </summary>
        public string TagName
        {
            get { return String.Format("{0}{1}{2}{3}", (char)((Tag >> (3 * 8)) & 0xff), (char)((Tag >> (2 * 8)) & 0xff), (char)((Tag >> (1 * 8)) & 0xff), (char)((Tag >> (0 * 8)) & 0xff)); }
        }

        public override string ToString()
        {
            // Uses the invariant culture so the numbers read the same under any locale.
            return String.Format(CultureInfo.InvariantCulture, "{0}; Tag: {1}; Offset: {2}; Length: {3}", TagName, Tag, Offset, Length);
        }
    }
}
