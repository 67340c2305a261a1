namespace Mivoza.Pdf.NetStandard
{
    /// <summary>
    /// Direction of a flate codec: Inflate decodes, Deflate encodes.
    /// </summary>
    internal enum FlateMode
    {
        Inflate = 0,
        Deflate = 1,
    }
}
