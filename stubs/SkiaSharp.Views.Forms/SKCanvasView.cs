// Stand-in for SkiaSharp.Views.Forms' SKCanvasView (the package is not served here): a Xamarin.Forms
// view that, when invalidated, paints offscreen on a real SKSurface of its requested size and raises
// PaintSurface with it, so that the drawing code runs and its pixels can be read.
using System;
using SkiaSharp;
using Xamarin.Forms;

namespace SkiaSharp.Views.Forms
{
    public class SKCanvasView : View
    {
        public event EventHandler<SKPaintSurfaceEventArgs> PaintSurface;

        // A headless view is never touched: the program's touches come through its TouchEffect.
        public event EventHandler<SKTouchEventArgs> Touch { add { } remove { } }

        public bool EnableTouchEvents { get; set; }

        private int painting;

        // The view's pixels, kept from paint to paint as a platform view keeps its back buffer: a
        // paint's surface starts on the frame the last paint left (a new size gets new pixels).
        private SKBitmap pixels;

        /// <summary>
        /// Paints once: the size is the laid-out size, else the requested size; a view with no size
        /// paints nothing. A call while a paint is running (from the paint itself or from another
        /// thread) only asks for a paint that has begun, as a platform view's invalidation does,
        /// and paints nothing more.
        /// </summary>
        public void InvalidateSurface()
        {
            int width = (int)(Width > 0 ? Width : WidthRequest);
            int height = (int)(Height > 0 ? Height : HeightRequest);
            if (width <= 0 || height <= 0)
                return;
            if (System.Threading.Interlocked.CompareExchange(ref painting, 1, 0) != 0)
                return;
            try
            {
                var info = new SKImageInfo(width, height);
                if (pixels == null || pixels.Width != width || pixels.Height != height)
                {
                    pixels?.Dispose();
                    pixels = new SKBitmap(info);
                }
                using (var surface = SKSurface.Create(info, pixels.GetPixels(), pixels.RowBytes))
                {
                    OnPaintSurface(new SKPaintSurfaceEventArgs(surface, info));
                }
            }
            finally
            {
                System.Threading.Volatile.Write(ref painting, 0);
            }
        }

        protected virtual void OnPaintSurface(SKPaintSurfaceEventArgs e)
        {
            PaintSurface?.Invoke(this, e);
        }
    }
}
