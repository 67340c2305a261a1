/*
 * Builds the query descriptions SketchChim loads its data through, without running them. The
 * object lists share the ObjektSelect select and narrow it with LIKE patterns, while every
 * per-object table goes through OfObjekt with a single string parameter that ties its rows to one
 * object. Every description declares its parameters with no values, so their values have to be set
 * before the table is read.
 */
using System.Data;
using MeldaVex.DBConnection;
using PDF.Records.EntityEnhanced;
using PDF.Records.TableEnhanced;
using QuaneNo.Base;
using QuaneNo.Records;
using SCRecords.EntityEnhanced;

namespace SketchChim.SCEngine
{
    /// <summary>
    /// The tables SketchChim reads: the objects to choose from, and the chimneys, fireplaces,
    /// buildings, floors, chimney groups and sketches of one object (by its Nummer).
    /// </summary>
    public static class TableFactorySC
    {
        /// <summary>
        /// COALESCE turns a missing part into '' so that a null part does not blank the whole
        /// concatenation. For example, Strasse "Hauptstraße" with a null Hnr gives Adresse
        /// "Hauptstraße " with a trailing space. Titelname joins title, first name and name with no
        /// separator. The joins are inner joins, so an object with no resident, address or place is
        /// not listed.
        /// </summary>
        internal const string ObjektSelect = @"SELECT X.Id, X.Nummer, COALESCE(P.Titel,'') || COALESCE(P.Vorname,'') || COALESCE(P.Name1,'') as Titelname, COALESCE(A.Strasse,'') || ' ' || COALESCE(P.Hnr,'') as Adresse, A.Strasse, P.Hnr, OO.PLZ Plz, OO.Ort Ort, X.Latitude, X.Longitude
                            FROM Objekt X
                            JOIN Person P ON X.Bewohner=P.ID
                            JOIN Adresse A ON P.Adresse=A.ID
                            JOIN ORT OO ON A.Ort=OO.ID";

        /// <summary>
        /// Objects whose number matches the LIKE pattern @NUMMER, with their address and coordinates.
        /// </summary>
        public static TableDescription GetObjekteSelection(DbInfo dbInfo)
        {
            // Only the select and the record type are replaced here; every other setting made by
            // TableFactoryPdf is kept as it is.
            var td = TableFactoryPdf.GetObjekteSelection(dbInfo);
            td.SqlSelect = ObjektSelect;
            td.RecordType = typeof(SCObjekt);
            return td;
        }

        /// <summary>
        /// Objects whose number, name and address match the LIKE patterns @NUMMER, @TITELNAME and
        /// @ADRESSE.
        /// </summary>
        public static TableDescription GetFilteredObjekte(DbInfo dbInfo)
        {
            // The three patterns must all match. The WHERE clause repeats the select's expressions
            // rather than using the aliases Titelname and Adresse. Limit caps the result at 200
            // rows, taken in Nummer order. For example, @ADRESSE "%Haupt%" matches "Hauptstraße
            // 5".
            return new TableDescription("OBJEKT")
            {
                SqlSelect = ObjektSelect,
                SqlCondition = @"WHERE X.Nummer like @NUMMER
                            and COALESCE(P.Titel,'') || COALESCE(P.Vorname,'') || COALESCE(P.Name1,'') like @TITELNAME
                            and COALESCE(A.Strasse,'') || ' ' || COALESCE(P.Hnr,'') like @ADRESSE",
                AutoGenerateChangeSql = true,
                SqlOrder = @"ORDER BY X.Nummer",
                RecordType = typeof(SCObjekt),
                FirstFieldIndex = 0,
                Limit = 200,
                DbInfo = dbInfo,
                TableId = TableIds.OBJEKT,
                SqlGenerator = TableFactory.GetDsTableObjekt(),
                Parameters =
                {
                    new SqlParameterData("@NUMMER", DbType.String),
                    new SqlParameterData("@TITELNAME", DbType.String),
                    new SqlParameterData("@ADRESSE", DbType.String)
                }
            };
        }

        /// <summary>
        /// The year's objects (Jahresobjekte) of year @JAHR whose number matches @NUMMER.
        /// </summary>
        public static TableDescription GetFilteredObjekteAndroid(DbInfo dbInfo)
        {
            // This list reads the precomputed columns of Jahresobjekte instead of ObjektSelect. It
            // keeps the same record type and table id as the other object lists, so it is loaded
            // as the same kind of object list.
            return new TableDescription("JAHRESOBJEKT")
            {
                SqlSelect = @"SELECT X.Id, X.Nummer, X.Titelname, X.Adresse, X.PLZ, X.Ort FROM Jahresobjekte X",
                SqlCondition = @"WHERE X.Jahr = @JAHR and X.Nummer like @NUMMER",
                AutoGenerateChangeSql = true,
                SqlOrder = @"ORDER BY X.Nummer",
                RecordType = typeof(SCObjekt),
                FirstFieldIndex = 0,
                Limit = 200,
                DbInfo = dbInfo,
                TableId = TableIds.OBJEKT,
                SqlGenerator = TableFactory.GetDsTableJahresobjekte(),
                Parameters =
                {
                    new SqlParameterData("@JAHR", DbType.String),
                    new SqlParameterData("@NUMMER", DbType.String)
                }
            };
        }

        /// <summary>
        /// Chimneys are tied to the object by their own Objekt column.
        /// </summary>
        public static TableDescription GetRauchfaenge(DbInfo dbInfo)
        {
            return OfObjekt("RAUCHFANG", @"SELECT X.* FROM Rauchfang X", @"WHERE X.Objekt = @OBJEKT", "@OBJEKT",
                typeof(RecordFang), TableIds.RAUCHFANG, TableFactory.GetDsTableRauchfang(), dbInfo);
        }

        public static TableDescription GetFeuerstaetten(DbInfo dbInfo)
        {
            return OfObjekt("FEUERSTAETTE", @"SELECT X.* FROM Feuerstaette X", @"WHERE X.Objekt = @OBJEKT", "@OBJEKT",
                typeof(RecordFeuer), TableIds.FEUERSTAETTE, TableFactory.GetDsTableFeuerstaette(), dbInfo);
        }

        public static TableDescription GetGebaeude(DbInfo dbInfo)
        {
            return OfObjekt("GEBAEUDE", @"SELECT X.* FROM Gebaeude X", @"WHERE X.Objektnr = @OBJEKTNR", "@OBJEKTNR",
                typeof(PGebaeude), TableIds.GEBAEUDE, TableFactory.GetDsTableGebaeude(), dbInfo);
        }

        /// <summary>
        /// A floor has no object column of its own, so it is reached through its building. Because
        /// of the inner join, a floor whose Gebaeudeid matches no building is not read.
        /// </summary>
        public static TableDescription GetStockwerke(DbInfo dbInfo)
        {
            return OfObjekt("STOCKWERK", @"SELECT X.* FROM Stockwerk X JOIN Gebaeude G ON X.Gebaeudeid=G.ID", @"WHERE G.Objektnr = @OBJEKTNR", "@OBJEKTNR",
                typeof(PStockwerk), TableIds.STOCKWERK, TableFactory.GetDsTableStockwerk(), dbInfo);
        }

        /// <summary>
        /// Chimney groups are reached through their building in the same way as floors.
        /// </summary>
        public static TableDescription GetRauchfanggruppen(DbInfo dbInfo)
        {
            return OfObjekt("RAUCHFANGGRUPPE", @"SELECT X.* FROM Rauchfanggruppe X JOIN Gebaeude G ON X.Gebaeudeid=G.ID", @"WHERE G.Objektnr = @OBJEKTNR", "@OBJEKTNR",
                typeof(PRauchfanggruppe), TableIds.RAUCHFANGGRUPPE, TableFactory.GetDsTableRauchfanggruppe(), dbInfo);
        }

        public static TableDescription GetSketches(DbInfo dbInfo)
        {
            return OfObjekt("SKETCH", @"SELECT X.* FROM Sketch X", @"WHERE X.Objektnr = @OBJEKTNR", "@OBJEKTNR",
                typeof(PSketch), TableIds.SKETCH, TableFactory.GetDsTableSketch(), dbInfo);
        }

        /// <summary>
        /// The description filters by one string parameter. Unlike the object lists, it sets no
        /// SqlOrder and no Limit, so every matching row is read.
        /// </summary>
        private static TableDescription OfObjekt(string name, string select, string condition, string parameter, System.Type recordType, short tableId, ISqlGenerator generator, DbInfo dbInfo)
        {
            return new TableDescription(name)
            {
                SqlSelect = select,
                SqlCondition = condition,
                AutoGenerateChangeSql = true,
                RecordType = recordType,
                FirstFieldIndex = 0,
                DbInfo = dbInfo,
                TableId = tableId,
                SqlGenerator = generator,
                Parameters =
                {
                    new SqlParameterData(parameter, DbType.String)
                }
            };
        }
    }
}
