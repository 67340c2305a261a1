using System.IO;
using System.Linq;
using MhEntityFramework;
using Newtonsoft.Json;
using SketchChim.FileSync;
using SketchChim.Records;
using SketchChim.SCEngine;
using SketchChim.SCViewModel;
using Xunit;

namespace SketchChim.Tests.Part007
{
    /// <summary>
    /// Job: a sketch's records survive data.sc (the record holder as JSON through
    /// TypeNameSerializationBinder, with the settings VMMain saves and loads it with) and its zip.
    /// </summary>
    [Collection("SketchApp")]
    public class SketchFileTests
    {
        [Fact]
        public void RecordsSurviveDataScAndItsZip()
        {
            var app = SketchApp.Instance;
            var dbrh = SketchDataObjekt.Dbrh;
            dbrh.SetPreparedObjekt(new SimpleSCObjekt { Nummer = "100001" });
            dbrh.SetMainHolder();
            dbrh.PushLoadType(DataBaseRecordHolder.LoadingType.FROMDB);
            var building = new SCGebaeudeRecord(4711);
            dbrh.PopLoadType();
            building.InitRecord();
            building.GetProperty("Bezeichnung").Value = "Haus Nord";

            SketchDataObjekt.GetRecordsAsList().ForEach(x => x.PrepareSave());
            var saveSettings = new JsonSerializerSettings
            {
                TypeNameHandling = TypeNameHandling.Auto,
                PreserveReferencesHandling = PreserveReferencesHandling.Objects,
                TypeNameAssemblyFormatHandling = TypeNameAssemblyFormatHandling.Simple,
                SerializationBinder = new TypeNameSerializationBinder()
            };
            var folder = Directory.CreateDirectory(Path.Combine(Path.GetTempPath(), Path.GetRandomFileName(), "100001"));
            File.WriteAllText(Path.Combine(folder.FullName, "data.sc"), JsonConvert.SerializeObject(dbrh.RecordHolder, Formatting.Indented, saveSettings));
            var zip = folder.FullName + ".zip";
            ZipHelper.ZipFile(folder.FullName, zip);
            folder.Delete(true);
            ZipHelper.FastUnzipFile(zip);

            dbrh.PushLoadType(DataBaseRecordHolder.LoadingType.FROMFILE);
            dbrh.RecordHolder = JsonConvert.DeserializeObject<RecordHolderMainView>(File.ReadAllText(Path.Combine(folder.FullName, "data.sc")), new JsonSerializerSettings
            {
                TypeNameHandling = TypeNameHandling.Auto,
                ObjectCreationHandling = ObjectCreationHandling.Replace,
                SerializationBinder = new TypeNameSerializationBinder()
            });

            SketchDataObjekt.GetRecordsAsList().ForEach(x => x.InitRecord());
            dbrh.PopLoadType();

            var again = SketchDataObjekt.GetRecordsAsList().OfType<SCGebaeudeRecord>().Single();
            Assert.Equal("Haus Nord", again.GetProperty("Bezeichnung").Value);
        }
    }
}
