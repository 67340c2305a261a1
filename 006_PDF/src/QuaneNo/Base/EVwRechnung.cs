/*
 * Wraps one invoice record from a view as a typed entity whose values all live in a lazily created
 * DiVwRechnung data item. Public properties read straight from that item. Their setters pass the
 * property name, the old value and the new value to the base class's SetPropValue and store
 * whatever it returns. LoadProperty fills the item column by column from an IDataReader, turning
 * database nulls into C# nulls and "J" strings into booleans, while InternalCheckValue
 * range-checks a few fields by name. A final region builds customer name, street and
 * payment-reference strings from the stored fields and exposes the address under the shorter names
 * of IRecAnschrift, including a setter that splits a house number into its numeric and text parts.
 */
using System;
using System.Data;
using LorleVel;
using MeldaVex.DBConnection;

namespace QuaneNo.Base
{
    /// <summary>
    /// The entity keeps no field values of its own besides ditem: every property, including the Id
    /// that RecordId works with, reads and writes that one data item.
    /// </summary>
    public class EVwRechnung : RecordId, IRecAnschrift
    {
        /// <summary>
        /// Backing field for Ditem; it stays null until Ditem is first read.
        /// </summary>
        private DiVwRechnung ditem;
        /// <summary>
        /// Created on first access through CreateDataItem. Because of the as-cast, an override of
        /// CreateDataItem that returned some other DiBase type would leave ditem null, and the next
        /// access would call CreateDataItem again.
        /// </summary>
        public DiVwRechnung Ditem =>
            ditem ?? (ditem = CreateDataItem() as DiVwRechnung);

        /// <summary>
        /// Supplies the concrete data item type; within this class, only the Ditem getter calls it.
        /// </summary>
        protected override DiBase CreateDataItem() => new DiVwRechnung();

        /// <summary>
        /// Returns the raw data item cast to the requested type. A type that DiVwRechnung cannot be
        /// cast to yields null rather than an exception.
        /// </summary>
        public override T GetData<T>() => Ditem as T;

        /// <summary>
        /// Routes the Id that RecordId uses into the data item, so the Id is stored alongside the
        /// other columns.
        /// </summary>
        protected override int? IdGetter() => Ditem.Id;
        /// <summary>
        /// Writing the Id goes straight into the data item without SetPropValue, unlike the column
        /// properties below.
        /// </summary>
        protected override void IdSetter(int? value) => Ditem.Id = value;

        /// <summary>
        /// Konstruktorr
        /// </summary>
        public EVwRechnung()
        {
            // Defaults are written straight into the data item instead of through the public
            // setters, so SetPropValue is not called for them; reading Ditem here also triggers
            // its creation. Numeric amounts and counters start at 0, flags at false, and Kunde,
            // Datum, Zahlungsart, Faellig, Sammelnr and Kundestaat at null. Fields not listed,
            // such as Bank, Text or Status, keep whatever value DiVwRechnung gives them.
            Ditem.Jahr = 0;
            Ditem.Firma = 0;
            Ditem.Rechnr = 0;
            Ditem.Kunde = null;
            Ditem.Datum = null;
            Ditem.Zahlungsart = null;
            Ditem.Nettobetrag = 0;
            Ditem.Extrarechnung = false;
            Ditem.Sammelrechnung = false;
            Ditem.Ust = 0;
            Ditem.Faellig = null;
            Ditem.Bismonat = 0;
            Ditem.Uebernommen = false;
            Ditem.Sammelnr = null;
            Ditem.Kundestaat = null;
            Ditem.Verzugszinsen = 0;
            Ditem.Rueckstand = 0;
            Ditem.Mahnspesen = 0;
            Ditem.Druckstatus = 0;
            Ditem.Eksumme = 0;
            Ditem.Erloes_soll = 0;
            Ditem.Ust_soll = 0;
            Ditem.Rk_mahnspesen = 0;
            Ditem.Rk_verzugszinsen = 0;
            Ditem.Erloes_haben = 0;
            Ditem.Ust_haben = 0;
            Ditem.Rk_storno = 0;
            Ditem.Offen = 0;
            Ditem.Inkasso = false;
            Ditem.Berichtigungsbetrag = 0;
        }

        /// <summary>
        /// Each settable property follows this pattern: the getter returns the data item's value,
        /// and the setter passes the name, the current value and the new value to SetPropValue,
        /// then writes its result back. InternalCheckValue accepts a Jahr between 1800 and 2200.
        /// Because it upper-cases the name, the nameof value "Jahr" matches its "JAHR" case.
        /// </summary>
        public short? Jahr {
            get => Ditem.Jahr;
            set => Ditem.Jahr = SetPropValue(nameof(Jahr), Ditem.Jahr, value);
        }


        /// <summary>
        /// Firma is printed as at least two digits in Zahlungsreferenz. InternalCheckValue has no
        /// case of its own for it, so checks on it go to the base class.
        /// </summary>
        public short? Firma {
            get => Ditem.Firma;
            set => Ditem.Firma = SetPropValue(nameof(Firma), Ditem.Firma, value);
        }

        /// <summary>
        /// Rechnr, together with Jahr and Firma, makes up Zahlungsreferenz further down, where it
        /// is padded to six digits.
        /// </summary>
        public int? Rechnr {
            get => Ditem.Rechnr;
            set => Ditem.Rechnr = SetPropValue(nameof(Rechnr), Ditem.Rechnr, value);
        }

        public string Kunde {
            get => Ditem.Kunde;
            set => Ditem.Kunde = SetPropValue(nameof(Kunde), Ditem.Kunde, value);
        }


        /// <summary>
        /// InternalCheckValue accepts Datum only from year 1940 on, with no upper bound; Faellig,
        /// Lieferdatum and Eingang follow the same rule.
        /// </summary>
        public DateTime? Datum {
            get => Ditem.Datum;
            set => Ditem.Datum = SetPropValue(nameof(Datum), Ditem.Datum, value);
        }


        public string Rechnungart {
            get => Ditem.Rechnungart;
            set => Ditem.Rechnungart = SetPropValue(nameof(Rechnungart), Ditem.Rechnungart, value);
        }

        public int? Bank {
            get => Ditem.Bank;
            set => Ditem.Bank = SetPropValue(nameof(Bank), Ditem.Bank, value);
        }


        /// <summary>
        /// The payment type is a string code. InternalCheckValue accepts only the strings "0"
        /// through "5", or null.
        /// </summary>
        public string Zahlungsart {
            get => Ditem.Zahlungsart;
            set => Ditem.Zahlungsart = SetPropValue(nameof(Zahlungsart), Ditem.Zahlungsart, value);
        }

        public int? Bankeinzug {
            get => Ditem.Bankeinzug;
            set => Ditem.Bankeinzug = SetPropValue(nameof(Bankeinzug), Ditem.Bankeinzug, value);
        }

        public int? Mandatid {
            get => Ditem.Mandatid;
            set => Ditem.Mandatid = SetPropValue(nameof(Mandatid), Ditem.Mandatid, value);
        }


        public double? Nettobetrag {
            get => Ditem.Nettobetrag;
            set => Ditem.Nettobetrag = SetPropValue(nameof(Nettobetrag), Ditem.Nettobetrag, value);
        }


        /// <summary>
        /// Renr is read-only: it has no setter here and is filled only by LoadProperty from the
        /// RENR column.
        /// </summary>
        public string Renr => Ditem.Renr;


        /// <summary>
        /// Flag columns like this one arrive as text. LoadProperty maps only an exact "J" to true,
        /// so null, "N" or a lowercase "j" all read as false.
        /// </summary>
        public bool Extrarechnung {
            get => Ditem.Extrarechnung;
            set => Ditem.Extrarechnung = SetPropValue(nameof(Extrarechnung), Ditem.Extrarechnung, value);
        }


        public bool Sammelrechnung {
            get => Ditem.Sammelrechnung;
            set => Ditem.Sammelrechnung = SetPropValue(nameof(Sammelrechnung), Ditem.Sammelrechnung, value);
        }


        public string Text {
            get => Ditem.Text;
            set => Ditem.Text = SetPropValue(nameof(Text), Ditem.Text, value);
        }

        public double? Ust {
            get => Ditem.Ust;
            set => Ditem.Ust = SetPropValue(nameof(Ust), Ditem.Ust, value);
        }


        public string Status {
            get => Ditem.Status;
            set => Ditem.Status = SetPropValue(nameof(Status), Ditem.Status, value);
        }


        public DateTime? Faellig {
            get => Ditem.Faellig;
            set => Ditem.Faellig = SetPropValue(nameof(Faellig), Ditem.Faellig, value);
        }


        public short? Vonmonat {
            get => Ditem.Vonmonat;
            set => Ditem.Vonmonat = SetPropValue(nameof(Vonmonat), Ditem.Vonmonat, value);
        }


        public short? Objgebmonat {
            get => Ditem.Objgebmonat;
            set => Ditem.Objgebmonat = SetPropValue(nameof(Objgebmonat), Ditem.Objgebmonat, value);
        }


        /// <summary>
        /// InternalCheckValue accepts 0 through 12, and the constructor starts it at 0.
        /// </summary>
        public short? Bismonat {
            get => Ditem.Bismonat;
            set => Ditem.Bismonat = SetPropValue(nameof(Bismonat), Ditem.Bismonat, value);
        }


        public bool Uebernommen {
            get => Ditem.Uebernommen;
            set => Ditem.Uebernommen = SetPropValue(nameof(Uebernommen), Ditem.Uebernommen, value);
        }


        public string Sammelnr {
            get => Ditem.Sammelnr;
            set => Ditem.Sammelnr = SetPropValue(nameof(Sammelnr), Ditem.Sammelnr, value);
        }


        public string Kundeanrede {
            get => Ditem.Kundeanrede;
            set => Ditem.Kundeanrede = SetPropValue(nameof(Kundeanrede), Ditem.Kundeanrede, value);
        }

        public string Kundetitel {
            get => Ditem.Kundetitel;
            set => Ditem.Kundetitel = SetPropValue(nameof(Kundetitel), Ditem.Kundetitel, value);
        }

        public string Kundevorname {
            get => Ditem.Kundevorname;
            set => Ditem.Kundevorname = SetPropValue(nameof(Kundevorname), Ditem.Kundevorname, value);
        }


        public string Kundename1 {
            get => Ditem.Kundename1;
            set => Ditem.Kundename1 = SetPropValue(nameof(Kundename1), Ditem.Kundename1, value);
        }


        public string Kundename2 {
            get => Ditem.Kundename2;
            set => Ditem.Kundename2 = SetPropValue(nameof(Kundename2), Ditem.Kundename2, value);
        }

        public string Kundename3 {
            get => Ditem.Kundename3;
            set => Ditem.Kundename3 = SetPropValue(nameof(Kundename3), Ditem.Kundename3, value);
        }

        public string Kundestrasse {
            get => Ditem.Kundestrasse;
            set => Ditem.Kundestrasse = SetPropValue(nameof(Kundestrasse), Ditem.Kundestrasse, value);
        }


        /// <summary>
        /// Numeric part of the house number as a short. KundeHausnr joins it directly to
        /// Kundehnrtxt, and the Hausnr setter splits a combined string back into these two fields.
        /// </summary>
        public short? Kundehnr {
            get => Ditem.Kundehnr;
            set => Ditem.Kundehnr = SetPropValue(nameof(Kundehnr), Ditem.Kundehnr, value);
        }

        public string Kundehnrtxt {
            get => Ditem.Kundehnrtxt;
            set => Ditem.Kundehnrtxt = SetPropValue(nameof(Kundehnrtxt), Ditem.Kundehnrtxt, value);
        }


        public string Kundeplz {
            get => Ditem.Kundeplz;
            set => Ditem.Kundeplz = SetPropValue(nameof(Kundeplz), Ditem.Kundeplz, value);
        }


        public string Kundeort {
            get => Ditem.Kundeort;
            set => Ditem.Kundeort = SetPropValue(nameof(Kundeort), Ditem.Kundeort, value);
        }


        public string Kundestaat {
            get => Ditem.Kundestaat;
            set => Ditem.Kundestaat = SetPropValue(nameof(Kundestaat), Ditem.Kundestaat, value);
        }


        public string Kundebezirk {
            get => Ditem.Kundebezirk;
            set => Ditem.Kundebezirk = SetPropValue(nameof(Kundebezirk), Ditem.Kundebezirk, value);
        }


        public string Kundeemail {
            get => Ditem.Kundeemail;
            set => Ditem.Kundeemail = SetPropValue(nameof(Kundeemail), Ditem.Kundeemail, value);
        }

        public short? Kundeemailpermission {
            get => Ditem.Kundeemailpermission;
            set => Ditem.Kundeemailpermission = SetPropValue(nameof(Kundeemailpermission), Ditem.Kundeemailpermission, value);
        }

        public string Fusstext {
            get => Ditem.Fusstext;
            set => Ditem.Fusstext = SetPropValue(nameof(Fusstext), Ditem.Fusstext, value);
        }

        public string Beitext {
            get => Ditem.Beitext;
            set => Ditem.Beitext = SetPropValue(nameof(Beitext), Ditem.Beitext, value);
        }

        public int? Mahnungid {
            get => Ditem.Mahnungid;
            set => Ditem.Mahnungid = SetPropValue(nameof(Mahnungid), Ditem.Mahnungid, value);
        }


        public double? Verzugszinsen {
            get => Ditem.Verzugszinsen;
            set => Ditem.Verzugszinsen = SetPropValue(nameof(Verzugszinsen), Ditem.Verzugszinsen, value);
        }

        public double? Rueckstand {
            get => Ditem.Rueckstand;
            set => Ditem.Rueckstand = SetPropValue(nameof(Rueckstand), Ditem.Rueckstand, value);

        }

        /// <summary>
        /// Rechnungsbetrag is read-only like Renr and is filled only by LoadProperty.
        /// </summary>
        public double? Rechnungsbetrag => Ditem.Rechnungsbetrag;


        public double? Mahnspesen {
            get => Ditem.Mahnspesen;
            set => Ditem.Mahnspesen = SetPropValue(nameof(Mahnspesen), Ditem.Mahnspesen, value);

        }

        /// <summary>
        /// Skonto is the only float property; LoadProperty reads it with GetFloat, while the other
        /// amounts use GetDouble.
        /// </summary>
        public float? Skonto {
            get => Ditem.Skonto;
            set => Ditem.Skonto = SetPropValue(nameof(Skonto), Ditem.Skonto, value);
        }

        public int? Kundeblz {
            get => Ditem.Kundeblz;
            set => Ditem.Kundeblz = SetPropValue(nameof(Kundeblz), Ditem.Kundeblz, value);
        }

        public string Kundektonr {
            get => Ditem.Kundektonr;
            set => Ditem.Kundektonr = SetPropValue(nameof(Kundektonr), Ditem.Kundektonr, value);
        }

        public string Kundeiban {
            get => Ditem.Kundeiban;
            set => Ditem.Kundeiban = SetPropValue(nameof(Kundeiban), Ditem.Kundeiban, value);
        }

        public short? Druckstatus {
            get => Ditem.Druckstatus;
            set => Ditem.Druckstatus = SetPropValue(nameof(Druckstatus), Ditem.Druckstatus, value);
        }

        public int? Ertragsgruppe {
            get => Ditem.Ertragsgruppe;
            set => Ditem.Ertragsgruppe = SetPropValue(nameof(Ertragsgruppe), Ditem.Ertragsgruppe, value);
        }

        public double? Eksumme {
            get => Ditem.Eksumme;
            set => Ditem.Eksumme = SetPropValue(nameof(Eksumme), Ditem.Eksumme, value);
        }

        public DateTime? Lieferdatum {
            get => Ditem.Lieferdatum;
            set => Ditem.Lieferdatum = SetPropValue(nameof(Lieferdatum), Ditem.Lieferdatum, value);
        }

        public string Uidnr {
            get => Ditem.Uidnr;
            set => Ditem.Uidnr = SetPropValue(nameof(Uidnr), Ditem.Uidnr, value);
        }

        public string Steuernr {
            get => Ditem.Steuernr;
            set => Ditem.Steuernr = SetPropValue(nameof(Steuernr), Ditem.Steuernr, value);
        }

        public string Auftragsreferenz {
            get => Ditem.Auftragsreferenz;
            set => Ditem.Auftragsreferenz = SetPropValue(nameof(Auftragsreferenz), Ditem.Auftragsreferenz, value);
        }

        public short? Eibstatus {
            get => Ditem.Eibstatus;
            set => Ditem.Eibstatus = SetPropValue(nameof(Eibstatus), Ditem.Eibstatus, value);
        }

        public string Eibmessage {
            get => Ditem.Eibmessage;
            set => Ditem.Eibmessage = SetPropValue(nameof(Eibmessage), Ditem.Eibmessage, value);
        }

        public double? Erloes_soll {
            get => Ditem.Erloes_soll;
            set => Ditem.Erloes_soll = SetPropValue(nameof(Erloes_soll), Ditem.Erloes_soll, value);
        }

        public double? Ust_soll {
            get => Ditem.Ust_soll;
            set => Ditem.Ust_soll = SetPropValue(nameof(Ust_soll), Ditem.Ust_soll, value);
        }

        public double? Rk_mahnspesen {
            get => Ditem.Rk_mahnspesen;
            set => Ditem.Rk_mahnspesen = SetPropValue(nameof(Rk_mahnspesen), Ditem.Rk_mahnspesen, value);
        }

        public double? Rk_verzugszinsen {
            get => Ditem.Rk_verzugszinsen;
            set => Ditem.Rk_verzugszinsen = SetPropValue(nameof(Rk_verzugszinsen), Ditem.Rk_verzugszinsen, value);
        }

        public double? Erloes_haben {
            get => Ditem.Erloes_haben;
            set => Ditem.Erloes_haben = SetPropValue(nameof(Erloes_haben), Ditem.Erloes_haben, value);
        }

        public double? Ust_haben {
            get => Ditem.Ust_haben;
            set => Ditem.Ust_haben = SetPropValue(nameof(Ust_haben), Ditem.Ust_haben, value);
        }

        public double? Rk_storno {
            get => Ditem.Rk_storno;
            set => Ditem.Rk_storno = SetPropValue(nameof(Rk_storno), Ditem.Rk_storno, value);
        }

        public double? Offen {
            get => Ditem.Offen;
            set => Ditem.Offen = SetPropValue(nameof(Offen), Ditem.Offen, value);
        }

        public int? Rk_buchid {
            get => Ditem.Rk_buchid;
            set => Ditem.Rk_buchid = SetPropValue(nameof(Rk_buchid), Ditem.Rk_buchid, value);
        }

        public DateTime? Eingang {
            get => Ditem.Eingang;
            set => Ditem.Eingang = SetPropValue(nameof(Eingang), Ditem.Eingang, value);
        }

        public bool Inkasso {
            get => Ditem.Inkasso;
            set => Ditem.Inkasso = SetPropValue(nameof(Inkasso), Ditem.Inkasso, value);
        }

        /// <summary>
        /// Soll, Haben, Saldo and Rk_ust are read-only and come only from their columns in
        /// LoadProperty. Nothing here computes them from the Erloes or Ust fields.
        /// </summary>
        public double? Soll => Ditem.Soll;

        public double? Haben => Ditem.Haben;

        public double? Saldo => Ditem.Saldo;

        public double? Rk_ust => Ditem.Rk_ust;

        public string Berichtigung {
            get => Ditem.Berichtigung;
            set => Ditem.Berichtigung = SetPropValue(nameof(Berichtigung), Ditem.Berichtigung, value);
        }

        public double? Berichtigungsbetrag {
            get => Ditem.Berichtigungsbetrag;
            set => Ditem.Berichtigungsbetrag = SetPropValue(nameof(Berichtigungsbetrag), Ditem.Berichtigungsbetrag, value);
        }

        public string Umbuchflag {
            get => Ditem.Umbuchflag;
            set => Ditem.Umbuchflag = SetPropValue(nameof(Umbuchflag), Ditem.Umbuchflag, value);
        }


        /// <summary>
        /// Called once per column. After CheckPrefix, the column name is matched against the
        /// upper-case names below, and the value at index is copied into the data item without
        /// going through SetPropValue. The method returns true for every column it handles; any
        /// other name goes to the base implementation, whose result is returned.
        /// </summary>
        public override bool LoadProperty(IDataReader reader, string propName, int index)
        {
            // Matching is exact and case-sensitive on whatever CheckPrefix returns, so a column
            // lands here only if that result equals one of these upper-case names.
            switch( CheckPrefix(propName) )
            {
                case "JAHR":
                    // Each case checks IsDBNull first, because the typed reader getters throw on a
                    // database null. The nullable cast lets the conditional expression yield
                    // either null or the value.
                    Ditem.Jahr = reader.IsDBNull(index) ? (short?)null : reader.GetInt16(index);
                    return true;
                case "FIRMA":
                    Ditem.Firma = reader.IsDBNull(index) ? (short?)null : reader.GetInt16(index);
                    return true;
                case "RECHNR":
                    Ditem.Rechnr = reader.IsDBNull(index) ? (int?)null : reader.GetInt32(index);
                    return true;
                case "KUNDE":
                    Ditem.Kunde = reader.IsDBNull(index) ? null : reader.GetString(index);
                    return true;
                case "DATUM":
                    Ditem.Datum = reader.IsDBNull(index) ? (DateTime?)null : reader.GetDateTime(index);
                    return true;
                case "RECHNUNGART":
                    Ditem.Rechnungart = reader.IsDBNull(index) ? null : reader.GetString(index);
                    return true;
                case "BANK":
                    Ditem.Bank = reader.IsDBNull(index) ? (int?)null : reader.GetInt32(index);
                    return true;
                case "ZAHLUNGSART":
                    Ditem.Zahlungsart = reader.IsDBNull(index) ? null : reader.GetString(index);
                    return true;
                case "BANKEINZUG":
                    Ditem.Bankeinzug = reader.IsDBNull(index) ? (int?)null : reader.GetInt32(index);
                    return true;
                case "MANDATID":
                    Ditem.Mandatid = reader.IsDBNull(index) ? (int?)null : reader.GetInt32(index);
                    return true;
                case "NETTOBETRAG":
                    Ditem.Nettobetrag = reader.IsDBNull(index) ? (double?)null : reader.GetDouble(index);
                    return true;
                case "RENR":
                    Ditem.Renr = reader.IsDBNull(index) ? null : reader.GetString(index);
                    return true;
                case "EXTRARECHNUNG":
                    // A null column never reaches GetString because of the short-circuit;
                    // otherwise, only the exact string "J" yields true.
                    Ditem.Extrarechnung = !reader.IsDBNull(index) && reader.GetString(index) == "J";
                    return true;
                case "SAMMELRECHNUNG":
                    Ditem.Sammelrechnung = !reader.IsDBNull(index) && reader.GetString(index) == "J";
                    return true;
                case "TEXT":
                    Ditem.Text = reader.IsDBNull(index) ? null : reader.GetString(index);
                    return true;
                case "UST":
                    Ditem.Ust = reader.IsDBNull(index) ? (double?)null : reader.GetDouble(index);
                    return true;
                case "STATUS":
                    Ditem.Status = reader.IsDBNull(index) ? null : reader.GetString(index);
                    return true;
                case "FAELLIG":
                    Ditem.Faellig = reader.IsDBNull(index) ? (DateTime?)null : reader.GetDateTime(index);
                    return true;
                case "VONMONAT":
                    Ditem.Vonmonat = reader.IsDBNull(index) ? (short?)null : reader.GetInt16(index);
                    return true;
                case "OBJGEBMONAT":
                    Ditem.Objgebmonat = reader.IsDBNull(index) ? (short?)null : reader.GetInt16(index);
                    return true;
                case "BISMONAT":
                    Ditem.Bismonat = reader.IsDBNull(index) ? (short?)null : reader.GetInt16(index);
                    return true;
                case "UEBERNOMMEN":
                    Ditem.Uebernommen = !reader.IsDBNull(index) && reader.GetString(index) == "J";
                    return true;
                case "SAMMELNR":
                    Ditem.Sammelnr = reader.IsDBNull(index) ? null : reader.GetString(index);
                    return true;
                case "KUNDEANREDE":
                    Ditem.Kundeanrede = reader.IsDBNull(index) ? null : reader.GetString(index);
                    return true;
                case "KUNDETITEL":
                    Ditem.Kundetitel = reader.IsDBNull(index) ? null : reader.GetString(index);
                    return true;
                case "KUNDEVORNAME":
                    Ditem.Kundevorname = reader.IsDBNull(index) ? null : reader.GetString(index);
                    return true;
                case "KUNDENAME1":
                    Ditem.Kundename1 = reader.IsDBNull(index) ? null : reader.GetString(index);
                    return true;
                case "KUNDENAME2":
                    Ditem.Kundename2 = reader.IsDBNull(index) ? null : reader.GetString(index);
                    return true;
                case "KUNDENAME3":
                    Ditem.Kundename3 = reader.IsDBNull(index) ? null : reader.GetString(index);
                    return true;
                case "KUNDESTRASSE":
                    Ditem.Kundestrasse = reader.IsDBNull(index) ? null : reader.GetString(index);
                    return true;
                case "KUNDEHNR":
                    Ditem.Kundehnr = reader.IsDBNull(index) ? (short?)null : reader.GetInt16(index);
                    return true;
                case "KUNDEHNRTXT":
                    Ditem.Kundehnrtxt = reader.IsDBNull(index) ? null : reader.GetString(index);
                    return true;
                case "KUNDEPLZ":
                    Ditem.Kundeplz = reader.IsDBNull(index) ? null : reader.GetString(index);
                    return true;
                case "KUNDEORT":
                    Ditem.Kundeort = reader.IsDBNull(index) ? null : reader.GetString(index);
                    return true;
                case "KUNDESTAAT":
                    Ditem.Kundestaat = reader.IsDBNull(index) ? null : reader.GetString(index);
                    return true;
                case "KUNDEBEZIRK":
                    Ditem.Kundebezirk = reader.IsDBNull(index) ? null : reader.GetString(index);
                    return true;
                case "KUNDEEMAIL":
                    Ditem.Kundeemail = reader.IsDBNull(index) ? null : reader.GetString(index);
                    return true;
                case "KUNDEEMAILPERMISSION":
                    Ditem.Kundeemailpermission = reader.IsDBNull(index) ? (short?)null : reader.GetInt16(index);
                    return true;
                case "FUSSTEXT":
                    Ditem.Fusstext = reader.IsDBNull(index) ? null : reader.GetString(index);
                    return true;
                case "BEITEXT":
                    Ditem.Beitext = reader.IsDBNull(index) ? null : reader.GetString(index);
                    return true;
                case "MAHNUNGID":
                    Ditem.Mahnungid = reader.IsDBNull(index) ? (int?)null : reader.GetInt32(index);
                    return true;
                case "VERZUGSZINSEN":
                    Ditem.Verzugszinsen = reader.IsDBNull(index) ? (double?)null : reader.GetDouble(index);
                    return true;
                case "RUECKSTAND":
                    Ditem.Rueckstand = reader.IsDBNull(index) ? (double?)null : reader.GetDouble(index);
                    return true;
                case "RECHNUNGSBETRAG":
                    Ditem.Rechnungsbetrag = reader.IsDBNull(index) ? (double?)null : reader.GetDouble(index);
                    return true;
                case "MAHNSPESEN":
                    Ditem.Mahnspesen = reader.IsDBNull(index) ? (double?)null : reader.GetDouble(index);
                    return true;
                case "SKONTO":
                    Ditem.Skonto = reader.IsDBNull(index) ? (float?)null : reader.GetFloat(index);
                    return true;
                case "KUNDEBLZ":
                    Ditem.Kundeblz = reader.IsDBNull(index) ? (int?)null : reader.GetInt32(index);
                    return true;
                case "KUNDEKTONR":
                    Ditem.Kundektonr = reader.IsDBNull(index) ? null : reader.GetString(index);
                    return true;
                case "KUNDEIBAN":
                    Ditem.Kundeiban = reader.IsDBNull(index) ? null : reader.GetString(index);
                    return true;
                case "DRUCKSTATUS":
                    Ditem.Druckstatus = reader.IsDBNull(index) ? (short?)null : reader.GetInt16(index);
                    return true;
                case "ERTRAGSGRUPPE":
                    Ditem.Ertragsgruppe = reader.IsDBNull(index) ? (int?)null : reader.GetInt32(index);
                    return true;
                case "EKSUMME":
                    Ditem.Eksumme = reader.IsDBNull(index) ? (double?)null : reader.GetDouble(index);
                    return true;
                case "LIEFERDATUM":
                    Ditem.Lieferdatum = reader.IsDBNull(index) ? (DateTime?)null : reader.GetDateTime(index);
                    return true;
                case "UIDNR":
                    Ditem.Uidnr = reader.IsDBNull(index) ? null : reader.GetString(index);
                    return true;
                case "STEUERNR":
                    Ditem.Steuernr = reader.IsDBNull(index) ? null : reader.GetString(index);
                    return true;
                case "AUFTRAGSREFERENZ":
                    Ditem.Auftragsreferenz = reader.IsDBNull(index) ? null : reader.GetString(index);
                    return true;
                case "EIBSTATUS":
                    Ditem.Eibstatus = reader.IsDBNull(index) ? (short?)null : reader.GetInt16(index);
                    return true;
                case "EIBMESSAGE":
                    Ditem.Eibmessage = reader.IsDBNull(index) ? null : reader.GetString(index);
                    return true;
                case "ERLOES_SOLL":
                    Ditem.Erloes_soll = reader.IsDBNull(index) ? (double?)null : reader.GetDouble(index);
                    return true;
                case "UST_SOLL":
                    Ditem.Ust_soll = reader.IsDBNull(index) ? (double?)null : reader.GetDouble(index);
                    return true;
                case "RK_MAHNSPESEN":
                    Ditem.Rk_mahnspesen = reader.IsDBNull(index) ? (double?)null : reader.GetDouble(index);
                    return true;
                case "RK_VERZUGSZINSEN":
                    Ditem.Rk_verzugszinsen = reader.IsDBNull(index) ? (double?)null : reader.GetDouble(index);
                    return true;
                case "ERLOES_HABEN":
                    Ditem.Erloes_haben = reader.IsDBNull(index) ? (double?)null : reader.GetDouble(index);
                    return true;
                case "UST_HABEN":
                    Ditem.Ust_haben = reader.IsDBNull(index) ? (double?)null : reader.GetDouble(index);
                    return true;
                case "RK_STORNO":
                    Ditem.Rk_storno = reader.IsDBNull(index) ? (double?)null : reader.GetDouble(index);
                    return true;
                case "OFFEN":
                    Ditem.Offen = reader.IsDBNull(index) ? (double?)null : reader.GetDouble(index);
                    return true;
                case "RK_BUCHID":
                    Ditem.Rk_buchid = reader.IsDBNull(index) ? (int?)null : reader.GetInt32(index);
                    return true;
                case "EINGANG":
                    Ditem.Eingang = reader.IsDBNull(index) ? (DateTime?)null : reader.GetDateTime(index);
                    return true;
                case "INKASSO":
                    // Inkasso follows the same "J" rule as the other flag columns. The constructor
                    // also defaults it to false, so a new entity and a loaded null both read as
                    // false.
                    Ditem.Inkasso = !reader.IsDBNull(index) && reader.GetString(index) == "J"; 
                    return true;
                case "SOLL":
                    Ditem.Soll = reader.IsDBNull(index) ? (double?)null : reader.GetDouble(index);
                    return true;
                case "HABEN":
                    Ditem.Haben = reader.IsDBNull(index) ? (double?)null : reader.GetDouble(index);
                    return true;
                case "SALDO":
                    Ditem.Saldo = reader.IsDBNull(index) ? (double?)null : reader.GetDouble(index);
                    return true;
                case "RK_UST":
                    Ditem.Rk_ust = reader.IsDBNull(index) ? (double?)null : reader.GetDouble(index);
                    return true;
                case "BERICHTIGUNG":
                    Ditem.Berichtigung = reader.IsDBNull(index) ? null : reader.GetString(index);
                    return true;
                case "BERICHTIGUNGSBETRAG":
                    Ditem.Berichtigungsbetrag = reader.IsDBNull(index) ? (double?)null : reader.GetDouble(index);
                    return true;
                case "UMBUCHFLAG":
                    Ditem.Umbuchflag = reader.IsDBNull(index) ? null : reader.GetString(index);
                    return true;
                default:
                    // Columns not listed here fall through to the base class's handling. A new
                    // view column therefore needs a data item field, a property and a case here
                    // before it is loaded into this entity.
                    return base.LoadProperty(reader, propName, index);
            }
        }

        /// <summary>
        /// Validates a value by parameter name and answers true or false instead of throwing. A
        /// null value passes for every name, including Jahr and Datum.
        /// </summary>
        protected override bool InternalCheckValue(object value, string paramName)
        {
            if( value == null ) return true;

            try
            {
                // The name is upper-cased, so "Jahr", "jahr" and "JAHR" all reach the same case. A
                // null paramName throws here, and because this is inside the try, the method then
                // returns false.
                var pn = paramName.ToUpper();

                switch( pn )
                {
                    case "JAHR":
                        // Convert.ToInt16 accepts numbers and numeric strings. For example, "1950"
                        // passes and 1799 fails the range, while 40000 or "abc" throw, which the
                        // catch turns into false.
                        int iJahr = Convert.ToInt16(value);
                        return (iJahr >= 1800 && iJahr <= 2200);
                    case "DATUM":
                        // Both strings and DateTime values convert here. A date in 1939 fails; any
                        // later year passes.
                        var dDatum = Convert.ToDateTime(value);
                        return (dDatum.Year >= 1940);
                    case "ZAHLUNGSART":
                        // object.Equals compares type as well as content, so the int 3 fails while
                        // the string "3" passes. Anything other than the strings "0" to "5"
                        // returns false.
                        if( Equals(value, "0") ) return true;
                        if( Equals(value, "1") ) return true;
                        if( Equals(value, "2") ) return true;
                        if( Equals(value, "3") ) return true;
                        if( Equals(value, "4") ) return true;
                        return Equals(value, "5");
                    case "FAELLIG":
                        var dFaellig = Convert.ToDateTime(value);
                        return (dFaellig.Year >= 1940);
                    case "BISMONAT":
                        // For example, 12 passes while 13 and -1 fail. A fractional value such as
                        // 2.6 is rounded by Convert.ToInt16 to 3 before the range check.
                        int iBismonat = Convert.ToInt16(value);
                        return (iBismonat >= 0 && iBismonat <= 12);
                    case "LIEFERDATUM":
                        var dLieferdatum = Convert.ToDateTime(value);
                        return (dLieferdatum.Year >= 1940);
                    case "EINGANG":
                        var dtEingang = Convert.ToDateTime(value);
                        return (dtEingang.Year >= 1940);
                    default:
                        // Names without a case here are judged by the base class.
                        return base.InternalCheckValue(value, paramName);
                }
            }
            catch( Exception )
            {
                // Any conversion failure counts as an invalid value instead of propagating to the
                // caller.
                return false;
            }
        }

        #region "IRechnungIAnschrift"

        /// <summary>
        /// Surname-first form: Kundename1, Kundevorname and Kundetitel joined by single spaces.
        /// Null parts become empty strings, and Trim only strips the ends. So with no first name,
        /// Name1 "N" and title "T" give "N  T", with two spaces inside.
        /// </summary>
        public string KundeSuchname => (Kundename1 + " " + Kundevorname + " " + Kundetitel).Trim();
        /// <summary>
        /// Display order is title, first name, then surname, with the same null and inner-spacing
        /// behaviour as KundeSuchname.
        /// </summary>
        public string KundeTitelname => (Kundetitel + " " + Kundevorname + " " + Kundename1).Trim();

        /// <summary>
        /// Number and suffix are joined with no separator: Kundehnr 12 and Kundehnrtxt "a" give
        /// "12a". A null number contributes nothing, so only the text remains.
        /// </summary>
        public string KundeHausnr => Kundehnr + Kundehnrtxt;

        public string KundeTitelVorname => (Kundetitel + " " + Kundevorname).Trim();

        /// <summary>
        /// Street plus KundeHausnr, trimmed so that a missing house number leaves no trailing
        /// space.
        /// </summary>
        public string KundeStrAdresse => (Kundestrasse + " " + KundeHausnr).Trim();

        /// <summary>
        /// The result is not trimmed. Street "S", house number 5, postcode "P" and place "O" give
        /// "S 5, P O"; with every part empty, the comma and two spaces still remain.
        /// </summary>
        public string KundeAnschrift => KundeStrAdresse + ", " + Kundeplz + " " + Kundeort;

        /// <summary>
        /// Each part has a fixed minimum width: Jahr 2010, Firma 3 and Rechnr 42 give
        /// "201003000042". A null part formats as an empty string, so a null Firma gives
        /// "2010000042". A Rechnr above 999999 prints all its digits, so the result is 12
        /// characters only when every part is present and fits its width.
        /// </summary>
        public string Zahlungsreferenz => $"{Jahr:0000}{Firma:00}{Rechnr:000000}";

        /// <summary>
        /// The interface's address members are plain aliases for the Kunde properties, so writes
        /// through them still pass through SetPropValue.
        /// </summary>
        public string Strasse { get => Kundestrasse; set => Kundestrasse = value; }
        /// <summary>
        /// Read-only alias of KundeTitelname.
        /// </summary>
        public string Titelname => KundeTitelname;

        public string Name1 { get => Kundename1; set => Kundename1 = value; }
        public string Name2 { get => Kundename2; set => Kundename2 = value; }
        public string Name3 { get => Kundename3; set => Kundename3 = value; }
        public string Titel { get => Kundetitel; set => Kundetitel = value; }
        public string Anrede { get => Kundeanrede; set => Kundeanrede = value; }
        public string Vorname { get => Kundevorname; set => Kundevorname = value; }

        public short? Hnr { get => Kundehnr; set => Kundehnr = value; }
        public string Hnrtxt { get => Kundehnrtxt; set => Kundehnrtxt = value; }

        /// <summary>
        /// Reading returns the combined number and suffix; writing splits the string into Hnr and
        /// Hnrtxt through SetHausNr.
        /// </summary>
        public string Hausnr { get => KundeHausnr; set => SetHausNr(value); }

        public string Plz { get => Kundeplz; set => Kundeplz = value; }
        public string Ort { get => Kundeort; set => Kundeort = value; }
        public string Staat { get => Kundestaat; set => Kundestaat = value; }
        public string Bezirk { get => Kundebezirk; set => Kundebezirk = value; }
        /// <summary>
        /// This entity carries no phone number, so this interface member always returns null.
        /// </summary>
        public string Tel1 => null;
        /// <summary>
        /// Email is read-only through the interface; changes go through Kundeemail.
        /// </summary>
        public string Email => Kundeemail;

        /// <summary>
        /// Splits a combined house number at the index that GetFirstNotNumber returns: the part
        /// before that index becomes Hnr and the rest becomes Hnrtxt.
        /// </summary>
        private void SetHausNr(string value)
        {
            // This index serves as the length of the numeric prefix. For "12a", an index of 2
            // gives Hnr 12 and Hnrtxt "a".
            var ix = value.GetFirstNotNumber();

            // An index of 0 means there is no leading numeric part. The number is cleared and the
            // whole string becomes the text.
            if( ix == 0 )
            {
                Hnr = null;
                Hnrtxt = value;
                return;
            }

            try
            {
                // Hnr is assigned before Hnrtxt, so if parsing fails, for example on a numeric
                // prefix too large for a short such as 40000, neither field changes. An index
                // outside the string makes Substring throw and likewise leaves both fields
                // unchanged.
                Hnr = short.Parse(value.Substring(0, ix));
                Hnrtxt = value.Substring(ix, value.Length - ix);
            }
            catch { }
        }
        #endregion
        
    }
}
