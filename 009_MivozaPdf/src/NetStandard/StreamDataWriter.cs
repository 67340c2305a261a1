using System.IO;

namespace Mivoza.Pdf.NetStandard
{
    /// <summary>
    /// Writes the data of a stream object from its source while the object is saved.
    /// </summary>
    internal delegate void StreamDataWriter(Stream source, SaveContext saveContext, long objectNumber);
}
