/*
 * Keeps a Collection of Pdf3DCrossSection wrappers in step with the SA array of a 3D dictionary.
 * The constructor loads the existing entries. Each overridden mutation first changes the list and
 * then applies the same change to the array. SA is created on the first insert, and null is
 * assigned to it once it becomes empty.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using Mivoza.Pdf.Core.Cos;
using Mivoza.Pdf.Core;

namespace Mivoza.Pdf.Annotations
{
    /// <summary>
    /// Represents a collection of Pdf3DCrossSection items.
    /// </summary>
    public class Pdf3DCrossSectionCollection : Collection<Pdf3DCrossSection>
    {
        private PdfCosDictionary cosDictionary;

        internal Pdf3DCrossSectionCollection(PdfCosDictionary dictionary)
        {
            this.cosDictionary = dictionary;

            PdfCosArray array = dictionary.CheckDirectory("/SA", null);

            if (array != null)
            {
                // Elements that are not dictionaries are skipped, and items go straight into Items
                // so that InsertItem does not write them back into SA.
                for (int pr = 0; pr < array.Length; pr++)
                {
                    PdfCosDictionary insertUtil = array[pr] as PdfCosDictionary;
                    if (insertUtil != null)
                    {
                        Pdf3DCrossSection insertButton = new Pdf3DCrossSection(insertUtil);
                        Items.Add(insertButton);
                    }
                }
            }
        }

        /// <summary>
        /// Inserts Pdf3DCrossSection to the collection.
        /// </summary>
        /// <param name="index"></param>
        /// <param name="newItem"></param>
        protected override void InsertItem(int index, Pdf3DCrossSection newItem)
        {
            PdfCosArray insertUtil = cosDictionary.CheckDirectory("/SA", null);
            if (insertUtil == null)
            {
                insertUtil = new PdfCosArray();
                cosDictionary[PdfNames.SA] = insertUtil;
            }
            // A cross-section whose dictionary is already in SA is ignored: neither the list nor
            // the array changes, and no exception is raised.
            if (insertUtil.IndexOf(newItem.CosDictionary) == -1)
            {
                base.InsertItem(index, newItem);
                insertUtil.Insert(index, newItem.CosDictionary);
            }
        }

        /// <summary>
        /// Changes the element in collection.
        /// </summary>
        /// <param name="index"></param>
        /// <param name="newItem"></param>
        protected override void SetItem(int index, Pdf3DCrossSection newItem)
        {
            PdfCosArray insertUtil = cosDictionary.CheckDirectory("/SA", null);
            if (insertUtil == null)
            {
                insertUtil = new PdfCosArray();
                cosDictionary[PdfNames.SA] = insertUtil;
            }

            // The list is updated first; the array slot at the same index is then overwritten with
            // the new item's dictionary.
            base.SetItem(index, newItem);

            insertUtil[index] = newItem.CosDictionary;
        }

        /// <summary>
        /// Removes an element from the collection
        /// </summary>
        /// <param name="index"></param>
        protected override void RemoveItem(int index)
        {
            // The item is captured before removal because its dictionary, not the index, is used
            // to remove it from SA.
            Pdf3DCrossSection removedItem = this[index];
            base.RemoveItem(index);
            PdfCosArray insertUtil = cosDictionary[PdfNames.SA] as PdfCosArray;
            if (insertUtil != null)
            {
                insertUtil.Remove(removedItem.CosDictionary);
                if (insertUtil.Length == 0)
                {
                    cosDictionary[PdfNames.SA] = null;
                }
            }
        }

        /// <summary>
        /// Removes all elements from the collection
        /// </summary>
        protected override void ClearItems()
        {
            base.ClearItems();
            // Clearing drops the whole SA entry rather than leaving an empty array.
            cosDictionary[PdfNames.SA] = null;
        }
    }
}
