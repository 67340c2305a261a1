using Mivoza.Pdf.Graphics;

namespace Mivoza.Pdf.Content
{

    /// <summary>
    /// General purpose simple search result.
    /// </summary>
    public class PdfTextSearchResult
    {
        private string m_text;
        private PdfTextFragmentCollection m_fragments;

        internal PdfTextSearchResult(string text)
        {
            m_text = text;
        }

        /// <summary>
        /// Gets the string that matches search criteria.
        /// </summary>
        /// <remarks>
        /// The property is useful when regular expression is used to specfiy the pattern to look for. In this case the found string can have any length and content.
        /// </remarks>
        public string Text
        {
            get
            {
                return m_text;
            }
        }

        /// <summary>
        /// Gets a PdfTextFragmentCollection containing text fragment corresponding to result string.
        /// </summary>
        public PdfTextFragmentCollection TextFragments
        {
            get
            {
                return m_fragments;
            }
            internal set
            {
                m_fragments = value;
            }
        }

        /// <summary>
        /// Gets the bounds of the found string in visual (top left) coordinates. The bounds can be rotated.
        /// </summary>
        public PdfVisualRectangle VisualBounds
        {
            get
            {
                // Only the outer corners of the first and last fragments are used; fragments in
                // between do not widen the box. Throws when TextFragments is empty.
                PdfPoint p1 = m_fragments[0].FragmentCorners[0];
                PdfPoint p2 = m_fragments[0].FragmentCorners[3];

                PdfPoint p3 = m_fragments[m_fragments.Count - 1].FragmentCorners[1];
                PdfPoint p4 = m_fragments[m_fragments.Count - 1].FragmentCorners[2];

                // The result is the axis-aligned box around those four points. Corners (0,0),
                // (10,0), (10,2) and (0,2) give x 0, y 0, width 10, height 2.
                double minPdfX = System.Math.Min(System.Math.Min(p1.X, p3.X), System.Math.Min(p4.X, p2.X));
                double minPdfY = System.Math.Min(System.Math.Min(p1.Y, p3.Y), System.Math.Min(p4.Y, p2.Y));

                double maxPdfX = System.Math.Max(System.Math.Max(p1.X, p3.X), System.Math.Max(p4.X, p2.X));
                double maxPdfY = System.Math.Max(System.Math.Max(p1.Y, p3.Y), System.Math.Max(p4.Y, p2.Y));

                return new PdfVisualRectangle(minPdfX, minPdfY, maxPdfX - minPdfX, maxPdfY - minPdfY);
            }
        }

        public override string ToString()
        {
            return m_text;
        }
    }
}
