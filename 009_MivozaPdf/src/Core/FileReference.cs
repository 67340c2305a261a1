using Mivoza.Pdf.NetStandard;

namespace Mivoza.Pdf.Core
{
    /// <summary>
    /// Indirect reference read from a PDF file ("12 0 R"). InternalReference is the object number
    /// the reader uses to find the object in the cross-reference table.
    /// </summary>
    internal class FileReference : PluginSet
    {
        internal FileReference(int number, int generation) : base(number, generation)
        {
        }

        internal int InternalReference
        {
            get { return (int)DisconnectPage; }
        }
    }
}
