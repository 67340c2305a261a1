// Stand-in for SkiaSharp.Views.Forms' SKTouchEventArgs: one touch on an SKCanvasView.
using System;
using SkiaSharp;

namespace SkiaSharp.Views.Forms
{
    public class SKTouchEventArgs : EventArgs
    {
        public SKTouchEventArgs(long id, SKPoint location)
        {
            Id = id;
            Location = location;
        }

        public long Id { get; }

        public SKPoint Location { get; }

        public bool Handled { get; set; }
    }
}
