using System.Collections.Generic;
using Mivoza.Pdf.Graphics;

namespace Mivoza.Pdf.Render.NetStandard
{
    /// <summary>
    /// One font DICT of a CFF program (the top DICT or an entry of a CID font's FDArray): the
    /// values the outlines need.
    /// </summary>
    internal class CffFontDict
    {
        /// <summary>
        /// FontMatrix; the CFF default maps 1000 units to the em.
        /// </summary>
        internal PdfMatrix fontMatrix = new PdfMatrix(0.001, 0, 0, 0.001, 0, 0);
        /// <summary>
        /// 65535 for a name-keyed font; a CID-keyed font (one with ROS) holds its CIDCount.
        /// </summary>
        internal ushort cidCount = 65535;
        internal int charStrings = -1;
        internal int charset;
        internal int encoding;
        internal int privateSize;
        internal int privateOffset = -1;
        internal int subrsOffset = -1;
        internal int fdArray = -1;
        internal int fdSelect = -1;
        internal List<byte[]> subrs = new List<byte[]>();
    }
}
