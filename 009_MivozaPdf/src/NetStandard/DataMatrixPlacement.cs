/*
 * Maps codeword bits onto a Data Matrix grid. Place sweeps the grid in diagonal zig-zags and gives
 * each free anchor cell to PlaceCodeword, which sets eight modules in a fixed shape through
 * PlaceModule; four corner routines cover positions the sweep cannot reach. The shared rows,
 * columns and modules fields are set only by Place, so the other methods depend on it running
 * first. The result is a row-major array where each cell holds 10 × codeword number + bit number
 * (1 to 8), with 0 for a cell no codeword took.
 */
namespace Mivoza.Pdf.NetStandard
{
    internal class DataMatrixPlacement
    {
        private int rows;

        private int columns;

        private int[] modules;

        internal DataMatrixPlacement()
        {
        }

        /// <summary>
        /// Wraps positions that fall off the top or left edge to the opposite side and shifts the
        /// other coordinate by 4 - (size + 4) % 8; with 10 rows, row -1 becomes row 9 and its
        /// column moves by -2.
        /// </summary>
        private void PlaceModule(int row, int column, int codeword, int bit)
        {
            if (row < 0)
            {
                row += this.rows;
                column += 4 - (this.rows + 4) % 8;
            }
            if (column < 0)
            {
                column += this.columns;
                row += 4 - (this.columns + 4) % 8;
            }
            this.modules[row * this.columns + column] = 10 * codeword + bit;  
        }

        /// <summary>
        /// Sets the eight bits of one codeword in a block whose lower-right cell (row, column) gets
        /// bit 8 and whose cell two up and two left gets bit 1.
        /// </summary>
        private void PlaceCodeword(int row, int column, int codeword)
        {
            PlaceModule(row - 2, column - 2, codeword, 1);
            PlaceModule(row - 2, column - 1, codeword, 2);
            PlaceModule(row - 1, column - 2, codeword, 3);
            PlaceModule(row - 1, column - 1, codeword, 4);
            PlaceModule(row - 1, column, codeword, 5);
            PlaceModule(row, column - 2, codeword, 6);
            PlaceModule(row, column - 1, codeword, 7);
            PlaceModule(row, column, codeword, 8);
        }

        private void PlaceCornerA(int codeword)
        {
            PlaceModule(this.rows - 1, 0, codeword, 1);
            PlaceModule(this.rows - 1, 1, codeword, 2);
            PlaceModule(this.rows - 1, 2, codeword, 3);
            PlaceModule(0, columns - 2, codeword, 4);
            PlaceModule(0, columns - 1, codeword, 5);
            PlaceModule(1, columns - 1, codeword, 6);
            PlaceModule(2, columns - 1, codeword, 7);
            PlaceModule(3, columns - 1, codeword, 8);
        }

        private void PlaceCornerB(int codeword)
        {
            PlaceModule(this.rows - 3, 0, codeword, 1);
            PlaceModule(this.rows - 2, 0, codeword, 2);
            PlaceModule(this.rows - 1, 0, codeword, 3);
            PlaceModule(0, columns - 4, codeword, 4);
            PlaceModule(0, columns - 3, codeword, 5);
            PlaceModule(0, columns - 2, codeword, 6);
            PlaceModule(0, columns - 1, codeword, 7);
            PlaceModule(1, columns - 1, codeword, 8);
        }

        private void PlaceCornerC(int codeword)
        {
            PlaceModule(this.rows - 3, 0, codeword, 1);
            PlaceModule(this.rows - 2, 0, codeword, 2);
            PlaceModule(this.rows - 1, 0, codeword, 3);
            PlaceModule(0, columns - 2, codeword, 4);
            PlaceModule(0, columns - 1, codeword, 5);
            PlaceModule(1, columns - 1, codeword, 6);
            PlaceModule(2, columns - 1, codeword, 7);
            PlaceModule(3, columns - 1, codeword, 8);
        }

        private void PlaceCornerD(int codeword)
        {
            PlaceModule(this.rows - 1, 0, codeword, 1);
            PlaceModule(this.rows - 1, columns - 1, codeword, 2);
            PlaceModule(0, columns - 3, codeword, 3);
            PlaceModule(0, columns - 2, codeword, 4);
            PlaceModule(0, columns - 1, codeword, 5);
            PlaceModule(1, columns - 3, codeword, 6);
            PlaceModule(1, columns - 2, codeword, 7);
            PlaceModule(1, columns - 1, codeword, 8);
        }

        internal int[] Place(int rows, int columns)
        {
            this.rows = rows;
            this.columns = columns;
            modules = new int[rows * columns];
            int row = 0;
            int column;
            for (; row < rows; row++)
            {
                column = 0;
                    for (; column < columns; column++)
                    this.modules[row * columns + column] = 0;
            }
            // Codeword numbers start at 1 so that a cell value of 0 can mean a free cell, which
            // the sweep tests before placing.
            int codeword = 1;
            row = 4;
            column = 0;
            do
            {
                // Each corner routine runs only at one sweep position and for certain column
                // counts; B needs columns not a multiple of 4 and C needs columns % 8 == 4, so at
                // most one of those two runs.
                if (row == rows && column == 0)
                {
                    PlaceCornerA(codeword++);
                }
                if (row == rows - 2 && column == 0 && columns % 4 != 0)
                {                   
                    PlaceCornerB(codeword++);
                }
                if (row == rows - 2 && column == 0 && columns % 8 == 4)
                {
                    PlaceCornerC(codeword++);
                }
                if (row == rows + 4 && column == 2 && columns % 8 == 0)
                {
                    PlaceCornerD(codeword++);
                }
                // Steps up-right two cells at a time and fills only cells inside the grid that are
                // still 0, then moves to the next diagonal and runs back down-left the same way.
                do
                {
                    if (row < rows && column >= 0 && this.modules[row * columns + column] == 0)
                    { PlaceCodeword(row, column, codeword++); }
                    row -= 2;
                    column += 2;
                }
                while (row >= 0 && column < columns);
                row++;
                column += 3;
                do
                {
                    if (row >= 0 && column < columns && modules[row * columns + column] == 0)
                    { PlaceCodeword(row, column, codeword++); }
                    row += 2;
                    column -= 2;
                }
                while (row < rows && column >= 0);
                row += 3;
                column++;
            }
            while (row < rows || column < columns);

            // If the sweep left the bottom-right cell free, it and the cell one row up and one
            // column left get 1, a value no codeword entry can equal, since those are at least 11.
            if (this.modules[rows * columns - 1] == 0)
            {
                this.modules[rows * columns - 1] = 1;
                this.modules[rows * columns - columns - 2] = 1;
            }

            return modules;
        }
    }
}
