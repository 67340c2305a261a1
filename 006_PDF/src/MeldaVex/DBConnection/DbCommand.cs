/*
 * Plain data holders that copy an ADO.NET command into a detached form. A command becomes its SQL
 * text plus the name, type and value of each parameter, and a queue gathers such commands in a
 * list.
 */
using System.Collections.Generic;
using System.Data;

namespace MeldaVex.DBConnection
{
    public class DataParameter
    {
        public DataParameter()
        { }

        public DataParameter(IDataParameter cmdParameter)
        {
            Name = cmdParameter.ParameterName;
            DbType = cmdParameter.DbType;
            Value = cmdParameter.Value;
        }

        public string Name { get; set; }

        public DbType DbType { get; set; }

        public object Value { get; set; }
    }

    public class DataCommand
    {
        /// <summary>
        /// With this constructor Parameter stays null until a caller assigns a list.
        /// </summary>
        public DataCommand()
        { }

        public DataCommand(IDbCommand cmd)
        {
            Sql = cmd.CommandText;
            Parameter = new List<DataParameter>();
            for (int i = 0; i < cmd.Parameters.Count; i++)
            {
                IDataParameter parameter = (IDataParameter)cmd.Parameters[i];
                // The match is a case-insensitive substring search, so a parameter is kept when
                // its name appears anywhere in the text. For example, @Id is kept for a statement
                // that only contains @IdRange, while parameters not named in the text are dropped.
                if (Sql.IndexOf(parameter.ParameterName, System.StringComparison.InvariantCultureIgnoreCase) >= 0)
                {
                    Parameter.Add(new DataParameter(parameter));
                }
            }
        }

        public string Sql { get; set; }

        public List<DataParameter> Parameter { get; set; }

    }

    public class DataCommandQueue
    {
        public DataCommandQueue()
        {
            Commmands = new List<DataCommand>();
        }

        public List<DataCommand> Commmands { get; set; }
    }
}
