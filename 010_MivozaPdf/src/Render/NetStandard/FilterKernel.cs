namespace Mivoza.Pdf.Render.NetStandard
{
    /// <summary>
    /// Weight of a resampling filter at a distance from the sample.
    /// </summary>
    internal delegate double FilterKernel(double distance);
}
