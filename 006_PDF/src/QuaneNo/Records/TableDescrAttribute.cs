using System;

namespace QuaneNo.Records
{
    /// <summary>
    /// Names the database table a record class stands for.
    /// </summary>
    [AttributeUsage(AttributeTargets.Class)]
    public class TableDescrAttribute : Attribute
    {
        public TableDescrAttribute(string tableName)
        {
            TableName = tableName;
        }

        public string TableName { get; }
    }
}
