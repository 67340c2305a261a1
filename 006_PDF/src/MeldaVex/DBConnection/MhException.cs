using System;

namespace MeldaVex.DBConnection
{
    /// <summary>
    /// An error the program's own database code raises.
    /// </summary>
    public class MhException : Exception
    {
        public MhException(string message) : base(message)
        {
        }
    }
}
