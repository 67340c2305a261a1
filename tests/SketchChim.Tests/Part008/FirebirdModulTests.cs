/*
 * Checks two database services that the platform adapter exposes. First, its entity generator
 * builds the SKETCH table's description from the database schema. Second, its loader hands out new
 * ids inside one open transaction.
 */
using System.Linq;
using MeldaVex.DBConnection;
using QuaneNo.Base;
using MHPlattformAdapter;
using Xunit;

namespace SketchChim.Tests.Part008
{
    public class FirebirdModulTests
    {
        [Fact]
        public void TheEntityGeneratorDescribesATableFromTheDatabaseSchema()
        {
            var dbConn = (DbConnectionModulBase)new PlattformAdapterBeldadex().DbConn;

            var sketch = (DsTable)dbConn.EntityGenerator.GetSqlGenerator("SKETCH");

            Assert.Equal(new[] { "ID", "OBJEKTNR", "GRUNDRISS", "AUFRISS", "NOTIZ" }, sketch.Properties.Select(p => p.SqlFieldName));
            Assert.True(sketch.Properties.Single(p => p.SqlFieldName == "ID").IsPrimaryKey);
            Assert.Equal(10, sketch.Properties.Single(p => p.SqlFieldName == "OBJEKTNR").Size);
        }

        [Fact]
        public void NewIdsComeFromTheServersIdRangeInTheDatabase()
        {
            var adapter = new PlattformAdapterBeldadex();

            using (var conn = adapter.DbConn.OpenDataConnection())
            using (var trans = conn.GetDataTransaction())
            {
                var first = adapter.DevInfo.DbLoader.GetNextId(trans);
                var second = adapter.DevInfo.DbLoader.GetNextId(trans);
                // Two calls in one transaction give consecutive ids, for example 57 and then 58.
                Assert.Equal(first + 1, second);
                Assert.Equal(1, EAnwender.IdRangeFromId(first));
                // GEN_ID with a step of 0 reads the generator's current value without moving it
                // on. That value must equal the last id handed out.
                Assert.Equal(second, System.Convert.ToInt32(trans.ExecuteScalar("SELECT GEN_ID(G$ID, 0) FROM RDB$DATABASE")));
            }
        }
    }
}
