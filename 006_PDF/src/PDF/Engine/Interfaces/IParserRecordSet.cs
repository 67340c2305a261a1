/*
 * Record set contract per table holding a database list and a parser list, tracking changes,
 * creating and adding cloned records, resetting and updating within a transaction.
 */
using System;
using MeldaVex.DBConnection;

namespace PDF.Engine.Interfaces
{
    public interface IParserRecordSet
    {
        string TableName { get; }

        IRecordList GetDbList { get; }

        IRecordList GetParserList { get; }

        bool IsChanged { get; }

        IRecBase GetNewRecord(int recNr, string parameter);

        Type GetRecordType();

        void Reset();

        void AddClonedRecord(IRecBase recBase);

        bool Update(IDataTransaction trans);
    }
}
