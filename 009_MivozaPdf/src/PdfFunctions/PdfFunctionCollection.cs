/*
 * Keeps a list of PdfFunction wrappers in step with a COS array of function dictionaries: the
 * constructor wraps the entries already in the array, and each insert, replace, remove or clear on
 * the list is copied onto the array.
 */
using System;
using System.Collections.ObjectModel;
using Mivoza.Pdf.Core.Cos;

namespace Mivoza.Pdf.PdfFunctions
{
    /// <summary>
    /// Represents a list of functions.
    /// </summary>
    public class PdfFunctionCollection : Collection<PdfFunction>
    {
        private PdfCosArray m_cosFunctions;

        internal PdfFunctionCollection(PdfCosArray cosFunctions)
        {
            m_cosFunctions = cosFunctions;
            int count = cosFunctions.Length;
            for (int i = 0; i < count; i++)
            {
                // An entry that is not already a dictionary container goes through ReduceTemplate
                // and BatchBuildImage; an entry that yields neither is skipped, so list positions
                // can fall behind array positions.
                PdfCosDictionaryContainer cosDictionaryContainer = cosFunctions[i] as PdfCosDictionaryContainer;
                if (cosDictionaryContainer == null)
                {
                    PdfCosDictionary cosFunction = cosFunctions.ReduceTemplate(i) as PdfCosDictionary;
                    if (cosFunction != null)
                    {
                        cosDictionaryContainer = cosFunction.BatchBuildImage();
                    }
                }
                if (cosDictionaryContainer != null)
                {
                    PdfFunction function = PdfFunction.CreateFromCosFunction(cosDictionaryContainer);
                    // The base insert is called directly, so nothing is written back into the
                    // array that is being read.
                    base.InsertItem(Count, function);
                }
            }
        }

        protected override void InsertItem(int index, PdfFunction newItem)
        {
            base.InsertItem(index, newItem);
            // The IndexOf check keeps a dictionary that is already in the array from being added
            // twice; a new one goes in at the list index.
            if (m_cosFunctions.IndexOf(newItem.CosDictionary) == -1)
            {
                m_cosFunctions.Insert(index, newItem.CosDictionary);
            }
        }

        protected override void SetItem(int index, PdfFunction newItem)
        {
            base.SetItem(index, newItem);
            m_cosFunctions[index] = newItem.CosDictionary;
        }

        protected override void RemoveItem(int index)
        {
            PdfFunction function = this[index];
            base.RemoveItem(index);
            // Removal finds the entry by the function's dictionary, not by index.
            m_cosFunctions.Remove(function.CosDictionary);
        }

        protected override void ClearItems()
        {
            base.ClearItems();
            m_cosFunctions.Clear();
        }

    }
}
