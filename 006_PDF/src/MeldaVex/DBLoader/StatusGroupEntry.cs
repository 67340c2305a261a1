/*
 * Per-client grouping built by ModulStatusLog: each StatusGroup lists the services seen for that
 * client with the time each was first seen.
 */
using System.Collections.Generic;

namespace MeldaVex.DBLoader
{
    public class StatusGroup
    {
        public string ClientName { get; set; }
        
        /// <summary>
        /// Null until CreateGroup adds the first service.
        /// </summary>
        public List<GroupEntry> GroupEntries { get; set; }
    }

    public class GroupEntry
    {
        public string ServiceName { get; set; }

        public System.DateTime LastSync { get; set; }
    }
}
