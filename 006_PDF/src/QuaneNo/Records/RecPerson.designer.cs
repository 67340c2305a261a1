namespace QuaneNo.Records
{
    using System;
    using System.Collections.Generic;
    using System.Data;
    using LorleVel;
    using QuaneNo.Base;
    using QuaneNo.Records;
    using MeldaVex.DBConnection;

    public class RecPerson : EPerson, IRecPerson, IRecAnschrift
    {
        private string strasse;
        private string vorwahl;
        private string staat;
        private string bezirk;

        public String Anschrift
        {
            get { return StrAdresse + ", " + Plz + " " + Ort; }
        }


        public String Strasse
        {
            get { return strasse; }
            set
            {
                if (!MhFunctions.IsEqual(strasse, value))
                    if (Changed("Strasse", value, true))
                        strasse = value;
            }
        }


        private int? ortId;
        public int? OrtId
        {
            get { return ortId; }
            set
            {
                if (!MhFunctions.IsEqual(ortId, value))
                    if (Changed("OrtId", value, true))
                        ortId = value;
            }
        }


        public String StrAdresse
        {
            get { return (strasse + " " + Hausnr).Trim(); }
        }


        private string plz;
        public string Plz
        {
            get { return plz; }
            set
            {
                if (!MhFunctions.IsEqual(plz, value))
                    if (Changed("Plz", value, true))
                        plz = value;
            }
        }


        private string ort;
        public string Ort
        {
            get { return ort; }
            set
            {
                if (!MhFunctions.IsEqual(ort, value))
                    if (Changed("Ort", value, true))
                        ort = value;
            }
        }

        public string Vorwahl
        {
            get { return vorwahl; }
            set
            {
                if (!MhFunctions.IsEqual(vorwahl, value))
                    if (Changed("Vorwahl", value, true))
                        vorwahl = value;
            }
        }
        public string Staat => staat;

        public string Bezirk
        {
            get { return bezirk; }
            set
            {
                bezirk = value;
            }
        }

        public string Mobile
        {
            get
            {
                if (PelbeTra.IsMobile(Tel1))
                    return PelbeTra.ToPhoneNumber(Tel1);
                if (PelbeTra.IsMobile(Tel2))
                    return PelbeTra.ToPhoneNumber(Tel2);
                if (PelbeTra.IsMobile(Tel3))
                    return PelbeTra.ToPhoneNumber(Tel3);
                return null;
            }
        }

        public string Telefon
        {
            get
            {
                var mobile = Mobile;
                if (!string.IsNullOrEmpty(mobile))
                    return mobile;
                if (!string.IsNullOrEmpty(Tel1))
                    return PelbeTra.ToPhoneNumber(Tel1);
                if (!string.IsNullOrEmpty(Tel2))
                    return PelbeTra.ToPhoneNumber(Tel2);
                if (!string.IsNullOrEmpty(Tel3))
                    return PelbeTra.ToPhoneNumber(Tel3);
                return null;
            }
        }
        public override bool LoadProperty(IDataReader reader, string propName, int index)
        {
            switch (propName)
            {
                case "STRASSE":
                    strasse = reader.IsDBNull(index) ? "" : reader.GetString(index);
                    return true;
                case "PLZ":
                    plz = reader.IsDBNull(index) ? "" : reader.GetString(index);
                    return true;
                case "ORT":
                    ort = reader.IsDBNull(index) ? "" : reader.GetString(index);
                    return true;
                case "STAAT":
                    staat = reader.IsDBNull(index) ? "" : reader.GetString(index);
                    return true;
                case "VORWAHL":
                    vorwahl = reader.IsDBNull(index) ? "" : reader.GetString(index);
                    return true;
                case "BEZIRK":
                    bezirk = reader.IsDBNull(index) ? "" : reader.GetString(index);
                    return true;
                case "ORTID":
                    ortId = reader.IsDBNull(index) ? (int?)null : reader.GetInt32(index);
                    return true;
            }
            return base.LoadProperty(reader, propName, index);
        }


        public void CopyPerson(IRecPerson record)
        {
            Anrede = record.Anrede;
            Titel = record.Titel;
            Vorname = record.Vorname;
            Name1 = record.Name1;
            Name2 = record.Name2;
            Name3 = record.Name3;
            Tel1 = record.Tel1;
            Tel2 = record.Tel2;
            Tel3 = record.Tel3;
			Smsindex = record.Smsindex;
            Fax = record.Fax;
            Email = record.Email;
            Email2 = record.Email2;
            Emailpermission = record.Emailpermission;
            Www = record.Www;
            Strasse = record.Strasse;
            Hnr = record.Hnr;
            Hnrtxt = record.Hnrtxt;
            Plz = record.Plz;
            Ort = record.Ort;
            Adresse = record.Adresse;
            OrtId = record.OrtId;
        }


        public void ExternalLoadProperty(IDataReader reader, string propName, int index)
        {
            LoadProperty(reader, propName, index);
        }

        private IList<RecordTelNr> telNrs;
        public IList<RecordTelNr> GetTelList()
        {
            if (telNrs == null)
            {
                telNrs = new RecordList<RecordTelNr>();
                if (!string.IsNullOrEmpty(Tel1))
                    StrToTelList(Vorwahl, Tel1, telNrs);
                if (!string.IsNullOrEmpty(Tel2))
                    StrToTelList(Vorwahl, Tel2, telNrs);
                if (!string.IsNullOrEmpty(Tel3))
                    StrToTelList(Vorwahl, Tel3, telNrs);
            }
            return telNrs;
        }

        public static void StrToTelList(string vorwahl, string telNr, IList<RecordTelNr> list)
        {
            var s = telNr.Replace("    ", "NR");
            string strNr = "";
            string strName = "";
            bool digitFound = false;
            bool letterFound = false;
            int inkrement = 0;
            bool t1 = false;
            foreach (var c in s)
            {
                if (c == '+' || char.IsNumber(c))
                {
                    if (digitFound && letterFound && inkrement != 1) t1 = true;
                    digitFound = true;
                    inkrement = 1;
                }
                else if (char.IsLetter(c))
                {
                    if (digitFound && letterFound && inkrement != 2) t1 = true;
                    letterFound = true;
                    inkrement = 2;
                }
                if (t1)
                {
                    list.Add(new RecordTelNr { Vorwahl = vorwahl, Telefon = strNr, Name = strName });
                    strNr = "";
                    strName = "";
                    t1 = false;
                    digitFound = false;
                    letterFound = false;
                }
                if (c == '+')
                    strNr += c.ToString();
                else if (char.IsNumber(c))
                    strNr += c.ToString();
                else if (char.IsLetter(c))
                    strName += c.ToString();
            }
            if (!string.IsNullOrEmpty(strNr))
                list.Add(new RecordTelNr { Vorwahl = vorwahl, Telefon = strNr, Name = strName });
        }

        public static string ToTel(string vorwahl, string telNr)
        {
            var i = new List<RecordTelNr>();
            StrToTelList(vorwahl, telNr, i);
            if (i.Count > 0)
                return i[0].Endnummer;
            return null;
        }

    }
}
