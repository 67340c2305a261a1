// Stand-in: part of the JPEG 2000 (JPXDecode) decoder engine, which this library does not hold.
// It keeps the members its callers name; decoding JPEG 2000 data is refused (see Jp2StreamReader).
namespace Mivoza.Pdf.NetStandard
{
    /// <summary>
    /// A colour-space stage: a sample source that passes every call on to the source before it,
    /// with the channel definition of the file at hand.
    /// </summary>
    internal abstract class ComponentEditor : ComponentOptions
    {
        internal ComponentOptions containerInstance;

        internal Jp2ColorSpecification captionSet;

        protected internal ComponentEditor(ComponentOptions source, Jp2ColorSpecification colorSpace)
        {
            this.containerInstance = source;
            this.captionSet = colorSpace;
        }

        internal override int UpdatePciture { get { return containerInstance.UpdatePciture; } }

        internal override int SortAssistant { get { return containerInstance.SortAssistant; } }

        internal override int ClearStream { get { return containerInstance.ClearStream; } }

        internal override int ChangeActivity { get { return containerInstance.ChangeActivity; } }

        internal override int FindActivity { get { return containerInstance.FindActivity; } }

        internal override Jp2TileCount BuildReference(Jp2TileCount result)
        {
            return containerInstance.BuildReference(result);
        }

        internal override void SortDirectory(int x, int y)
        {
            containerInstance.SortDirectory(x, y);
        }

        internal override int DisconnectFile(int tile, int component)
        {
            return containerInstance.DisconnectFile(tile, component);
        }

        internal override int UnregisterStub(int tile, int component)
        {
            return containerInstance.UnregisterStub(tile, component);
        }

        internal override int PrintQueue(int component)
        {
            return containerInstance.PrintQueue(component);
        }

        internal override int FormatConnection(int component)
        {
            return containerInstance.FormatConnection(component);
        }

        internal override int RebuildResource(int component)
        {
            return containerInstance.RebuildResource(component);
        }

        internal override int AllocateToolbox(int component)
        {
            return containerInstance.AllocateToolbox(component);
        }

        internal override int DisposeProcess(int component)
        {
            return containerInstance.DisposeProcess(component);
        }

        internal override int FindAction(int component)
        {
            return containerInstance.FindAction(component);
        }

        internal override int FreeMenuItem(int component)
        {
            return containerInstance.FreeMenuItem(component);
        }

        internal override int PrintAddin(int component)
        {
            return containerInstance.PrintAddin(component);
        }
    }
}
