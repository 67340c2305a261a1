// Stand-in: part of the JPEG 2000 (JPXDecode) decoder engine, which this library does not hold.
// It keeps the members JpxDecoder calls; decoding JPEG 2000 data is refused (see Jp2StreamReader).
namespace Mivoza.Pdf.NetStandard
{
    /// <summary>
    /// Source of decoded image samples, tile by tile.
    /// </summary>
    internal abstract class ComponentOptions
    {
        /// <summary>Number of components.</summary>
        internal abstract int ComponentCount { get; }

        /// <summary>Image width.</summary>
        internal abstract int ImageWidth { get; }

        /// <summary>Image height.</summary>
        internal abstract int ImageHeight { get; }

        /// <summary>Image origin on the reference grid.</summary>
        internal abstract int ChangeActivity { get; }

        internal abstract int FindActivity { get; }

        /// <summary>Number of tiles across and down.</summary>
        internal abstract Jp2TileCount GetTileCount(Jp2TileCount result);

        /// <summary>Moves to a tile.</summary>
        internal abstract void SetTile(int x, int y);

        /// <summary>Height and width of a component in the current tile.</summary>
        internal abstract int DisconnectFile(int tile, int component);

        internal abstract int UnregisterStub(int tile, int component);

        /// <summary>Component origin of the current tile.</summary>
        internal abstract int PrintQueue(int component);

        internal abstract int FormatConnection(int component);

        /// <summary>Component subsampling.</summary>
        internal abstract int RebuildResource(int component);

        internal abstract int AllocateToolbox(int component);

        /// <summary>Bit depth of a component.</summary>
        internal abstract int GetBitDepth(int component);

        /// <summary>Fraction bits of a component's samples.</summary>
        internal abstract int GetFractionBits(int component);

        /// <summary>Fills the block with samples of a component.</summary>
        internal abstract Jp2DataBlock GetSamples(Jp2DataBlock block, int component);

        /// <summary>Fills the block with samples of a component, in the source's own buffer.</summary>
        internal abstract Jp2DataBlock GetInternalSamples(Jp2DataBlock block, int component);

        /// <summary>Width and height of a component in the whole image.</summary>
        internal abstract int FreeMenuItem(int component);

        internal abstract int PrintAddin(int component);
    }
}
