using System;
using Mivoza.Pdf.Core;

namespace Mivoza.Pdf.Content
{
    /// <summary>
    ///     Base class for PDF page visual objects.
    /// </summary>
    public abstract class PdfVisualObject
    {
        /// <summary>
        ///     The type of this visual object.
        /// </summary>
        protected PdfVisualObjectType type;

        /// <summary>
        /// Current transformation matrix in effect when the object was drawn, mapping its space
        /// onto the page.
        /// </summary>
        Graphics.PdfMatrix _ctm;
        /// <summary>
        /// Drawing state captured for this object and exposed read-only to outside callers.
        /// </summary>
        PdfVisualObjectGraphicsState _graphicsState;

        /// <summary>
        ///     Initializes a new instance of the <see cref="PdfVisualObject"/> class.
        /// </summary>
        public PdfVisualObject()
        {
        }

        /// <summary>
        ///     Gets the type of the visual object.
        /// </summary>
        /// <value>
        ///     The type of the visual object.
        /// </value>
        public PdfVisualObjectType Type
        {
            get { return type; }
        }

        /// <summary>
        ///     Gets the CTM matrix.
        /// </summary>
        /// <value>
        ///     The CTM matrix.
        /// </value>
        public Graphics.PdfMatrix CTM
        {
            get { return _ctm; }
            internal set { _ctm = value; }
        }

        /// <summary>
        ///     Gets the state of the graphics.
        /// </summary>
        /// <value>
        ///     The state of the graphics.
        /// </value>
        public PdfVisualObjectGraphicsState GraphicsState
        {
            get { return _graphicsState; }
            internal set { _graphicsState = value; }
        }
    }
}
