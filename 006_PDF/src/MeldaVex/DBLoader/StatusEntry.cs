/*
 * Holds one parsed status message: client, application, message ID, time and the four text parts
 * split from it, plus a Stored flag.
 */
using System;
using System.Xml.Serialization;

namespace MeldaVex.DBLoader
{
    [Serializable]
    public class StatusEntry
    {
        /// <summary>
        /// NonSerialized on the field and XmlIgnore on the property keep Stored out of both binary
        /// and XML serialization.
        /// </summary>
        [NonSerialized]
        private bool stored;

        public string ClientName { get; set; }
        
        public string AppName { get; set; }

        /// <summary>
        /// Messages from "BeldadexRemoteService" are shown and filtered as "Service"; others use the
        /// application name.
        /// </summary>
        public string ServiceName => "BeldadexRemoteService".Equals(AppName) ? "Service" : AppName;
        
        public int MessId { get; set; }
        
        public string Objekt { get; set; }

        public string Name { get; set; }

        public string Adresse { get; set; }
        
        public string Bearbeitung { get; set; }

        public DateTime Uhrzeit { get; set; }

        [XmlIgnore]
        public bool Stored
        {
            get => stored;
            set => stored = value;
        }

        /// <summary>
        /// With Objekt set, the text reads "dd.MM HH:mm: (Objekt) Name, Adresse: Bearbeitung";
        /// otherwise it reads "dd.MM HH:mm: Bearbeitung".
        /// </summary>
        public override string ToString()
        {
            if (!string.IsNullOrEmpty(Objekt))
            {
                return Uhrzeit.ToString("dd.MM HH:mm: (") + Objekt + ") " + Name + ", " + Adresse + ": " + Bearbeitung;
            }
            return Uhrzeit.ToString("dd.MM HH:mm") + ": " + Bearbeitung;
        }
    }
}
