using System;

namespace MeldaVex.DBConnection
{
    /// <summary>
    /// A change statement run for records in the given state. Order 0 is the table's own
    /// insert, update or delete; a condition, when set, must hold for the record.
    /// </summary>
    public class SqlExecute
    {
        public RecordBase.UpdateStates State { get; set; }
        public int Order { get; set; }
        public string Command { get; set; }
        public Func<IRecBase, bool> ConditionDelegate { get; set; }
    }
}
