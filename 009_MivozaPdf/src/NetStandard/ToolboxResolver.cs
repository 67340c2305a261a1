// Stand-in: part of the JPEG 2000 (JPXDecode) decoder engine, which this library does not hold.
// It keeps the members JpxDecoder calls; decoding JPEG 2000 data is refused (see SolutionManager).
namespace Mivoza.Pdf.NetStandard
{
    /// <summary>
    /// The decoded main header: component count and bit depths, and the factory of the decoding
    /// stages.
    /// </summary>
    internal class ToolboxResolver
    {
        internal ToolboxResolver(PageEventArgs input, ResourceList parameters, Jp2HeaderInfo headerInfo)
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

        internal XmlFileProvider AllocateClient(Jp2BitstreamReader source, ResourceList parameters)
        {
            return new XmlFileProvider();
        }

        internal Jp2RoiDescaler AttachTemplate(XmlFileProvider source, ResourceList parameters, Partition decoderSpec)
        {
            return new Jp2RoiDescaler();
        }

        internal TemplateScope SearchDockingPane(Jp2RoiDescaler source, int[] bitDepths, Partition decoderSpec)
        {
            return new TemplateScope();
        }

        internal ComponentOptions FindTextFile(ComponentOptions source, Jp2ColorSpecification colorSpace)
        {
            return source;
        }

        internal ComponentOptions FormatOutline(ComponentOptions source, Jp2ColorSpecification colorSpace)
        {
            return source;
        }

        internal ComponentOptions CheckDirectory(ComponentOptions source, Jp2ColorSpecification colorSpace)
        {
            return source;
        }

        internal ComponentOptions ViewQueue(ComponentOptions source, Jp2ColorSpecification colorSpace)
        {
            return source;
        }
    }
}
