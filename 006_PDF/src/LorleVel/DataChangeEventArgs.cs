using System;

namespace LorleVel
{
    /// <summary>
    /// A data module's change notification: which change, with its parameter.
    /// </summary>
    public class DataChangeEventArgs : EventArgs
    {
        public DataChangeEventArgs(int changeId, object parameter)
        {
            ChangeId = changeId;
            Parameter = parameter;
        }

        public int ChangeId { get; }
        public object Parameter { get; }
    }
}
