using System.Collections.Generic;

namespace MeldaVex.DBConnection
{
    /// <summary>
    /// Generates a table's select and change statements and their parameters.
    /// </summary>
    public interface ISqlGenerator
    {
        short TableId { get; }
        string GetSqlSelect();
        IList<SqlParameterData> CreateParameters();
        SqlParameterData CreateParameter(string name);
        IEnumerable<SqlExecute> GetChangeSql(IRecBase record);
    }
}
