using Mivoza.Pdf.NetStandard;
using System.ComponentModel;

namespace Mivoza.Pdf.Graphics.Fonts.TrueType
{
    /// <summary>
    /// It is hidden from IntelliSense but still public, so removing a member still breaks callers.
    /// </summary>
    [EditorBrowsable(EditorBrowsableState.Never)]
    public enum PdfTrueTypeTags
    {
        /// <summary>
        /// Each tag packs four ASCII characters with the first in the top byte. All are below 0x80,
        /// so the values stay positive.
        /// </summary>
        Ttcf = 't' << 24 | 't' << 16 | 'c' << 8 | 'f', // 0x74746366 'ttcf'
        Otto = 'O' << 24 | 'T' << 16 | 'T' << 8 | 'O', // 0x4F54544F 'OTTO'
        True = 't' << 24 | 'r' << 16 | 'u' << 8 | 'e', // 0x74727565 'true'
        Typ1 = 't' << 24 | 'y' << 16 | 'p' << 8 | '1', // 0x74797031 'typ1'
        Head = 'h' << 24 | 'e' << 16 | 'a' << 8 | 'd', //0x68656164 'head'
        Maxp = 'm' << 24 | 'a' << 16 | 'x' << 8 | 'p', //0x6D617870 'maxp'
        Cmap = 'c' << 24 | 'm' << 16 | 'a' << 8 | 'p', //0x636D6170 'cmap'
        Name = 'n' << 24 | 'a' << 16 | 'm' << 8 | 'e', //0x6E616D65 'name'
        Post = 'p' << 24 | 'o' << 16 | 's' << 8 | 't', //0x706F7374 'post'
        Hhea = 'h' << 24 | 'h' << 16 | 'e' << 8 | 'a', //0x68686561 'hhea'
        Hmtx = 'h' << 24 | 'm' << 16 | 't' << 8 | 'x', //0x686D7478 'hmtx'
        Os2 = 'O' << 24 | 'S' << 16 | '/' << 8 | '2', //0x4F532F32 'OS/2'
        Loca = 'l' << 24 | 'o' << 16 | 'c' << 8 | 'a', //0x6C6F6361 'loca'
        Glyf = 'g' << 24 | 'l' << 16 | 'y' << 8 | 'f', //0x676C7966 'glyf'
        /// <summary>
        /// The trailing space pads the three-letter name to four bytes.
        /// </summary>
        Cff = 'C' << 24 | 'F' << 16 | 'F' << 8 | ' ', //0x43464620 'CFF '
    }
}
