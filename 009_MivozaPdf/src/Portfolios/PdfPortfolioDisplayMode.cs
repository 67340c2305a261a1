namespace Mivoza.Pdf.Portfolios
{
    /// <summary>
    /// Defines the display modes of a portfolio.
    /// </summary>
    public enum PdfPortfolioDisplayMode : int
    {
        /// <summary>
        /// default(PdfPortfolioDisplayMode) is Details.
        /// </summary>
        Details = 0,
        Tile = 1,
        Hidden = 2,
    }
}
