/*
 * Read-only to outside code, while internal callers can still insert or remove glyphs at an index
 * through the wrapped Items list.
 */
using System.Collections.Generic;
using System.Collections.ObjectModel;

namespace Mivoza.Pdf.Content
{
    public sealed class PdfTextGlyphCollection : ReadOnlyCollection<PdfTextGlyph>
    {
        internal PdfTextGlyphCollection(IList<PdfTextGlyph> list) : base(list)
        {

        }

        internal void InsertReservedChar(int index, PdfTextGlyph glyph)
        {
            Items.Insert(index, glyph);
        }

        internal void RemoveReservedChar(int index)
        {
            Items.RemoveAt(index);
        }
    }
}
