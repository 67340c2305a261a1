/*
 * Lays out a multi-column table in a flow document and splits it across areas when it does not
 * fit. BeginLayout copies the public rows into a working list, seeds the row heights and marks
 * spanned cells in a flag grid with one entry per row and column. Each LayoutNext call then
 * computes column widths and row heights, takes rows until the height runs out, may split an
 * overflowing row and the spans that cross the break, and records the row range of the part, which
 * DrawLaidOutPart then draws. Split and GetContentHeight run the same sequence to build two
 * separate tables or to measure the whole table. Header rows live in a second table that shares
 * the column array, is laid out again before every part and is drawn above it.
 */
using System;
using System.Collections.Generic;
using Mivoza.Pdf.Core.Exceptions;
using Mivoza.Pdf.Graphics;


namespace Mivoza.Pdf.FlowDocument
{
    /// <summary>
    /// Represents a table that can be used in a flow document.
    /// </summary>
    public class PdfFlowTableContent : PdfFlowContent
    {
        /// <summary>
        /// Shared by reference with the header table and with the tables created by Split, so a
        /// change to a column's Width reaches all of them.
        /// </summary>
        private PdfFlowTableColumn[] columns;
        /// <summary>
        /// Working row list for the current layout, rebuilt from rows by BeginLayout; row splits
        /// replace and insert entries here, so the public Rows list keeps its entries.
        /// </summary>
        private PdfFlowTableRowCollection renderingRows;
        /// <summary>
        /// Absolute width of each column, filled by ComputeColumnWidths and indexed like columns.
        /// </summary>
        private double[] columnWidths;
        /// <summary>
        /// Height of each entry of renderingRows, indexed the same way; InsertRowHeight keeps the
        /// two aligned when a row is split.
        /// </summary>
        private double[] rowHeights;
        /// <summary>
        /// One byte per row and column: 0 for a position holding its own cell, 1 for a position
        /// covered by a span, 2 for the top-left position of a span. GetCell uses these flags to
        /// map a column to an index in the row's cell list.
        /// </summary>
        private List<byte[]> cellFlags;
        /// <summary>
        /// Registered spans, keyed by the cell that starts them; SpanCellInfo is a class, so an
        /// edit through a looked-up entry changes the stored one.
        /// </summary>
        private Dictionary<PdfFlowTableCell, SpanCellInfo> spanCells;
        /// <summary>
        /// Holds the header rows; it is null only inside a header table, which keeps construction
        /// from recursing.
        /// </summary>
        private PdfFlowTableContent headerTable;
        private PdfFlowTableRowCollection rows;
        private double minRowHeight;
        /// <summary>
        /// Template cloned by CreateCell; it starts as a string cell with inner margins of 1, and
        /// CreateCell throws when it is set to null.
        /// </summary>
        private PdfFlowTableCell defaultCell;
        /// <summary>
        /// Copied to the header table by BeginLayout and to both tables built by Split.
        /// </summary>
        private PdfPen border;
        /// <summary>
        /// Number of parts laid out since BeginLayout; a nonzero value marks the current part as a
        /// continuation, which drops the top margins and turns an unfittable first row into an
        /// error.
        /// </summary>
        private int partCount;
        /// <summary>
        /// Counts consecutive LayoutNext calls that placed nothing; any successful part resets it
        /// to zero.
        /// </summary>
        private int failedLayoutCount;
        /// <summary>
        /// firstRowIndex and lastRowIndex bound the renderingRows range of the current part; a
        /// lastRowIndex of -1 before the first part makes the next part start at row 0.
        /// </summary>
        private int firstRowIndex;
        private int lastRowIndex;

        /// <summary>
        /// Initializes a new instance of the PdfFlowTableContent class.
        /// </summary>
        protected PdfFlowTableContent()
        {
            // Every other constructor chains to this one, so each instance starts with an empty
            // row collection, an empty span map and a string default cell with margins of 1.
            this.rows = new PdfFlowTableRowCollection(this);
            this.spanCells = new Dictionary<PdfFlowTableCell, SpanCellInfo>();

            this.defaultCell = new PdfFlowTableStringCell();
            this.defaultCell.InnerMargins = new PdfFlowContentMargins(1);

            this.partCount = 0;
            this.failedLayoutCount = 0;
        }

        /// <summary>
        /// Initializes a new instance of the PdfFlowTableContent class.
        /// </summary>
        /// <param name="columnCount">The number of table columns.</param>
        public PdfFlowTableContent(int columnCount)
            : this()
        {
            // A zero or negative count is rejected before any column is created.
            if (columnCount <= 0)
            {
                throw new ArgumentOutOfRangeException("columnCount");
            }

            this.columns = new PdfFlowTableColumn[columnCount];
            for (int i = 0; i < columnCount; i++)
            {
                columns[i] = new PdfFlowTableColumn();
                // The columns split the table evenly as percentages: with 4 columns each gets 25,
                // which ComputeColumnWidths later turns into a quarter of the available width.
                columns[i].Width = 100.0 / columnCount;
                columns[i].WidthIsRelativeToTable = true;
            }

            this.columnWidths = new double[columnCount];
            // Passing true builds the header table without a header of its own; it receives the
            // same column array.
            this.headerTable = new PdfFlowTableContent(this.columns, true);
        }

        /// <summary>
        /// Initializes a new instance of the PdfFlowTableContent class.
        /// </summary>
        /// <param name="columns">The array that defines the table columns.</param>
        public PdfFlowTableContent(PdfFlowTableColumn[] columns)
            : this(columns, false)
        {
        }

        /// <summary>
        /// Passing true for headerTable marks the instance as a header table, so it builds no
        /// header table of its own; otherwise each new table would create another without end.
        /// </summary>
        private PdfFlowTableContent(PdfFlowTableColumn[] columns, bool headerTable)
            : this()
        {
            if (columns == null)
            {
                throw new ArgumentNullException("columns");
            }
            if (columns.Length == 0)
            {
                throw new ArgumentOutOfRangeException("columns.Length");
            }

            // Each entry is checked because layout reads every column's Width and
            // WidthIsRelativeToTable without null checks.
            for (int i = 0; i < columns.Length; i++)
            {
                if (columns[i] == null)
                {
                    throw new ArgumentNullException("columns[" + i + "]");
                }
            }

            // The caller's array is stored as is, so later edits to it affect layout.
            this.columns = columns;
            this.columnWidths = new double[columns.Length];

            //create header table only if we are not creating header table itself
            if (headerTable == false)
            {
                this.headerTable = new PdfFlowTableContent(columns, true);
            }
        }

        /// <summary>
        /// Gets the table columns array.
        /// </summary>
        public PdfFlowTableColumn[] Columns
        {
            get
            {
                return this.columns;
            }
            // columnWidths keeps its length when the array is replaced, and layout indexes it by
            // column, so a replacement needs the same length.
            internal set
            {
                this.columns = value;
            }
        }

        /// <summary>
        /// Holds the widths from the most recent ComputeColumnWidths call.
        /// </summary>
        internal double[] ColumnWidths
        {
            get
            {
                return this.columnWidths;
            }
        }

        /// <summary>
        /// Gets the table header rows.
        /// </summary>
        public PdfFlowTableRowCollection HeaderRows
        {
            get
            {
                // Header rows belong to the separate header table, which lays them out and draws
                // them before each part.
                return this.headerTable.Rows;
            }
        }

        /// <summary>
        /// Gets the table rows.
        /// </summary>
        public PdfFlowTableRowCollection Rows
        {
            get
            {
                return this.rows;
            }
        }

        /// <summary>
        /// Gets or sets the minimum table row height.
        /// </summary>
        public double MinRowHeight
        {
            get { return this.minRowHeight; }
            set
            {
                // Negative heights are rejected; zero is allowed.
                if (value < 0)
                {
                    throw new ArgumentOutOfRangeException("MinRowHeight");
                }

                this.minRowHeight = value;
            }
        }

        /// <summary>
        /// Gets or sets the default table cell.
        /// </summary>
        public PdfFlowTableCell DefaultCell
        {
            get { return this.defaultCell; }
            set { this.defaultCell = value; }
        }

        /// <summary>
        /// Gets or sets the border of the table.
        /// </summary>
        public PdfPen Border
        {
            get { return this.border; }
            set { this.border = value; }
        }

        /// <summary>
        /// Creates a cell based on the DefaultCell of the table. If DefaultCell has the type that can be evaluated to a visual content, that content can be specified in cellContent.
        /// </summary>
        /// <param name="cellContent">The visual content of the table cell.</param>
        /// <returns>Instance of the PdfFlowTableCell class.</returns>
        public PdfFlowTableCell CreateCell(object cellContent)
        {
            // The default cell is cloned by its runtime type. String cells copy each style
            // property and take cellContent.ToString() when content is given. Image and form cells
            // use copy constructors and replace the content only when cellContent has the matching
            // type, otherwise keeping the default's content.
            if (this.defaultCell == null)
            {
                throw new NullReferenceException("A new cell cannot be created when DefaultCell is null.");
            }

            PdfFlowTableCell result = null;

            PdfFlowTableStringCell stringCell = this.defaultCell as PdfFlowTableStringCell;
            if (stringCell != null)
            {
                PdfFlowTableStringCell newCell = new PdfFlowTableStringCell();
                newCell.Background = stringCell.Background;
                newCell.Color = stringCell.Color;
                newCell.Content = stringCell.Content;
                newCell.Font = stringCell.Font;
                newCell.HorizontalAlign = stringCell.HorizontalAlign;
                newCell.HorizontalAlignSet = stringCell.HorizontalAlignSet;
                newCell.VerticalAlign = stringCell.VerticalAlign;
                newCell.VerticalAlignSet = stringCell.VerticalAlignSet;
                // The margins get a new object, so changing the new cell's margins leaves the
                // default cell untouched.
                newCell.InnerMargins = new PdfFlowContentMargins(stringCell.InnerMargins);
                newCell.Multiline = stringCell.Multiline;
                // A null argument keeps the default cell's text.
                if (cellContent != null)
                {
                    newCell.Content = cellContent.ToString();
                }

                result = newCell;
            }
            else
            {
                PdfFlowTableImageCell imageCell = this.defaultCell as PdfFlowTableImageCell;
                if (imageCell != null)
                {
                    PdfFlowTableImageCell newCell = new PdfFlowTableImageCell(imageCell);
                    // Content of any other type is ignored rather than rejected.
                    PdfImage img = cellContent as PdfImage;
                    if (img != null)
                    {
                        newCell.Content = img;
                    }

                    result = newCell;
                }
                else
                {
                    PdfFlowTableFormXObjectCell formCell = this.defaultCell as PdfFlowTableFormXObjectCell;
                    if (formCell != null)
                    {
                        PdfFlowTableFormXObjectCell newCell = new PdfFlowTableFormXObjectCell(formCell);
                        PdfFormXObject formXObj = cellContent as PdfFormXObject;
                        if (formXObj != null)
                        {
                            newCell.Content = formXObj;
                        }

                        result = newCell;
                    }
                }
            }

            //copy borders
            if (this.defaultCell.Borders != null)
            {
                // A fresh borders object is made, so later border edits on one cell do not change
                // the default cell or other created cells.
                result.Borders = new PdfFlowContentBorders();
                result.Borders.Top = this.defaultCell.Borders.Top;
                result.Borders.DrawTop = this.defaultCell.Borders.DrawTop;
                result.Borders.Bottom = this.defaultCell.Borders.Bottom;
                result.Borders.DrawBottom = this.defaultCell.Borders.DrawBottom;
                result.Borders.Left = this.defaultCell.Borders.Left;
                result.Borders.DrawLeft = this.defaultCell.Borders.DrawLeft;
                result.Borders.Right = this.defaultCell.Borders.Right;
                result.Borders.DrawRight = this.defaultCell.Borders.DrawRight;
            }

            return result;
        }

        /// <summary>
        /// Gets the content height for the specified width.
        /// </summary>
        /// <param name="width">The width of the content layout area.</param>
        /// <returns>The content height for the specified width.</returns>
        public override double GetContentHeight(double width)
        {
            // The result is cached per width: a repeated call with the same width returns the
            // stored height without another layout pass.
            if (this.widthForContentHeight != width)
            {
                this.widthForContentHeight = width;

                double totalContentHeight = 0;
                // Three rectangles are needed because LayoutNext writes the rows area, the border
                // area and the full area with margins into indices 0, 1 and 2.
                PdfVisualRectangle[] sectionRectangles = new PdfVisualRectangle[3] { new PdfVisualRectangle(), new PdfVisualRectangle(), new PdfVisualRectangle() };

                // BeginLayout resets the part counters, the row list and the flags, so calling
                // this method during a multi-part layout restarts that layout.
                BeginLayout();

                // The very large height acts as an unlimited area, so the table is laid out as one
                // part and LayoutNext adds the bottom margins.
                LayoutNext(0, 0, width, 999999999.0, sectionRectangles, ref totalContentHeight);

                // rectangles[2] includes the inner and outer margins, so the returned height does
                // too.
                this.contentHeight = sectionRectangles[2].Height;
            }

            return this.contentHeight;
        }

        /// <summary>
        /// Splits the table at the first break. It returns null and the table itself when nothing
        /// fits, the table itself and null when all rows fit, and otherwise two new tables holding
        /// the rows before and after the break.
        /// </summary>
        internal override PdfFlowContent[] Split(double maxContentWidth, double maxContentHeight)
        {
            PdfFlowContent[] result = new PdfFlowContent[2];

            double totalContentHeight = 0;

            PdfVisualRectangle[] sectionRectangles = new PdfVisualRectangle[3] { new PdfVisualRectangle(), new PdfVisualRectangle(), new PdfVisualRectangle() };

            // Layout state is reset, so the split starts from the first row whatever earlier
            // layout calls did.
            BeginLayout();

            //get first table part which fits on first page
            int splitResult = LayoutNext(0, 0, maxContentWidth, maxContentHeight, sectionRectangles, ref totalContentHeight);
            if (splitResult == -1)
            {
                // A result of -1 means not even the first row fitted, so the whole table moves on
                // to the next area.
                result[0] = null;
                result[1] = this;
            }
            else if (splitResult == 0)
            {
                // Neither new table receives the header rows, because the constructor gives each
                // of them an empty header table.
                PdfFlowTableContent tableFirst = new PdfFlowTableContent(this.columns);
                tableFirst.DefaultCell = this.defaultCell;
                tableFirst.Background = this.Background;
                tableFirst.Border = this.border;
                tableFirst.MinRowHeight = this.MinRowHeight;

                if (this.OuterMargins != null)
                {
                    tableFirst.OuterMargins = new PdfFlowContentMargins(this.OuterMargins);
                    // Zeroing the bottom margins of the first part and the top margins of the
                    // second makes the two parts join without a gap at the break.
                    tableFirst.OuterMargins.Bottom = 0;
                }

                if (this.InnerMargins != null)
                {
                    tableFirst.InnerMargins = new PdfFlowContentMargins(this.InnerMargins);
                    tableFirst.InnerMargins.Bottom = 0;
                }

                // renderingRows is copied rather than rows because a row split during LayoutNext
                // left its first half at lastRowIndex and its second half right after it.
                for (int r = 0; r <= this.lastRowIndex; r++)
                {
                    tableFirst.Rows.Add(this.renderingRows[r].Copy());
                }

                PdfFlowTableContent tableSecond = new PdfFlowTableContent(this.columns);
                tableSecond.DefaultCell = this.defaultCell;
                tableSecond.Background = this.Background;
                tableSecond.Border = this.border;
                tableSecond.MinRowHeight = this.MinRowHeight;

                if (this.OuterMargins != null)
                {
                    tableSecond.OuterMargins = new PdfFlowContentMargins(this.OuterMargins);
                    tableSecond.OuterMargins.Top = 0;
                }

                if (this.InnerMargins != null)
                {
                    tableSecond.InnerMargins = new PdfFlowContentMargins(this.InnerMargins);
                    tableSecond.InnerMargins.Top = 0;
                }

                // The remaining working rows, including the second half of a split row, go to the
                // second table.
                for (int r = this.lastRowIndex + 1; r < this.renderingRows.Count; r++)
                {
                    tableSecond.Rows.Add(this.renderingRows[r].Copy());
                }

                result[0] = tableFirst;
                result[1] = tableSecond;
            }
            else
            {
                result[0] = this;
                result[1] = null;
            }

            return result;
        }

        /// <summary>
        /// Resets the layout state; LayoutNext, Split and DrawLaidOutPart all depend on the row
        /// list, heights and flags built here.
        /// </summary>
        internal override void BeginLayout()
        {
            if (this.headerTable != null)
            {
                if (this.headerTable.Rows.Count > 0)
                {
                    // The header takes this table's background and border before each layout.
                    this.headerTable.Background = this.Background;
                    this.headerTable.Border = this.border;
                    this.headerTable.BeginLayout();
                }
            }

            // With no parts yet and lastRowIndex at -1, the first LayoutNext begins at row 0 as a
            // first part, top margins included.
            this.partCount = 0;

            this.firstRowIndex = 0; //first row which will be stored in first table part
            this.lastRowIndex = -1; //last row which will be stored in first table part

            // Heights start at each row's MinHeight; ComputeRowHeights raises them later.
            this.rowHeights = new double[this.rows.Count];
            for (int r = 0; r < this.rowHeights.Length; r++)
            {
                this.rowHeights[r] = this.rows[r].MinHeight;
            }

            // The working list holds the same row objects as Rows, not copies, until a split
            // replaces an entry.
            this.renderingRows = new PdfFlowTableRowCollection(this);
            for (int r = 0; r < this.rows.Count; r++)
            {
                this.renderingRows.Add(this.rows[r]);
            }

            // Span flags are rebuilt together with renderingRows because both are indexed by row,
            // and later splits insert into both.
            this.MarkSpanCells();
        }

        /// <summary>
        /// Lays out the next part, starting after lastRowIndex. It returns -1 when nothing fitted,
        /// 0 when rows remain for another part and 1 for the last part; the three rectangles
        /// receive the rows area, the border area and the full area with margins. OuterMargins and
        /// InnerMargins are read without null checks, so both must be set.
        /// </summary>
        internal override int LayoutNext(double x, double y, double contentWidth, double contentHeight, PdfVisualRectangle[] rectangles, ref double contentCurrentHeight)
        {
            double headerHeight = 0;
            double remainingHeight = contentHeight;

            if (this.headerTable != null)
            {
                if (this.headerTable.Rows.Count > 0)
                {
                    // The header is reset on every call, so its rows start over and repeat at the
                    // top of each part.
                    this.headerTable.BeginLayout();

                    // The header borrows this table's margins without a bottom margin, so the rows
                    // follow it directly; on continuation parts its top margins are dropped as
                    // well.
                    this.headerTable.OuterMargins = new PdfFlowContentMargins(OuterMargins);
                    this.headerTable.OuterMargins.Bottom = 0;
                    this.headerTable.InnerMargins = new PdfFlowContentMargins(InnerMargins);
                    this.headerTable.InnerMargins.Bottom = 0;

                    if (partCount > 0)
                    {
                        this.headerTable.OuterMargins.Top = 0;
                        this.headerTable.InnerMargins.Top = 0;
                    }

                    // The header writes its rectangles into the same array; the assignments below
                    // overwrite them, and only its full height from rectangles[2] is kept.
                    this.headerTable.LayoutNext(x, y, contentWidth, contentHeight, rectangles, ref contentCurrentHeight);

                    remainingHeight -= rectangles[2].Height;

                    headerHeight = rectangles[2].Height;
                }
            }

            // The new part starts on the row after the last row of the previous part.
            this.firstRowIndex = this.lastRowIndex + 1;

            //save the table height
            double tableHeight = OuterMargins.Top + InnerMargins.Top;

            // The available width excludes both margins on each side; for example, a width of 500
            // with outer margins of 10 and inner margins of 5 leaves 470.
            double availableTableWidth = contentWidth - this.OuterMargins.Left - this.OuterMargins.Right - this.InnerMargins.Left - this.InnerMargins.Right;
            double tableWidth = this.ComputeColumnWidths(availableTableWidth);

            // Heights are recomputed from firstRowIndex onward on each call, which also sizes the
            // second half of a row split in the previous part.
            this.ComputeRowHeights(remainingHeight);

            //for dynamic tables header must be excluded
            if (this.partCount > 0 || (this.headerTable != null && this.headerTable.Rows.Count > 0))
            {
                // With a header, the top margins are already inside headerHeight, and continuation
                // parts have none, so rows start counting from 0.
                tableHeight = 0;
            }

            //table part fits on the page, include rows until row overflows                
            int k = 0;
            double currentRowHeight = 0;
            // Rows are taken while their total stays within the remaining height; the first row
            // that overflows ends the part.
            for (k = this.firstRowIndex; k < this.renderingRows.Count; k++)
            {
                currentRowHeight = this.rowHeights[k];
                if (tableHeight + currentRowHeight > remainingHeight)
                {
                    // A first row with no content or with splitting disabled would overflow any
                    // later area the same way. That is an error on a continuation part or after
                    // more than two failed attempts, while a first part may still return -1 to be
                    // moved on.
                    if ((k == this.firstRowIndex) && (!this.renderingRows[k].HasContent || !this.renderingRows[k].EnableRowSplit))
                    {
                        if ((this.partCount > 0) || (this.failedLayoutCount > 2))
                        {
                            throw new PdfInvalidFlowLayoutException("Table layout cannot be performed because a row cannot be fitted in the available space.");
                        }
                    }

                    bool rowsSplit = false;

                    //split the row if the available height allows it
                    double availableRowHeight = remainingHeight - tableHeight;
                    // A split is tried only when the space left exceeds the row's MinHeight.
                    if (availableRowHeight > this.renderingRows[k].MinHeight)
                    {
                        //split row
                        if (this.renderingRows[k].EnableRowSplit)
                        {
                            // SplitRow returns a null first half when no ordinary cell would put
                            // content above the break; the row then moves whole to the next part.
                            PdfFlowTableRow[] splitRows = this.SplitRow(this.renderingRows[k], availableRowHeight);
                            if (splitRows[0] != null)
                            {
                                //row was split on 2 parts
                                this.rowHeights[k] = availableRowHeight; //store new row height
                                // The flags, the heights and the row list each gain an entry for
                                // the second half, so all three stay aligned by index.
                                this.DuplicateCellFlags(k); //duplicate cell flags for the second part
                                this.InsertRowHeight(k + 1, 0); //insert height for the second part
                                this.renderingRows[k] = splitRows[0]; //store first part of split row                            
                                this.renderingRows.Insert(k + 1, splitRows[1]); //store second part of split row after the first part                          
                                tableHeight = remainingHeight; //set height of table part so it will be moved to next page                            
                                rowsSplit = true; //table part is not empty, row is split on parts so add must be made to table part
                                // Advancing k keeps the first half inside this part, since
                                // lastRowIndex becomes k - 1.
                                k++;
                            }
                        }
                    }

                    // k - 1 is the last row of this part, and spans reaching past it are divided
                    // there.
                    this.SplitSpanCells(k - 1, rowsSplit);

                    break;
                }

                tableHeight += currentRowHeight;
            }


            // The header height is added after the loop, so only rows are compared against the
            // remaining height, from which the header was already subtracted.
            tableHeight += headerHeight;

            // k stays 0 when no row was placed on a first part, which also happens for a table
            // without rows.
            if (k == 0)
            {
                //nothing fitted on first page, can not fit row or dynamic headers
                this.failedLayoutCount++;

                return -1;
            }

            // Set location, size and content of the table part.
            // Rows part is stored in rectangles[0]            
            rectangles[0].Left = x + this.OuterMargins.Left + this.InnerMargins.Left;
            // Example: an x of 10 with a left outer margin of 5 and a left inner margin of 2 puts
            // the rows area at 17, the border area at 15 and the full area at 10.
            rectangles[0].Top = y;
            rectangles[0].Width = tableWidth;
            rectangles[0].Height = tableHeight;

            // Only the first part carries the top margins, so its rows area starts below them and
            // loses their height.
            if (this.partCount == 0)
            {
                rectangles[0].Top = rectangles[0].Top + this.OuterMargins.Top + this.InnerMargins.Top;
                rectangles[0].Height -= this.OuterMargins.Top + this.InnerMargins.Top;
            }

            // Border part is stored in rectangles[1]            
            // Border does not include OuterMargins.Left and OuterMargins.Right
            rectangles[1].Left = x + this.OuterMargins.Left;
            rectangles[1].Top = y;
            rectangles[1].Width = tableWidth + this.InnerMargins.Left + this.InnerMargins.Right;
            rectangles[1].Height = tableHeight;

            // On the first part only, the border area starts below the outer top margin but keeps
            // the inner one.
            if (this.partCount == 0)
            {
                rectangles[1].Top += this.OuterMargins.Top;
                rectangles[1].Height -= this.OuterMargins.Top;
            }

            // Cell part including margins is stored in rectangles[2]            
            // Cell part includes OuterMargins.Left and OuterMargins.Right
            rectangles[2].Left = x;
            rectangles[2].Top = y;
            rectangles[2].Width = tableWidth + this.InnerMargins.Left + this.InnerMargins.Right + this.OuterMargins.Left + this.OuterMargins.Right;
            rectangles[2].Height = tableHeight;

            //also output content height with margins
            contentCurrentHeight = tableHeight;

            // These updates record a successful part; lastRowIndex tells DrawLaidOutPart and the
            // next call where this part ends.
            this.partCount++;
            this.failedLayoutCount = 0;
            this.lastRowIndex = k - 1;

            // Rows left over mean another part follows, so no bottom margins are added.
            if (k < this.renderingRows.Count)
            {
                return 0; // 0 - Table part available
            }

            //set rest of the table for last table part
            rectangles[1].Height += this.InnerMargins.Bottom;
            // Adding the bottom margins may exceed the available height, so both heights are
            // clamped to it.
            if (rectangles[1].Height > contentHeight)
            {
                rectangles[1].Height = contentHeight;
            }

            rectangles[2].Height += InnerMargins.Bottom + OuterMargins.Bottom;
            if (rectangles[2].Height > contentHeight)
            {
                rectangles[2].Height = contentHeight;
            }

            //also output content height with margins
            contentCurrentHeight = rectangles[2].Height;

            return 1; // 1 - last table part
        }

        /// <summary>
        /// Draws the part whose rows the last LayoutNext call chose, using the rectangles it
        /// filled. It must follow that call because it reads firstRowIndex, lastRowIndex,
        /// rowHeights and the span map.
        /// </summary>
        internal override void DrawLaidOutPart(PdfGraphics graphics, double x, double y, double width, double contentWidth, PdfVisualRectangle[] rectangles)
        {
            //draw the table background
            if (this.Background != null)
            {
                // The background covers the border area, inner margins included.
                graphics.DrawRectangle(this.Background, rectangles[1].Left, rectangles[1].Top, rectangles[1].Width, rectangles[1].Height);
            }

            //draw header first
            double headerHeight = 0;
            if (this.headerTable != null)
            {
                if (this.headerTable.Rows.Count > 0)
                {
                    // The header draws from the same rectangles as the rows.
                    this.headerTable.DrawLaidOutPart(graphics, x, y, width, contentWidth, rectangles);
                    // GetContentHeight measures the header as one part and caches the result by
                    // width; the margins are then subtracted, so only the header rows push the
                    // table rows down.
                    headerHeight = this.headerTable.GetContentHeight(width);
                    headerHeight = headerHeight - this.headerTable.OuterMargins.Top - this.headerTable.OuterMargins.Bottom - this.headerTable.InnerMargins.Top - this.headerTable.InnerMargins.Bottom;
                }
            }

            //draw rows
            PdfFlowTableCell cell = null;
            double cellX;
            double cellY = rectangles[0].Top + headerHeight;

            double rowHeight = 0;

            // Each row is walked across all columns; positions covered by a span give a null cell
            // and draw nothing.
            for (int r = this.firstRowIndex; r <= this.lastRowIndex; r++)
            {
                cellX = rectangles[0].Left;
                rowHeight = this.rowHeights[r];

                for (int c = 0; c < this.columns.Length; c++)
                {
                    cell = this.GetCell(r, c);

                    if (cell != null)
                    {
                        double actualColWidth = this.columnWidths[c];
                        double actualRowHeight = rowHeight;

                        // A spanning cell is drawn at the width and height recorded for the whole
                        // span instead of one column and one row.
                        if (this.spanCells.ContainsKey(cell))
                        {
                            SpanCellInfo cellI = this.spanCells[cell];
                            actualColWidth = cellI.width;
                            actualRowHeight = cellI.height;
                        }

                        cell.DrawContent(graphics, c, cellX, cellY, actualColWidth, actualRowHeight);
                    }

                    // x advances by the column width even for covered positions, which keeps later
                    // cells in their columns.
                    cellX += this.columnWidths[c];
                }

                // y advances by the row's own height only, so a span cell's height extends over
                // the following rows.
                cellY += rowHeight;
            }
        }

        //records the cells that span multiple rows or columns
        void MarkSpanCells()
        {
            // Rebuilds cellFlags and the span map from the public rows. Rows are walked top to
            // bottom, so spans from earlier rows already cover positions when later rows are
            // mapped.
            this.spanCells.Clear();

            // Flags are sized from rows, the public collection, which matches renderingRows only
            // right after BeginLayout.
            this.cellFlags = new List<byte[]>();
            for (int i = 0; i < this.rows.Count; i++)
            {
                this.cellFlags.Add(new byte[this.columns.Length]);
            }

            //for each cell calculate if it spans
            bool cellsOverlap = false;
            for (int r = 0; r < this.rows.Count; r++)
            {
                PdfFlowTableRow row = this.rows[r];
                for (int k = 0; k < row.Cells.Count; k++)
                {
                    PdfFlowTableCell cell = row.Cells[k];

                    if ((cell.ColSpan > 1) || (cell.RowSpan > 1))
                    {
                        //find actual position of cell
                        int cCell = -1;
                        // A cell's list index k maps to the k-th column not covered by a span. For
                        // example, if row 1 has flags [1, 0, 0] because a span from row 0 covers
                        // column 0, cell 0 of row 1 lands in column 1.
                        int cLogical = -1;
                        for (int i = 0; i < this.columns.Length; i++)
                        {
                            if (cellFlags[r][i] != 1)
                            {
                                cLogical++;
                            }

                            if (cLogical == k)
                            {
                                cCell = i;
                                break;
                            }
                        }

                        if (cCell >= 0)
                        {
                            // The span is clamped to the table edges, so a ColSpan of 3 starting
                            // in the last column covers one column and, with a RowSpan of 1, is
                            // treated as an ordinary cell.
                            int endRow = Math.Min(this.rows.Count, r + (int)cell.RowSpan);
                            int endCell = Math.Min(this.columns.Length, cCell + (int)cell.ColSpan);

                            if (((endRow - r) > 1) || ((endCell - cCell) > 1))
                            {
                                //check for overlap
                                for (int i = r; (i < endRow) && !cellsOverlap; i++)
                                {
                                    // The span is registered only if none of its positions already
                                    // carries a flag.
                                    for (int c = cCell; (c < endCell) && !cellsOverlap; c++)
                                    {
                                        cellsOverlap = (cellFlags[i][c] != 0) ? true : false;
                                    }
                                }

                                if (!cellsOverlap)
                                {
                                    //flag cells, label first cell
                                    for (int i = r; i < endRow; i++)
                                    {
                                        for (int c = cCell; c < endCell; c++)
                                        {
                                            // All covered positions, the start included, are set
                                            // to 1 first; the start is then rewritten to 2, so
                                            // later mapping skips only the covered positions.
                                            cellFlags[i][c] = 1;
                                        }
                                    }

                                    cellFlags[r][cCell] = 2;

                                    //label cell as multiple, to be rendered
                                    SpanCellInfo cellI = new SpanCellInfo();
                                    // rows and columns hold the clamped counts; width and height
                                    // are filled in later by ComputeRowHeights.
                                    cellI.cell = cell;
                                    cellI.row = r;
                                    cellI.column = cCell;
                                    cellI.rows = endRow - r;
                                    cellI.columns = endCell - cCell;

                                    this.spanCells[cell] = cellI;
                                }
                            }
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Fills columnWidths from the column definitions and returns the table width. Fixed widths
        /// are taken as they are, relative widths are percentages of the available width, and
        /// columns whose Width is 0 share what is left. Example with 500 available: a fixed 100, a
        /// relative 50 and a zero-width column give 100, 250 and 150, and the method returns 500.
        /// </summary>
        private double ComputeColumnWidths(double tableWidth)
        {
            double fixedWidth = 0;
            double autoColumnCount = 0;

            for (int i = 0; i < this.columns.Length; i++)
            {
                if (!this.columns[i].WidthIsRelativeToTable)
                {
                    this.columnWidths[i] = this.columns[i].Width;
                    fixedWidth += this.columnWidths[i];
                }

                // A Width of 0 marks an automatic column, whether or not it is relative.
                if (this.columns[i].Width == 0)
                {
                    autoColumnCount++;
                }
            }

            // Fixed widths that alone exceed the space are an error.
            if (fixedWidth > tableWidth)
            {
                throw new PdfInvalidFlowLayoutException("Table layout cannot be performed because the column widths are larger than table width.");
            }

            double totalWidth = fixedWidth;
            for (int i = 0; i < this.columns.Length; i++)
            {
                if (this.columns[i].WidthIsRelativeToTable)
                {
                    this.columnWidths[i] = tableWidth * this.columns[i].Width / 100;
                    totalWidth += this.columnWidths[i];
                }
            }

            // The 0.1 tolerance absorbs rounding in percentages such as 33.333 for three columns.
            if (totalWidth - tableWidth > 0.1)
            {
                throw new PdfInvalidFlowLayoutException("Table layout cannot be performed because the column widths are larger than table width.");
            }

            //columns without width share the remaining space
            if (autoColumnCount > 0)
            {
                // The leftover is split evenly among the automatic columns. With no automatic
                // column and percentages summing below 100, the returned width stays below the
                // available width, and the table is narrower.
                double autoWidth = (tableWidth - totalWidth) / autoColumnCount;
                for (int i = 0; i < this.columns.Length; i++)
                {
                    if (this.columns[i].Width == 0)
                    {
                        this.columnWidths[i] = autoWidth;
                        totalWidth += autoWidth;
                    }
                }
            }

            // The returned width is the sum of fixed and relative widths plus the shares given to
            // automatic columns.
            return totalWidth;
        }

        private void ComputeRowHeights(double availableHeight)
        {
            SpanCellInfo spanCell = null;

            for (int r = this.firstRowIndex; r < this.renderingRows.Count; r++)
            {
                // Heights are reset from MinHeight, so a later call does not build on heights from
                // an earlier width or part.
                this.rowHeights[r] = this.renderingRows[r].MinHeight;
            }

            for (int r = this.firstRowIndex; r < this.renderingRows.Count; r++)
            {
                double rowHeight = this.rowHeights[r];
                double cellHeight = 0;

                for (int c = 0; c < this.columns.Length; c++)
                {
                    PdfFlowTableCell cell = this.GetCell(r, c);
                    if (cell != null)
                    {
                        double cellWidth = 0;
                        // A cell's width is the sum of the columns it spans, clamped to the table
                        // edge.
                        int endColumn = Math.Min(c + (int)cell.ColSpan, this.columns.Length);
                        for (int i = c; i < endColumn; i++)
                        {
                            cellWidth += this.columnWidths[i];
                        }

                        cellHeight = cell.GetHeight(cellWidth);

                        if (this.spanCells.ContainsKey(cell))
                        {
                            spanCell = this.spanCells[cell];
                            spanCell.width = cellWidth;
                            spanCell.height = 0;

                            // Rows after r still hold only their MinHeight at this point, so the
                            // span height may change again in the final pass.
                            int endRow = Math.Min(r + (int)cell.RowSpan, this.renderingRows.Count);
                            for (int i = r; i < endRow; i++)
                            {
                                spanCell.height += this.rowHeights[i];
                            }

                            if (spanCell.height < cellHeight)
                            {
                                spanCell.height = cellHeight;
                            }

                            //cells spanning multiple rows do not set the height of their first row
                            if (spanCell.rows > 1)
                            {
                                cellHeight = 0;
                            }
                        }
                    }

                    if (cellHeight > rowHeight)
                    {
                        rowHeight = cellHeight;
                    }
                }

                if (rowHeight > this.rowHeights[r])
                {
                    this.rowHeights[r] = rowHeight;
                }
            }

            //the last row of a spanned cell receives the extra height of that cell
            foreach (SpanCellInfo info in this.spanCells.Values)
            {
                // The final pass compares each span's height with the current sum of its rows.
                // Example: rows of 20 and 15 under a span that needs 50 sum to 35, so the last row
                // grows by 15 to 30; if the rows already sum to more, the span takes that sum
                // instead.
                double spannedHeight = 0;
                for (int r = info.row; r < info.row + info.rows; r++)
                {
                    spannedHeight += this.rowHeights[r];
                }

                if (info.height < spannedHeight)
                {
                    info.height = spannedHeight;
                }
                else
                {
                    this.rowHeights[info.row + info.rows - 1] += info.height - spannedHeight;
                }
            }
        }

        /// <summary>
        /// Returns a new array one entry longer with height placed at index; for example, [10, 20,
        /// 30] with index 1 and height 0 becomes [10, 0, 20, 30].
        /// </summary>
        private void InsertRowHeight(int index, double height)
        {
            double[] heights = new double[this.rowHeights.Length + 1];
            Array.Copy(this.rowHeights, 0, heights, 0, index);
            Array.Copy(this.rowHeights, index, heights, index + 1, this.rowHeights.Length - index);
            heights[index] = height;
            this.rowHeights = heights;
        }

        /// <summary>
        /// Inserts a copy of a row's flags right after it, so spans covering a split row also cover
        /// its second half and cellFlags stays aligned with renderingRows.
        /// </summary>
        private void DuplicateCellFlags(int rowIndex)
        {
            byte[] flags = new byte[this.columns.Length];
            Array.Copy(this.cellFlags[rowIndex], flags, flags.Length);
            this.cellFlags.Insert(rowIndex + 1, flags);
        }

        //marks the first covered cell of each span in the row after the split as a span start
        private void MarkSplitSpanStarts(int rowIndex)
        {
            // Scans the row after the split from left to right. Within each run that follows a 0
            // flag or the row start, the first 1 becomes 2 unless a 2 already appeared. Example:
            // [0, 1, 1, 0, 2, 1] becomes [0, 2, 1, 0, 2, 1].
            byte[] flags = this.cellFlags[rowIndex + 1];
            bool spanStart = true;
            for (int c = 0; c < flags.Length; c++)
            {
                if (flags[c] == 2)
                {
                    spanStart = false;
                }

                if ((flags[c] == 1) && spanStart)
                {
                    flags[c] = 2;
                    spanStart = false;
                }

                if (flags[c] == 0)
                {
                    spanStart = true;
                }
            }
        }

        //splits the spanned cells that cross the last row of the table part
        private void SplitSpanCells(int lastRow, bool rowSplit)
        {
            // Divides the spans that cross lastRow, the last row of the current part, into one
            // piece that ends there and one that starts on the next row, and rebuilds the span map
            // around them.
            Dictionary<PdfFlowTableCell, SpanCellInfo> newSpanCells = new Dictionary<PdfFlowTableCell, SpanCellInfo>();
            List<SpanCellInfo> splitCells = new List<SpanCellInfo>();

            foreach (KeyValuePair<PdfFlowTableCell, SpanCellInfo> pair in this.spanCells)
            {
                SpanCellInfo info = pair.Value;
                // A span that ends exactly at lastRow without a row split closes inside this part
                // and is kept; any other span touching lastRow must be divided.
                if ((info.row <= lastRow) && (lastRow < info.row + info.rows))
                {
                    if ((lastRow == info.row + info.rows - 1) && !rowSplit)
                    {
                        newSpanCells[pair.Key] = pair.Value;
                    }
                    else
                    {
                        splitCells.Add(info);
                    }

                    continue;
                }

                // After a row split, one row was inserted at lastRow + 1, so spans starting later
                // move down by one; because SpanCellInfo is a class, this changes the entry kept
                // below.
                if ((info.row > lastRow) && rowSplit)
                {
                    info.row++;
                }

                newSpanCells[pair.Key] = pair.Value;
            }

            // Sorting by column lets the s-th divided span match the s-th span start in the next
            // row's flags.
            splitCells.Sort(new SpanCellColumnComparer());

            for (int s = 0; s < splitCells.Count; s++)
            {
                SpanCellInfo info = splitCells[s];
                if ((info.row <= lastRow) && (lastRow < info.row + info.rows))
                {
                    // firstHeight sums the span's rows up to lastRow; for example, rows of 20, 30
                    // and 25 with lastRow on the second give 50 for the first piece.
                    double firstHeight = 0;
                    for (int r = info.row; r <= lastRow; r++)
                    {
                        firstHeight += this.rowHeights[r];
                    }

                    PdfFlowTableCell[] splitCell = info.cell.Split(info.width, firstHeight);
                    // Null means the cell could not be divided at this height. CopyWithoutContent
                    // supplies the first half instead.
                    if (splitCell[0] == null)
                    {
                        splitCell[0] = info.cell.CopyWithoutContent();
                    }

                    SpanCellInfo firstPart = new SpanCellInfo();
                    firstPart.cell = splitCell[0];
                    firstPart.column = info.column;
                    firstPart.columns = info.columns;
                    firstPart.row = info.row;
                    // Example: a span starting at row 3 with 4 rows and lastRow at 4 gives a first
                    // piece of 2 rows and a second piece starting at row 5 with 2 rows.
                    firstPart.rows = lastRow - info.row + 1;
                    firstPart.width = info.width;
                    firstPart.height = firstHeight;
                    firstPart.cell.ColSpan = (uint)firstPart.columns;
                    firstPart.cell.RowSpan = (uint)firstPart.rows;

                    SpanCellInfo secondPart = new SpanCellInfo();
                    secondPart.cell = splitCell[1];
                    secondPart.column = info.column;
                    secondPart.columns = info.columns;
                    secondPart.row = lastRow + 1;
                    secondPart.rows = info.rows - firstPart.rows;
                    if (rowSplit)
                    {
                        // With a row split, the second half of the split row sits inside the span,
                        // so the second piece covers one more row.
                        secondPart.rows++;
                    }
                    secondPart.width = info.width;
                    // The second piece keeps whatever height the first piece did not use.
                    secondPart.height = info.height - firstHeight;
                    secondPart.cell.ColSpan = (uint)secondPart.columns;
                    secondPart.cell.RowSpan = (uint)secondPart.rows;

                    // The original cell is not carried into the new map; only its two pieces are
                    // registered.
                    newSpanCells[splitCell[0]] = firstPart;
                    newSpanCells[splitCell[1]] = secondPart;

                    //place the second part in the row that follows the split
                    this.MarkSplitSpanStarts(lastRow);
                    // The second piece's list index is the number of positions holding a cell
                    // (flag 0 or 2) before its span start. The list is padded with nulls when it
                    // is shorter than that index.
                    byte[] flags = this.cellFlags[lastRow + 1];
                    int cellIndex = -1;
                    int spanStartCount = 0;
                    for (int c = 0; c < flags.Length; c++)
                    {
                        if (flags[c] == 2)
                        {
                            cellIndex++;
                            spanStartCount++;
                            if (s == spanStartCount - 1)
                            {
                                while (cellIndex > this.renderingRows[lastRow + 1].Cells.Count)
                                {
                                    this.renderingRows[lastRow + 1].Cells.Add(null);
                                }

                                this.renderingRows[lastRow + 1].Cells.Insert(cellIndex, secondPart.cell);
                            }
                        }

                        if (flags[c] == 0)
                        {
                            cellIndex++;
                        }
                    }

                    //replace the original cell with the first part
                    if (info.row == lastRow)
                    {
                        // A span that starts on lastRow is replaced in place.
                        int index = this.renderingRows[lastRow].Cells.IndexOf(info.cell);
                        this.renderingRows[lastRow].Cells[index] = firstPart.cell;
                    }
                    else
                    {
                        // When the span starts on an earlier row, that row is copied before the
                        // first piece goes in, so the row object, which renderingRows may share
                        // with Rows, keeps its original cell.
                        PdfFlowTableRow rowCopy = this.renderingRows[info.row].Copy();
                        int index = this.renderingRows[info.row].Cells.IndexOf(info.cell);
                        this.renderingRows[info.row] = rowCopy;
                        rowCopy.Cells[index] = firstPart.cell;
                    }
                }
            }

            // Spans that were divided drop out here because only their pieces were added.
            this.spanCells = newSpanCells;
        }

        //returns the cell that is drawn at the given row and column
        private PdfFlowTableCell GetCell(int row, int column)
        {
            // Spans are checked first: inside a span, only its top-left position returns the
            // span's cell, and the other positions return null.
            foreach (KeyValuePair<PdfFlowTableCell, SpanCellInfo> pair in this.spanCells)
            {
                SpanCellInfo info = pair.Value;
                if ((row >= info.row) && (row < info.row + info.rows) && (column >= info.column) && (column < info.column + info.columns))
                {
                    if ((row == info.row) && (column == info.column))
                    {
                        return pair.Key;
                    }

                    return null;
                }
            }

            if ((row >= this.renderingRows.Count) || (column >= this.columns.Length))
            {
                return null;
            }

            // Otherwise the column maps to a list index by counting the uncovered positions (flag
            // 0 or 2) up to and including it; for example, flags [2, 1, 0] give index 1 for column
            // 2.
            int cellIndex = -1;
            for (int c = 0; c <= column; c++)
            {
                if (this.cellFlags[row][c] != 1)
                {
                    cellIndex++;
                }
            }

            PdfFlowTableCell cell = null;
            // Rows with fewer cells than columns yield null for the missing positions.
            if ((cellIndex >= 0) && (cellIndex < this.renderingRows[row].Cells.Count))
            {
                cell = this.renderingRows[row].Cells[cellIndex];
            }

            return cell;
        }

        //returns actual column position of the cell
        internal int GetColumnPosition(PdfFlowTableCell cell)
        {
            // Counts the positions holding a cell (flag 0 or 2) in the cell's row until the count
            // reaches the cell's list index, and gives -1 when the row runs out first. The row is
            // looked up in renderingRows, so this reads layout state.
            int c = -1;

            int cRow = this.renderingRows.IndexOf(cell.Row);
            int cCell = cell.Row.Cells.IndexOf(cell);

            for (int i = 0; i < this.columns.Length; i++)
            {
                if ((cellFlags[cRow][i] == 2) || (cellFlags[cRow][i] == 0))
                {
                    c++;
                }

                if (c == cCell)
                {
                    break;
                }
            }

            if (c != cCell)
            {
                c = -1;
            }

            return c;
        }

        /// <summary>
        /// Splits a row at maxRowHeight into two new rows with the same background, or returns null
        /// and the unchanged row when no ordinary cell would put content in the first half.
        /// </summary>
        internal PdfFlowTableRow[] SplitRow(PdfFlowTableRow row, double maxRowHeight)
        {
            PdfFlowTableRow firstRow = new PdfFlowTableRow();
            PdfFlowTableRow secondRow = new PdfFlowTableRow();
            firstRow.Background = secondRow.Background = row.Background;

            //get actual row
            int r = row.Table.renderingRows.IndexOf(row);

            // This becomes true once an ordinary cell's first half is not Suppressed.
            bool forceRowSplit = false;
            PdfFlowTableCell[] rowCells = null;

            for (int i = 0; i < this.columns.Length; i++)
            {
                PdfFlowTableCell cell = this.GetCell(r, i);

                if (cell != null)
                {
                    SpanCellInfo cellI = null;
                    // The width comes from the column, or from the span record for a spanning
                    // cell.
                    double availableCellWidth = this.columnWidths[i];

                    if (this.spanCells.ContainsKey(cell))
                    {
                        cellI = this.spanCells[cell];
                        availableCellWidth = cellI.width;
                    }

                    //Get row indexes            
                    int rowR = this.renderingRows[r].Cells.IndexOf(cell);

                    // Only ordinary cells are split here; spanning cells are divided by
                    // SplitSpanCells, so they get an empty pair.
                    if ((row.Cells[rowR] != null) && (cellI == null))
                    {
                        rowCells = row.Cells[rowR].Split(availableCellWidth, maxRowHeight);
                    }
                    else
                    {
                        rowCells = new PdfFlowTableCell[2];
                    }

                    // The bottom border of the first half and the top border of the second half
                    // are removed, so no line is drawn across the break.
                    if (rowCells[0] != null)
                    {
                        if (rowCells[0].Borders != null)
                        {
                            if (rowCells[0].Borders.Bottom != null)
                            {
                                rowCells[0].Borders.Bottom = null;
                                rowCells[0].Borders.DrawBottom = false;
                            }
                        }
                    }

                    if (rowCells[1] != null)
                    {
                        if (rowCells[1].Borders != null)
                        {
                            if (rowCells[1].Borders.Top != null)
                            {
                                rowCells[1].Borders.Top = null;
                                rowCells[1].Borders.DrawTop = false;
                            }
                        }
                    }

                    if (rowCells[0] != null)
                    {
                        forceRowSplit = forceRowSplit || !rowCells[0].Suppressed;
                    }

                    // A spanning cell stays whole in the first row and adds nothing to the second
                    // row, whose positions the span covers.
                    if (cellI != null)
                    {
                        rowCells[0] = cellI.cell;
                    }

                    firstRow.Cells.Add(rowCells[0]);

                    if (cellI == null)
                    {
                        secondRow.Cells.Add(rowCells[1]);
                    }
                }
            }

            PdfFlowTableRow[] result = new PdfFlowTableRow[2];

            if (forceRowSplit)
            {
                result[0] = firstRow;
                result[1] = secondRow;
            }
            else
            {
                // Without a split, the original row is returned as the second part, and its cells'
                // Row is pointed back at it.
                result[0] = null;
                result[1] = row;

                for (int i = 0; i < row.Cells.Count; i++)
                {
                    if (row.Cells[i] != null)
                    {
                        row.Cells[i].Row = row;
                    }
                }
            }

            return result;
        }

        /// <summary>
        /// Record of one span: its top-left row and column, the clamped row and column counts, and
        /// the width and height set by ComputeRowHeights. Being a class, it is shared by reference
        /// between the span map and the loops that edit it.
        /// </summary>
        private class SpanCellInfo
        {
            public PdfFlowTableCell cell;
            /// <summary>
            /// An index into renderingRows, moved down by SplitSpanCells when a row is inserted
            /// before it.
            /// </summary>
            public int row;
            public int column;
            public int rows;
            public int columns;
            /// <summary>
            /// The sum of the spanned column widths, used both as the drawing width and as the
            /// split width.
            /// </summary>
            public double width;
            /// <summary>
            /// After ComputeRowHeights, this is at least the sum of the spanned row heights.
            /// </summary>
            public double height;
        }

        private class SpanCellColumnComparer : IComparer<SpanCellInfo>
        {
            /// <summary>
            /// Orders by column only; equal columns compare as 0, and List.Sort does not keep their
            /// input order.
            /// </summary>
            public int Compare(SpanCellInfo x, SpanCellInfo y)
            {
                if (x.column < y.column)
                {
                    return -1;
                }
                else if (x.column > y.column)
                {
                    return 1;
                }

                return 0;
            }
        }
    }
}
