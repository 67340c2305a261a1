// Part of the Dropbox.Api stand-in: a download of the local Dropbox, its content read at once.
using System.IO;
using System.Threading.Tasks;

namespace Dropbox.Api
{
    internal class DownloadResponse<TResponse> : IDownloadResponse<TResponse>
    {
        private readonly byte[] content;

        public DownloadResponse(TResponse response, byte[] content)
        {
            Response = response;
            this.content = content;
        }

        public TResponse Response { get; }

        public Task<Stream> GetContentAsStreamAsync()
        {
            return Task.FromResult<Stream>(new MemoryStream(content, false));
        }
    }
}
