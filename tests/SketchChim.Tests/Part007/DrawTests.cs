using MhEntityFramework;
using System.Linq;
using SketchChim.Records;
using SketchChim.SCDrawables;
using SketchChim.SCEngine;
using SketchChim.SCViewData;
using SketchChim.SCViewModel;
using SkiaSharp;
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
            var dbrh = SketchDataObjekt.Dbrh;
            dbrh.SetPreparedObjekt(new SimpleSCObjekt { Nummer = "100001" });
            dbrh.SetMainHolder();
            // Only the record built between push and pop loads from the database.
            dbrh.PushLoadType(DataBaseRecordHolder.LoadingType.FROMDB);
            var group = new SCRauchfangGruppeRecord(815);
            dbrh.PopLoadType();
            group.InitRecord();
            group.ViewChanged(ViewType.Grundriss, new Zoom());
            // Moved in from the origin so its leftmost painted column lies inside the surface.
            group.AddToLokalTranslation(new SCPoint(100, 100), ViewType.Grundriss);

            int painted = 0, left = -1;
            app.Canvas.PaintSurface += Paint;
            // The test expects Paint to run during this call, since painted is checked right
            // after.
            app.Canvas.InvalidateSurface();
            Assert.True(painted > 0);
            int leftBefore = left;
            group.AddToLokalTranslation(new SCPoint(200, 0), ViewType.Grundriss);
            app.Canvas.InvalidateSurface();
            // Unsubscribed so later tests on the shared app never run this handler.
            app.Canvas.PaintSurface -= Paint;
            // With a default zoom, 200 units of translation move the pixels 200 columns right.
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
                    // First throws on an all-white surface, so this relies on the record having
                    // painted something.
                    left = Enumerable.Range(0, bitmap.Width).First(x => Enumerable.Range(0, bitmap.Height).Any(y => bitmap.GetPixel(x, y) != SKColors.White));
                }
            }
        }
    }
}
