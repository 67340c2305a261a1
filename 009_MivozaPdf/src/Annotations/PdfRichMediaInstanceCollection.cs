using System.Collections.ObjectModel;
using Mivoza.Pdf.Core;
using Mivoza.Pdf.Core.Cos;

namespace Mivoza.Pdf.Annotations
{
    /// <summary>
    /// Represents a PdfRichMediaInstance collection.
    /// </summary>
    public class PdfRichMediaInstanceCollection : Collection<PdfRichMediaInstance>
    {
        private PdfRichMediaConfiguration configuration;

        #region Constructors

        /// <summary>
        /// Mirrors the configuration's /Instances array. A missing array is created at once.
        /// Entries that are not dictionaries are skipped, so after loading, list indexes can differ
        /// from array indexes.
        /// </summary>
        internal PdfRichMediaInstanceCollection(PdfRichMediaConfiguration configuration, PdfRichMediaAssetCollection assets)
        {
            this.configuration = configuration;

            PdfCosArray instancesArray = configuration.CosDictionary[PdfNames.Instances] as PdfCosArray;

            if (instancesArray == null)
            {
                instancesArray = new PdfCosArray();

                configuration.CosDictionary[PdfNames.Instances] = instancesArray;
            }

            int index = 0;

            for (int i = 0; i < instancesArray.Length; i++)
            {
                PdfCosDictionary instanceDictionary = instancesArray[i] as PdfCosDictionary;

                if (instanceDictionary != null)
                {
                    PdfRichMediaInstance item = new PdfRichMediaInstance(instanceDictionary, assets);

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
        protected override void InsertItem(int index, PdfRichMediaInstance newItem)
        {
            // Adding an item that is already in the list is silently ignored. The new dictionary
            // is placed in the array before the dictionary of the item it precedes in the list.
            if (IndexOf(newItem) == -1)
            {
                PdfCosArray instancesArray = configuration.CosDictionary[PdfNames.Instances] as PdfCosArray;

                if (instancesArray == null)
                {
                    instancesArray = new PdfCosArray();

                    configuration.CosDictionary[PdfNames.Instances] = instancesArray;
                }

                int arrayIndex = index < Count ? instancesArray.IndexOf(this[index].CosDictionary) : -1;

                base.InsertItem(index, newItem);

                if (arrayIndex < 0)
                {
                    instancesArray.Add(newItem.CosDictionary);
                }
                else
                {
                    instancesArray.Insert(arrayIndex, newItem.CosDictionary);
                }
            }
        }

        /// <summary>
        /// Sets the item at the index.
        /// </summary>
        /// <param name="index">The index.</param>
        /// <param name="newItem">The new item.</param>
        protected override void SetItem(int index, PdfRichMediaInstance newItem)
        {
            PdfRichMediaInstance oldItem = this[index];

            base.SetItem(index, newItem);

            PdfCosArray instancesArray = configuration.CosDictionary[PdfNames.Instances] as PdfCosArray;

            if (instancesArray == null)
            {
                instancesArray = new PdfCosArray();

                configuration.CosDictionary[PdfNames.Instances] = instancesArray;
            }

            // This replaces the array entry that holds the old item's dictionary.
            int arrayIndex = instancesArray.IndexOf(oldItem.CosDictionary);

            if (arrayIndex >= 0)
            {
                instancesArray[arrayIndex] = newItem.CosDictionary;
            }
            else
            {
                instancesArray.Add(newItem.CosDictionary);
            }
        }

        /// <summary>
        /// Removes an item from the collection.
        /// </summary>
        /// <param name="index">The index.</param>
        protected override void RemoveItem(int index)
        {
            PdfRichMediaInstance oldItem = this[index];

            base.RemoveItem(index);

            PdfCosArray instancesArray = configuration.CosDictionary[PdfNames.Instances] as PdfCosArray;
            // Removes the item's dictionary rather than the entry at the list index. The array
            // must still exist at this point, because the code does not check for a missing one.
            instancesArray.Remove(oldItem.CosDictionary);
        }

        /// <summary>
        /// Clears all the items on the collection.
        /// </summary>
        protected override void ClearItems()
        {
            // Clearing removes the /Instances entry itself. The next insert creates a new array.
            configuration.CosDictionary[PdfNames.Instances] = null;

            base.ClearItems();
        }

        #endregion Overridden Methods
    }
}
