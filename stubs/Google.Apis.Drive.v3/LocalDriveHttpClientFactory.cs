// Part of the Google.Apis.Drive.v3 stand-in: the served Google.Apis HTTP client, with the local
// drive's handler in place of the network.
using System.Net.Http;
using Google.Apis.Http;

namespace Google.Apis.Drive.v3
{
    internal class LocalDriveHttpClientFactory : HttpClientFactory
    {
        protected override HttpMessageHandler CreateHandler(CreateHttpClientArgs args)
        {
            return new LocalDriveHandler();
        }
    }
}
