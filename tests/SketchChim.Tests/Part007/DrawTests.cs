/*
 * Checks drawing and transformations of the shared SketchApp. A chimney group painted on the app's
 * canvas must move its pixels with its translation, and a reverse transformation is merged into a
 * standard one. A view without a zoom is given a window factor, and a property canvas is painted
 * past a property without appearances. Bounding boxes are measured through the canvas matrix. The
 * tests load group 815 through SketchApp.Instance. Where they change shared static state (the
 * canvas matrix, the counters, the bounding-box resetter, the view model's record), finally blocks
 * put it back. Tests in the SketchApp collection run one after another.
 */
using MhEntityFramework;
using System.Linq;
using SketchChim.Records;
using SketchChim.SCDrawables;
using SketchChim.SCEngine;
using SketchChim.SCViewData;
using SketchChim.SCViewModel;
using SkiaSharp;
using SketchChim.SCProperties;
using SketchChim.SCProperties.Appearances;
using SketchChim.Transformations;
using Xunit;

namespace SketchChim.Tests.Part007
{
    /// <summary>
    /// Job: records paint their drawables on the canvas (the SKCanvasView stand-in's surface),
    /// and moving a record through its transformation moves the pixels.
    /// </summary>
    [Collection("SketchApp")]
    public class DrawTests
    {
        [Fact]
        public void AChimneyGroupPaintsWhereItStandsAndMovesWithItsTranslation()
        {
            var app = SketchApp.Instance;
            var group = app.LoadGroup(815);
            // Shows the group in the floor plan at a default Zoom, then moves it by 100, 100.
            group.ViewChanged(ViewType.Grundriss, new Zoom());
            group.AddToLokalTranslation(new SCPoint(100, 100), ViewType.Grundriss);

            int painted = 0, left = -1;
            // The asserts right after InvalidateSurface rely on Paint having already run during
            // that call.
            app.Canvas.PaintSurface += Paint;
            app.Canvas.InvalidateSurface();
            Assert.True(painted > 0);
            int leftBefore = left;
            group.AddToLokalTranslation(new SCPoint(200, 0), ViewType.Grundriss);
            app.Canvas.InvalidateSurface();
            app.Canvas.PaintSurface -= Paint;
            // Moving 200 to the right must shift the leftmost painted column by exactly 200, for
            // example from 120 to 320.
            Assert.Equal(leftBefore + 200, left);

            // Paints the record on a white surface and notes its pixels and leftmost column.
            void Paint(object sender, SkiaSharp.Views.Forms.SKPaintSurfaceEventArgs e)
            {
                e.Surface.Canvas.Clear(SKColors.White);
                group.Draw(e.Surface.Canvas);
                using (var image = e.Surface.Snapshot())
                using (var bitmap = SKBitmap.FromImage(image))
                {
                    painted = bitmap.Pixels.Count(p => p != SKColors.White);
                    // Scans columns from the left for the first one with any non-white pixel.
                    // First throws if nothing was painted.
                    left = Enumerable.Range(0, bitmap.Width).First(x => Enumerable.Range(0, bitmap.Height).Any(y => bitmap.GetPixel(x, y) != SKColors.White));
                }
            }
        }

        [Fact]
        public void AReverseTransformationMergedIntoAStandardOneTakesItsValuesOff()
        {
            var own = new SCTransRotScale(new SCTranslation(10, 4, true));
            // The own translation is (10, 4). Merging the reverse (3, 1) subtracts it: 10 − 3 = 7
            // and 4 − 1 = 3.
            own.SetTransformation(new SCTransRotScale(new SCTransRotScale(new SCTranslation(3, 1)), TRANSFORMATIONORDER.REVERSE), StaticPropInfo.DUMMY_GEBAEUDE);
            Assert.Equal(new float[] { 7, 3 }, new[] { own.Trans.X, own.Trans.Y });
        }

        [Fact]
        public void AViewWithoutZoomTakesAWindowFactor()
        {
            // The parameterless constructor (as for JSON) leaves the zoom null.
            var view = new SCGrundrissViewData();
            // With no zoom, setting 2 has no effect and the factor reads 1.
            view.WindowFactor = 2;
            Assert.Equal(1, view.WindowFactor);
        }

        [Fact]
        public void APropertyCanvasPaintsToTheEndPastAPropertyWithoutAppearances()
        {
            var app = SketchApp.Instance;
            var group = app.LoadGroup(815);
            // Adds a property with no appearance at index 0 of the group, so the canvas paint
            // below comes after it.
            Assert.True(group.AddProperty(new SCPropertyDescriptor(SketchDataObjekt.Dbrh.scpc, group.GetPropInfoType(), "Ohne", appearance: null), true, 0));
            var canvasProperty = new SCProperty { Name = new SCName("Skizze"), Appearances = new System.Collections.ObjectModel.ObservableCollection<Appearance> { new SCAPropertyCanvas(AppearanceEnum.ON_PROPERTYVIEW, new SCSize(100, 100)) } };
            var vm = app.Data.VMmain;
            // The view model paints for the record set in PdfRecord. The finally block clears it
            // again for the other tests.
            vm.PdfRecord = group;
            try
            {
                using (var surface = SKSurface.Create(new SKImageInfo(100, 100)))
                {
                    vm.OnPropertySkiaPaint(canvasProperty, surface, 100, 100, 1);
                    // The paint reached its Restore: of its two saves only the first is open.
                    Assert.Equal(2, surface.Canvas.SaveCount);
                }
            }
            finally
            {
                vm.PdfRecord = null;
            }
        }

        [Fact]
        public void BoundingBoxesAreInTheCoordinatesOfTheCanvasMatrix()
        {
            var group = SketchApp.Instance.LoadGroup(815);
            var dbrh = SketchDataObjekt.Dbrh;
            group.ViewChanged(ViewType.Grundriss, new Zoom());
            group.AddToLokalTranslation(new SCPoint(100, 100), ViewType.Grundriss);
            using (var surface = SKSurface.Create(new SKImageInfo(800, 600)))
                group.Draw(surface.Canvas);
            var plan = dbrh.Views.OfType<SCGrundrissViewData>().First();
            var canvasMatrix = VMSkiaBase.CanvasMatrix();
            try
            {
                // The resetter stays set for both passes. The finally block resets it along with
                // the matrix and the counters.
                VMMain.BoundingBoxResetter.Set();
                // With the identity matrix, the box equals the drawn position.
                Calculate(SKMatrix.Identity);
                // The group's 50 x 50 drawn at (100, 100), from the first pass on.
                Assert.Equal(new float[] { 100, 100, 150, 150 }, Box());
                // A canvas matrix that doubles halves the box: text drawn with it on the box
                // lands on the group.
                Calculate(SKMatrix.CreateScale(2, 2));
                // Scale 2 maps the drawn box back through the inverse: 100 / 2 = 50 and 150 / 2 =
                // 75.
                Assert.Equal(new float[] { 50, 50, 75, 75 }, Box());
            }
            finally
            {
                VMSkiaBase.SetCanvasMatrix(canvasMatrix);
                VMMain.BoundingBoxResetter.Reset();
                SCBaseViewData.BoundingBoxCounter = SCBaseViewData.PaintCounter = 0;
            }

            // One pass, with a paint after the last.
            void Calculate(SKMatrix matrix)
            {
                VMSkiaBase.SetCanvasMatrix(matrix);
                // Setting both counters before each pass makes the second Calculate start from the
                // same state as the first.
                SCBaseViewData.BoundingBoxCounter = 0;
                SCBaseViewData.PaintCounter = 1;
                plan.CalculateBoundingBoxes();
            }

            float[] Box() => new[] { group.BoundingBox.Left, group.BoundingBox.Top, group.BoundingBox.Right, group.BoundingBox.Bottom };
        }
    }
}
