namespace Mivoza.Pdf.PdfFunctions
{
    /// <summary>
    /// Defines the interpolation modes of a function.
    /// </summary>
    public enum PdfFunctionInterpolationMode : int
    {
        /// <summary>
        /// Values 1 and 3 leave a gap, so a cast from 2 yields an unnamed mode.
        /// </summary>
        Linear = 1,
        CubicSpline = 3,
    }
}
