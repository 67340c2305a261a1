/*
 * Carries the path, client, application, server flag, text and ID that DataExchange uses to name
 * and fill a status log file.
 */
namespace MeldaVex.DBLoader
{
    public class StatusMessage
    {
        public string DataPath { get; set; }

        public string ClientName { get; set; }

        public string ApplicationName { get; set; }

        public bool IsServer { get; set; }

        public string Message { get; set; }

        public int Id { get; set; }
    }
}
