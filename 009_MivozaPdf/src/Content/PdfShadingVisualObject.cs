namespace Mivoza.Pdf.Content
{
    /// <summary>
    ///     PDF shading visual object. Allows to examine shading visual object properties.
    /// </summary>
    public class PdfShadingVisualObject : PdfVisualObject
    {
        /// <summary>
        /// Name under which the shading is found in the resources.
        /// </summary>
        string _id;
        Graphics.PdfShading _shading;

        /// <summary>
        /// Sets the type here so that Type reports Shading as soon as the object exists.
        /// </summary>
        internal PdfShadingVisualObject() : base()
        {
            type = PdfVisualObjectType.Shading;
        }

        /// <summary>
        ///     Gets the shading identifier.
        /// </summary>
        /// <value>
        ///     The shading identifier.
        /// </value>
        public string ShadingID
        {
            get { return _id; }
            internal set { _id = value; }
        }

        /// <summary>
        ///     Gets the shading.
        /// </summary>
        /// <value>
        ///     The shading.
        /// </value>
        public Graphics.PdfShading Shading
        {
            get { return _shading; }
            internal set { _shading = value; }
        }
    }
}
