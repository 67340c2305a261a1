/*
 * Builds the mapping matrix cell by cell. EncodeMatrix sets the size fields and a fresh cell
 * array, then sweeps diagonals up-right and down-left, placing each codeword's eight bits through
 * Utah or, at set points of the sweep, one corner shape. Module wraps positions that fall off the
 * top or left edge onto the opposite side. EncodeMatrix must run before the private helpers, which
 * read its fields.
 */
namespace Mivoza.Pdf.Graphics
{
    /// <summary>
    /// Places ECC 200 codewords in the mapping matrix (ISO/IEC 16022): each codeword is an L
    /// shaped "utah" of eight modules moved diagonally through the matrix, with the four special
    /// corner shapes. A cell gets 10 * (codeword + 1) + bit (bit 1 the most significant), or 1 for
    /// the fixed dark module of the unused corner, or stays 0 (light).
    /// </summary>
    internal class DataMatrixCodeMatrix
    {
        private int rows;
        private int columns;
        private int[] cells;

        internal DataMatrixCodeMatrix()
        {
        }

        internal int[] EncodeMatrix(int rows, int columns)
        {
            this.rows = rows;
            this.columns = columns;
            cells = new int[rows * columns];

            // Codewords are numbered from 1, so every placed cell is at least 11 and differs from
            // both 0 (unset) and the fixed dark value 1.
            int codeword = 1;
            int row = 4;
            int column = 0;
            do
            {
                // The corner checks run before each pair of sweeps, and each depends on the size:
                // Corner2 is used only when columns is not a multiple of 4, and Corner3 only when
                // columns % 8 is 4.
                if (row == rows && column == 0)
                {
                    Corner1(codeword++);
                }
                if (row == rows - 2 && column == 0 && columns % 4 != 0)
                {
                    Corner2(codeword++);
                }
                if (row == rows - 2 && column == 0 && columns % 8 == 4)
                {
                    Corner3(codeword++);
                }
                if (row == rows + 4 && column == 2 && columns % 8 == 0)
                {
                    Corner4(codeword++);
                }

                // Up and to the right.
                do
                {
                    // A cell already set by a corner or an earlier utah is skipped, so no codeword
                    // overwrites another. Positions outside the matrix are stepped over.
                    if (row < rows && column >= 0 && cells[row * columns + column] == 0)
                    {
                        Utah(row, column, codeword++);
                    }
                    row -= 2;
                    column += 2;
                }
                while (row >= 0 && column < columns);
                // The sweep has gone one step past the edge, and this step moves it onto the start
                // of the next down-left diagonal.
                row += 1;
                column += 3;

                // Down and to the left.
                do
                {
                    if (row >= 0 && column < columns && cells[row * columns + column] == 0)
                    {
                        Utah(row, column, codeword++);
                    }
                    row += 2;
                    column -= 2;
                }
                while (row < rows && column >= 0);
                // Likewise turns the sweep onto the next up-right diagonal. The outer loop ends
                // only once both row and column are past the matrix.
                row += 3;
                column += 1;
            }
            while (row < rows || column < columns);

            // The bottom right corner left over in some sizes is a fixed pattern.
            if (cells[rows * columns - 1] == 0)
            {
                cells[rows * columns - 1] = 1;
                // This is the cell one row up and one column left of the last cell, so the two
                // fixed dark modules sit on a diagonal.
                cells[rows * columns - columns - 2] = 1;
            }
            return cells;
        }

        private void Module(int row, int column, int codeword, int bit)
        {
            // Wrapping from the top also shifts the column by 4 - ((rows + 4) % 8). With 10 rows
            // that is -2, so row -1 becomes row 9, two columns left.
            if (row < 0)
            {
                row += rows;
                column += 4 - ((rows + 4) % 8);
            }
            // This check comes after the row wrap, so a column pushed below 0 by that shift is
            // wrapped too.
            if (column < 0)
            {
                column += columns;
                row += 4 - ((columns + 4) % 8);
            }
            // Bit 1 is the codeword's most significant bit, so codeword 3, bit 5 stores 35.
            cells[row * columns + column] = 10 * codeword + bit;
        }

        private void Utah(int row, int column, int codeword)
        {
            // The eight modules form an L: two in the row two above, three in the row above, and
            // three in the anchor's row, with bit 8 at the anchor.
            Module(row - 2, column - 2, codeword, 1);
            Module(row - 2, column - 1, codeword, 2);
            Module(row - 1, column - 2, codeword, 3);
            Module(row - 1, column - 1, codeword, 4);
            Module(row - 1, column, codeword, 5);
            Module(row, column - 2, codeword, 6);
            Module(row, column - 1, codeword, 7);
            Module(row, column, codeword, 8);
        }

        private void Corner1(int codeword)
        {
            // Bits 1 to 3 sit at the left end of the bottom row and bits 4 to 8 in the top right
            // corner, the two ends the wrap joins.
            Module(rows - 1, 0, codeword, 1);
            Module(rows - 1, 1, codeword, 2);
            Module(rows - 1, 2, codeword, 3);
            Module(0, columns - 2, codeword, 4);
            Module(0, columns - 1, codeword, 5);
            Module(1, columns - 1, codeword, 6);
            Module(2, columns - 1, codeword, 7);
            Module(3, columns - 1, codeword, 8);
        }

        private void Corner2(int codeword)
        {
            Module(rows - 3, 0, codeword, 1);
            Module(rows - 2, 0, codeword, 2);
            Module(rows - 1, 0, codeword, 3);
            Module(0, columns - 4, codeword, 4);
            Module(0, columns - 3, codeword, 5);
            Module(0, columns - 2, codeword, 6);
            Module(0, columns - 1, codeword, 7);
            Module(1, columns - 1, codeword, 8);
        }

        private void Corner3(int codeword)
        {
            Module(rows - 3, 0, codeword, 1);
            Module(rows - 2, 0, codeword, 2);
            Module(rows - 1, 0, codeword, 3);
            Module(0, columns - 2, codeword, 4);
            Module(0, columns - 1, codeword, 5);
            Module(1, columns - 1, codeword, 6);
            Module(2, columns - 1, codeword, 7);
            Module(3, columns - 1, codeword, 8);
        }

        private void Corner4(int codeword)
        {
            Module(rows - 1, 0, codeword, 1);
            Module(rows - 1, columns - 1, codeword, 2);
            Module(0, columns - 3, codeword, 3);
            Module(0, columns - 2, codeword, 4);
            Module(0, columns - 1, codeword, 5);
            Module(1, columns - 3, codeword, 6);
            Module(1, columns - 2, codeword, 7);
            Module(1, columns - 1, codeword, 8);
        }
    }
}
