using Mivoza.Pdf.Core;
using Mivoza.Pdf.Core.Cos;

namespace Mivoza.Pdf.Graphics
{
    /// <summary>
    /// Represents an instance of CalRgb color space object.
    /// </summary>
    public class PdfCalRgbColorSpace : PdfColorSpace
    {
        /// <summary>
        /// A scratch buffer reused by every conversion. Only the first three slots are used, and
        /// sharing it means concurrent conversions on one instance overwrite each other.
        /// </summary>
        double[] components;

        internal PdfCalRgbColorSpace(PdfCosArray array)
            : base(array)
        {
            type = PdfColorSpaceType.CalRgb;
            this.components = new double[32];
        }

        /// <summary>
        /// Initializes a new instance of the PdfCalRgbColorSpace class.
        /// </summary>
        public PdfCalRgbColorSpace()
            : base(new PdfCosArray())
        {
            // The order is fixed: name at index 0, dictionary at index 1. All accessors read index
            // 1.
            this.ShowActivator.Add(PdfNames.CalRGB);
            this.ShowActivator.Add(new PdfCosDictionary());

            // Only WhitePoint is written. Gamma and Matrix stay absent, and the conversions then
            // use identity defaults.
            this.WhitePoint = new double[] { 0.9505, 1, 1.089 };

            this.type = PdfColorSpaceType.CalRgb;
            this.components = new double[32];
        }

        internal PdfCosArray ShowActivator
        {
            get { return this.CosObject as PdfCosArray; }
        }

        /// <summary>
        /// Gets or sets the WhitePoint entry in the CalRgb dictionary.
        /// Array of three numbers specifying the tristimulus value, in the CIE 1931 XYZ space, 
        /// of the diffuse white point. The numbers XW (X component), YW (Y component), and 
        /// ZW (Z component) shall be positive, YW shall equal 1.0, and XW and ZW shall lie in the range [0, 1.0].
        /// </summary>
        public double[] WhitePoint
        {
            get
            {
                double[] array = null;
                PdfCosArray dataBuffer = (this.ShowActivator[1] as PdfCosDictionary)[PdfNames.WhitePoint] as PdfCosArray;
                if (dataBuffer != null)
                {
                    array = dataBuffer.CheckImage();
                }

                return array;
            }

            set
            {
                if ((value == null) || value.Length != 3)
                {
                    throw new System.ArgumentOutOfRangeException("WhitePoint", "WhitePoint array must have 3 elements.");
                }

                (this.ShowActivator[1] as PdfCosDictionary)[PdfNames.WhitePoint] = new PdfCosArray(value);
            }
        }

        /// <summary>
        /// Gets or sets the BlackPoint entry in the CalRgb dictionary.
        /// Array of three numbers specifying the tristimulus value, in the CIE 1931 XYZ space, 
        /// of the diffuse black point. The numbers XB (X component), YB (Y component), and 
        /// ZB (Z component) shall be nonnegative. Default value: [0.0, 0.0, 0.0].
        /// </summary>
        public double[] BlackPoint
        {
            get
            {
                double[] array = null;
                PdfCosArray dataBuffer = (this.ShowActivator[1] as PdfCosDictionary)[PdfNames.BlackPoint] as PdfCosArray;
                if (dataBuffer != null)
                {
                    array = dataBuffer.CheckImage();
                }

                return array;
            }

            set
            {
                if (value != null)
                {
                    if (value.Length != 3)
                    {
                        throw new System.ArgumentOutOfRangeException("BlackPoint", "BlackPoint array must have 3 elements.");
                    }
                }

                PdfCosDictionary dictionary = this.ShowActivator[1] as PdfCosDictionary;
                if (value != null)
                {
                    dictionary[PdfNames.BlackPoint] = new PdfCosArray(value);
                }
                else
                {
                    dictionary[PdfNames.BlackPoint] = null;
                }
            }
        }

        /// <summary>
        /// Gets or sets the Gamma entry in the CalRgb dictionary.
        /// Array of three numbers, GR, GG and GB, specifying the gamma for the REC, GEC 
        /// and BEC components, respectively. Default value: [1.0, 1.0, 1.0].
        /// </summary>
        public double[] Gamma
        {
            get
            {
                double[] array = null;
                PdfCosArray dataBuffer = (this.ShowActivator[1] as PdfCosDictionary)[PdfNames.Gamma] as PdfCosArray;
                if (dataBuffer != null)
                {
                    array = dataBuffer.CheckImage();
                }

                return array;
            }

            set
            {
                if (value != null)
                {
                    if (value.Length != 3)
                    {
                        throw new System.ArgumentOutOfRangeException("Gamma", "Gamma array must have 3 elements.");
                    }
                }

                PdfCosDictionary dictionary = this.ShowActivator[1] as PdfCosDictionary;
                if (value != null)
                {
                    dictionary[PdfNames.Gamma] = new PdfCosArray(value);
                }
                else
                {
                    dictionary[PdfNames.Gamma] = null;
                }
            }
        }

        /// <summary>
        /// Gets or sets the Matrix entry in the CalRgb dictionary.
        /// An array of nine numbers, specifying linear interpretation of the decoded REC, GEC, and BEC values 
        /// (not ar- ranged in the order one might expect from the name of the matrix) as the X, Y, and Z components of 
        /// color values. Default value: [1.0, 0.0, 0.0 0.0, 1.0, 0.0 0.0, 0.0, 1.0].
        /// </summary>
        public double[] Matrix
        {
            get
            {
                double[] array = null;
                PdfCosArray dataBuffer = (this.ShowActivator[1] as PdfCosDictionary)[PdfNames.Matrix] as PdfCosArray;
                if (dataBuffer != null)
                {
                    array = dataBuffer.CheckImage();
                }

                return array;
            }

            set
            {
                if (value != null)
                {
                    if (value.Length != 9)
                    {
                        throw new System.ArgumentOutOfRangeException("Matrix", "Matrix array must have 9 elements.");
                    }
                }

                PdfCosDictionary dictionary = this.ShowActivator[1] as PdfCosDictionary;
                if (value != null)
                {
                    dictionary[PdfNames.Matrix] = new PdfCosArray(value);
                }
                else
                {
                    dictionary[PdfNames.Matrix] = null;
                }
            }
        }

        /// <summary>
        /// Gets a number of color components.
        /// </summary>
        public override int ColorComponentCount
        {
            get { return 3; }
        }

        /// <summary>
        /// Gets a base color space.
        /// </summary>
        internal override PdfColorSpaceType ProcessColorSpaceType
        {
            get { return PdfColorSpaceType.Rgb; }
        }

        /// <summary>
        /// Returns rgb color representation of specified color.
        /// </summary>
        /// <param name="color">Array containing color.</param>
        /// <param name="colorOffset">Color offset in the array.</param>
        /// <param name="rgb">Array to store rgb color.</param>
        /// <param name="rgbOffset">Offset in the rgb array.</param>
        [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
        public override void ConvertToRgb(double[] color, int colorOffset, byte[] rgb, int rgbOffset)
        {
            double[] gamma = this.Gamma;
            if (gamma == null)
            {
                // A missing Gamma entry is treated as 1 for every channel, which leaves the values
                // unchanged.
                gamma = new double[3] { 1, 1, 1 };
            }

            // Reads three components starting at colorOffset, so the color array must hold at
            // least colorOffset + 3 values.
            System.Array.Copy(color, colorOffset, components, 0, 3);
            for (int i = 0; i < 3; i++)
            {
                // Example: 0.5 quantizes to 128, a gamma of 2.2 gives 56, and renormalizing gives
                // about 0.2196.
                components[i] = (int)(255 * components[i] + .5); // Quantize for 8-bit input data
                components[i] = (int)(255 * System.Math.Pow(components[i] / 255, gamma[i]) + .5); // do the gamma adjust function
                components[i] = components[i] / 255.0; // then renormalize before the transform
            }

            double[] matrix = this.Matrix;
            if (matrix == null)
            {
                // The identity matrix treats the gamma-adjusted values directly as X, Y and Z.
                matrix = new double[] { 1, 0, 0, 0, 1, 0, 0, 0, 1 };
            }

            // Elements are read column-wise, so matrix[0..2] is the contribution of the first
            // component to X, Y and Z.
            double x = matrix[0] * components[0] + matrix[3] * components[1] + matrix[6] * components[2];
            double y = matrix[1] * components[0] + matrix[4] * components[1] + matrix[7] * components[2];
            double z = matrix[2] * components[0] + matrix[5] * components[1] + matrix[8] * components[2];

            double[] values = new double[3];
            // Converts XYZ to linear sRGB. The white point is not used in this transform.
            values[0] = x * 3.240479 - y * 1.53715 - z * 0.498535;
            values[1] = -x * 0.969256 + y * 1.875992 + z * 0.041556;
            values[2] = x * 0.055648 - y * 0.204043 + z * 1.057311;

            for (int i = 0; i < 3; i++)
            {
                values[i] = values[i] <= 0.0031308 ?
                        12.92 * values[i] : 1.055 * System.Math.Pow(values[i], 1 / 2.4) - 0.055;

                // Clamping keeps the byte cast below from wrapping values outside the range.
                values[i] = (values[i] > 1) ? 1 : (values[i] < 0) ? 0 : values[i];
            }

            rgb[rgbOffset] = (byte)(255 * values[0] + .5);
            rgb[rgbOffset + 1] = (byte)(255 * values[1] + .5);
            rgb[rgbOffset + 2] = (byte)(255 * values[2] + .5);
        }

        /// <summary>
        /// Returns normalized rgb representation of specified color.
        /// </summary>
        /// <param name="color">Array containing color.</param>
        /// <param name="colorOffset">Color offset in the array.</param>
        /// <param name="result">Array to store the rgb components.</param>
        /// <param name="resultOffset">Offset in the result array.</param>
        internal override void ConvertToProcessColor(double[] color, int colorOffset, double[] result, int resultOffset)
        {
            double[] gamma = this.Gamma;
            if (gamma == null)
            {
                gamma = new double[3] { 1, 1, 1 };
            }

            // Shares the components scratch buffer with ConvertToRgb, so the two must not run at
            // the same time on one instance.
            System.Array.Copy(color, colorOffset, this.components, 0, 3);
            for (int i = 0; i < 3; i++)
            {
                this.components[i] = (int)(255 * this.components[i] + .5); // Quantize for 8-bit input data
                this.components[i] = (int)(255 * System.Math.Pow(this.components[i] / 255, gamma[i]) + .5); // do the gamma adjust function
                this.components[i] = this.components[i] / 255.0; // then renormalize before the transform
            }

            double[] matrix = this.Matrix;
            if (matrix == null)
            {
                matrix = new double[] { 1, 0, 0, 0, 1, 0, 0, 0, 1 };
            }

            double x = matrix[0] * this.components[0] + matrix[3] * this.components[1] + matrix[6] * this.components[2];
            double y = matrix[1] * this.components[0] + matrix[4] * this.components[1] + matrix[7] * this.components[2];
            double z = matrix[2] * this.components[0] + matrix[5] * this.components[1] + matrix[8] * this.components[2];

            // Writes encoded and clamped sRGB values in [0, 1] instead of a single luminance
            // value, so result needs three slots starting at resultOffset.
            result[resultOffset] = x * 3.240479 - y * 1.53715 - z * 0.498535;
            result[resultOffset + 1] = -x * 0.969256 + y * 1.875992 + z * 0.041556;
            result[resultOffset + 2] = x * 0.055648 - y * 0.204043 + z * 1.057311;

            for (int i = 0; i < 3; i++)
            {
                result[resultOffset + i] = result[resultOffset + i] <= 0.0031308 ?
                        12.92 * result[resultOffset + i] :
                        1.055 * System.Math.Pow(result[resultOffset + i], 1 / 2.4) - 0.055;

                result[resultOffset + i] = (result[resultOffset + i] > 1) ? 1 : (result[resultOffset + i] < 0) ? 0 : result[resultOffset + i];
            }
        }

        /// <summary>
        /// Gets color from values in the values array.
        /// </summary>
        /// <param name="values">Array containing color components.</param>
        /// <returns>Created color.</returns>
        internal override PdfColor CreateColor(double[] values)
        {
            // Each setter throws when its value is outside [0, 1].
            return new PdfCalRgbColor(this) { Red = values[0], Green = values[1], Blue = values[2] };
        }
    }
}
