namespace Mivoza.Pdf.Graphics
{
    /// <summary>
    /// Represents an instance of a CalGray color.
    /// </summary>
    public class PdfCalGrayColor : PdfColor
    {
        private double gray;

        /// <summary>
        /// Initializes a new instance of the PdfCalGrayColor class with nominated color space.
        /// </summary>
        public PdfCalGrayColor(PdfCalGrayColorSpace colorSpace)
            : base(colorSpace)
        {
        }

        /// <summary>
        /// Gets or sets the gray color component.
        /// Color component value must be in range [0, 1]
        /// </summary>
        public double Gray
        {
            get { return gray; }
            set
            {
                if (value < 0 || value > 1)
                {
                    throw new System.ArgumentOutOfRangeException("Gray", "Gray cannot be less than 0 or greater than 1");
                }
                gray = value;
            }
        }

        /// <summary>
        /// Determines whether the specified Object is equal to the current instance.
        /// </summary>
        /// <param name="obj">The Object to compare to the current instance.</param>
        /// <returns>true if the specified Object is equal to the current instance; otherwise, false.</returns>
        public override bool Equals(object obj)
        {
            // Colors are equal only when both the color space and the gray value match. Any other
            // type or null is unequal.
            PdfCalGrayColor color = obj as PdfCalGrayColor;
            if (color != null)
            {
                if (!this.ColorSpace.Equals(color.ColorSpace))
                {
                    return false;
                }

                // check color value
                if (color.Gray != this.Gray)
                {
                    return false;
                }
            }
            else
            {
                return false;
            }

            return true;
        }

        /// <summary>
        /// Serves as a hash function for a particular type.
        /// </summary>
        /// <returns>A hash code for the current instance.</returns>
        public override int GetHashCode()
        {
            // Only the gray value is hashed. Colors equal under Equals share the same gray, so
            // they also share the same hash.
            return gray.GetHashCode();
        }

        /// <summary>
        /// Make copy of the current instance.
        /// </summary>
        /// <returns>Copy of the instance.</returns>
        public override PdfColor Copy()
        {
            // The copy shares the same color space instance, and only the gray value is copied.
            return new PdfCalGrayColor(this.ColorSpace as PdfCalGrayColorSpace) { Gray = this.Gray };
        }

        /// <summary>
        /// Register color in the colors array and increase the counter.
        /// </summary>
        /// <param name="options">Colors array.</param>
        /// <param name="counter">Current counter value.</param>
        /// <returns>Counter increment.</returns>
        internal override int GetComponents(double[] options, int counter)
        {
            // Writes a single component, and the return value of 1 tells the caller how far to
            // advance the counter.
            options[counter] = this.gray;
            return 1;
        }
    }
}
