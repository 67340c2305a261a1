/*
 * Event arguments carrying a message text together with the StatusEntry it produced.
 */
using System;


namespace MeldaVex.DBLoader
{
    public class StatusEntryEventArgs : EventArgs
    {
        public StatusEntryEventArgs(string message, StatusEntry entry)
        {
            Message = message;
            Entry = entry;
        }

        public string Message { get; }

        public StatusEntry Entry { get; }
    }
}
