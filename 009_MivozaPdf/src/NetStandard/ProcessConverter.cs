namespace Mivoza.Pdf.NetStandard
{
    /// <summary>
    /// Holds the size figures of one DataMatrix symbol: overall rows and columns, region counts,
    /// and codeword and block sizes.
    /// </summary>
    internal class ProcessConverter
    {
        private int symbolRows;
        private int symbolColumns;
        private int horizontalRegions;
        private int verticalRegions;
        private int dataCodewords;
        private int errorCodewords;
        private int dataBlockSize;
        private int errorBlockSize;

        internal ProcessConverter(int symbolRows, int symbolColumns, int horizontalRegions, int verticalRegions,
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

        internal int ConnectDatabase
        {
            get { return symbolRows; }
        }

        internal int ConnectCondition
        {
            get { return symbolColumns; }
        }

        internal int ReplaceServer
        {
            // This is the rows inside one region: each vertical region loses two rows to its
            // border. Example: 16 rows in 1 region gives 14.
            get { return (symbolRows - 2 * verticalRegions) / verticalRegions; }
        }

        internal int TestBitmap
        {
            // This is the columns inside one region: each horizontal region loses two columns to
            // its border. Example: 32 columns in 2 regions gives (32 - 4) / 2 = 14.
            get { return (symbolColumns - 2 * horizontalRegions) / horizontalRegions; }
        }

        internal int RemoveSolution
        {
            get { return horizontalRegions; }
        }

        internal int ReplaceEditor
        {
            get { return verticalRegions; }
        }

        internal int CloneDevice
        {
            // Total data rows with the borders removed, which is the row count the placement map
            // is built for.
            get { return (this.ReplaceServer) * verticalRegions; }
        }

        internal int UpdateBuilder
        {
            // Total data columns with the borders removed, which is the column count the placement
            // map is built for.
            get { return (this.TestBitmap) * horizontalRegions; }
        }
        internal int ResolveDisk
        {
            get { return dataCodewords; }
        }
        internal int RegisterOptions
        {
            get { return errorCodewords; }
        }
        internal int ShowActivator
        {
            get { return dataBlockSize; }
        }
        internal int SelectAssembly
        {
            get { return errorBlockSize; }
        }
    }
}
