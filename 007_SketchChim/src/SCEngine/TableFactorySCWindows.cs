using System.Data;
using MeldaVex.DBConnection;
using QuaneNo.Base;
using SketchChim.Records;

namespace SketchChim.SCEngine
{
    /// <summary>
    /// The tables only the desktop (Windows) version reads: all objects with their address, for
    /// the overview map (their coordinates are looked up from the address).
    /// </summary>
    public static class TableFactorySCWindows
    {
        public static TableDescription GetScovos(DbInfo dbInfo)
        {
            return new TableDescription("OBJEKT")
            {
                SqlSelect = @"SELECT X.Id, X.Nummer, COALESCE(P.Titel,'') || COALESCE(P.Vorname,'') || COALESCE(P.Name1,'') as Titelname, COALESCE(A.Strasse,'') || ' ' || COALESCE(P.Hnr,'') as Adresse, A.Strasse, P.Hnr, OO.PLZ Plz, OO.Ort Ort
                            FROM Objekt X
                            JOIN Person P ON X.Bewohner=P.ID
                            JOIN Adresse A ON P.Adresse=A.ID
                            JOIN ORT OO ON A.Ort=OO.ID",
                AutoGenerateChangeSql = true,
                SqlOrder = @"ORDER BY X.Nummer",
                RecordType = typeof(SCOVObjekt),
                FirstFieldIndex = 0,
                DbInfo = dbInfo,
                TableId = TableIds.OBJEKT,
                SqlGenerator = TableFactory.GetDsTableObjekt()
            };
        }
    }
}
