using System;
using Mivoza.Pdf.Core;

namespace Mivoza.Pdf.Content
{
    /// <summary>
    ///     PDF text visual object. Allows to examine text visual object properties.
    /// </summary>
    public class PdfTextVisualObject : PdfVisualObject
    {
        PdfTextFragment _fragment;
        Graphics.Text.PdfTextRenderingMode _renderingMode;
        double _characterSpacing;
        double _wordSpacing;
        /// <summary>
        /// Text state values are stored exactly as captured, with no unit conversion.
        /// </summary>
        double _horizontalScaling;
        double _textLeading;
        double _textRise;
        /// <summary>
        /// Kept separate from the CTM in the base class. Both are needed to place the text on the
        /// page.
        /// </summary>
        Graphics.PdfMatrix _textMatrix;
        string _id;
        Core.Cos.PdfCosDictionary _dictionary;

        /// <summary>
        /// The fragment is fixed for the object's lifetime. Passing null is allowed, and ToString
        /// then returns an empty string.
        /// </summary>
        internal PdfTextVisualObject(PdfTextFragment textFragment)
        {
            _fragment = textFragment;
            type = PdfVisualObjectType.Text;
        }

        /// <summary>
        /// The font dictionary of the text.
        /// </summary>
        internal Core.Cos.PdfCosDictionary FontDictionary
        {
            get { return _dictionary; }
            set { _dictionary = value; }
        }

        /// <summary>
        /// The resource name of the font.
        /// </summary>
        internal string FontResourceName
        {
            get { return _id; }
            set { _id = value; }
        }

        /// <summary>
        ///     Gets the text fragment.
        /// </summary>
        /// <value>
        ///     The text fragment.
        /// </value>
        public PdfTextFragment TextFragment
        {
            get { return _fragment; }
        }

        /// <summary>
        ///     Gets the text rendering mode.
        /// </summary>
        /// <value>
        ///     The text rendering mode.
        /// </value>
        public Graphics.Text.PdfTextRenderingMode RenderingMode
        {
            get { return _renderingMode; }
            internal set { _renderingMode = value; }
        }

        /// <summary>
        ///     Gets the character spacing.
        /// </summary>
        /// <value>
        ///     The character spacing.
        /// </value>
        public double CharacterSpacing
        {
            get { return _characterSpacing; }
            internal set { _characterSpacing = value; }
        }

        /// <summary>
        ///     Gets the word spacing.
        /// </summary>
        /// <value>
        ///     The word spacing.
        /// </value>
        public double WordSpacing
        {
            get { return _wordSpacing; }
            internal set { _wordSpacing = value; }
        }

        /// <summary>
        ///     Gets the horizontal scaling.
        /// </summary>
        /// <value>
        ///     The horizontal scaling.
        /// </value>
        public double HorizontalScaling
        {
            get { return _horizontalScaling; }
            internal set { _horizontalScaling = value; }
        }

        /// <summary>
        ///     Gets the text leading.
        /// </summary>
        /// <value>
        ///     The text leading.
        /// </value>
        public double TextLeading
        {
            get { return _textLeading; }
            internal set { _textLeading = value; }
        }

        /// <summary>
        ///     Gets the text rise.
        /// </summary>
        /// <value>
        ///     The text rise.
        /// </value>
        public double TextRise
        {
            get { return _textRise; }
            internal set { _textRise = value; }
        }

        /// <summary>
        ///     Gets the text matrix.
        /// </summary>
        /// <value>
        ///     The text matrix.
        /// </value>
        public Graphics.PdfMatrix TextMatrix
        {
            get { return _textMatrix; }
            internal set { _textMatrix = value; }
        }

        /// <summary>
        ///     Returns a <see cref="System.String"/> that represents this <see cref="PdfTextVisualObject"/>.
        /// </summary>
        /// <returns>
        ///     A <see cref="System.String"/> that represents this instance.
        /// </returns>
        public override string ToString()
        {
            // A null fragment gives an empty string rather than an exception.
            if (_fragment == null)
                return "";

            return _fragment.ToString();
        }

        /// <summary>
        /// Resource name and dictionary the text drew on. They are internal only, so outside
        /// callers cannot see them.
        /// </summary>
        internal string ResourceID
        {
            get { return _id; }
            set { _id = value; }
        }

        internal Core.Cos.PdfCosDictionary ResourceDictionary
        {
            get { return _dictionary; }
            set { _dictionary = value; }
        }
    }
}
