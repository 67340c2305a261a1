using System.Data;

namespace MeldaVex.DBConnection
{
    /// <summary>
    /// A statement parameter: its name with the leading '@', type, size and, for select and
    /// command parameters, its value.
    /// </summary>
    public class SqlParameterData
    {
        public SqlParameterData(string name, DbType type)
        {
            Name = name;
            Type = type;
        }

        public SqlParameterData(string name, DbType type, int size) : this(name, type)
        {
            Size = size;
        }

        public SqlParameterData(string name, DbType type, object value) : this(name, type)
        {
            Value = value;
        }

        public string Name { get; set; }
        public DbType Type { get; set; }
        public int Size { get; set; }
        public object Value { get; set; }
    }
}
