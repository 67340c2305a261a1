/*
 * Plain data item on DiId with six DbProperty-tagged auto-properties: Anzahlkehrungen and
 * Lastchangeid are nullable numbers and the other four are strings.
 */
using System;
using MeldaVex.DBConnection;
using MeldaVex;

namespace QuaneNo.Base
{
    public class DiBrennstoff : DiId
    {
        [DbProperty]
        public String Kennung
        {
            get;
            set;
        }

        [DbProperty]
        public String Text
        {
            get;
            set;
        }

        [DbProperty]
        public Int16? Anzahlkehrungen
        {
            get;
            set;
        }

        [DbProperty]
        public int? Lastchangeid
        {
            get;
            set;
        }

        [DbProperty]
        public string Brennstoffart
        {
            get;
            set;
        }

        [DbProperty]
        public string Koeffizienten
        {
            get;
            set;
        }
    }
}
