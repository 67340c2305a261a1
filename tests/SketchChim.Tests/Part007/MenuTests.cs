using System.Linq;
using System.Threading.Tasks;
using MhEntityFramework;
using SketchChim.Menus;
using SketchChim.Menus.RecordMenus.Grundriss.SCMGGebaeude;
using SketchChim.Records;
using SketchChim.SCDrawables;
using SketchChim.SCViewData;
using SketchChim.SCViewModel;
using Xunit;

namespace SketchChim.Tests.Part007
{
    /// <summary>
    /// Job: a drawing menu run on the site plan, through the menus as the view model runs them:
    /// a building outline added point by point and finished, a chimney group and a chimney added
    /// in it and the chimney put into the group, and a building deleted through its delete menu,
    /// which refuses to delete the last one.
    /// </summary>
    [Collection("SketchApp")]
    public class MenuTests
    {
        [Fact]
        public async Task ABuildingIsDrawnPointByPointAndOnlyASecondOneCanBeDeleted()
        {
            var app = SketchApp.Instance;
            var vm = app.Data.VMmain;
            var dbrh = SketchDataObjekt.Dbrh;
            dbrh.SetPreparedObjekt(new SimpleSCObjekt { Nummer = "100001" });
            dbrh.SetMainHolder();
            var plan = dbrh.Views.OfType<SCGrundrissViewData>().First();
            // The plan is the view shown, as when the app opens it.
            vm.ViewName = "Grundriss";
            var add = plan.InnerMenus.OfType<SCMGGebauedeAdd>().First();

            var first = await DrawBuilding(new SCPoint(0, 0), new SCPoint(400, 0), new SCPoint(400, 200), new SCPoint(0, 200));
            // Finishing centres the outline on the building's position and closes it.
            var outline = first.GetPath(ViewType.Grundriss, out _);
            Assert.Equal(new[] { "-200,-100", "200,-100", "200,100", "-200,100" }, outline.Take(4).Select(p => p.X + "," + p.Y));
            Assert.Equal("-200,-100", outline.Last().X + "," + outline.Last().Y);

            await Delete(first);
            Assert.Contains(first, SketchDataObjekt.GetRecordsAsList());

            var second = await DrawBuilding(new SCPoint(600, 0), new SCPoint(800, 0), new SCPoint(800, 100));
            await Delete(first);
            Assert.DoesNotContain(first, SketchDataObjekt.GetRecordsAsList());
            Assert.Contains(second, SketchDataObjekt.GetRecordsAsList());

            // A chimney group and a chimney in the building; the chimney's group picker offers
            // the group, and choosing it stores the group's id.
            var groupAdd = second.GrundrissVP.GetMenu().InnerMenus.OfType<SCMGRauchfanggruppeAdd>().First();
            var earlier = SketchDataObjekt.GetRecordsAsList().ToList();
            await groupAdd.DoOnSelect(vm, new SCMenuEventParams());
            groupAdd.DoOnClick(new SCPoint(700, 30), VMViewBase.Selection, plan, vm, new SCMenuEventParams());
            var group = SketchDataObjekt.GetRecordsAsList().Except(earlier).OfType<SCRauchfangGruppeRecord>().Single();
            var chimneyAdd = second.GrundrissVP.GetMenu().InnerMenus.OfType<SCMGRauchfangAdd>().First();
            await chimneyAdd.DoOnSelect(vm, new SCMenuEventParams());
            var oilRound = chimneyAdd.InnerMenus.OfType<SCMGRauchfangAddSpecific>().First();
            await oilRound.DoOnSelect(vm, new SCMenuEventParams());
            oilRound.DoOnClick(new SCPoint(750, 20), VMViewBase.Selection, plan, vm, new SCMenuEventParams());
            var chimney = SketchDataObjekt.GetRecordsAsList().Except(earlier).OfType<SCRauchfangRecord>().Single();
            var picker = chimney.GetPicker("Rauchfanggruppe");
            vm.ChangePickerChosenFrom(picker);
            picker.Chosen = picker.ChosenFrom.Single(x => x.Text == group.GetProperty("Bezeichnung").Value.ToString());
            Assert.Equal(group.GetProperty("Id").Value.ToString(), chimney.GetProperty("Rauchfanggruppeid").Value.ToString());

            // Select the add menu, tap the corners (the paint loop rebuilds the outline from the
            // menu's corners), then finish.
            async Task<SCGebaeudeRecord> DrawBuilding(params SCPoint[] corners)
            {
                var before = SketchDataObjekt.GetRecordsAsList().OfType<SCGebaeudeRecord>().ToList();
                var menuParams = new SCMenuEventParams();
                await add.DoOnSelect(vm, menuParams);
                Assert.Equal(MENUSWITCHER.SHOW_SUBMENUS, menuParams.goTo);
                var building = SketchDataObjekt.GetRecordsAsList().OfType<SCGebaeudeRecord>().Except(before).Single();
                building.ViewChanged(ViewType.Grundriss, new Zoom());
                foreach (var corner in corners)
                    Assert.True(add.DoOnClick(corner, VMViewBase.Selection, plan, vm, new SCMenuEventParams()));
                dbrh.Redraw = true;
                building.RefreshBeforeDraw(add);
                await add.InnerMenus.OfType<SCMenuFinish>().First().DoOnSelect(vm, new SCMenuEventParams());
                return building;
            }

            // Select the building's delete menu and answer yes.
            async Task Delete(SCGebaeudeRecord building)
            {
                var delete = building.GrundrissVP.GetMenu().InnerMenus.OfType<SCMGebaeudeDelete>().First();
                await delete.DoOnSelect(vm, new SCMenuEventParams());
                await delete.InnerMenus.OfType<SCMenuFinishDelete>().First().DoOnSelect(vm, new SCMenuEventParams());
            }
        }

        [Fact]
        public async Task ABuildingFinishedAfterOneCornerLeavesItsMenu()
        {
            var app = SketchApp.Instance;
            var vm = app.Data.VMmain;
            var dbrh = SketchDataObjekt.Dbrh;
            dbrh.SetPreparedObjekt(new SimpleSCObjekt { Nummer = "100001" });
            dbrh.SetMainHolder();
            var plan = dbrh.Views.OfType<SCGrundrissViewData>().First();
            vm.ViewName = "Grundriss";
            var add = plan.InnerMenus.OfType<SCMGGebauedeAdd>().First();

            // One corner tapped, then Fertigstellen: the menu finishes and goes up.
            var before = SketchDataObjekt.GetRecordsAsList().OfType<SCGebaeudeRecord>().ToList();
            await add.DoOnSelect(vm, new SCMenuEventParams());
            var building = SketchDataObjekt.GetRecordsAsList().OfType<SCGebaeudeRecord>().Except(before).Single();
            building.ViewChanged(ViewType.Grundriss, new Zoom());
            Assert.True(add.DoOnClick(new SCPoint(0, 0), VMViewBase.Selection, plan, vm, new SCMenuEventParams()));
            dbrh.Redraw = true;
            building.RefreshBeforeDraw(add);
            var finish = new SCMenuEventParams();
            await add.InnerMenus.OfType<SCMenuFinish>().First().DoOnSelect(vm, finish);
            Assert.Equal(MENUSWITCHER.GO_UP, finish.goTo);
        }

        [Fact]
        public void ADoorTappedBeyondAWallsEndSitsOnThatEnd()
        {
            // The door menu places a door at the point of the nearest wall closest to the tap:
            // for the wall (0,0)-(10,0) and a tap at (15,3) that is the wall's end (10,0), t = 1.
            var point = GeometryHelper.ClosestPointToSegment(new SCPoint(15, 3), new SCPoint(0, 0), new SCPoint(10, 0), out float? t);
            Assert.Equal(1, t);
            Assert.Equal(10, point.X);
            Assert.Equal(0, point.Y);
        }
    }
}
