using System;
using System.IO;
using System.Linq;
using System.Threading.Tasks;
using Amporis.Xamarin.Forms.ColorPicker;
using SketchChim.Menus;
using SketchChim.Records;
using SketchChim.SCProperties;
using SketchChim.SCProperties.Color;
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
                long pixels = await Pixels(host);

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
                // The north arrow (the ring in the canvas's top right corner): the alignment fixed it;
                // released in its panel, a drag along its ring turns it.
                var ring = (SCCNorthCircle)SketchDataObjekt.GetRecordsAsList().OfType<SCNorthArrowRecord>().Single().GrundrissVP.GetContainer();
                var rim = ring.FinalMatrix.MapPoint((ring.SavedRadius + ring.SavedOuterRadius) / 2, 0);
                await Drag(host, rim, rim);
                (await Cell<Switch>(host, "Fixiert")).IsToggled = false;
                rotation = north.Value;
                await Drag(host, rim, ring.FinalMatrix.MapPoint(0, (ring.SavedRadius + ring.SavedOuterRadius) / 2));
                Assert.NotEqual(rotation, north.Value);
                pixels = await Changed(host, pixels);

                // The plan's own menu (a tap beside the buildings): a note, a photo, a drawing.
                await Tap(host, new SCPoint(0, 600));
                await Step(host, "Notiz", typeof(SCNotizRecord), new SCPoint(-300, 300));
                await Tap(host, new SCPoint(0, 600));
                await Step(host, "Foto veknüpfen", typeof(SCFotoRecord), new SCPoint(-300, -300));
                // Its picture chosen in the file picker: the record points at the copy taken.
                var photo = SketchDataObjekt.GetRecordsAsList().OfType<SCFotoRecord>().Last();
                ConsoleViewDependency.PickedFile = Path.Combine(Path.GetTempPath(), "foto-" + Guid.NewGuid().ToString("N") + ".png");
                using (var picture = new SKBitmap(20, 20))
                using (var file = File.Create(ConsoleViewDependency.PickedFile))
                    picture.Encode(file, SKEncodedImageFormat.Png, 100);
                await TapOn(host, photo);
                await Step(host, "Foto auswählen", null);
                var copy = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData), "SketchChim", (string)photo.GetProperty("Pfad").Value);
                Assert.Equal(File.ReadAllBytes(ConsoleViewDependency.PickedFile), File.ReadAllBytes(copy));
                File.Delete(ConsoleViewDependency.PickedFile);
                File.Delete(copy);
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

        [Fact]
        public void TheElevationsMenusAddFloorsFireplacesAndACleaningDoorAndDeleteThem()
        {
            StartedProgram.Run(new[] { "100002" }, async host =>
            {
                // Chimney F2 in its floor from the database, 1. OG.
                var f2 = SketchDataObjekt.GetRecordsAsList().OfType<SCRauchfangRecord>().Single(r => r.GetId() == 62);
                Assert.Equal(new object[] { "1. OG", 42 }, new[] { f2.GetProperty("Stockwerk").Value, f2.GetProperty("StockwerkId").Value });
                await Show(host);
                long pixels = await Pixels(host);
                // The elevation, picked in the page's view picker.
                Page(host).FindByName<Picker>("mViews").SelectedItem = "Aufriss";
                await Task.Delay(500);
                pixels = await Changed(host, pixels);
                // Its fireplace FS2 drawn in its floor from the database too, 1. OG.
                var fs2 = SketchDataObjekt.GetRecordsAsList().OfType<SCFeuerstaetteRecord>().Single(r => r.GetId() == 72).GetPicker("Stockwerk");
                Assert.Equal(new object[] { "1. OG", 42 }, new[] { fs2.Text, fs2.Value });

                await Step(host, "Stockwerk", typeof(SCStockwerkRecord), new SCPoint(0, 0));
                var fireplaces = SketchDataObjekt.GetRecordsAsList().OfType<SCFeuerstaetteRecord>().ToList();
                await Step(host, "Fest-Feuerstätte", typeof(SCFeuerstaetteRecord), new SCPoint(100, 0));
                await Step(host, "Öl-Feuerstätte", typeof(SCFeuerstaetteRecord), new SCPoint(200, 0));
                // The gas fireplace tapped into 1. OG, where the canvas shows it, belongs to that
                // floor, its building and a chimney.
                var solidAndOil = SketchDataObjekt.GetRecordsAsList().OfType<SCFeuerstaetteRecord>().ToList();
                await Choose(host, "Gas-Feuerstätte");
                await TapOn(host, SketchDataObjekt.GetRecordsAsList().OfType<SCStockwerkRecord>().Single(f => (string)f.GetProperty("Bezeichnung").Value == "1. OG"));
                pixels = await Changed(host, pixels);
                var gas = SketchDataObjekt.GetRecordsAsList().OfType<SCFeuerstaetteRecord>().Except(solidAndOil).Single();
                Assert.Equal(new object[] { "42", "Haupthaus" }, new[] { gas.GetProperty("Stockwerk").Value?.ToString(), gas.GetProperty("Gebäude").Value });
                Assert.NotNull(gas.GetPicker("Rauchfang").GetChosenRec());

                // A cleaning door: the chimney's panel says it has one; its own menu deletes it.
                var chimney = SketchDataObjekt.GetRecordsAsList().OfType<SCRauchfangRecord>().First();
                await TapOn(host, chimney);
                var hasDoor = host.Data.VMmain.PropView.Properties.Single(p => p.Name.ToString() == "Putztürchen vorhanden");
                hasDoor.Value = true;
                var door = SketchDataObjekt.GetRecordsAsList().OfType<SCPutztuerchen>().Single(d => d.GetDBOwner() == chimney);
                Assert.False(door.IsInvisible(ViewType.Aufriss));
                pixels = await Changed(host, pixels);
                await TapOn(host, door);
                await Step(host, "Löschen", null);
                await Step(host, "Ja", null);
                Assert.Equal(false, chimney.GetProperty("Putztürchen vorhanden").Value);

                var fireplace = SketchDataObjekt.GetRecordsAsList().OfType<SCFeuerstaetteRecord>().Except(fireplaces).First();
                await TapOn(host, fireplace);
                await Step(host, "Löschen", null);
                await Step(host, "Ja", null);
                Assert.DoesNotContain(fireplace, SketchDataObjekt.GetRecordsAsList());
                await Changed(host, pixels);
            });
        }

        [Fact]
        public void ThePropertyPanelChangesARecordShowsTheBackgroundAndItsColourPickerAColour()
        {
            // The site plan's background from the map service the setting names, on this machine:
            // a blue image, with a local data folder of the run's own.
            var folder = Directory.CreateDirectory(Path.Combine(Path.GetTempPath(), "props-" + Guid.NewGuid().ToString("N"))).FullName;
            var dataHome = Environment.GetEnvironmentVariable("XDG_DATA_HOME");
            Environment.SetEnvironmentVariable("XDG_DATA_HOME", folder);
            Environment.SetEnvironmentVariable("SKETCHCHIM_HERE_MAPS_URL", new Uri(folder + "/maps/").AbsoluteUri);
            using (var background = new SKBitmap(400, 400))
            using (var file = File.Create(Path.Combine(Directory.CreateDirectory(Path.Combine(folder, "maps", "mia", "1.6")).FullName, "mapview")))
            {
                background.Erase(SKColors.Blue);
                background.Encode(file, SKEncodedImageFormat.Jpeg, 90);
            }
            try
            {
                StartedProgram.Run(new[] { "100002" }, async host =>
                {
                    await Show(host);
                    long pixels = await Pixels(host);
                    int shown = blue;
                    Assert.True(shown > 0);
                    var building = SketchDataObjekt.GetRecordsAsList().OfType<SCGebaeudeRecord>().First();
                    await Tap(host, new SCPoint(-60, -60));

                    // The panel's switch and entry, as its cells show them.
                    (await Cell<Switch>(host, "Transparente Füllung")).IsToggled = true;
                    Assert.Equal(true, building.GetProperty("Transparente Füllung").Value);
                    (await Cell<Entry>(host, "Bezeichnung")).Text = "Nordhaus";
                    Assert.Equal("Nordhaus", building.GetProperty("Bezeichnung").Value);
                    pixels = await Changed(host, pixels);

                    // A chimney's number cell: a number is taken, a typing slip keeps it.
                    var chimney = SketchDataObjekt.GetRecordsAsList().OfType<SCRauchfangRecord>().Single(r => r.GetId() == 61);
                    await TapOn(host, chimney);
                    var diameter = await Cell<Entry>(host, "Durchmesser1");
                    diameter.Text = "21";
                    diameter.Text = "2x4";
                    Assert.Equal(21f, chimney.GetProperty("Durchmesser1").Value);
                    // Its name typed letter by letter; the other chimney's name is still refused.
                    var name = await Cell<Entry>(host, "Bezeichnung");
                    foreach (var letter in "Rauchfang an der Nordseite des Hauses neben dem Stiegenhaus, mit Putztürchen im Keller und am Dachboden")
                        name.Text += letter;
                    string typed = name.Text;
                    name.Text = "F2";
                    Assert.Equal(typed, chimney.GetProperty("Bezeichnung").Value);

                    // The background (a tap beside the buildings) hidden through its panel.
                    await Tap(host, new SCPoint(0, 600));
                    (await Cell<Switch>(host, "Zeige Maps")).IsToggled = false;
                    pixels = await Changed(host, pixels);
                    Assert.True(blue < shown / 10);

                    // A stroke drawn and selected; the colour picker in its panel turns it red.
                    await Tap(host, new SCPoint(0, 600));
                    await Step(host, "Zeichnung", null);
                    await Stroke(host, new SCPoint(-450, 0), new SCPoint(-400, 0), new SCPoint(-350, 0));
                    await Step(host, "Fertigstellen", null);
                    var drawing = SketchDataObjekt.GetRecordsAsList().OfType<SCZeichnungRecord>().Last();
                    await Tap(host, new SCPoint(-60, -60));
                    await TapOn(host, drawing);
                    (await Cell<ColorPickerEntry>(host, "Linienfarbe")).Color = Color.Red;
                    Assert.Equal(Color.Red.ToHex(), ((SCColor)drawing.GetProperty("Linienfarbe").Value).GetColor());
                    await Changed(host, pixels);
                });
            }
            finally
            {
                Environment.SetEnvironmentVariable("SKETCHCHIM_HERE_MAPS_URL", null);
                Environment.SetEnvironmentVariable("XDG_DATA_HOME", dataHome);
                Directory.Delete(folder, true);
            }
        }

        /// <summary>
        /// The control of the property panel's cell for the selected record's property.
        /// </summary>
        internal static async Task<T> Cell<T>(ViewGeneratorSketchChimStart host, string name) where T : View
        {
            // The panel shows the selection once the program has dispatched it.
            for (int i = 0; i < 20 && !host.Data.VMmain.PropView.Properties.Any(p => p.Name.ToString() == name); i++)
                await Task.Delay(100);
            var property = host.Data.VMmain.PropView.Properties.Single(p => p.Name.ToString() == name);
            var panel = Page(host).FindByName<ListView>("data");
            var cell = (ViewCell)((DataTemplateSelector)panel.ItemTemplate).SelectTemplate(property, panel).CreateContent();
            cell.BindingContext = property;
            return Control<T>(cell.View);
        }

        private static T Control<T>(View view) where T : View
        {
            return view as T ?? (view as Layout<View>)?.Children.Select(Control<T>).FirstOrDefault(c => c != null);
        }

        /// <summary>
        /// Chooses the menu and taps the points; a record of the type given is added.
        /// </summary>
        internal static async Task Step(ViewGeneratorSketchChimStart host, string menu, Type added, params SCPoint[] taps)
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

        private static async Task<long> Changed(ViewGeneratorSketchChimStart host, long pixels)
        {
            long now = await Pixels(host);
            Assert.True(now > 0);
            Assert.NotEqual(pixels, now);
            return now;
        }

        private static MainPage Page(ViewGeneratorSketchChimStart host) => host.Views.OfType<MainPage>().Single();

        private static SKCanvasView Canvas(ViewGeneratorSketchChimStart host) => Page(host).FindByName<SKCanvasView>("skia");

        /// <summary>
        /// The window shows the page: its canvas at the page's size, each drawn frame noted.
        /// </summary>
        internal static async Task Show(ViewGeneratorSketchChimStart host)
        {
            var canvas = Canvas(host);
            canvas.Layout(new Rectangle(0, 0, Page(host).Size.Width, Page(host).Size.Height));
            canvas.PaintSurface += Painted;
            await Task.Delay(500);
        }

        private static long drawn;

        private static int blue;

        private static void Painted(object sender, SKPaintSurfaceEventArgs e)
        {
            using (var image = e.Surface.Snapshot())
            using (var bitmap = SKBitmap.FromImage(image))
            {
                var pixels = bitmap.Pixels;
                // A frame the program skipped stays empty.
                if (pixels.Any(p => p != SKColors.Empty))
                {
                    drawn = pixels.Where(p => p != SKColors.White).Sum(p => (long)(uint)p);
                    blue = pixels.Count(p => p.Blue > 200 && p.Red < 60 && p.Green < 60);
                }
            }
        }

        /// <summary>
        /// The pixels that the next drawn frame paints.
        /// </summary>
        private static async Task<long> Pixels(ViewGeneratorSketchChimStart host)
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
            var menu = host.Data.VMmain.Templates.OfType<SCBaseMenu>().FirstOrDefault(t => t.Name == name);
            Assert.True(menu != null, name + " is not in " + string.Join(", ", host.Data.VMmain.Templates.OfType<SCBaseMenu>().Select(t => t.Name)));
            Page(host).FindByName<ListView>("templates").SelectedItem = menu;
            await Task.Delay(300);
        }

        /// <summary>
        /// A finger's tap on the canvas where the plan shows the point.
        /// </summary>
        /// <summary>
        /// A tap on the middle of the record as the canvas shows it.
        /// </summary>
        internal static async Task TapOn(ViewGeneratorSketchChimStart host, ISCDrawRecord record)
        {
            var outline = record.GetPath(host.Data.VMmain.ViewAufriss ? ViewType.Aufriss : ViewType.Grundriss, out _);
            var middle = record.GetFinalMatrix().MapPoint((outline.Min(p => p.X) + outline.Max(p => p.X)) / 2, (outline.Min(p => p.Y) + outline.Max(p => p.Y)) / 2);
            var location = new Point(middle.X / Device.Info.ScalingFactor, middle.Y / Device.Info.ScalingFactor);
            await Touch(host, TouchActionType.Pressed, location);
            await Touch(host, TouchActionType.Released, location);
        }

        internal static async Task Tap(ViewGeneratorSketchChimStart host, SCPoint point)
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

        /// <summary>
        /// A finger pressed on one pixel of the canvas, moved to another and lifted there.
        /// </summary>
        private static async Task Drag(ViewGeneratorSketchChimStart host, SKPoint from, SKPoint to)
        {
            await Touch(host, TouchActionType.Pressed, new Point(from.X / Device.Info.ScalingFactor, from.Y / Device.Info.ScalingFactor));
            await Touch(host, TouchActionType.Moved, new Point(to.X / Device.Info.ScalingFactor, to.Y / Device.Info.ScalingFactor));
            await Touch(host, TouchActionType.Released, new Point(to.X / Device.Info.ScalingFactor, to.Y / Device.Info.ScalingFactor));
        }

        private static async Task Touch(ViewGeneratorSketchChimStart host, TouchActionType type, Point location)
        {
            var canvas = Canvas(host);
            canvas.Effects.OfType<TouchEffect>().Single().OnTouchAction(canvas, new TouchActionEventArgs(1, type, location, type != TouchActionType.Released));
            await Task.Delay(200);
        }
    }
}
