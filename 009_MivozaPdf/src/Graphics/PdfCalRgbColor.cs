namespace Mivoza.Pdf.Graphics
{
    /// <summary>
    /// Represents an instance of a CalRgb color.
    /// </summary>
    public class PdfCalRgbColor : PdfColor
    {
        private double red;
        private double green;
        private double blue;

        /// <summary>
        /// Initializes a new instance of the PdfCalRgbColor class with nominated color space.
        /// </summary>
        public PdfCalRgbColor(PdfCalRgbColorSpace colorSpace)
            : base(colorSpace)
        {
        }

        /// <summary>
        /// Gets or sets the red color component.
        /// Color component value must be in range [0, 1]
        /// </summary>
        public double Red
        {
            get { return red; }
            set
            {
                if (value < 0 || value > 1)
                {
                    throw new System.ArgumentOutOfRangeException("Red", "Red cannot be less than 0 or greater than 1");
                }
                red = value;
            }
        }

        /// <summary>
        /// Gets or sets the green color component.
        /// Color component value must be in range [0, 1]
        /// </summary>
        public double Green
        {
            get { return green; }
            set
            {
                if (value < 0 || value > 1)
                {
                    throw new System.ArgumentOutOfRangeException("Green", "Green cannot be less than 0 or greater than 1");
                }
                green = value;
            }
        }

        /// <summary>
        /// Gets or sets the blue color component.
        /// Color component value must be in range [0, 1]
        /// </summary>
        public double Blue
        {
            get { return blue; }
            set
            {
                if (value < 0 || value > 1)
                {
                    throw new System.ArgumentOutOfRangeException("Blue", "Blue cannot be less than 0 or greater than 1");
                }
                blue = value;
            }
        }

        /// <summary>
        /// Determines whether the specified Object is equal to the current instance.
        /// </summary>
        /// <param name="obj">The Object to compare to the current instance.</param>
        /// <returns>true if the specified Object is equal to the current instance; otherwise, false.</returns>
        public override bool Equals(object obj)
        {
            PdfCalRgbColor color = obj as PdfCalRgbColor;
            if (color != null)
            {
                if (!this.ColorSpace.Equals(color.ColorSpace))
                {
                    return false;
                }

                // check color value
                if (!(color.Red == this.Red && color.Green == this.Green && color.Blue == this.Blue))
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
            // The weighted sum can make different colors collide, for example red 0.1 with green 0
            // and red 0 with green 1. This only affects hash distribution, because Equals still
            // compares all three channels.
            return (red * 100 + green * 10 + blue).GetHashCode();
        }

        /// <summary>
        /// Make copy of the current instance.
        /// </summary>
        /// <returns>Copy of the instance.</returns>
        public override PdfColor Copy()
        {
            // The copy shares the same color space instance.
            return new PdfCalRgbColor(this.ColorSpace as PdfCalRgbColorSpace)
            { Red = this.Red, Green = this.Green, Blue = this.Blue };
        }

        /// <summary>
        /// Register color in the colors array and increase the counter.
        /// </summary>
        /// <param name="options">Colors array.</param>
        /// <param name="counter">Current counter value.</param>
        /// <returns>Counter increment.</returns>
        internal override int GetComponents(double[] options, int counter)
        {
            options[counter] = this.red;
            options[counter + 1] = this.green;
            options[counter + 2] = this.blue;
            // Three slots are filled in red, green, blue order, so the options array needs room
            // from counter to counter + 2.
            return 3;
        }
    }
}
