/*
 * Plain serializable rectangle given by its four edges, with a Size view derived from those edges.
 */
using Newtonsoft.Json;
using SkiaSharp;
using System;

namespace SketchChim.SCDrawables.Rectangle
{
    public class Rectangle
    {
        [JsonConstructor]
        public Rectangle() { }

        public float Left { get; set; }
        public float Top { get; set; }
        public float Right { get; set; }
        public float Bottom { get; set; }
        /// <summary>
        /// Width and height are absolute differences, so Left 10 and Right 4 still give width 6;
        /// setting Size keeps Left and Top and moves only Right and Bottom, so width 6 then makes
        /// Right 16.
        /// </summary>
        public SKSize Size { get => new SKSize(Math.Abs(Right - Left), Math.Abs(Top - Bottom)); set { Right = Left + value.Width; Bottom = Top + value.Height; } }
        public Rectangle(float left, float top, float right, float bottom)
        {
            Left = left;
            Top = top;
            Bottom = bottom;
            Right = right;
        }
    }
}
