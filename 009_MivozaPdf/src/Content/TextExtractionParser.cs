using Mivoza.Pdf.Graphics;

namespace Mivoza.Pdf.Content
{
    /// <summary>
    /// Text fragments limited to the extraction bounds of the options: a glyph is kept when all
    /// its corners lie inside them, or any corner when partial matches are included.
    /// </summary>
    internal class TextExtractionParser : TextFragmentParser
    {
        public TextExtractionParser()
        {
        }

        internal override bool AcceptGlyph(PdfTextGlyph glyph)
        {
            PdfTextExtractionContext textContext = context as PdfTextExtractionContext;
            PdfTextExtractionOptions options = textContext != null ? textContext.Options : null;
            if (options == null || options.StandardExtractionBounds == null)
            {
                return true;
            }

            PdfStandardRectangle bounds = options.StandardExtractionBounds;
            int inside = 0;
            foreach (PdfPoint corner in glyph.GlyphCorners)
            {
                if (corner.X >= bounds.LLX && corner.X <= bounds.URX && corner.Y >= bounds.LLY && corner.Y <= bounds.URY)
                {
                    inside++;
                }
            }

            return options.IncludePartialMatches ? inside > 0 : inside == glyph.GlyphCorners.Length;
        }
    }
}
