// Stand-in: part of the JPEG 2000 (JPXDecode) decoder engine, which this library does not hold.
// It keeps the members JpxDecoder calls; decoding JPEG 2000 data is refused (see Jp2StreamReader).
namespace Mivoza.Pdf.NetStandard
{
    /// <summary>
    /// The decoded image as a sample source.
    /// </summary>
    internal class AspectHelper : ComponentOptions
    {
        internal AspectHelper(Jp2SampleConverter source, Jp2DecoderSpecs decoderSpec, int[] bitDepths, Jp2DecoderParameters parameters)
        {
        }

        internal override int ComponentCount { get { return 0; } }

        internal override int ImageWidth { get { return 0; } }

        internal override int ImageHeight { get { return 0; } }

        internal override int ChangeActivity { get { return 0; } }

        internal override int FindActivity { get { return 0; } }

        internal override Jp2TileCount GetTileCount(Jp2TileCount result)
        {
            return result ?? new Jp2TileCount();
        }

        internal override void SetTile(int x, int y)
        {
        }

        internal override int DisconnectFile(int tile, int component)
        {
            return 0;
        }

        internal override int UnregisterStub(int tile, int component)
        {
            return 0;
        }

        internal override int PrintQueue(int component)
        {
            return 0;
        }

        internal override int FormatConnection(int component)
        {
            return 0;
        }

        internal override int RebuildResource(int component)
        {
            return 1;
        }

        internal override int AllocateToolbox(int component)
        {
            return 1;
        }

        internal override int GetBitDepth(int component)
        {
            return 8;
        }

        internal override int GetFractionBits(int component)
        {
            return 0;
        }

        internal override Jp2DataBlock GetSamples(Jp2DataBlock block, int component)
        {
            return block;
        }

        internal override Jp2DataBlock GetInternalSamples(Jp2DataBlock block, int component)
        {
            return block;
        }

        internal override int FreeMenuItem(int component)
        {
            return 0;
        }

        internal override int PrintAddin(int component)
        {
            return 0;
        }
    }
}
