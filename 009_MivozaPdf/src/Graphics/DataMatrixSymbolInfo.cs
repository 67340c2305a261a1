namespace Mivoza.Pdf.Graphics
{
    /// <summary>
    /// One ECC 200 Data Matrix symbol size: its modules, its data regions, its data and error
    /// correction codewords and how they are split into interleaved blocks.
    /// </summary>
    internal class DataMatrixSymbolInfo
    {
        /// <summary>
        /// Makes a size entry; the region size is what is left of the symbol after the one module
        /// finder and clock border around each region.
        /// </summary>
        internal DataMatrixSymbolInfo(int symbolHeight, int symbolWidth, int horizontalRegions, int verticalRegions, int dataCodewords, int errorCodewords, int interleavedBlocks, int blockDataCodewords)
        {
            SymbolHeight = symbolHeight;
            SymbolWidth = symbolWidth;
            HorizontalRegions = horizontalRegions;
            VerticalRegions = verticalRegions;
            DataCodewords = dataCodewords;
            ErrorCodewords = errorCodewords;
            InterleavedBlocks = interleavedBlocks;
            BlockDataCodewords = blockDataCodewords;
        }

        internal int SymbolHeight { get; private set; }

        internal int SymbolWidth { get; private set; }

        /// <summary>
        /// Data regions side by side.
        /// </summary>
        internal int HorizontalRegions { get; private set; }

        /// <summary>
        /// Data regions one above the other.
        /// </summary>
        internal int VerticalRegions { get; private set; }

        internal int DataCodewords { get; private set; }

        internal int ErrorCodewords { get; private set; }

        internal int InterleavedBlocks { get; private set; }

        /// <summary>
        /// Data codewords in each interleaved block.
        /// </summary>
        internal int BlockDataCodewords { get; private set; }

        /// <summary>
        /// Data modules across one region.
        /// </summary>
        internal int RegionWidth
        {
            get { return SymbolWidth / HorizontalRegions - 2; }
        }

        /// <summary>
        /// Data modules down one region.
        /// </summary>
        internal int RegionHeight
        {
            get { return SymbolHeight / VerticalRegions - 2; }
        }

        /// <summary>
        /// Rows of the mapping matrix (all regions without their borders).
        /// </summary>
        internal int MappingRows
        {
            get { return RegionHeight * VerticalRegions; }
        }

        /// <summary>
        /// Columns of the mapping matrix.
        /// </summary>
        internal int MappingColumns
        {
            get { return RegionWidth * HorizontalRegions; }
        }
    }
}
