/*
 * Skia-based image helper for Xamarin.Forms: it turns SCImage objects and file names into SKImage
 * or SKBitmap results, optionally resized, and holds a platform adapter set from outside.
 */
using System.IO;
using Xamarin.Forms;
using SketchChim.SCDrawables.Images;
using Newtonsoft.Json;
using SketchChim.SCViewData;
using SkiaSharp;
using BraneRa;

namespace SketchChim.FileSync
{
    public class XamarinImageHelper : BaseFileHelper
    {
        protected ISCPlatformAdapter skia;

        /// <summary>
        /// Target size is multiplied by the device scaling factor, so 100 x 50 at factor 2 draws
        /// onto a 200 x 100 premultiplied surface. The source is stretched to fill it with
        /// antialiasing and low filter quality, and a snapshot is returned.
        /// </summary>
        protected override SKImage Resize(SKImage srcImg, int resizedWidth, int resizedHeight)
        {
            int width = (int)(resizedWidth * Device.Info.ScalingFactor);
            int height = (int)(resizedHeight * Device.Info.ScalingFactor);
            var surface = SKSurface.Create(new SKImageInfo(width, height, SKImageInfo.PlatformColorType, SKAlphaType.Premul));

            var paint = new SKPaint
            {
                IsAntialias = true,
                FilterQuality = SKFilterQuality.Low
            };
            surface.Canvas.DrawImage(srcImg, new SKRectI(0, 0, width, height), paint);
            surface.Canvas.Flush();
            return surface.Snapshot();
        }

        /// <summary>
        /// Resizes with Lanczos3 only when both width and height are given; otherwise the bitmap
        /// keeps its own size.
        /// </summary>
        public override SKBitmap GetBitmap(string file, int? width, int? height)
        {
            var impl = new SCStaticViewImage(file);
            if (width == null || height == null)
            {
                return impl.Bitmap;
            }
            else
            {
                var info = new SKImageInfo((int)width, (int)height);
                return impl.Bitmap.Resize(info, SKBitmapResizeMethod.Lanczos3);
            }
        }



        /// <summary>
        /// Returns an SKImage typed as object. Resizing goes through Resize, so the given size gets
        /// multiplied by the device scaling factor.
        /// </summary>
        public override object GetImage(SCImage image, int? width = null, int? height = null)
        {
            SKImage ret = SKImage.FromBitmap(image.GetBitmap());
            if (width != null && height != null)
            {
                ret = Resize(ret, (int)width, (int)height);
            }
            ret.Encode();
            return ret;
        }

        /// <summary>
        /// Each call builds a new helper, so an adapter set on one instance is not seen by another.
        /// </summary>
        public static XamarinImageHelper GetInstance()
        {
            return new XamarinImageHelper();
        }

        public ISCPlatformAdapter GetSkia()
        {
            return skia;
        }

        public void SetSkia(ISCPlatformAdapter skia)
        {
            this.skia = skia;
        }
    }
}
