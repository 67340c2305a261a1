namespace Mivoza.Pdf.Rendering.RenderingSurfaces
{
    /// <summary>
    /// Pixel layout of a rendering surface.
    /// </summary>
    public enum PdfRenderingSurfaceType
    {
        /// <summary>Three bytes per pixel, R, G, B.</summary>
        RgbByte,
        /// <summary>Four bytes per pixel, R, G, B, A.</summary>
        RgbaByte,
        /// <summary>Four bytes per pixel, A, R, G, B.</summary>
        ArgbByte,
        /// <summary>Three bytes per pixel, B, G, R.</summary>
        BgrByte,
        /// <summary>Four bytes per pixel, B, G, R, A.</summary>
        BgraByte,
        /// <summary>One packed int per pixel, RGBA.</summary>
        RgbaInt,
        /// <summary>One packed int per pixel, ARGB.</summary>
        ArgbInt,
        /// <summary>One packed int per pixel, BGRA.</summary>
        BgraInt,
        /// <summary>One gray byte per pixel.</summary>
        GrayscaleByte,
        /// <summary>One bit per pixel, eight pixels per byte.</summary>
        BlackWhiteByte
    }
}
