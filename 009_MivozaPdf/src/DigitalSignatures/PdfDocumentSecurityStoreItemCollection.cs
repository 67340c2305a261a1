/*
 * Keeps a list of items and a COS array of their streams in step: each insert, replace, remove and
 * clear is repeated on the array at the same index. The loading constructor fills the list from an
 * existing array without touching that array.
 */
using System.Collections.ObjectModel;
using Mivoza.Pdf.Core;
using Mivoza.Pdf.Core.Cos;

namespace Mivoza.Pdf.DigitalSignatures
{
	/// <summary>
	/// Represents PDF document security store dictionary item collection.
	/// </summary>
	public class PdfDocumentSecurityStoreItemCollection : Collection<PdfDocumentSecurityStoreItem>
	{
		#region Fields

		private PdfCosArray cosArray;

		#endregion

		#region Constructors

		public PdfDocumentSecurityStoreItemCollection()
		{
			cosArray = new PdfCosArray();
		}

		internal PdfDocumentSecurityStoreItemCollection(PdfCosArray cosArray)
		{
			this.cosArray = cosArray;

			for (int x = 0; x < cosArray.Length; x++)
				base.InsertItem(x, new PdfDocumentSecurityStoreItem(cosArray[x] as PdfCosStream));
		}

		#endregion

		#region Internal property

		internal PdfCosArray CosArray
		{
			get { return cosArray; }
		}

		#endregion

		#region Protected methods(Overriden)

		protected override void InsertItem(int index, PdfDocumentSecurityStoreItem newItem)
		{
			// An item already in the collection is ignored without error, leaving both lists
			// unchanged; SetItem has no such check.
			if (IndexOf(newItem) == -1)
			{
				base.InsertItem(index, newItem);
				cosArray.Insert(index, newItem.CosStream);
			}
		}

		protected override void SetItem(int index, PdfDocumentSecurityStoreItem newItem)
		{
			base.SetItem(index, newItem);
			cosArray[index] = newItem.CosStream;
		}

		protected override void RemoveItem(int index)
		{
			base.RemoveItem(index);
			cosArray.RemoveAt(index);
		}

		protected override void ClearItems()
		{
			base.ClearItems();
			cosArray.Clear();
		}

		#endregion
	}
}
