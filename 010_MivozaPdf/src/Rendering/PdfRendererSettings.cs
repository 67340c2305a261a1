using Mivoza.Pdf.Rendering.RenderingSurfaces;

namespace Mivoza.Pdf.Rendering
{
    /// <summary>
    /// Settings for rendering a page into an image.
    /// </summary>
    public class PdfRendererSettings
    {
        private double dpiX;
        private double dpiY;
        private bool renderText;
        private bool renderImages;
        private bool renderGraphics;
        private bool renderAnnotations;
        private bool renderFormFields;
        private bool snapRectanglesToGrid;
        /// <summary>
        /// ARGB value the surface is cleared with; -1 is opaque white.
        /// </summary>
        private int backgroundColor;
        private PdfRenderingSurface renderingSurface;
        private PdfFontSubstitution fontSubstitution;
        private XfaErrorHandling errorHandling;

        /// <summary>
        /// Initializes the settings for 96 DPI with every kind of content drawn.
        /// </summary>
        public PdfRendererSettings()
            : this(96, 96)
        {
        }

        /// <summary>
        /// Initializes the settings for the given resolution with every kind of content drawn.
        /// </summary>
        public PdfRendererSettings(double dpiX, double dpiY)
        {
            this.dpiX = dpiX;
            this.dpiY = dpiY;
            this.renderText = true;
            this.renderImages = true;
            this.renderGraphics = true;
            this.renderAnnotations = true;
            this.renderFormFields = true;
            this.backgroundColor = -1;
            this.fontSubstitution = new PdfFontSubstitution();
        }

        /// <summary>
        /// Gets or sets the horizontal resolution of the image.
        /// </summary>
        public double DpiX
        {
            get { return this.dpiX; }
            set { this.dpiX = value; }
        }

        /// <summary>
        /// Gets or sets the vertical resolution of the image.
        /// </summary>
        public double DpiY
        {
            get { return this.dpiY; }
            set { this.dpiY = value; }
        }

        public bool RenderText
        {
            get { return this.renderText; }
            set { this.renderText = value; }
        }

        public bool RenderImages
        {
            get { return this.renderImages; }
            set { this.renderImages = value; }
        }

        public bool RenderGraphics
        {
            get { return this.renderGraphics; }
            set { this.renderGraphics = value; }
        }

        public bool RenderAnnotations
        {
            get { return this.renderAnnotations; }
            set { this.renderAnnotations = value; }
        }

        public bool RenderFormFields
        {
            get { return this.renderFormFields; }
            set { this.renderFormFields = value; }
        }

        public bool SnapRectanglesToGrid
        {
            get { return this.snapRectanglesToGrid; }
            set { this.snapRectanglesToGrid = value; }
        }

        public int BackgroundColor
        {
            get { return this.backgroundColor; }
            set { this.backgroundColor = value; }
        }

        /// <summary>
        /// Gets or sets the surface the page is drawn on. When null, the renderer creates an RGB
        /// byte surface of the page's size.
        /// </summary>
        public PdfRenderingSurface RenderingSurface
        {
            get { return this.renderingSurface; }
            set { this.renderingSurface = value; }
        }

        /// <summary>
        /// Gets or sets the font programs used for fonts a document does not embed.
        /// </summary>
        public PdfFontSubstitution FontSubstitution
        {
            get { return this.fontSubstitution; }
            set { this.fontSubstitution = value; }
        }

        public XfaErrorHandling ErrorHandling
        {
            get { return this.errorHandling; }
            set { this.errorHandling = value; }
        }
    }
}
