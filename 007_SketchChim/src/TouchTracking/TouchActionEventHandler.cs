namespace TouchTracking
{
    /// <summary>
    /// Event handler for touch action events.
    /// </summary>
    /// <param name="sender">Object that fires the event.</param>
    /// <param name="args">Event arguments for the event.</param>
    public delegate void TouchActionEventHandler(object sender, TouchActionEventArgs args);
}
