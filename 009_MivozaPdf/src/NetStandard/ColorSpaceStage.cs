// Stand-in: part of the JPEG 2000 (JPXDecode) decoder engine, which this library does not hold.
// It keeps the members its callers name; decoding JPEG 2000 data is refused (see Jp2StreamReader).
namespace Mivoza.Pdf.NetStandard
{
    /// <summary>
    /// A colour-space stage: a sample source that passes every call on to the source before it,
    /// with the channel definition of the file at hand.
    /// </summary>
    internal abstract class ColorSpaceStage : ComponentOptions
    {
        internal ComponentOptions source;

        internal Jp2ColorSpecification colorSpace;

        protected internal ColorSpaceStage(ComponentOptions source, Jp2ColorSpecification colorSpace)
        {
            this.source = source;
            this.colorSpace = colorSpace;
        }

        internal override int ComponentCount { get { return source.ComponentCount; } }

        internal override int ImageWidth { get { return source.ImageWidth; } }

        internal override int ImageHeight { get { return source.ImageHeight; } }

        internal override int ChangeActivity { get { return source.ChangeActivity; } }

        internal override int FindActivity { get { return source.FindActivity; } }

        internal override Jp2TileCount GetTileCount(Jp2TileCount result)
        {
            return source.GetTileCount(result);
        }

        internal override void SetTile(int x, int y)
        {
            source.SetTile(x, y);
        }

        internal override int DisconnectFile(int tile, int component)
        {
            return source.DisconnectFile(tile, component);
        }

        internal override int UnregisterStub(int tile, int component)
        {
            return source.UnregisterStub(tile, component);
        }

        internal override int PrintQueue(int component)
        {
            return source.PrintQueue(component);
        }

        internal override int FormatConnection(int component)
        {
            return source.FormatConnection(component);
        }

        internal override int RebuildResource(int component)
        {
            return source.RebuildResource(component);
        }

        internal override int AllocateToolbox(int component)
        {
            return source.AllocateToolbox(component);
        }

        internal override int GetBitDepth(int component)
        {
            return source.GetBitDepth(component);
        }

        internal override int GetFractionBits(int component)
        {
            return source.GetFractionBits(component);
        }

        internal override int FreeMenuItem(int component)
        {
            return source.FreeMenuItem(component);
        }

        internal override int PrintAddin(int component)
        {
            return source.PrintAddin(component);
        }
    }
}
