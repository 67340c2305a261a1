using Mivoza.Pdf.Core.Cos;
using Mivoza.Pdf.Core;
using Mivoza.Pdf.NetStandard;
using Mivoza.Pdf.Graphics;
using System.Collections.ObjectModel;

namespace Mivoza.Pdf.Graphics
{
    ///<summary>
    /// Represents Type3 font glyphs collection.
    ///</summary>
    public class PdfType3GlyphCollection : Collection<PdfType3Glyph>
    {
        /// <summary>
        /// Keeps the CharProcs dictionary in step with the list, keyed by glyph code.
        /// </summary>
        private PdfType3Font m_Type3Font;
        private PdfCosDictionary m_CosDictionary;

        internal PdfType3GlyphCollection(PdfType3Font type3Font)
        {
            m_Type3Font = type3Font;

            m_CosDictionary = m_Type3Font.FontDictionary[PdfNames.CharProcs] as PdfCosDictionary;
        }

        #region "protected"
        /// <summary>
        /// Inserts an element into the PdfType3GlyphCollection at the specified index.
        /// </summary>
        /// <param name="index">The zero-based index at which item should be inserted.</param>
        /// <param name="newItem">The PdfType3Glyph to insert.</param>
        protected override void InsertItem(int index, PdfType3Glyph newItem)
        {
            base.InsertItem(index, newItem);

            // Two lower-case hex digits, e.g. code 65 gives /41, matching the font's Differences
            // names.
            string name = string.Format("/{0:x02}", newItem.Code);
            // A second glyph with the same code replaces the earlier stream under that key
            // although both stay in the list.
            m_CosDictionary[name] = newItem.ContentStreamContainer;
        }

        /// <summary>
        /// Sets the element at the specified index.
        /// </summary>
        /// <param name="index">The zero-based index of the element to set.</param>
        /// <param name="newItem">The pdf type 3 glyph to set.</param>
        protected override void SetItem(int index, PdfType3Glyph newItem)
        {
            base.SetItem(index, newItem);

            string name = string.Format("/{0:x02}", newItem.Code);
            m_CosDictionary[name] = newItem.ContentStreamContainer;
        }

        /// <summary>
        /// Removes the element at the specified index of the PdfType3GlyphCollection.
        /// </summary>
        /// <param name="index">The zero-based index of the element to remove.</param>
        protected override void RemoveItem(int index)
        {
            // The glyph is fetched before removal so its key can still be found.
            PdfType3Glyph glyph = this[index];
            base.RemoveItem(index);

            string name = string.Format("/{0:x02}", glyph.Code);
            m_CosDictionary.ExtractDatabase(name);
        }

        /// <summary>
        /// Removes all elements from the PdfType3GlyphCollection.
        /// </summary>
        protected override void ClearItems()
        {
            base.ClearItems();

            // Clears every CharProcs entry along with the list.
            m_CosDictionary.QuoteIcon.Clear();
        }
        #endregion

    }
}
