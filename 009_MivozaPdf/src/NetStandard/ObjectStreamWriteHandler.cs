using System.IO;

namespace Mivoza.Pdf.NetStandard
{
    /// <summary>
    /// Unlike IWritableObject.Write, the save context here is typed DeploymentLayout.
    /// </summary>
    internal delegate void ObjectStreamWriteHandler(Stream sourceStream, DeploymentLayout saveContext, long objectNumber);
}
