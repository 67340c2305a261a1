namespace Mivoza.Pdf.Spatial
{
    /// <summary>
    /// Defines the types of point data.
    /// </summary>
    public enum PdfPointDataType : int
    {
        /// <summary>
        /// default(PdfPointDataType) is Latitude.
        /// </summary>
        Latitude = 0,
        Longitude = 1,
        Altitude = 2,
    }
}
