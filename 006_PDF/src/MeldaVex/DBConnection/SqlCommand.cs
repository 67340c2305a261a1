/*
 * Holds one statement text with its parameter values, plus flags for skipping it, bypassing the
 * command queue and handling errors.
 */
using System.Collections.Generic;

namespace MeldaVex.DBConnection
{
    /// <summary>
    /// A statement with its parameter values, run by IDataTransaction.ExecuteCommand.
    /// </summary>
    public class SqlCommand
    {
        public SqlCommand(string sql)
        {
            Sql = sql;
            // Parameters has no setter, so values are added to this one list, which starts empty.
            Parameters = new List<SqlParameterData>();
        }

        public string Sql { get; set; }
        public List<SqlParameterData> Parameters { get; }
        public bool Skip { get; set; }
        public bool OmitCommandQueue { get; set; }
        public bool IgnoreError { get; set; }
        public bool CausedError { get; set; }
    }
}
