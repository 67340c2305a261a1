/*
 * Models a table row as a list of cells, together with a row collection that keeps each row's
 * Table reference in step with membership. A row falls back to the table's minimum row height when
 * it has none of its own. AddRowWithCells turns arbitrary objects into cells by type, and uses the
 * table's CreateCell when the table's DefaultCell is of the matching kind. Null cell slots are
 * allowed: they are skipped when checking for content and kept as null when copying.
 */
using System.Collections.ObjectModel;

using Mivoza.Pdf.Graphics;
using Mivoza.Pdf.Graphics.Text;

namespace Mivoza.Pdf.FlowDocument
{
    /// <summary>
    /// Provide functionality for PDF flow table row.
    /// </summary>
    public class PdfFlowTableRow
    {
        /// <summary>
        /// Set by PdfFlowTableRowCollection; MinHeight reads it for the fallback value.
        /// </summary>
        private PdfFlowTableContent table;
        private PdfFlowTableCellCollection cells;
        private Mivoza.Pdf.Graphics.PdfBrush background;
        private double minHeight;
        private bool enableRowSplit;

        /// <summary>
        /// Create new instance of PdfFlowTableRow class.
        /// </summary>
        public PdfFlowTableRow()
        {
            cells = new PdfFlowTableCellCollection(this);
            enableRowSplit = true;
        }


        /// <summary>
        /// Create new instance of PdfFlowTableRow class.
        /// </summary>
        /// <param name="cellContents">Set content of the cells of the new row.</param>
        public PdfFlowTableRow(params object[] cellContents) : this()
        {
            // Each non-null value becomes a string cell built from its ToString. Null values are
            // skipped, so ("a", null, "b") gives two cells, whereas AddRowWithCells would insert
            // an empty cell for the null.
            if (cellContents != null)
            {
                for (int i = 0; i < cellContents.Length; i++)
                {
                    if (cellContents[i] != null)
                    {
                        cells.Add(new PdfFlowTableStringCell(cellContents[i].ToString()));
                    }
                }
            }
        }

        /// <summary>
        /// True if any non-null cell has content; null cells are skipped.
        /// </summary>
        internal bool HasContent
        {
            get
            {
                // ORs HasContent over the non-null cells; an empty row yields false.
                bool result = false;
                for (int i = 0; i < cells.Count; i++)
                {
                    if (cells[i] != null)
                        result = result || cells[i].HasContent;
                }
                return result;
            }
        }

        /// <summary>
        /// Gets flow table, that contains this flow row.
        /// </summary>
        public PdfFlowTableContent Table
        {
            get
            {
                return table;
            }

            internal set
            {
                table = value;
            }
        }

        /// <summary>
        /// Gets collection of cells contained in this table row.
        /// </summary>
        public PdfFlowTableCellCollection Cells
        {
            get
            {
                return cells;
            }
        }

        /// <summary>
        /// Gets or sets content row background brush.
        /// </summary>
        public Mivoza.Pdf.Graphics.PdfBrush Background
        {
            get
            {
                return background;
            }

            set
            {
                background = value;
            }
        }

        /// <summary>
        /// Gets or sets minimum row height.
        /// </summary>
        public double MinHeight
        {
            get
            {
                // A positive value of the row's own wins; at 0 the table's value is used.
                if (minHeight > 0)
                {
                    return minHeight;
                }
                else if (table != null)
                {
                    // With no table and no own value of the row's, 0 is returned.
                    return table.MinRowHeight;
                }

                return minHeight;
            }

            set
            {
                // Negative values throw; 0 means the table's MinRowHeight applies.
                if (value < 0)
                {
                    throw new System.ArgumentOutOfRangeException("MinHeight");
                }

                minHeight = value;
            }
        }

        /// <summary>
        /// Gets or sets value, that enable row splitting between the pages.
        /// </summary>
        public bool EnableRowSplit
        {
            get
            {
                return enableRowSplit;
            }

            set
            {
                enableRowSplit = value;
            }
        }

        /// <summary>
        /// Copies the row's own minHeight field rather than the fallback, and copies each cell in
        /// place, with null slots kept at the same index. The new row has no Table until it is
        /// added to a collection.
        /// </summary>
        internal virtual PdfFlowTableRow Copy()
        {
            PdfFlowTableRow row = new PdfFlowTableRow();
            row.EnableRowSplit = enableRowSplit;
            row.MinHeight = minHeight;
            row.Background = background;
            for (int i = 0; i < cells.Count; i++)
            {
                if (cells[i] != null)
                {
                    row.Cells.Add(cells[i].Copy());
                }
                else
                {
                    row.Cells.Add(null);
                }
            }

            return row;
        }
    }

    /// <summary>
    /// Represents collection of flow table rows.
    /// </summary>
    public class PdfFlowTableRowCollection : Collection<PdfFlowTableRow>
    {
        /// <summary>
        /// Table every inserted row is attached to.
        /// </summary>
        private PdfFlowTableContent table;

        internal PdfFlowTableRowCollection(PdfFlowTableContent table)
        {
            this.table = table;
        }

        /// <summary>
        /// Inserting or replacing attaches the row to this collection's table; removal below
        /// detaches it.
        /// </summary>
        protected override void InsertItem(int index, PdfFlowTableRow newItem)
        {
            newItem.Table = table;
            base.InsertItem(index, newItem);
        }

        protected override void SetItem(int index, PdfFlowTableRow newItem)
        {
            newItem.Table = table;
            base.SetItem(index, newItem);
        }

        protected override void RemoveItem(int index)
        {
            this[index].Table = null;
            base.RemoveItem(index);
        }

        protected override void ClearItems()
        {
            base.ClearItems();
        }

        /// <summary>
        /// Create new PdfFlowTableRow object and add this row to collection.
        /// </summary>
        /// <returns>Returns created PdfFlowTableRow object.</returns>
        public PdfFlowTableRow Add()
        {
            // Table is set here and again by InsertItem when the row is added.
            PdfFlowTableRow row = new PdfFlowTableRow();
            row.Table = table;
            this.Add(row);
            return row;
        }

        /// <summary>
        /// Create new PdfFlowTableRow object, fill row cells and add this row to collection.
        /// </summary>
        /// <param name="cellContents">Set content of the cells of the created row.</param>
        /// <returns>Returns created PdfFlowTableRow object.</returns>
        public PdfFlowTableRow AddRowWithCells(params object[] cellContents)
        {
            // The type tests run in order. Images and XObjects are recognised first, then existing
            // cells and flow content. Anything else falls through to string handling.
            PdfFlowTableRow row = Add();
            if (cellContents != null)
            {
                // The kind of the table's DefaultCell decides when CreateCell builds the cell
                // instead of a plain constructor.
                bool defaultContent = table.DefaultCell is PdfFlowTableStringCell;
                bool defaultImage = table.DefaultCell is PdfFlowTableImageCell;
                bool defaultForm = table.DefaultCell is PdfFlowTableFormXObjectCell;
                for (int index = 0; index < cellContents.Length; index++)
                {
                    // Null still produces an empty string cell, so later values keep their column
                    // positions.
                    if (cellContents[index] == null)
                    {
                        row.Cells.Add(new PdfFlowTableStringCell());
                    }
                    else if (cellContents[index] is Mivoza.Pdf.Graphics.PdfImage)
                    {
                        // When the default cell is an image cell, CreateCell builds this image's
                        // cell.
                        if (defaultImage)
                        {
                            row.Cells.Add(table.CreateCell(cellContents[index]));
                        }
                        else
                        {
                            row.Cells.Add(new PdfFlowTableImageCell((Mivoza.Pdf.Graphics.PdfImage)cellContents[index]));
                        }
                    }
                    else if (cellContents[index] is Mivoza.Pdf.Graphics.PdfFormXObject)
                    {
                        if (defaultForm)
                        {
                            row.Cells.Add(table.CreateCell(cellContents[index]));
                        }
                        else
                        {
                            row.Cells.Add(new PdfFlowTableFormXObjectCell((Mivoza.Pdf.Graphics.PdfFormXObject)cellContents[index]));
                        }
                    }
                    else if (cellContents[index] is PdfFlowTableCell)
                    {
                        // An existing cell is added as the same instance.
                        row.Cells.Add(cellContents[index] as PdfFlowTableCell);
                    }
                    else if (cellContents[index] is PdfFlowContent)
                    {
                        // Other flow content is wrapped in a new composite cell.
                        PdfFlowTableCompositeCell cell = new PdfFlowTableCompositeCell();
                        cell.Content.Add(cellContents[index] as PdfFlowContent);
                        row.Cells.Add(cell);
                    }
                    else if (defaultContent)
                    {
                        // Any other value, such as the number 42, goes to CreateCell when the
                        // default cell is a string cell. Otherwise it becomes a string cell with
                        // text "42".
                        row.Cells.Add(table.CreateCell(cellContents[index]));
                    }
                    else
                    {
                        row.Cells.Add(new PdfFlowTableStringCell(cellContents[index].ToString()));
                    }
                }
            }

            return row;
        }
    }
}
