// Stand-in for SkiaSharp.Views.Forms' SKTouchEventArgs: one touch on an SKCanvasView.
using System;

namespace SkiaSharp.Views.Forms
{
    public class SKTouchEventArgs : EventArgs
    {
        public bool Handled { get; set; }
    }
}
