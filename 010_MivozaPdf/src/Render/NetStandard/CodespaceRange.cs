namespace Mivoza.Pdf.Render.NetStandard
{
    /// <summary>
    /// A code space range of a code map: the byte length of its codes and its lowest and highest
    /// code.
    /// </summary>
    internal class CodespaceRange
    {
        internal ushort ByteLength;
        internal ushort Low;
        internal ushort High;

        internal CodespaceRange(ushort length, ushort low, ushort high)
        {
            ByteLength = length;
            Low = low;
            High = high;
        }
    }
}
