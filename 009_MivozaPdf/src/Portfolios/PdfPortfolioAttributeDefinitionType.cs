namespace Mivoza.Pdf.Portfolios
{
    /// <summary>
    /// Defines the types of a portfolio attribute definition.
    /// </summary>
    public enum PdfPortfolioAttributeDefinitionType : int
    {
        /// <summary>
        /// Both negative values fall outside the stored types, which start at String = 0.
        /// </summary>
        NoType = -2,
        Unknown = -1,
        String = 0,
        Date = 1,
        Number = 2,
        FileName = 3,
        Description = 4,
        ModDate = 5,
        CreationDate = 6,
        Size = 7,
    }
}
