namespace LorleVel
{
    /// <summary>
    /// Listener
    /// </summary>
    public interface IResultListener
    {
        /// <summary>
        /// Receives result data as an untyped object.
        /// </summary>
        void DoOnResult(object data);
    }
}
