using MhEntityFramework;
using System;
using System.IO;
using System.Linq;
using SketchChim.Records;
using SketchChim.SCEngine;
using SketchChim.SCProperties;
using SketchChim.SCViewData;
using SketchChim.SCViewModel;
using Xunit;

namespace SketchChim.Tests.Part007
{
    /// <summary>
    /// Job: the property panel lists a record's properties from their descriptors, and a changed
    /// setting is saved to Settings.json and read back.
    /// </summary>
    [Collection("SketchApp")]
    public class PropertyTests
    {
        [Fact]
        public void ThePanelListsTheRecordsPropertiesAndAChangedSettingComesBackFromSettingsJson()
        {
            var app = SketchApp.Instance;
            var dbrh = SketchDataObjekt.Dbrh;
            dbrh.SetPreparedObjekt(new SimpleSCObjekt { Nummer = "100001" });
            dbrh.SetMainHolder();
            dbrh.PushLoadType(DataBaseRecordHolder.LoadingType.FROMDB);
            var group = new SCRauchfangGruppeRecord(816);
            dbrh.PopLoadType();
            group.InitRecord();
            group.ViewChanged(ViewType.Grundriss, new Zoom());

            var panel = new SCPropertiesViewData(PropViewId.PROPERTIES_GENERAL);
            panel.RefreshConfiguration(dbrh.scpc);
            panel.ShowSelected(group);
            Assert.Contains(panel.Properties, p => p.Name?.VisibleName == "Bezeichnung");
            Assert.DoesNotContain(panel.Properties, p => p.Name?.VisibleName == "Id");

            var settings = app.Data.VMsettings;
            var descriptor = settings.SCPropConf.Configurations.First(x => x.Record.Reference == StaticPropInfo.REC_RAUCHFANGGRUPPE && x.Name.VisibleName == "Bezeichnung");
            descriptor.Appearances.Add(new Appearance(AppearanceEnum.ON_PDF));
            int appearances = descriptor.Appearances.Count;
            settings.SaveSettings();
            settings.SetDefaultSettings();
            Assert.True(settings.LoadSettings());
            var loaded = settings.SCPropConf.Configurations.First(x => x.Record.Reference == StaticPropInfo.REC_RAUCHFANGGRUPPE && x.Name.VisibleName == "Bezeichnung");
            Assert.Equal(appearances, loaded.Appearances.Count);
            Assert.Equal(AppearanceEnum.ON_PDF, loaded.Appearances.Last().Type.appearance);

            // The loaded descriptors still create the record's properties.
            dbrh.PushLoadType(DataBaseRecordHolder.LoadingType.FROMDB);
            var next = new SCRauchfangGruppeRecord(817);
            dbrh.PopLoadType();
            next.InitRecord();
            Assert.NotNull(next.GetProperty("Bezeichnung"));
            File.Delete(Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData), "SketchChim", "Settings.json"));
        }
    }
}
