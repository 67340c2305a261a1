// Stand-in for SkiaSharp.Extended.Svg's SKSvg (the package is not served here): loads an SVG
// document into an SKPicture by handing it on to the served Svg.Skia.
using System.IO;
using SkiaSharp;

namespace SkiaSharp.Extended.Svg
{
    public class SKSvg
    {
        public SKPicture Picture { get; private set; }

        public SKPicture Load(Stream stream)
        {
            var svg = new global::Svg.Skia.SKSvg();
            Picture = svg.Load(stream);
            return Picture;
        }
    }
}
