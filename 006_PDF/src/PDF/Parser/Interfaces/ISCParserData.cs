/*
 * Parser data contract adding record lookup by table name and nullable id.
 */
using MeldaVex.DBConnection;

namespace PDF.Parser.Interfaces
{
    public interface ISCParserData : IParserData
    {
        IRecBase GetRecordWithID(string tablename, int? id);
    }
}
