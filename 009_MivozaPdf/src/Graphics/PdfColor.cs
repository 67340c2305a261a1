namespace Mivoza.Pdf.Graphics
{
    /// <summary>
    /// Base of all colours: a colour space and the components in it.
    /// </summary>
    public abstract class PdfColor
    {
        private PdfColorSpace colorSpace;

        protected PdfColor(PdfColorSpace colorSpace)
        {
            this.colorSpace = colorSpace;
        }

        /// <summary>
        /// Gets the colour space of this colour.
        /// </summary>
        public PdfColorSpace ColorSpace
        {
            get { return colorSpace; }
        }

        /// <summary>
        /// The colour components, as a PDF colour array holds them.
        /// </summary>
        internal double[] Components
        {
            get
            {
                double[] values = new double[32];
                int count = GetComponents(values, 0);
                System.Array.Resize(ref values, count);
                return values;
            }
        }

        /// <summary>
        /// True when the given components are this colour's components.
        /// </summary>
        internal bool HasComponents(double[] components)
        {
            double[] own = Components;
            if (components == null || components.Length != own.Length)
            {
                return false;
            }
            for (int i = 0; i < own.Length; i++)
            {
                if (own[i] != components[i])
                {
                    return false;
                }
            }
            return true;
        }

        /// <summary>
        /// Converts the colour to RGB through its colour space.
        /// </summary>
        public virtual PdfRgbColor ToRgbColor()
        {
            byte[] rgb = new byte[3];
            colorSpace.ConvertToRgb(Components, 0, rgb, 0);
            return new PdfRgbColor(rgb[0], rgb[1], rgb[2]);
        }

        /// <summary>
        /// Returns a copy of this colour.
        /// </summary>
        public abstract PdfColor Copy();

        /// <summary>
        /// Writes the colour components to values from offset and returns their count.
        /// </summary>
        internal abstract int GetComponents(double[] values, int offset);
    }
}
