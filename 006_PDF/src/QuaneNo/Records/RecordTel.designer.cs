namespace QuaneNo.Records
{
    using System;
    using MeldaVex.DBConnection;

    public class RecordTel : RecordBase
    {
        public string Objekt { get; set; }
        public string Telefon { get; set;}
        public string Name { get; set;}
        public string Adresse { get; set;}
        public string Art { get; set;}

        public string GetName()
        {
            return Name;
        }

        public string GetObjekt()
        {
            return Objekt;
        }


        public string GetAdresse()
        {
            return Adresse;
        }


        public void SetDatum(DateTime datum)
        {

        }
    }
}
