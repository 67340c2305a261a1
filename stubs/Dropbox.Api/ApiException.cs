// Stand-in for Dropbox.Api's ApiException (not served here): an error the local Dropbox answers
// a call with. Its message is the error's tag path, such as "path/conflict/folder/".
using System;

namespace Dropbox.Api
{
    public class ApiException<TError> : Exception
    {
        public ApiException(string message) : base(message)
        {
        }
    }
}
