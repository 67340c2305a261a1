using System;

namespace MeldaVex.DBConnection
{
    /// <summary>
    /// The database's master login. It is taken from Firebird's own ISC_USER and ISC_PASSWORD
    /// settings of this machine; the user defaults to SYSDBA.
    /// </summary>
    public static class UnitDbConstants
    {
        public static string GetMasterUser()
        {
            var user = Environment.GetEnvironmentVariable("ISC_USER");
            return string.IsNullOrEmpty(user) ? "SYSDBA" : user;
        }

        public static string GetMasterPw()
        {
            return Environment.GetEnvironmentVariable("ISC_PASSWORD") ?? "";
        }
    }
}
