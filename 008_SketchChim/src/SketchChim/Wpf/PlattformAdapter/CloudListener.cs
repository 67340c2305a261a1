/*
 * Runs a local HTTP listener that receives browser requests during a sign-in redirect.
 * RestartListener replaces any existing listener with one bound to the given prefix, and it must
 * be called before GetResponseAndRedirectUri. That method then waits on the same listener for two
 * requests in order. The first is a request on the authorize path, which is answered with an HTML
 * page embedded in the assembly. The second is a request on the token path, whose
 * url_with_fragment query value is returned as a Uri.
 */
using CloudLibrary;
using BraneRa;
using System;
using System.IO;
using System.Net;
using System.Reflection;
using System.Threading.Tasks;

namespace SketchChim.Wpf.PlattformAdapter
{
    public static class CloudListener
    {
        private static readonly Uri JSRedirectUri = new Uri("http://127.0.0.1:52475/token");
        private static readonly Uri RedirectUri = new Uri("http://127.0.0.1:52475/authorize");
        private const string LoopbackHost = "http://127.0.0.1:52475/";

        private static string localHtmlPath
        { get { return "SketchChim.Wpf.index.html"; } }

        /// <summary>
        /// Shared by all callers. It is null until RestartListener is first called, and until then
        /// GetResponseAndRedirectUri returns null at once.
        /// </summary>
        private static HttpListener CloudResponseListener;


        /// <summary>
        /// The parameter hides the LoopbackHost constant, so the prefix passed in is the one bound.
        /// An error while stopping the old listener is logged and does not prevent creating the new
        /// one. Errors from adding the prefix or starting are logged as well.
        /// </summary>
        public static void RestartListener(string LoopbackHost)
        {
            try
            {
                try
                {
                    CloudResponseListener?.Stop();
                }
                catch (Exception e)
                {
                    e.Log();
                }
                CloudResponseListener = new HttpListener();
                CloudResponseListener.Prefixes.Add(LoopbackHost);
                CloudResponseListener.Start();
            }
            catch (Exception ex)
            {
                ex.Log();
            }
        }
        public static async Task<Uri> GetResponseAndRedirectUri()
        {
            if (CloudResponseListener == null)
            {
                return null;
            }

            await CloudListener.HandleOAuth2RedirectRefresh(CloudResponseListener);
            return await CloudListener.HandleJSRedirectUriRefresh(CloudResponseListener);

        }
        private static async Task<Uri> HandleJSRedirectUriRefresh(HttpListener http)
        {
            var context = await http.GetContextAsync();

            // Only the path is compared. Requests on any other path are skipped until one arrives
            // on the token path. If url_with_fragment is absent, constructing the Uri throws, and
            // this method does not catch that.
            while (context.Request.Url.AbsolutePath != JSRedirectUri.AbsolutePath)
                context = await http.GetContextAsync();
            return new Uri(context.Request.QueryString["url_with_fragment"]);
        }
        private static async Task HandleOAuth2RedirectRefresh(HttpListener http)
        {
            try
            {
                var context = await http.GetContextAsync();

                while (context.Request.Url.AbsolutePath != CloudListener.RedirectUri.AbsolutePath)
                    context = await http.GetContextAsync();
                // Respond with the embedded index.html file.
                context.Response.ContentType = "text/html";

                // The name must match the manifest resource name exactly. If the resource cannot
                // be read, the exception is logged below, and the caller still goes on to wait for
                // the token request.
                using (Stream resource = Assembly.GetExecutingAssembly().GetManifestResourceStream(localHtmlPath))
                {
                    resource.CopyTo(context.Response.OutputStream);
                }
                // Closing the output stream completes the response, so the browser receives the
                // page.
                context.Response.OutputStream.Close();

            }
            catch (Exception ex)
            {
                ex.Log();
            }
        }
    }
}
