using System.Collections.ObjectModel;
using Mivoza.Pdf.Core;
using Mivoza.Pdf.Core.Cos;

namespace Mivoza.Pdf.Forms
{
	/// <summary>
	/// Represents list item collection.
	/// </summary>
	public class PdfListItemCollection : Collection<PdfListItem>
	{
		private PdfListField field;

		/// <summary>
		/// When true, edits change only this collection and leave /Opt alone, for use while loading
		/// from /Opt.
		/// </summary>
		private bool insertEditor;

		internal PdfListItemCollection(PdfListField field)
		{
			this.field = field;
		}

		internal bool InsertEditor
		{
			get
			{
				return insertEditor;
			}

			set
			{
				insertEditor = value;
			}
		}

		/// <summary>
		/// Keeps /Opt in step with the collection, index for index.
		/// </summary>
		protected override void InsertItem(int index, PdfListItem newItem)
		{
			if (!insertEditor)
			{
				PdfCosArray opt = field.FieldDictionary[PdfNames.Opt] as PdfCosArray;
				PdfCosArray newItemArray = new PdfCosArray();
				newItemArray.Add(new PdfCosString(newItem.Value));
				newItemArray.Add(new PdfCosString(newItem.Name));
				opt.Insert(index, newItemArray);
			}

			base.InsertItem(index, newItem);

			// An item inserted at or before the selected one moves the index up by one.
			if (index <= field.SelectedIndex)
			{
				field.SelectedIndex++;
			}
		}

		protected override void SetItem(int index, PdfListItem newItem)
		{
			if (!insertEditor)
			{
				PdfCosArray opt = field.FieldDictionary[PdfNames.Opt] as PdfCosArray;
				PdfCosArray newItemArray = new PdfCosArray();
				newItemArray.Add(new PdfCosString(newItem.Value));
				newItemArray.Add(new PdfCosString(newItem.Name));
				opt[index] = newItemArray;
			}

			base.SetItem(index, newItem);
		}

		protected override void RemoveItem(int index)
		{
			if (!insertEditor)
			{
				(field.FieldDictionary[PdfNames.Opt] as PdfCosArray).RemoveAt(index);
			}

			base.RemoveItem(index);

			// The selection follows its item: removing it clears the selection, removing an item
			// before it moves the index down by one.
			if (index == field.SelectedIndex)
			{
				field.SelectedIndex = -1;
			}
			else if (index < field.SelectedIndex)
			{
				field.SelectedIndex--;
			}
		}

		/// <summary>
		/// Clearing always empties /Opt, whatever InsertEditor is set to, and clears the selection.
		/// </summary>
		protected override void ClearItems()
		{
			(field.FieldDictionary[PdfNames.Opt] as PdfCosArray).Clear();

			base.ClearItems();

			if (field.SelectedIndex != -1)
			{
				field.SelectedIndex = -1;
			}
		}
	}
}
