namespace QuaneNo.Records
{
    using System;
    using LorleVel;
    using MeldaVex.DBConnection;

    public class RecordTelNr : RecordBase,IRecKennung,ISelectable
    {
        public string Telefon { get; set; }
        public string Vorwahl { get; set; }
        public string Name { get; set; }
        public string Art { get; set; }
        public string Endnummer
        {
            get
            {
                var s = RetainDigits(Telefon.Trim());
                if (s.StartsWith("0") == false)
                    s = (string.IsNullOrEmpty(Vorwahl) ? "" : RetainDigits(Vorwahl)) + s;
                return s;
            }
        }

        public object GetKey()
        {
            return Telefon;
        }

        public object GetName()
        {
            return Name;
        }

        public int RecId()
        {
            return 0;
        }

        public string Kurz()
        {
            return Name;
        }

        public string Lang()
        {
            return Endnummer;
        }

        private static string RetainDigits(string str)
        {
            string retval = "";
            var s2 = str.Trim();
            if (s2.StartsWith("+"))
                s2 = s2.Replace("+", "00");
            foreach (var c in s2)
            {
                if (Char.IsDigit(c))
                {
                    retval += c.ToString();
                }
            }
            return retval;
        }
    }
}
