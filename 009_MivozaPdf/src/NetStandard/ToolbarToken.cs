namespace Mivoza.Pdf.NetStandard
{
    /// <summary>
    /// The TIFF tags the TIFF and EXIF readers look up, by their tag numbers.
    /// </summary>
    internal enum ToolbarToken
    {
        idInitialized = TiffTag.ImageWidth,
        propStoreSet = TiffTag.ImageLength,
        uriCount = TiffTag.BitsPerSample,
        sessionHeader = TiffTag.Compression,
        nameCollection = TiffTag.PhotometricInterpretation,
        currentQuery = TiffTag.FillOrder,
        childVariable = TiffTag.StripOffsets,
        addressCollection = TiffTag.Orientation,
        uriInstance = TiffTag.SamplesPerPixel,
        filterAvailable = TiffTag.RowsPerStrip,
        syncObjectID = TiffTag.StripByteCounts,
        wrapperHeader = TiffTag.PlanarConfiguration,
        uriHandle = TiffTag.ColorMap,
        parentTimer = TiffTag.TileWidth,
        variableCache = TiffTag.TileLength,
        windowDisposed = TiffTag.TileOffsets,
        namesInitialized = TiffTag.TileByteCounts,
    }
}
