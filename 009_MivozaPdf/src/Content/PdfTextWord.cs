using Mivoza.Pdf.Graphics;

namespace Mivoza.Pdf.Content
{
    /// <summary>
    ///  Represents a single PDF text word.
    /// </summary>
    public class PdfTextWord
    {
        private string _text;
        private PdfPoint[] _cornerPoints;
        private PdfTextFragmentCollection _fragments;

        internal PdfTextWord(string text)
        {
            _text = text;
            // The entries stay null until TextFragments is assigned.
            _cornerPoints = new PdfPoint[4];
        }

        /// <summary>
        /// Gets the text of the word.
        /// </summary>
        public string Text
        {
            get
            {
                return _text;
            }
        }

        /// <summary>
        /// Gets a PdfTextFragmentCollection containing the text fragments corresponding to the word.
        /// </summary>
        public PdfTextFragmentCollection TextFragments
        {
            get
            {
                return _fragments;
            }
            // Needs at least one fragment. The corners are copied from the first and last
            // fragments, so later changes to those fragments do not move the word's corners.
            internal set
            {
                _fragments = value;

                _cornerPoints[0] = new PdfPoint(_fragments[0].FragmentCorners[0]);
                _cornerPoints[3] = new PdfPoint(_fragments[0].FragmentCorners[3]);

                _cornerPoints[1] = new PdfPoint(_fragments[_fragments.Count - 1].FragmentCorners[1]);
                _cornerPoints[2] = new PdfPoint(_fragments[_fragments.Count - 1].FragmentCorners[2]);
            }
        }

        /// <summary>
        /// Gets the corners of the word.
        /// </summary>
        public PdfPoint[] WordCorners
        {
            get
            {
                return _cornerPoints;
            }
        }

        public override string ToString()
        {
            return _text;
        }
    }
}
