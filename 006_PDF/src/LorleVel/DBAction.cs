namespace LorleVel
{
    /// <summary>
    /// Database action ids the data modules send to the controller.
    /// </summary>
    public static class DBAction
    {
        /// <summary>
        /// Asks the controller to refresh the invoice lines (Rechnung) of the current object.
        /// </summary>
        public const int DB_Rechnung_Positionen = 320;
    }
}
