/*
 * Declares a flat data item for one record, with each column held in an auto-property tagged
 * DbProperty so the MeldaVex.DBConnection layer can map it. Most properties are nullable, so a
 * database NULL can stay null. The two bool properties instead carry an explicit dbtBoolean type
 * and read as false until set. The item has no behaviour of its own; items of this kind are read
 * and written through a RecordId wrapper such as EVwBankkonto.
 */
using System;
using MeldaVex.DBConnection;
namespace QuaneNo.Base
{
    #region entity
	                
    /// <summary>
    /// Id is not declared here; it comes from DiId or above, and that is where a wrapper's IdGetter
    /// and IdSetter would store it.
    /// </summary>
    public class DiVwLeistung : DiId
    {
        [DbProperty]
        public int? Kbid { get; set; }
        [DbProperty]
        public short? Jahr { get; set; }
        [DbProperty]
        public string Tarif { get; set; }
        [DbProperty]
        public string Kehrung { get; set; }
        [DbProperty]
        public string Mitarbeiter { get; set; }
        [DbProperty]
        public string Plantag { get; set; }
        [DbProperty]
        public string Kehrtag { get; set; }
        [DbProperty]
        public string Versuche { get; set; }
        /// <summary>
        /// A bool rather than bool?, so it can never hold null and starts as false; dbtBoolean is
        /// passed only on the two bool properties of this item.
        /// </summary>
        [DbProperty(DataBaseTypes.dbtBoolean)]
        public bool Aktiviert { get; set; }
        [DbProperty]
        public string Kehrinfo { get; set; }
        [DbProperty]
        public int? Route { get; set; }
        [DbProperty]
        public string Planmitarbeiter { get; set; }
        [DbProperty]
        public string Objekt { get; set; }
        [DbProperty]
        public string Rauchfang { get; set; }
        [DbProperty]
        public string Feuerstaette { get; set; }
        [DbProperty]
        public string Tarifplan { get; set; }
        [DbProperty]
        public string Kunde { get; set; }
        [DbProperty]
        public short? Jahresmodus { get; set; }
        [DbProperty]
        public short? Jahrnext { get; set; }
        [DbProperty]
        public string Jahresplankehrung { get; set; }
        [DbProperty]
        public string Kehrungplan { get; set; }
        [DbProperty]
        public int? Parteiid { get; set; }
        [DbProperty]
        public short? Lfdnr { get; set; }
        [DbProperty]
        public string Erschwernis { get; set; }
        [DbProperty]
        public string Brennstoff { get; set; }
        [DbProperty]
        public string Text { get; set; }
        [DbProperty]
        public float? Stk { get; set; }
        [DbProperty]
        public float? Gm { get; set; }
        [DbProperty]
        public double? Pauschale { get; set; }
        [DbProperty]
        public float? Zuschlag { get; set; }
        [DbProperty]
        public float? Gebzuschlag { get; set; }
        [DbProperty]
        public string Bezeichnung { get; set; }
        /// <summary>
        /// Sortfang and Sortfeuer are the only properties here flagged ReadOnly = true; every other
        /// property uses the plain attribute or a type argument.
        /// </summary>
        [DbProperty(ReadOnly = true)]
        public string Sortfang { get; set; }
        [DbProperty(ReadOnly = true)]
        public string Sortfeuer { get; set; }
        [DbProperty(DataBaseTypes.dbtBoolean)]
        public bool Geloescht { get; set; }
        [DbProperty]
        public string Rechnungstext { get; set; }
        [DbProperty]
        public string Extra { get; set; }
        /// <summary>
        /// DateTime? is the only type in this item that needs the System import.
        /// </summary>
        [DbProperty]
        public DateTime? Letztekehrung { get; set; }
        [DbProperty]
        public short? Abrstatus { get; set; }
        [DbProperty]
        public string Gruppe { get; set; }
        [DbProperty]
        public string Kurztext { get; set; }
        [DbProperty]
        public string Textfeld1 { get; set; }
        [DbProperty]
        public string Textfeld2 { get; set; }
        [DbProperty]
        public string Textfeld3 { get; set; }
        [DbProperty]
        public string Zusatzinfo { get; set; }
        [DbProperty]
        public string Anmerkung { get; set; }
        [DbProperty]
        public string Verbergen { get; set; }
    }
	#endregion
}
