// Stand-in for Dropbox.Api's IDownloadResponse (not served here): a downloaded file's metadata and
// content.
using System.IO;
using System.Threading.Tasks;

namespace Dropbox.Api
{
    public interface IDownloadResponse<TResponse>
    {
        Task<Stream> GetContentAsStreamAsync();
    }
}
