using System.Collections.ObjectModel;
using Mivoza.Pdf.Core;
using Mivoza.Pdf.Core.Cos;

namespace Mivoza.Pdf.Annotations
{
    /// <summary>
    /// Represents a PdfRichMediaConfiguration collection.
    /// </summary>
    public class PdfRichMediaConfigurationCollection : Collection<PdfRichMediaConfiguration>
    {
        private PdfRichMediaContent content;

        #region Constructors

        /// <summary>
        /// Mirrors the content's /Configurations array. A missing array is created at once. Entries
        /// that are not dictionaries are skipped, so after loading, list indexes can differ from
        /// array indexes.
        /// </summary>
        internal PdfRichMediaConfigurationCollection(PdfRichMediaContent content, PdfRichMediaAssetCollection assets)
        {
            this.content = content;

            PdfCosArray configurationsArray = content.CosDictionary[PdfNames.Configurations] as PdfCosArray;

            if (configurationsArray == null)
            {
                configurationsArray = new PdfCosArray();

                content.CosDictionary[PdfNames.Configurations] = configurationsArray;
            }

            int index = 0;

            for (int i = 0; i < configurationsArray.Length; i++)
            {
                PdfCosDictionary configurationDictionary = configurationsArray[i] as PdfCosDictionary;

                if (configurationDictionary != null)
                {
                    PdfRichMediaConfiguration item = new PdfRichMediaConfiguration(configurationDictionary, assets);

                    base.InsertItem(index, item);

                    index++;
                }
            }
        }

        #endregion Constructors

        #region Overridden Methods

        /// <summary>
        /// Inserts an item in to the collection at the index.
        /// </summary>
        /// <param name="index">The index.</param>
        /// <param name="newItem">The new item.</param>
        protected override void InsertItem(int index, PdfRichMediaConfiguration newItem)
        {
            // Adding an item that is already in the list is silently ignored. The new dictionary
            // is inserted into the array at the same index the list uses.
            if (IndexOf(newItem) == -1)
            {
                PdfCosArray configurationsArray = content.CosDictionary[PdfNames.Configurations] as PdfCosArray;

                if (configurationsArray == null)
                {
                    configurationsArray = new PdfCosArray();

                    content.CosDictionary[PdfNames.Configurations] = configurationsArray;
                }

                base.InsertItem(index, newItem);
                configurationsArray.Insert(index, newItem.CosDictionary);
            }
        }

        /// <summary>
        /// Sets the item at the index.
        /// </summary>
        /// <param name="index">The index.</param>
        /// <param name="newItem">The new item.</param>
        protected override void SetItem(int index, PdfRichMediaConfiguration newItem)
        {
            base.SetItem(index, newItem);

            PdfCosArray configurationsArray = content.CosDictionary[PdfNames.Configurations] as PdfCosArray;

            if (configurationsArray == null)
            {
                configurationsArray = new PdfCosArray();

                content.CosDictionary[PdfNames.Configurations] = configurationsArray;
            }

            // This uses the list index as the array index, which assumes the two line up one to
            // one.
            configurationsArray[index] = newItem.CosDictionary;
        }

        /// <summary>
        /// Removes an item from the collection.
        /// </summary>
        /// <param name="index">The index.</param>
        protected override void RemoveItem(int index)
        {
            base.RemoveItem(index);

            PdfCosArray configurationsArray = content.CosDictionary[PdfNames.Configurations] as PdfCosArray;
            // Removes by the same index in the array. The array must still exist at this point,
            // because the code does not check for a missing one.
            configurationsArray.RemoveAt(index);
        }

        /// <summary>
        /// Clears all the items on the collection.
        /// </summary>
        protected override void ClearItems()
        {
            // Clearing removes the array entry itself, not just its elements. The next insert
            // creates a new array.
            content.CosDictionary[PdfNames.Configurations] = null;

            base.ClearItems();
        }

        #endregion Overridden Methods
    }
}
