using System;
using System.Linq;
using System.Threading.Tasks;
using SketchChim.Menus;
using SketchChim.Records;
using SketchChim.SCDrawables;
using SketchChim.SCViewData;
using SketchChim.SCViewModel;
using SketchChim.Start;
using SkiaSharp;
using SkiaSharp.Views.Forms;
using TouchTracking;
using Xamarin.Forms;
using Xunit;

namespace SketchChim.Tests.Part008
{
    /// <summary>
    /// Jobs: the site plan and the elevation drawn in the started program, as a user draws them:
    /// a menu chosen in the sketch page's template list, taps on its canvas (the canvas's touch
    /// effect), the records and the canvas's drawn pixels checked after each step.
    /// </summary>
    public class SketchTests
    {
        [Fact]
        public void TheSitePlansMenusAddTheirRecordsAndDeleteThem()
        {
            StartedProgram.Run(new[] { "100002" }, async host =>
            {
                await Show(host);
                int pixels = await Pixels(host);

                // An outbuilding, corner by corner, east of the object's building.
                var buildings = SketchDataObjekt.GetRecordsAsList().OfType<SCGebaeudeRecord>().ToList();
                await Step(host, "Nebengebäude hinzufügen", typeof(SCGebaeudeRecord), new SCPoint(300, -100), new SCPoint(500, -100), new SCPoint(500, 100), new SCPoint(300, 100));
                await Step(host, "Fertigstellen", null);
                var building = SketchDataObjekt.GetRecordsAsList().OfType<SCGebaeudeRecord>().Except(buildings).Single();
                Assert.Equal(200, Width(building), 1);
                pixels = await Changed(host, pixels);

                // Its menu (a tap on it): a chimney group and a chimney, a roof ridge, a door.
                await Tap(host, new SCPoint(350, -50));
                await Step(host, "Rauchfanggruppe", typeof(SCRauchfangGruppeRecord), new SCPoint(430, 30));
                await Step(host, "Rauchfang", null);
                await Step(host, "Rauchfang Öl/Rund", typeof(SCRauchfangRecord), new SCPoint(450, 50));
                await Step(host, "Dachfirst", typeof(SCDachfirstRecord), new SCPoint(320, 0), new SCPoint(480, 0));
                await Step(host, "Fertigstellen", null);
                await Step(host, "Hauseingang", typeof(SCTuerRecord), new SCPoint(400, 100));
                await Step(host, "Fertigstellen", null);
                pixels = await Changed(host, pixels);

                // Redrawn wider, then the plan aligned to an edge through the north arrow.
                await Step(host, "Grundriss neu zeichnen", null, new SCPoint(300, -100), new SCPoint(600, -100), new SCPoint(600, 100), new SCPoint(300, 100));
                await Step(host, "Fertigstellen", null);
                Assert.Equal(300, Width(building), 1);
                var north = SketchDataObjekt.GetRecordsAsList().OfType<SCNorthArrowRecord>().Single().GetProperty("Rotation");
                var rotation = north.Value;
                await Step(host, "An Kante orientieren", null, new SCPoint(600, 0));
                await Step(host, "Fertigstellen", null);
                Assert.NotEqual(rotation, north.Value);
                pixels = await Changed(host, pixels);

                // The plan's own menu (a tap beside the buildings): a note, a photo, a drawing.
                await Tap(host, new SCPoint(0, 600));
                await Step(host, "Notiz", typeof(SCNotizRecord), new SCPoint(-300, 300));
                await Tap(host, new SCPoint(0, 600));
                await Step(host, "Foto veknüpfen", typeof(SCFotoRecord), new SCPoint(-300, -300));
                await Tap(host, new SCPoint(0, 600));
                await Step(host, "Zeichnung", null);
                var before = SketchDataObjekt.GetRecordsAsList().OfType<SCZeichnungRecord>().Count();
                await Stroke(host, new SCPoint(-450, 0), new SCPoint(-400, 50), new SCPoint(-350, 0));
                await Step(host, "Fertigstellen", null);
                Assert.True(SketchDataObjekt.GetRecordsAsList().OfType<SCZeichnungRecord>().Count() > before);
                pixels = await Changed(host, pixels);

                // Deleted through its menu, answered with yes.
                await Tap(host, new SCPoint(350, -50));
                await Step(host, "Löschen", null);
                await Step(host, "Ja", null);
                Assert.DoesNotContain(building, SketchDataObjekt.GetRecordsAsList());
                await Changed(host, pixels);
            });
        }

        /// <summary>
        /// Chooses the menu and taps the points; a record of the type given is added.
        /// </summary>
        private static async Task Step(ViewGeneratorSketchChimStart host, string menu, Type added, params SCPoint[] taps)
        {
            var before = SketchDataObjekt.GetRecordsAsList().ToList();
            await Choose(host, menu);
            foreach (var tap in taps)
                await Tap(host, tap);
            if (added != null)
                Assert.Contains(SketchDataObjekt.GetRecordsAsList().Except(before), r => r.GetType() == added);
        }

        private static float Width(SCGebaeudeRecord building)
        {
            var outline = building.GetPath(ViewType.Grundriss, out _);
            return outline.Max(p => p.X) - outline.Min(p => p.X);
        }

        private static async Task<int> Changed(ViewGeneratorSketchChimStart host, int pixels)
        {
            int now = await Pixels(host);
            Assert.True(now > 0);
            Assert.NotEqual(pixels, now);
            return now;
        }

        private static MainPage Page(ViewGeneratorSketchChimStart host) => host.Views.OfType<MainPage>().Single();

        private static SKCanvasView Canvas(ViewGeneratorSketchChimStart host) => Page(host).FindByName<SKCanvasView>("skia");

        /// <summary>
        /// The window shows the page: its canvas at the page's size, each drawn frame noted.
        /// </summary>
        private static async Task Show(ViewGeneratorSketchChimStart host)
        {
            var canvas = Canvas(host);
            canvas.Layout(new Rectangle(0, 0, Page(host).Size.Width, Page(host).Size.Height));
            canvas.PaintSurface += Painted;
            await Task.Delay(500);
        }

        private static int drawn;

        private static void Painted(object sender, SKPaintSurfaceEventArgs e)
        {
            using (var image = e.Surface.Snapshot())
            using (var bitmap = SKBitmap.FromImage(image))
            {
                var pixels = bitmap.Pixels;
                // A frame the program skipped stays empty.
                if (pixels.Any(p => p != SKColors.Empty))
                    drawn = pixels.Count(p => p != SKColors.White);
            }
        }

        /// <summary>
        /// The pixels that the next drawn frame paints.
        /// </summary>
        private static async Task<int> Pixels(ViewGeneratorSketchChimStart host)
        {
            drawn = -1;
            for (int i = 0; i < 50 && drawn < 0; i++)
            {
                SketchDataObjekt.Dbrh.Redraw = true;
                await Task.Delay(100);
            }
            return drawn;
        }

        private static async Task Choose(ViewGeneratorSketchChimStart host, string name)
        {
            var menu = host.Data.VMmain.Templates.OfType<SCBaseMenu>().First(t => t.Name == name);
            Page(host).FindByName<ListView>("templates").SelectedItem = menu;
            await Task.Delay(300);
        }

        /// <summary>
        /// A finger's tap on the canvas where the plan shows the point.
        /// </summary>
        private static async Task Tap(ViewGeneratorSketchChimStart host, SCPoint point)
        {
            await Stroke(host, point);
        }

        /// <summary>
        /// A finger pressed on the first point, moved over the others and lifted on the last.
        /// </summary>
        private static async Task Stroke(ViewGeneratorSketchChimStart host, params SCPoint[] points)
        {
            var matrix = ((ISCPaintedViewData)host.Data.VMmain.CurrentView).InitialMatrix;
            var locations = points.Select(p => matrix.MapPoint(p.GetSKP())).Select(p => new Point(p.X / Device.Info.ScalingFactor, p.Y / Device.Info.ScalingFactor)).ToList();
            await Touch(host, TouchActionType.Pressed, locations.First());
            foreach (var location in locations.Skip(1))
                await Touch(host, TouchActionType.Moved, location);
            await Touch(host, TouchActionType.Released, locations.Last());
        }

        private static async Task Touch(ViewGeneratorSketchChimStart host, TouchActionType type, Point location)
        {
            var canvas = Canvas(host);
            canvas.Effects.OfType<TouchEffect>().Single().OnTouchAction(canvas, new TouchActionEventArgs(1, type, location, type != TouchActionType.Released));
            await Task.Delay(200);
        }
    }
}
