/*
 * WebClient that also carries a Path and a Guid; FTPCloudConnect sets Path to the uploaded file,
 * as its full path or only its name.
 */
using System;
using System.Net;

namespace CloudLibrary
{
    public class MyWebClient : WebClient
    {
        public string Path { get; set; }

        private string guid;

        public string Guid
        {
            get
            {
                return guid;
            }
            set
            {
                if (value != guid)
                {
                    guid = value;
                }
            }
        }
    }
}
