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
                SqlSelect = TableFactorySC.ObjektSelect,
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
