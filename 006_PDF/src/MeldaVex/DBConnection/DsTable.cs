using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using LorleVel;

namespace MeldaVex.DBConnection
{
    /// <summary>
    /// A table's column layout. It generates the select and change statements and their
    /// parameters: each column FIELD binds as "@Field" (RecordProperty.PublicName), read from the
    /// record's property of that name. Read-only (computed) columns are only selected.
    /// </summary>
    public class DsTable : ISqlGenerator
    {
        public DsTable(string name)
        {
            Name = name;
            Properties = new List<RecordProperty>();
        }

        public string Name { get; }

        public List<RecordProperty> Properties { get; }

        public short TableId { get; set; }

        public bool HasId => Properties.Any(p => p.SqlFieldName.Equals("ID", StringComparison.InvariantCultureIgnoreCase));

        public string GetRecordName()
        {
            return Name.ToLower().Capitalize();
        }

        public void RemoveField(string fieldName)
        {
            Properties.RemoveAll(p => p.SqlFieldName.Equals(fieldName, StringComparison.InvariantCultureIgnoreCase));
        }

        public string GetSqlSelect()
        {
            return "SELECT " + string.Join(", ", Properties.Select(p => p.SqlFieldName)) + " FROM " + Name;
        }

        public string GetSqlInsert()
        {
            var fields = WritableFields().ToList();
            return "INSERT INTO " + Name + " (" + string.Join(", ", fields.Select(p => p.SqlFieldName)) + ") VALUES (" +
                   string.Join(", ", fields.Select(p => "@" + p.PublicName)) + ")";
        }

        public string GetSqlUpdate()
        {
            return "UPDATE " + Name + " SET " +
                   string.Join(", ", WritableFields().Where(p => !p.IsPrimaryKey).Select(p => p.SqlFieldName + "=@" + p.PublicName)) +
                   " WHERE " + GetKeyCondition();
        }

        public string GetSqlDelete()
        {
            return "DELETE FROM " + Name + " WHERE " + GetKeyCondition();
        }

        public IList<SqlParameterData> CreateParameters()
        {
            return Properties.Select(CreateParameter).ToList();
        }

        /// <summary>
        /// Null when no column has that name (with or without '@').
        /// </summary>
        public SqlParameterData CreateParameter(string name)
        {
            var field = name?.TrimStart('@');
            var prop = Properties.FirstOrDefault(p => p.SqlFieldName.Equals(field, StringComparison.InvariantCultureIgnoreCase));
            return prop == null ? null : CreateParameter(prop);
        }

        /// <summary>
        /// The statement for the record's state: nothing for an unchanged record.
        /// </summary>
        public IEnumerable<SqlExecute> GetChangeSql(IRecBase record)
        {
            string sql;
            switch (record.UpdateState)
            {
                case RecordBase.UpdateStates.Inserted:
                    sql = GetSqlInsert();
                    break;
                case RecordBase.UpdateStates.Updated:
                    sql = GetSqlUpdate();
                    break;
                case RecordBase.UpdateStates.Deleted:
                    sql = GetSqlDelete();
                    break;
                default:
                    return new List<SqlExecute>();
            }
            return new List<SqlExecute> { new SqlExecute { State = record.UpdateState, Order = 0, Command = sql } };
        }

        /// <summary>
        /// Only a string takes its column's size: a number's size is its byte width, which would
        /// cut a value handed in as text.
        /// </summary>
        private static SqlParameterData CreateParameter(RecordProperty prop)
        {
            if (prop.DbType == DbType.String)
                return new SqlParameterData("@" + prop.PublicName, prop.DbType, prop.Size);
            return new SqlParameterData("@" + prop.PublicName, prop.DbType);
        }

        private IEnumerable<RecordProperty> WritableFields()
        {
            return Properties.Where(p => !p.IsReadonly);
        }

        /// <summary>
        /// The primary key columns, or ID when none is marked.
        /// </summary>
        private string GetKeyCondition()
        {
            var keys = Properties.Where(p => p.IsPrimaryKey).ToList();
            if (keys.Count == 0)
                return "ID=@Id";
            return string.Join(" AND ", keys.Select(p => p.SqlFieldName + "=@" + p.PublicName));
        }
    }
}
