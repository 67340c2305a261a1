/*
 * Holds one record's column values as plain auto-properties on a DiId-derived item, each tagged
 * with DbProperty. EBefund keeps one of these, fills it column by column from a data reader and
 * routes its own setters into it through SetPropValue. Value-type columns are nullable so a
 * database NULL can be kept as null rather than forced to zero.
 */
using System;
using MeldaVex.DBConnection;

namespace QuaneNo.Base
{
    public class DiBefund : DiId
    {
        [DbProperty]
        public String Objekt
        {
            get;
            set;
        }

        [DbProperty]
        public String Name
        {
            get;
            set;
        }

        [DbProperty]
        public String Art
        {
            get;
            set;
        }

        [DbProperty]
        public DateTime? Datum
        {
            get;
            set;
        }

        /// <summary>
        /// Raw bytes. EBefund reads this column with GetBlob and assigns the returned array, or
        /// null when the column is NULL.
        /// </summary>
        [DbProperty]
        public byte[] Inhalt
        {
            get;
            set;
        }

        [DbProperty]
        public Int16? Nr
        {
            get;
            set;
        }

        [DbProperty]
        public Int16? Jahr
        {
            get;
            set;
        }

        [DbProperty]
        public int? Referenzid
        {
            get;
            set;
        }

        [DbProperty]
        public DateTime? Letzteaenderung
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
        public String Stringfeld
        {
            get;
            set;
        }

        [DbProperty]
        public Int16? Archivid
        {
            get;
            set;
        }

        [DbProperty]
        public Int16? Formulartyp
        {
            get;
            set;
        }

        [DbProperty]
        public int? Parteiid
        {
            get;
            set;
        }

        [DbProperty]
        public String Dateiname
        {
            get;
            set;
        }

        [DbProperty]
        public String Gruppe
        {
            get;
            set;
        }

        /// <summary>
        /// Syncdatum, Datum and Letzteaenderung are the three date columns whose year EBefund
        /// checks against 1940 in InternalCheckValue.
        /// </summary>
        [DbProperty]
        public DateTime? Syncdatum
        {
            get;
            set;
        }

        [DbProperty]
        public Int16? Syncstatus
        {
            get;
            set;
        }

        [DbProperty]
        public Int16? Zuordnung
        {
            get;
            set;
        }

        [DbProperty]
        public String Notiz
        {
            get;
            set;
        }

    }
}
