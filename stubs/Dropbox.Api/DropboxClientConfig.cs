// Stand-in for Dropbox.Api's DropboxClientConfig (not served here): the settings the libraries
// give a client. The local Dropbox is reached without HTTP, so they are only kept.
using System.Net.Http;

namespace Dropbox.Api
{
    public class DropboxClientConfig
    {
        public string UserAgent { get; set; }

        public int MaxRetriesOnError { get; set; }

        public HttpClient HttpClient { get; set; }

        public HttpClient LongPollHttpClient { get; set; }
    }
}
