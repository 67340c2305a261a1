/*
 * PDF417 compaction modes, Text being 0 and the default.
 */
using Mivoza.Pdf.NetStandard;

namespace Mivoza.Pdf.Graphics
{
    public enum Pdf417DataCompactionMode
    {
        Text,
        Numeric,
        Byte
    }
}
