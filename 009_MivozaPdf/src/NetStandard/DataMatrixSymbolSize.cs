/*
 * Holds the fixed dimensions and codeword counts of one symbol size and derives region and mapping
 * sizes from them; verticalRegions divides the rows and horizontalRegions the columns.
 */
namespace Mivoza.Pdf.NetStandard
{
    internal class DataMatrixSymbolSize
    {
        private int symbolRows;
        private int symbolColumns;
        private int horizontalRegions;
        private int verticalRegions;
        private int dataCodewords;
        private int errorCodewords;
        private int dataBlockSize;
        private int errorBlockSize;

        /// <summary>
        /// Values are stored as given without checks; a region count of 0 would make RegionRows or
        /// RegionColumns throw on division by zero.
        /// </summary>
        internal DataMatrixSymbolSize(int symbolRows, int symbolColumns, int horizontalRegions, int verticalRegions,
            int dataCodewords, int errorCodewords, int dataBlockSize,int errorBlockSize)
        {
            this.symbolRows = symbolRows;
            this.symbolColumns = symbolColumns;
            this.horizontalRegions = horizontalRegions;
            this.verticalRegions = verticalRegions;
            this.dataCodewords = dataCodewords;
            this.errorCodewords = errorCodewords;
            this.dataBlockSize = dataBlockSize;
            this.errorBlockSize = errorBlockSize;
        }

        internal int SymbolRows
        {
            get { return symbolRows; }
        }

        internal int SymbolColumns
        {
            get { return symbolColumns; }
        }

        /// <summary>
        /// Removes two rows per region before dividing; a 32-row symbol with 2 vertical regions
        /// gives (32 - 4) / 2 = 14 rows per region.
        /// </summary>
        internal int RegionRows
        {
            get { return (symbolRows - 2 * verticalRegions) / verticalRegions; }
        }

        internal int RegionColumns
        {
            get { return (symbolColumns - 2 * horizontalRegions) / horizontalRegions; }
        }

        internal int HorizontalRegions
        {
            get { return horizontalRegions; }
        }

        internal int VerticalRegions
        {
            get { return verticalRegions; }
        }

        /// <summary>
        /// Rows of all regions together without their per-region border rows, e.g. 14 × 2 = 28 in
        /// the 32-row case; MappingColumns does the same for columns.
        /// </summary>
        internal int MappingRows
        {
            get { return (this.RegionRows) * verticalRegions; }
        }

        internal int MappingColumns
        {
            get { return (this.RegionColumns) * horizontalRegions; }
        }
        internal int DataCodewords
        {
            get { return dataCodewords; }
        }
        internal int ErrorCodewords
        {
            get { return errorCodewords; }
        }
        internal int DataBlockSize
        {
            get { return dataBlockSize; }
        }
        internal int ErrorBlockSize
        {
            get { return errorBlockSize; }
        }
    }
}
