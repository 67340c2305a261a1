// Stand-in for Dropbox.Api's AuthException (not served here): the local Dropbox refuses a token
// that it has not granted to the app.
using System;

namespace Dropbox.Api
{
    public class AuthException : Exception
    {
        public AuthException(string message) : base(message)
        {
        }
    }
}
