using System;
using Mivoza.Pdf.Core.Cos;
using Mivoza.Pdf.Core;
using Mivoza.Pdf.Graphics;
using System.Collections.ObjectModel;

namespace Mivoza.Pdf.Graphics
{
    /// <summary>
    /// Represents a collection of PdfAlternateImage objects. 
    /// </summary>
    public class PdfAlternateImageCollection : Collection<PdfAlternateImage>
    {
        private PdfCosArray m_CosArray;

        /// <summary>
        /// Creates instance of PdfAlternateImageCollection class.
        /// </summary>
        public PdfAlternateImageCollection()
        {
            m_CosArray = new PdfCosArray();
        }

        internal PdfCosArray CosArray
        {
            get { return m_CosArray; }
        }       

        #region "protected"
        /// <summary>
        /// Inserts an element into the PdfAlternateImageCollection at the specified index.
        /// </summary>
        /// <param name="index">The zero-based index at which item should be inserted.</param>
        /// <param name="alternateImage">The PdfAlternateImage to insert.</param>
        protected override void InsertItem(int index, PdfAlternateImage alternateImage)
        {
            // An item whose dictionary is already in the array is ignored silently, keeping the
            // array free of duplicates.
            if (m_CosArray.IndexOf(alternateImage.CosDictionary) == -1)
            {
                base.InsertItem(index, alternateImage);
                m_CosArray.Insert(index, alternateImage.CosDictionary);
            }
        }

        /// <summary>
        /// Sets the element at the specified index.
        /// </summary>
        /// <param name="index">The zero-based index of the element to set.</param>
        /// <param name="alternateImage">The pdf alternate image to set.</param>
        protected override void SetItem(int index, PdfAlternateImage alternateImage)
        {
            base.SetItem(index, alternateImage);
            // Replaces the dictionary at the same position so the list and array stay aligned.
            m_CosArray[index] = alternateImage.CosDictionary;
        }

        /// <summary>
        /// Removes the element at the specified index of the PdfAlternateImageCollection.
        /// </summary>
        /// <param name="index">The zero-based index of the element to remove.</param>
        protected override void RemoveItem(int index)
        {
            PdfAlternateImage alternateImage = this[index];
            base.RemoveItem(index);
            // Removes by value; this matches the index because inserts reject duplicates.
            m_CosArray.Remove(alternateImage.CosDictionary);
        }

        /// <summary>
        /// Removes all elements from the PdfAlternateImageCollection.
        /// </summary>
        protected override void ClearItems()
        {
            base.ClearItems();
            // Clears the array together with the list.
            m_CosArray.Clear();
        }
        #endregion

    }
}
