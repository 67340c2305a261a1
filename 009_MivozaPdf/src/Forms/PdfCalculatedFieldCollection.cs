/*
 * Keeps the fields of a form's calculation order as a list that is mirrored in the form
 * dictionary's CO array. Each insert, replace and remove applies the same index to both, so entry
 * i of the list and element i of the array refer to the same field dictionary. The constructor,
 * insert and replace create an empty CO array when the form lacks one. Clearing drops the CO entry
 * altogether.
 */
using Mivoza.Pdf.Core;
using Mivoza.Pdf.Core.Cos;
using System.Collections.ObjectModel;

namespace Mivoza.Pdf.Forms
{
    /// <summary>
    /// Represents a calculated fields collection. 
    /// </summary>
    public class PdfCalculatedFieldCollection : Collection<PdfField>
    {
        internal PdfCalculatedFieldCollection(PdfForm baseForm)
        {
            this.baseForm = baseForm;
            
            if (baseForm != null)
            {
                // The CO array is created here so it already exists before the first field is
                // added.
                PdfCosArray array = baseForm.Dictionary[PdfNames.CO] as PdfCosArray;
                if (array == null)
                {
                    array = new PdfCosArray();
                    baseForm.Dictionary[PdfNames.CO] = array;
                }
            }
        }

        protected override void InsertItem(int index, PdfField newItem)
        {
            // A field that is already in the list is ignored, so inserting a duplicate changes
            // neither the list nor the CO array.
            if (IndexOf(newItem) == -1)
            {
                PdfCosArray array = baseForm.Dictionary[PdfNames.CO] as PdfCosArray;
                if (array == null)
                {
                    array = new PdfCosArray();
                    baseForm.Dictionary[PdfNames.CO] = array;
                }
                // The list insert runs before the array insert, so an out-of-range index throws
                // here before the CO array is touched.
                base.InsertItem(index, newItem);
                array.Insert(index, newItem.FieldDictionary);
            }
        }

        protected override void SetItem(int index, PdfField newItem)
        {
            base.SetItem(index, newItem);
            PdfCosArray array = baseForm.Dictionary[PdfNames.CO] as PdfCosArray;
            if (array == null)
            {
                array = new PdfCosArray();
                baseForm.Dictionary[PdfNames.CO] = array;
            }
            // The list slot is replaced first, then the CO element at the same index, which keeps
            // the two in step.
            array[index] = newItem.FieldDictionary;
        }

        protected override void RemoveItem(int index)
        {
            base.RemoveItem(index);
            (baseForm.Dictionary[PdfNames.CO] as PdfCosArray).RemoveAt(index);
        }

        protected override void ClearItems()
        {
            // The whole CO entry is dropped rather than emptied; a later insert or replace
            // recreates it.
            baseForm.Dictionary[PdfNames.CO] = null;
            base.ClearItems();
        }

        private PdfForm baseForm;
    }
}
