using System.IO;
using System.Threading.Tasks;

namespace SketchChim.FileSync
{
    /// <summary>
    /// Copies content the platform hands over (a picked photo, a shared file) into a file.
    /// </summary>
    public interface IContentResolver
    {
        Task<bool> CopyContentToFile(object content, string file);
        Task<bool> CopyStreamToFile(Stream content, string file);
    }
}
