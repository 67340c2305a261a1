/*
 * Runs the shared SketchApp's object list view model against the database with empty filters and
 * with a search text. An empty zip written to the local SketchChim folder must mark object 100003
 * as having a sketch.
 */
using System;
using System.IO;
using System.Linq;
using System.Threading.Tasks;
using SketchChim.Tests.Part007;
using Xunit;

namespace SketchChim.Tests.Part008
{
    /// <summary>
    /// Job: the object list's view model filters the database's objects by a search text and
    /// marks those with a sketch stored locally.
    /// </summary>
    [Collection("SketchApp")]
    public class ObjektListTests
    {
        [Fact]
        public async Task TheSearchTextFiltersTheDatabasesObjectsAndALocalZipMarksItsObject()
        {
            var vm = SketchApp.Instance.Data.VMol;
            var zip = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData), "SketchChim", "100003.zip");
            Directory.CreateDirectory(Path.GetDirectoryName(zip));
            // An empty file is enough here. The finally block deletes it, so later tests in the
            // collection do not find it.
            File.WriteAllBytes(zip, new byte[0]);
            try
            {
                Assert.NotEmpty(vm.Jahresobjekte);
                await vm.FilterObjekte("", "", "");
                Assert.Equal(new[] { "100001", "100002", "100003" }, vm.Jahresobjekte.Select(o => o.Nummer).OrderBy(n => n));
                Assert.True(vm.Jahresobjekte.Single(o => o.Nummer == "100003").SCFileAvailable);
                Assert.False(vm.Jahresobjekte.Single(o => o.Nummer == "100001").SCFileAvailable);

                // With Bauer as the second argument, only one object is left, the one titled
                // MariaBauer.
                await vm.FilterObjekte("", "Bauer", "");
                Assert.Equal("MariaBauer", vm.Jahresobjekte.Single().Titelname);
            }
            finally
            {
                File.Delete(zip);
            }
        }
    }
}
