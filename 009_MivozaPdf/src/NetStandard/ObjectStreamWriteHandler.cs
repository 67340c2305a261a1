using System.IO;

namespace Mivoza.Pdf.NetStandard
{
    /// <summary>
    /// Unlike IWritableObject.Write, the save context here is typed SaveContext.
    /// </summary>
    internal delegate void ObjectStreamWriteHandler(Stream sourceStream, SaveContext saveContext, long objectNumber);
}
