namespace QuaneNo.Records
{
    using System;
    using System.Data;
    using LorleVel;
    using QuaneNo.Base;
    using MeldaVex.DBConnection;

    public class RecordFang : ERauchfang, IRecKennung, ISelectable, IRecObjekt, IRecId, IRecBase, IRec
    {
        private bool ceZeichenVorh;

        public bool CeZeichenVorh
        {
            get { return ceZeichenVorh; }
            set
            {
                if (!MhFunctions.IsEqual(ceZeichenVorh, value))
                    if (Changed("CeZeichenVorh", value, true))
                        ceZeichenVorh = value;
            }
        }

        private short? lfdNr;
        public short? LfdNr => lfdNr;

        private string stiege;
        public string Stiege => stiege;

        private string geschoss;
        public string Geschoss => geschoss;

        private string wgsnr;
        public string Wgsnr => wgsnr;

        public string benVorname;
        public string benTitel;
        public string benName1;

        public string BenVorname => benVorname;

        public string BenTitel => benTitel;

        public string BenName1 => benName1;

        public string BenTitelname => (BenTitel + " " + BenVorname + " " + BenName1).Trim();

        public string StiegeGeschossTuer
        {
            get
            {
                var sp = string.IsNullOrEmpty(Stiege) ? Geschoss : (Stiege + "/" + Geschoss);
                return string.IsNullOrEmpty(sp) ? Wgsnr : (sp + "/" + Wgsnr);
            }
        }


        public string Anzeige
        {
            get { return ToString(); }
        }


        /// <summary>
        /// Gibt den Bezeichnungsstring der Tabelle zurück
        /// </summary>
        /// <returns>String of returnvalue</returns>
        public override object GetKey()
        {
            return Bezeichnung;
        }

        /// <summary>
        /// Gibt den Bezeichnungsstring der Tabelle zurück
        /// </summary>
        /// <returns>String of returnvalue</returns>
        public override object GetName()
        {
            return Bezeichnung;
        }

        public int RecId() { return Id ?? -1; }

        /// <summary>
        /// Kurzstring für Anzeigezwecke wie ListenBox, DropDownListe etc.
        /// In der anfordernden Methode wird je nach Lang, Kurz oder Vollerfassung unterschiedliche Strings benötigt.
        /// </summary>
        public string Kurz()
        {
            return Bezeichnung;
        }

        /// <summary>
        /// Langstring für Anzeigezwecke wie übersichtslisten
        /// In der anfordernden Methode wird je nach Lang, Kurz oder Vollerfassung unterschiedliche Strings benötigt.
        /// </summary>
        public string Lang()
        {
            return Typbezeichnung;
        }


        public override string ToString()
        {
            return Bezeichnung + (Parteiid != null ? (" (" + StiegeGeschossTuer + ":" + BenTitelname + ")") : "");
        }

        public override bool LoadProperty(IDataReader reader, string propName, int index)
        {
            switch (propName)
            {
                case "CEZEICHEN":
                    base.LoadProperty(reader, propName, index);
                    ceZeichenVorh = !string.IsNullOrEmpty(Cezeichen);
                    return true;
                case "LFDNR":
                    lfdNr = reader.IsDBNull(index) ? (short?)null : reader.GetInt16(index);
                    return true;
                case "STIEGE":
                    stiege = reader.IsDBNull(index) ? null : reader.GetString(index);
                    return true;
                case "GESCHOSS":
                    geschoss = reader.IsDBNull(index) ? null : reader.GetString(index);
                    return true;
                case "WGSNR":
                    wgsnr = reader.IsDBNull(index) ? null : reader.GetString(index);
                    return true;
                case "BENVORNAME":
                    benVorname = reader.IsDBNull(index) ? null : reader.GetString(index);
                    return true;
                case "BENTITEL":
                    benTitel = reader.IsDBNull(index) ? null : reader.GetString(index);
                    return true;
                case "BENNAME1":
                    benName1 = reader.IsDBNull(index) ? null : reader.GetString(index);
                    return true;
            }
            return base.LoadProperty(reader, propName, index);
        }
    }
}
