/*
 * Holds a row's cells and keeps each cell's Row pointing at the row that owns the collection:
 * inserting or replacing a cell sets its Row, and removing one sets it to null.
 */
using System.Collections.ObjectModel;


namespace Mivoza.Pdf.FlowDocument
{
	/// <summary>
	/// Represents a collection of cells.
	/// </summary>
	public class PdfFlowTableCellCollection
		: Collection<PdfFlowTableCell>
	{
		private PdfFlowTableRow m_row;



		internal PdfFlowTableCellCollection(PdfFlowTableRow row)
			: base()
		{
			m_row = row;
		}



		protected override void InsertItem(int index, PdfFlowTableCell newItem)
		{
			// Null cells can still be stored; only non-null ones get the owning row.
			if (newItem != null)
			{
				newItem.Row = m_row;
			}

			base.InsertItem(index, newItem);
		}

		protected override void SetItem(int index, PdfFlowTableCell newItem)
		{
			newItem.Row = m_row;
			base.SetItem(index, newItem);
		}

		protected override void RemoveItem(int index)
		{
			// The cell is detached before base removal, while it can still be reached by index.
			if (base[index] != null)
			{
				base[index].Row = null;
			}
			base.RemoveItem(index);
		}

		protected override void ClearItems()
		{
			base.ClearItems();
		}

	}
}
