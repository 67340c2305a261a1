/*
 * Keeps a list of PdfOutputIntent objects in step with a PdfCosArray. Each item's dictionary is
 * inserted, replaced or removed at the same index in the array as the item in the list. The
 * internal constructor fills the list from an existing array, and the overrides below carry later
 * list edits through to the array.
 */
using System.Collections.ObjectModel;

namespace Mivoza.Pdf
{
    /// <summary>
    /// Represents a collection of PdfOutputIntent objects.
    /// </summary>
    public class PdfOutputIntentCollection : Collection<PdfOutputIntent> 
    {
        private Mivoza.Pdf.Core.Cos.PdfCosArray array;

        /// <summary>
        /// Initializes a new instance of the PdfOutputIntentCollection class.
        /// </summary>
        public PdfOutputIntentCollection()
        {
            this.array = new Mivoza.Pdf.Core.Cos.PdfCosArray();
        }

        internal PdfOutputIntentCollection(Mivoza.Pdf.Core.Cos.PdfCosArray array)
        {
            this.array = array;

            for (int i = 0; i < array.Length; i++)
            {
                Mivoza.Pdf.Core.Cos.PdfCosDictionary editForm = array[i] as Mivoza.Pdf.Core.Cos.PdfCosDictionary;
                if (editForm != null)
                {
                    PdfOutputIntent newIntent = new PdfOutputIntent(editForm);
                    // Calling base.InsertItem skips the override, so loaded items are not inserted
                    // into the array a second time. Array elements that are not dictionaries get
                    // no item.
                    base.InsertItem(this.Count, newIntent);
                }
            }
        }

        internal Mivoza.Pdf.Core.Cos.PdfCosArray CosArray
        {
            get
            {
                return this.array;
            }
            set
            {
                this.array = value;
            }
        }

        protected override void InsertItem(int index, PdfOutputIntent newItem)
        {
            // Adding an intent that is already in the list does nothing to either the list or the
            // array. IndexOf compares by reference, because PdfOutputIntent does not override
            // Equals.
            if (this.IndexOf(newItem) == -1)
            {
                base.InsertItem(index, newItem);
                this.array.Insert(index, newItem.CosDictionary);
            }
        }

        protected override void SetItem(int index, PdfOutputIntent newItem)
        {
            base.SetItem(index, newItem);
            this.array[index] = newItem.CosDictionary;
        }

        protected override void RemoveItem(int index)
        {
            base.RemoveItem(index);
            this.array.RemoveAt(index);
        }

        protected override void ClearItems()
        {
            base.ClearItems();
            this.array.Clear();
        }
    }
}
