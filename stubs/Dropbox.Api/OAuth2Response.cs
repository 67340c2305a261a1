// Stand-in for Dropbox.Api's OAuth2Response (not served here): the tokens a sign-in grants.
using System;

namespace Dropbox.Api
{
    public class OAuth2Response
    {
        public string AccessToken { get; set; }

        public string RefreshToken { get; set; }

        public string Uid { get; set; }

        public DateTime? ExpiresAt { get; set; }
    }
}
