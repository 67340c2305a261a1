// Stand-in: part of the JPEG 2000 (JPXDecode) decoder engine, which this library does not hold.
// It keeps the members ViewToken calls; decoding JPEG 2000 data is refused (see SolutionManager).
namespace Mivoza.Pdf.NetStandard
{
    /// <summary>
    /// The decoded main header: component count and bit depths, and the factory of the decoding
    /// stages.
    /// </summary>
    internal class ToolboxResolver
    {
        internal ToolboxResolver(PageEventArgs input, ResourceList parameters, IconSet headerInfo)
        {
        }

        /// <summary>Number of components.</summary>
        internal int UncheckNode;

        /// <summary>Decoding parameters.</summary>
        internal Partition ShowClient = new Partition();

        /// <summary>Bit depth of a component.</summary>
        internal int BatchBuildImage(int component)
        {
            return 8;
        }

        internal XmlFileProvider AllocateClient(EmulatorType source, ResourceList parameters)
        {
            return new XmlFileProvider();
        }

        internal EditorInvoker AttachTemplate(XmlFileProvider source, ResourceList parameters, Partition decoderSpec)
        {
            return new EditorInvoker();
        }

        internal TemplateScope SearchDockingPane(EditorInvoker source, int[] bitDepths, Partition decoderSpec)
        {
            return new TemplateScope();
        }

        internal ComponentOptions FindTextFile(ComponentOptions source, ImageTree colorSpace)
        {
            return source;
        }

        internal ComponentOptions FormatOutline(ComponentOptions source, ImageTree colorSpace)
        {
            return source;
        }

        internal ComponentOptions CheckDirectory(ComponentOptions source, ImageTree colorSpace)
        {
            return source;
        }

        internal ComponentOptions ViewQueue(ComponentOptions source, ImageTree colorSpace)
        {
            return source;
        }
    }
}
