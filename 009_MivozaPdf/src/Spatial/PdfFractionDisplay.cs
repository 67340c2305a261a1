namespace Mivoza.Pdf.Spatial
{
    /// <summary>
    /// Defines how fractional values are displayed.
    /// </summary>
    public enum PdfFractionDisplay : int
    {
        /// <summary>
        /// default(PdfFractionDisplay) is Decimal.
        /// </summary>
        Decimal = 0,
        Fraction = 1,
        Round = 2,
        Truncate = 3,
    }
}
