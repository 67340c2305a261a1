using System;
using System.Net;
using System.Threading.Tasks;
using SketchChim.Wpf.PlattformAdapter;
using Xunit;

namespace SketchChim.Tests.Part008
{
    public class CloudListenerTests
    {
        [Fact]
        public async Task TheSignInAnswerArrivesOnTheLoopbackThroughTheRedirectPage()
        {
            // A free port of its own: test runs on this machine may go on side by side.
            var socket = new System.Net.Sockets.TcpListener(IPAddress.Loopback, 0);
            socket.Start();
            var host = "http://127.0.0.1:" + ((IPEndPoint)socket.LocalEndpoint).Port + "/";
            socket.Stop();
            CloudListener.RestartListener(host);
            var answer = CloudListener.GetResponseAndRedirectUri();
            var authorize = host + "authorize?code=c0de&state=s1";

            // The browser's part: it gets the page and the page's script calls the token address.
            var page = await new WebClient().DownloadStringTaskAsync(authorize);
            Assert.Contains("/token?url_with_fragment=", page);
            _ = new WebClient().DownloadStringTaskAsync(host + "token?url_with_fragment=" + Uri.EscapeDataString(authorize));

            Assert.Equal(new Uri(authorize), await answer);
        }
    }
}
