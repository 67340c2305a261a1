namespace Mivoza.Pdf.Render.NetStandard
{
    /// <summary>
    /// Storage layout of a surface: three-byte or single-channel bytes, four-byte pixels, or
    /// packed ints.
    /// </summary>
    internal enum SurfaceStorageLayout
    {
        ThreeOrOneBytePixels,
        FourBytePixels,
        PackedIntPixels
    }
}
