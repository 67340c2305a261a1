namespace LorleVel
{
    /// <summary>
    /// Base Interface for all GUI DataBoundItems, can be used with
    /// Models of type IEntity
    /// </summary>
    public interface IDataBoundItem
    {
        /// <summary>
        /// Reads a value by parameter name for binding.
        /// </summary>
        object GetValue(string paramName);
    }
}
