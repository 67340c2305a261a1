namespace LorleVel
{
    /// <summary>
    /// Das Interface für den Publisher des Models der dem
    /// Observer/Binding meldung macht
    /// </summary>
    public interface IPublisher
    {
        /// <summary>
        /// Meldet einen Observer an
        /// </summary>
        /// <param name="observer"></param>
        void RegisterObserver(IObserver observer);
        /// <summary>
        /// Löscht einen Observer heraus
        /// </summary>
        /// <param name="observer"></param>
        void RemoveObserver(IObserver observer);

        /// <summary>
        /// Holt das zu beobachtende Objekt des Observers/Binding Objektes
        /// </summary>
        /// <returns></returns>
        object GetState();
    }




}
