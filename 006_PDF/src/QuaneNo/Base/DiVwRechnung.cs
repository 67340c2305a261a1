/*
 * Holds one record's column values as auto-properties with no logic of its own, and derives from
 * DiId. Every property carries a DbProperty attribute from MeldaVex.DBConnection, which is how
 * that data layer finds the members it maps. Most properties are nullable, so a missing column
 * value can stay null rather than turning into zero or a default date. Some attributes also pass a
 * database type or set ReadOnly, and each of these marks is shown where it first appears.
 */
using System;
using MeldaVex.DBConnection;

namespace QuaneNo.Base
{
    /// <summary>
    /// Has only properties and no constructor or methods. Any creation, identity handling or
    /// loading comes from DiId or from the data layer, not from this type.
    /// </summary>
    public class DiVwRechnung : DiId
    {

        #region PROPERTYS 

        /// <summary>
        /// Jahr, Firma and Rechnr are each nullable. A row can therefore be built with any one of
        /// them unset, and code reading them must handle null.
        /// </summary>
        [DbProperty]
        public short? Jahr { get; set; }

        [DbProperty]
        public short? Firma { get; set; }

        [DbProperty]
		public int? Rechnr { get; set; }

        [DbProperty]
        public string Kunde { get; set; }

        [DbProperty]
        public DateTime? Datum { get; set; }

        [DbProperty]
		public string Rechnungart { get; set; }

        [DbProperty]
        public int? Bank { get; set; }

        [DbProperty]
        public string Zahlungsart { get; set; }

        [DbProperty]
        public int? Bankeinzug { get; set; }

        [DbProperty]
        public int? Mandatid { get; set; }

        [DbProperty]
        public double? Nettobetrag { get; set; }

        /// <summary>
        /// ReadOnly=true sets this attribute apart from those on the plain properties around it.
        /// The C# setter stays public, so the flag lives only in the attribute.
        /// </summary>
        [DbProperty(ReadOnly=true)]
        public string Renr { get; set; }

        /// <summary>
        /// The explicit dbtBoolean type pairs with a non-nullable bool. An unset value is therefore
        /// false and can never be null, unlike the nullable members.
        /// </summary>
        [DbProperty(DataBaseTypes.dbtBoolean)]
        public bool Extrarechnung { get; set; }

        [DbProperty(DataBaseTypes.dbtBoolean)]
        public bool Sammelrechnung { get; set; }

        [DbProperty]
        public string Text { get; set; }

        [DbProperty]
        public double? Ust { get; set; }

        [DbProperty]
        public string Status { get; set; }

        [DbProperty]
        public DateTime? Faellig { get; set; }

        [DbProperty]
        public short? Vonmonat { get; set; }

        [DbProperty]
        public short? Objgebmonat { get; set; }

        [DbProperty]
        public short? Bismonat { get; set; }

        [DbProperty(DataBaseTypes.dbtBoolean)]
		public bool Uebernommen { get; set; }

        [DbProperty]
        public string Sammelnr { get; set; }

        [DbProperty]
        public string Kundeanrede { get; set; }

        [DbProperty]
        public string Kundetitel { get; set; }

        [DbProperty]
        public string Kundevorname { get; set; }

        [DbProperty]
        public string Kundename1 { get; set; }

        [DbProperty]
        public string Kundename2 { get; set; }

        [DbProperty]
        public string Kundename3 { get; set; }

        [DbProperty]
        public string Kundestrasse { get; set; }

        [DbProperty]
        public short? Kundehnr { get; set; }

        [DbProperty]
        public string Kundehnrtxt { get; set; }

        [DbProperty]
        public string Kundeplz { get; set; }

        [DbProperty]
        public string Kundeort { get; set; }

        [DbProperty]
        public string Kundestaat { get; set; }

        [DbProperty]
        public string Kundebezirk { get; set; }

        [DbProperty]
        public string Kundeemail { get; set; }

        [DbProperty]
        public short? Kundeemailpermission { get; set; }

        [DbProperty]
        public string Fusstext { get; set; }

        [DbProperty]
        public string Beitext { get; set; }

        [DbProperty]
        public int? Mahnungid { get; set; }

        [DbProperty]
        public double? Verzugszinsen { get; set; }

        [DbProperty]
        public double? Rueckstand { get; set; }

        [DbProperty(ReadOnly=true)]
        public double? Rechnungsbetrag { get; set; }

        [DbProperty]
        public double? Mahnspesen { get; set; }

        /// <summary>
        /// This is the only float among the amount-like properties. The others use double, so
        /// mixing Skonto with them in arithmetic widens it to double.
        /// </summary>
        [DbProperty]
        public float? Skonto { get; set; }

        [DbProperty]
        public int? Kundeblz { get; set; }

        [DbProperty]
        public string Kundektonr { get; set; }

        [DbProperty]
        public string Kundeiban { get; set; }

        [DbProperty]
        public short? Druckstatus { get; set; }

        [DbProperty]
        public int? Ertragsgruppe { get; set; }

        [DbProperty]
        public double? Eksumme { get; set; }

        [DbProperty]
        public DateTime? Lieferdatum { get; set; }

        [DbProperty]
        public string Uidnr { get; set; }

        [DbProperty]
        public string Steuernr { get; set; }

        [DbProperty]
        public string Auftragsreferenz { get; set; }

        [DbProperty]
        public short? Eibstatus { get; set; }

        [DbProperty]
        public string Eibmessage { get; set; }

        [DbProperty]
		public double? Erloes_soll { get; set; }

        [DbProperty]
		public double? Ust_soll { get; set; }

        [DbProperty]
        public double? Rk_mahnspesen { get; set; }

        [DbProperty]
		public double? Rk_verzugszinsen { get; set; }

        [DbProperty]
		public double? Erloes_haben { get; set; }

        [DbProperty]
        public double? Ust_haben { get; set; }

        [DbProperty]
		public double? Rk_storno { get; set; }

        [DbProperty]
        public double? Offen { get; set; }

        [DbProperty]
        public int? Rk_buchid { get; set; }

        [DbProperty]
        public DateTime? Eingang { get; set; }

        /// <summary>
        /// Inkasso is the last of the four dbtBoolean properties, after Extrarechnung,
        /// Sammelrechnung and Uebernommen. As a non-nullable bool it defaults to false.
        /// </summary>
        [DbProperty(DataBaseTypes.dbtBoolean)]
        public bool Inkasso { get; set; }

        /// <summary>
        /// Soll, Haben, Saldo and Rk_ust are a run of four ReadOnly doubles in a row.
        /// </summary>
        [DbProperty(ReadOnly=true)]
		public double? Soll { get; set; }

        [DbProperty(ReadOnly=true)]
		public double? Haben { get; set; }

        [DbProperty(ReadOnly=true)]
		public double? Saldo { get; set; }

        [DbProperty(ReadOnly=true)]
		public double? Rk_ust { get; set; }

        [DbProperty]
		public string Berichtigung { get; set; }

        [DbProperty]
		public double? Berichtigungsbetrag { get; set; }

        /// <summary>
        /// Umbuchflag is a string and not one of the dbtBoolean bools, so any flag text it holds is
        /// kept exactly as it is.
        /// </summary>
        [DbProperty]
        public string Umbuchflag { get; set; }

        #endregion

    }
}
