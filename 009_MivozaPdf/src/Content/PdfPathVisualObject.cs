using Mivoza.Pdf.Graphics;

namespace Mivoza.Pdf.Content
{
    /// <summary>
    ///     PDF path visual object. Allows to examine path visual object properties.
    /// </summary>
    public class PdfPathVisualObject : PdfVisualObject
    {
        /// <summary>
        /// The path geometry; the items are in the order they were drawn.
        /// </summary>
        PdfPathItemCollection _pathItems;
        PdfFillMode _fillMode;
        PdfPen _pen;
        PdfBrush _brush;
        /// <summary>
        /// True when this path is used as a clipping path.
        /// </summary>
        bool _clip;

        internal PdfPathVisualObject() : base()
        {
        }

        /// <summary>
        ///     Gets the path items.
        /// </summary>
        /// <value>
        ///     The path items.
        /// </value>
        public PdfPathItemCollection PathItems
        {
            get { return _pathItems; }
            internal set { _pathItems = value; }
        }

        /// <summary>
        ///     Gets the fill mode.
        /// </summary>
        /// <value>
        ///     The fill mode.
        /// </value>
        public PdfFillMode FillMode
        {
            get { return _fillMode; }
            internal set { _fillMode = value; }
        }

        /// <summary>
        ///     Gets the pen.
        /// </summary>
        /// <value>
        ///     The pen.
        /// </value>
        public PdfPen Pen
        {
            get { return _pen; }
            internal set { _pen = value; }
        }

        /// <summary>
        ///     Gets the brush.
        /// </summary>
        /// <value>
        ///     The brush.
        /// </value>
        public PdfBrush Brush
        {
            get { return _brush; }
            internal set { _brush = value; }
        }

        /// <summary>
        ///     Gets a value indicating whether the path visual object is clipping path.
        /// </summary>
        /// <value>
        ///     <c>true</c> if this instance is clipping path; otherwise, <c>false</c>.
        /// </value>
        public bool IsClippingPath
        {
            get { return _clip; }
            internal set { _clip = value; }
        }

        /// <summary>
        ///     Returns a <see cref="System.String"/> that represents this <see cref="PdfPathVisualObject"/>.
        /// </summary>
        /// <returns>
        ///     A <see cref="System.String"/> that represents this instance.
        /// </returns>
        public override string ToString()
        {
            System.Text.StringBuilder sb = new System.Text.StringBuilder();

            // Writes one item per line, each ending in CRLF. An empty item list yields an empty
            // string.
            for (int i = 0; i < this._pathItems.Count; i++)
            {
                sb.Append(_pathItems[i].ToString() + "\r\n");
            }

            return sb.ToString();
        }

        /// <summary>
        /// Emits only the path construction operators, each on its own CRLF-terminated line. No
        /// stroke, fill or clip operator is added from Pen, Brush, FillMode or IsClippingPath.
        /// </summary>
        internal string ToContentOperators()
        {
            System.Text.StringBuilder sb = new System.Text.StringBuilder();

            for (int i = 0; i < this._pathItems.Count; i++)
            {
                sb.Append(_pathItems[i].ToContentOperator() + "\r\n");
            }

            return sb.ToString();
        }
    }
}
