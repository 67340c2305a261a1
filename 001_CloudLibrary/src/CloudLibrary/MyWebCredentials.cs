/*
 * Account data for FTP and the web site: WebSite hosts the hash pages, FtpServer and WebPath form
 * each FTP URL, and WebPassword holds encrypted text. The parameterless constructor lets Json.NET
 * create the object and fill the public fields.
 */
using Newtonsoft.Json;

namespace CloudLibrary
{
    public class MyWebCredentials
    {
        public string WebSite;
        public string WebUser;
        public string FtpServer;
        public string WebPath;
        public string WebPassword;

        public MyWebCredentials(string WebSite, string WebUser, string FtpServer, string WebPath, string WebPassword)
        {
            this.WebSite = WebSite;
            this.WebUser = WebUser;
            this.FtpServer = FtpServer;
            this.WebPath = WebPath;
            this.WebPassword = WebPassword;
        }

        [JsonConstructor]
        public MyWebCredentials()
        {
        }
    }
}
