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
            CloudListener.RestartListener("http://127.0.0.1:52475/");
            var answer = CloudListener.GetResponseAndRedirectUri();
            var authorize = "http://127.0.0.1:52475/authorize?code=c0de&state=s1";

            // The browser's part: it gets the page and the page's script calls the token address.
            var page = await new WebClient().DownloadStringTaskAsync(authorize);
            Assert.Contains("/token?url_with_fragment=", page);
            _ = new WebClient().DownloadStringTaskAsync("http://127.0.0.1:52475/token?url_with_fragment=" + Uri.EscapeDataString(authorize));

            Assert.Equal(new Uri(authorize), await answer);
        }
    }
}
