/*
 * Declares sort keys for Leistung and Objekt and an enumeration of Zusatz Leistung kinds such as
 * Rauchfang, TarifNr and Brennstoff.
 */
namespace WNInterfaces
{
    public enum EnumSortLeistung
    {
        LfdNr, RfgNr, TarifNr
    }

    public enum EnumSortObjekt
    {
        Objekt, Kehrbuch, Adresse
    }

    public enum EnumZusatzLeistung
    {
        Rauchfang,
        TarifNr,
        TarifNrGm,
        Brennstoff,
        LetzteKehrung,
        Kehrstelle,
        Partei,
        Fangquerschnitt,
        Kehrbuchtext,
        LageKtPt
    }
}
