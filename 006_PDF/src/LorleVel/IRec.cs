namespace LorleVel
{
    /// <summary>
    /// Wird im Recordmodell verwendet, entspricht nur dem
    /// GetValue, SetValue siehe Spshared.
    /// </summary>
    public interface IRec
    {
        object GetValueIC(string feld);
        object GetValidValue(string paramName);
        /// <summary>
        /// Generic setter that reports success as a bool; value comes before paramName.
        /// </summary>
        bool SetValueIC<T>(T value, string paramName);
    }

}
