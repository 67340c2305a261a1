// Part of the Dropbox.Api stand-in: a download of the local Dropbox, its content read at once.
using System.IO;
using System.Threading.Tasks;

namespace Dropbox.Api
{
    internal class DownloadResponse<TResponse> : IDownloadResponse<TResponse>
    {
        private readonly byte[] content;

        public DownloadResponse(byte[] content)
        {
            this.content = content;
        }

        public Task<Stream> GetContentAsStreamAsync()
        {
            return Task.FromResult<Stream>(new MemoryStream(content, false));
        }
    }
}
