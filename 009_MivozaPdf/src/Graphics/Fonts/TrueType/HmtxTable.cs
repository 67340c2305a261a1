/*
 * Holds TrueType 'hmtx' horizontal metrics in three arrays that stay null until assigned; nothing
 * here checks that their lengths agree.
 */
using System.ComponentModel;
using Mivoza.Pdf.Graphics;
using Mivoza.Pdf.Graphics.Fonts;
using Mivoza.Pdf.Core;
using Mivoza.Pdf.Core.Cos;

namespace Mivoza.Pdf.Graphics.Fonts.TrueType
{
    [EditorBrowsable(EditorBrowsableState.Never)]
    public class HmtxTable
    {
        public ushort[] Widths;
        
        public ushort[] AdvanceWidth;
        
        public short[] LeftSideBearing;

        public HmtxTable()
        {
        }
    }
}
