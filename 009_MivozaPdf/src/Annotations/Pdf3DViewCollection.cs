/*
 * Exposes the views of a 3D annotation as a .NET collection that keeps a PDF array of view
 * dictionaries in step. The constructor wraps each dictionary entry of the array, and the
 * overridden Collection hooks mirror every insert, replace, remove and clear into that same array.
 */
using Mivoza.Pdf.Core.Cos;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;

namespace Mivoza.Pdf.Annotations
{
    /// <summary>
    /// Represents 3D view collection.
    /// </summary>
    public class Pdf3DViewCollection : Collection<Pdf3DView>
    {
        private PdfCosArray _viewsArray;

        internal Pdf3DViewCollection(PdfCosArray viewsArray)
        {
            this._viewsArray = viewsArray;
            for (int i = 0; i < viewsArray.Length; i++)
            {
                PdfCosDictionary viewDictionary = viewsArray[i] as PdfCosDictionary;
                if (viewDictionary != null)
                {
                    Pdf3DView view = new Pdf3DView(viewDictionary);
                    // Added through Items, so loading bypasses InsertItem and does not write the
                    // dictionary back into the array it came from.
                    Items.Add(view);
                }
            }
        }

        protected override void InsertItem(int index, Pdf3DView newItem)
        {
            // A view whose dictionary is already in the array is skipped without error, so adding
            // the same view twice keeps one copy.
            if (this._viewsArray.IndexOf(newItem.CosDictionary) == -1)
            {
                base.InsertItem(index, newItem);
                this._viewsArray.Insert(index, newItem.CosDictionary);
            }
        }

        protected override void SetItem(int index, Pdf3DView newItem)
        {
            base.SetItem(index, newItem);
            this._viewsArray[index] = newItem.CosDictionary;
        }

        protected override void RemoveItem(int index)
        {
            Pdf3DView removedItem = this[index];
            base.RemoveItem(index);
            this._viewsArray.Remove(removedItem.CosDictionary);
        }

        protected override void ClearItems()
        {
            base.ClearItems();
            this._viewsArray.Clear();
        }
    }
}
