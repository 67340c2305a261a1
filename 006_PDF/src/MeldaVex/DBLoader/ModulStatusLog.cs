/*
 * Collects status messages from clients into StatusEntry records and groups them by client and
 * service. AddLogMessage parses each message and fills missing client and application names from
 * the controller's configuration. It keeps entries below FirstStateMessage in Entries and
 * registers the client's service in Groups. Entries can then be filtered by client or storage
 * state, marked stored, or written to a status file, which empties the list.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using LorleVel;

namespace MeldaVex.DBLoader
{
    public class ModulStatusLog : CtrlBaseModul
    {
        /// <summary>
        /// Message IDs from this value up are returned and grouped but not kept in Entries.
        /// </summary>
        private const int FirstStateMessage = 2000;

        private readonly string appName;
        private readonly string clientName;

        public ModulStatusLog(ControllerBase cont)
            : base(cont)
        {
            Entries = new List<StatusEntry>();
            Groups = new List<StatusGroup>();
            appName = cont.PlattformAdapter?.Configuration?.ApplicationName;
            clientName = cont.PlattformAdapter?.Configuration?.DeviceName;
        }

        public List<StatusGroup> Groups { get; }

        public List<StatusEntry> Entries { get; }

        /// <returns>StatusEntry or NULL</returns>
        public StatusEntry AddLogMessage(StatusChangedEventArgs clientMess)
        {
            // Progress messages produce no entry and return null.
            if (clientMess.MessageTyp == StatusMessageTyp.Progresss)
            {
                // progress nicht in die Tabelle eintragen
                return null;
            }
            var entry = new StatusEntry();
            // A message containing '*' is split into up to four fields: "A*B" sets only Objekt and
            // Name, and parts beyond the fourth are dropped. A message without '*', including
            // null, goes whole into Bearbeitung.
            if (!string.IsNullOrEmpty(clientMess.Message) && clientMess.Message.Contains("*"))
            {
                var parts = clientMess.Message.Split('*');
                if (parts.Length >= 1)
                {
                    entry.Objekt = parts[0];
                }
                if (parts.Length >= 2)
                {
                    entry.Name = parts[1];
                }
                if (parts.Length >= 3)
                {
                    entry.Adresse = parts[2];
                }
                if (parts.Length >= 4)
                {
                    entry.Bearbeitung = parts[3];
                }
            }
            else
            {
                entry.Bearbeitung = clientMess.Message;
            }
            entry.ClientName = clientMess.ClientName;
            if (string.IsNullOrEmpty(entry.ClientName))
            {
                entry.ClientName = clientName;
            }
            entry.AppName = clientMess.AppName;
            // ServiceName is derived from AppName, so this falls back to the configured
            // application name when the message brought none.
            if (string.IsNullOrEmpty(entry.ServiceName))
            {
                entry.AppName = appName;
            }
            // A message without a time is stamped with the current local time.
            entry.Uhrzeit = clientMess.Uhrzeit ?? DateTime.Now;
            entry.MessId = clientMess.MessId;
            if (entry.MessId < FirstStateMessage)
            {
                Entries.Add(entry);
            }
            if (!string.IsNullOrEmpty(entry.ClientName))
            {
                CreateGroup(entry);
            }
            return entry;
        }

        /// <summary>
        /// Runs CreateGroup again over all entries. Existing group entries stay unchanged, so this
        /// only adds missing clients or services.
        /// </summary>
        public void RefreshGroups()
        {
            foreach (var entry in Entries)
            {
                if (!string.IsNullOrEmpty(entry.ClientName))
                {
                    CreateGroup(entry);
                }
            }
        }

        /// <summary>
        /// Filters on ServiceName, so "BeldadexRemoteService" entries are found only under
        /// "Service".
        /// </summary>
        public IList GetClientList(string clientname, string applicationName)
        {
            // applicationName must not be null, because Equals is called on it.
            return Entries.Where(record => string.Equals(record.ClientName, clientname) && applicationName.Equals(record.ServiceName)).ToList();
        }

        public IList GetUnstoredList()
        {
            // Entries whose service is "Service" are left out of the unstored list.
            return Entries.Where(record => !record.Stored && !record.ServiceName.Equals("Service")).ToList();
        }
        
        /// <summary>
        /// save all entries and create a file
        /// </summary>
        /// <param name="config"></param>
        public void CreateStatusFile(IConfiguration config)
        {
            // IsServer false gives the file a "1_" prefix. WriteStatusEntries does not use Id or
            // Message.
            var message = new StatusMessage
            {
                ApplicationName = config.ApplicationName,
                ClientName = config.DeviceName,
                DataPath = config.DataPath,
                Id = 0,
                IsServer = false,
                Message = ""
            };
            DataExchange.WriteStatusEntries(message, Entries);
            // Entries are cleared even when writing failed, because WriteStatusEntries swallows
            // its errors.
            Entries.Clear();
        }

        public void ConfirmStorage()
        {
            foreach (var entry in Entries.Where(record=>!record.Stored))
            {
                entry.Stored = true;
            }
        }
        
        /// <summary>
        /// Keeps one group per client name and one GroupEntry per service. LastSync is set only
        /// when a service is first seen for that client; later entries do not update it.
        /// </summary>
        private void CreateGroup(StatusEntry entry)
        {
            var group = Groups.FirstOrDefault(p => entry.ClientName.Equals(p.ClientName));
            if (group == null)
            {
                group = new StatusGroup
                {
                    ClientName = entry.ClientName
                };
                Groups.Add(group);
            }

            if (group.GroupEntries == null)
            {
                group.GroupEntries = new List<GroupEntry>
                {
                    new GroupEntry { ServiceName = entry.ServiceName, LastSync = entry.Uhrzeit }
                };
                return;
            }

            if (group.GroupEntries.Any(p => p.ServiceName.Equals(entry.ServiceName)) == false)
            {
                group.GroupEntries.Add(new GroupEntry { ServiceName = entry.ServiceName, LastSync = entry.Uhrzeit });
            }
        }
    }
}
