/*
 * Formats data for exchange and logging: status messages and entries go to timestamped .mss files
 * under the LOG folder of a data path, and single records become small XML fragments that describe
 * their changes. GetXmlString turns each field value into the text placed in an XML attribute.
 * WriteXmlData chooses which fields to emit from the record's update state. Log file names carry a
 * server/client prefix and the client name, which GetClientName reads back. Command queues are
 * serialized as JSON.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Xml;
using Newtonsoft.Json;
using MeldaVex.DBConnection;

namespace MeldaVex.DBLoader
{
    public static class DataExchange
    {
        /// <summary>
        /// Builds "&lt;0|1&gt;_&lt;client&gt;_&lt;yyyyMMddHHmmss&gt;": the prefix is 0 for the
        /// server and 1 otherwise, and the local time is given to the second.
        /// </summary>
        public static string CreateLogfileName(bool isServer, string clientName)
        {
            return (isServer ? "0_" : "1_") + clientName + "_" + DateTime.Now.ToString("yyyyMMddHHmmss");
        }

        /// <summary>
        /// Reads the client name back from a name built by CreateLogfileName: "1_TAB7_..." gives
        /// "TAB7". A name without an underscore gives an empty string, and a client name that
        /// itself holds an underscore comes back cut at it.
        /// </summary>
        public static string GetClientName(string fileName)
        {
            var fn = fileName.Split('_');
            return fn.Length > 1 ? fn[1] : "";
        }

        public static void WriteStatusMessage(StatusMessage message)
        {
            // Writes one line "Id;Application;dd.MM.yyyy HH:mm;Message" to a new file.
            // StreamWriter replaces any file of the same name, and every exception, such as a
            // missing LOG folder, is swallowed so logging never stops the caller.
            try
            {
                using (var outfile = new StreamWriter(Path.Combine(Path.Combine(message.DataPath, "LOG"), CreateLogfileName(message.IsServer, message.ClientName) + ".mss")))
                {
                    outfile.WriteLine(message.Id.ToString() + ";" + message.ApplicationName + ";" + DateTime.Now.ToString("dd.MM.yyyy HH:mm") + ";" + message.Message);
                }
            }
            catch { }
        }

        public static void WriteStatusEntries(StatusMessage message, List<StatusEntry> entries)
        {
            try
            {
                using (var outfile = new StreamWriter(Path.Combine(Path.Combine(message.DataPath, "LOG"), CreateLogfileName(message.IsServer, message.ClientName) + ".mss")))
                {
                    foreach (var statusEntry in entries)
                    {
                        // Each line joins Objekt, Name, Adresse and Bearbeitung with '*', the same
                        // layout that ModulStatusLog.AddLogMessage splits apart.
                        outfile.WriteLine(statusEntry.MessId.ToString() + ";" + message.ApplicationName + ";" + statusEntry.Uhrzeit.ToString("dd.MM.yyyy HH:mm") + ";" +
                                          statusEntry.Objekt + "*" + statusEntry.Name + "*" + statusEntry.Adresse + "*" + statusEntry.Bearbeitung);
                    }
                }
            }
            catch (Exception) { }
        }

        /// <summary>
        /// Null and DBNull become "[NULL]", booleans "J"/"N", byte arrays "[BLOB]" plus Base64, and
        /// dates a fixed day-first format; other values go through XmlTextWriter.
        /// </summary>
        public static string GetXmlString(object value)
        {
            if ((value == null) || (value == DBNull.Value))
            {
                return "[NULL]";
            } 
            
            if (value is bool)
            {
                return ((bool)value) ? "J": "N";
            }
            
            if (value.GetType() == typeof(byte[]))
            {
                return "[BLOB]" + Convert.ToBase64String((byte[])value);
            }
            
            if (value is DateTime) 
            {
                return ((DateTime)value).ToString("dd.MM.yyyy HH:mm:ss");
            }
            
            if (value is float)
            {
                // Culture-dependent ToString may use a comma as the decimal separator; replacing
                // it turns "1,5" into "1.5", so the text reads the same on every locale.
                return value.ToString().Replace(',', '.');
            }
            
            if (value is double)
            {
                return value.ToString().Replace(',', '.');
            }

            using (var sw = new StringWriter())
            {
                using (var writer = new XmlTextWriter(sw))
                {
                    writer.Formatting = System.Xml.Formatting.Indented;
                    // WriteString escapes &, < and >. The quotes are replaced afterwards because
                    // the result ends up inside a double-quoted attribute value.
                    writer.WriteString(value.ToString());
                    writer.Flush();
                    return sw.ToString().Replace("\"", "&quot;").Replace("'", "&apos;");
                }
            }
        }
        
        /// <summary>
        /// Returns one element named after the table, with a &lt;property&gt; child per field.
        /// Updates list only changed fields, inserts list the parameter columns plus any other
        /// changed fields, and deletes list just the ID; any other state gives an empty string.
        /// </summary>
        public static string WriteXmlData(TableDescription table, IRecBase record)
        {
            if (record.UpdateState == RecordBase.UpdateStates.Updated)
            {
                var data = new System.Text.StringBuilder();
                foreach (var fieldName in record.ChangedRecords)
                {
                    data.AppendLine("<property Name=\"" + fieldName + "\" Value=\"" + GetXmlString(record.GetValue(fieldName)) + "\" />");
                }
                return "<" + table.Tablename + ">\n" + data + "</" + table.Tablename + ">";
            }
            if (record.UpdateState == RecordBase.UpdateStates.Inserted || record.UpdateState == RecordBase.UpdateStates.UpdateOrInsert)
            {
                var data = new System.Text.StringBuilder();
                var changedFields = new List<string>();
                changedFields.AddRange(record.ChangedRecords);
                foreach (var param in table.Parameters)
                {
                    // Parameter names carry a one-character prefix, so "@NAME" becomes column
                    // "NAME". Removing it from the copied list keeps the second loop from writing
                    // the field twice.
                    var columnName = param.Name.Remove(0, 1);
                    changedFields.Remove(columnName);
                    AppendInsertLine(data, record, columnName);
                }
                // Changed fields that no table parameter covers are appended after the parameter
                // columns.
                foreach (var field in changedFields)
                {
                    AppendInsertLine(data, record, field);
                }
                return "<" + table.Tablename + ">\n" + data + "</" + table.Tablename + ">";
            }
            if (record.UpdateState == RecordBase.UpdateStates.Deleted)
            {
                var idField = "<property Name=\"ID\" Value=\"" + record.GetKeyId() + "\" />";
                return "<" + table.Tablename + ">\n" + idField + "</" + table.Tablename + ">";
            }

            return "";
        }

        private static void AppendInsertLine(System.Text.StringBuilder data, IRecBase record, string fieldName)
        {
            var value = record.GetValue(fieldName);
            // Only a plain null is skipped; DBNull still passes and is written as "[NULL]".
            if (value != null)
            {
                data.AppendLine("<property Name=\"" + fieldName + "\" Value=\"" + GetXmlString(value) + "\" />");
            }
        }
        
        /// <summary>
        /// Despite the name, returns the queue as Newtonsoft JSON, or an empty string if
        /// serialization throws.
        /// </summary>
        public static string WriteXmlFromQueue(DataCommandQueue commandQueue)
        {
            try
            {
                return JsonConvert.SerializeObject(commandQueue);
            }
            catch (Exception)
            {
                return "";
            }
        }
    }
}
