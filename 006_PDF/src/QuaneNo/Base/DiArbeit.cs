/*
 * Holds one row's values as a flat set of properties on top of DiId, each tagged with DbProperty
 * for the MeldaVex.DBConnection layer, with no logic of its own. Every value property except Extra
 * is a nullable type or a string, so an empty column can be held as null rather than as zero.
 * Extra is a plain bool and is the only property whose attribute names a database type,
 * dbtBoolean.
 */
using MeldaVex.DBConnection;

namespace QuaneNo.Base
{
    public class DiArbeit : DiId
    {
        [DbProperty] public int? Auftragid { get; set; }

        [DbProperty] public short? Lfdnr { get; set; }

        [DbProperty] public short? Tariftyp { get; set; }

        [DbProperty] public string Tarif { get; set; }

        [DbProperty] public int? Kbid { get; set; }

        [DbProperty] public short? Kehrmonat { get; set; }

        [DbProperty(DataBaseTypes.dbtBoolean)] public bool Extra { get; set; }

        [DbProperty] public string Einheithl { get; set; }

        [DbProperty] public string Bezeichnung { get; set; }

        [DbProperty] public string Detailtext { get; set; }

        [DbProperty] public string Rechnungstext { get; set; }

        [DbProperty] public float? Stk { get; set; }

        [DbProperty] public float? Gm { get; set; }

        [DbProperty] public float? Anzahl { get; set; }

        [DbProperty] public double? Hlpreis { get; set; }

        [DbProperty] public double? Nlpreis { get; set; }

        [DbProperty] public double? Ekpreis { get; set; }

        [DbProperty] public double? Eknebenpreis { get; set; }

        [DbProperty] public float? Zuschlag { get; set; }

        [DbProperty] public string Kehrtag { get; set; }

        [DbProperty] public string Mitarbeiter { get; set; }

        [DbProperty] public int? Kontoname { get; set; }

        [DbProperty] public int? Lastchangeid { get; set; }

        [DbProperty] public short? Zeit { get; set; }
    }
}
