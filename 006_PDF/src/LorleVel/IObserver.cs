namespace LorleVel
{
    /// <summary>
    /// Beobachter, der vom Publisher über Änderungen benachrichtigt wird
    /// </summary>
    public interface IObserver
    {
        /// <summary>
        /// sender is the publisher; call GetState on it to obtain the new state.
        /// </summary>
        void NotifyStateChange(IPublisher sender);
    }
}
