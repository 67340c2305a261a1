namespace Mivoza.Pdf.Content
{
    /// <summary>
    ///     PDF form xobject visual object. Allows to examine form xobject visual object properties.
    /// </summary>
    public class PdfFormXObjectVisualObject : PdfVisualObject
    {
        /// <summary>
        /// Name of the form in the page resources. Width and Height come from the form's own space.
        /// </summary>
        string _id;
        double _width;
        double _height;
        /// <summary>
        /// Objects drawn inside the form, kept apart from the page-level collection.
        /// </summary>
        PdfVisualObjectCollection _objects;
        /// <summary>
        /// Corner points of the form's area; how many there are and in what order depends on
        /// whoever fills them.
        /// </summary>
        Graphics.PdfPoint[] _corners;
        /// <summary>
        /// Null when the form defines no transparency group.
        /// </summary>
        Graphics.PdfGroupXObject _transparencyGroup;

        internal PdfFormXObjectVisualObject() : base()
        {
            type = PdfVisualObjectType.FormXObject;
        }

        /// <summary>
        ///     Gets the form xobject identifier.
        /// </summary>
        /// <value>
        ///     The form xobject identifier.
        /// </value>
        public string FormXObjectID
        {
            get { return _id; }
            internal set { _id = value; }
        }

        /// <summary>
        ///     Gets the width of the form xobject.
        /// </summary>
        /// <value>
        ///     The width of the form xobject.
        /// </value>
        public double Width
        {
            get { return _width; }
            internal set { _width = value; }
        }

        /// <summary>
        ///     Gets the height of the form xobject.
        /// </summary>
        /// <value>
        ///     The height of the form xobject.
        /// </value>
        public double Height
        {
            get { return _height; }
            internal set { _height = value; }
        }

        /// <summary>
        ///     Gets the form xobject visual objects.
        /// </summary>
        /// <value>
        ///     The form xobject visual objects.
        /// </value>
        public PdfVisualObjectCollection VisualObjects
        {
            get { return _objects; }
            internal set { _objects = value; }
        }

        /// <summary>
        ///     Gets the form xobject corners.
        /// </summary>
        /// <value>
        ///     The form xobject corners.
        /// </value>
        public Graphics.PdfPoint[] FormXObjectCorners
        {
            get { return _corners; }
            internal set { _corners = value; }
        }

        /// <summary>
        ///     Gets the form xobject transparency group if not null.
        /// </summary>
        /// <value>
        ///     The form xobject transparency group.
        /// </value>
        public Graphics.PdfGroupXObject TransparencyGroup
        {
            get { return _transparencyGroup; }
            internal set { _transparencyGroup = value; }
        }
    }
}
