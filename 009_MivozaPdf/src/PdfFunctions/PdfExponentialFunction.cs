using System;
using Mivoza.Pdf.Core;
using Mivoza.Pdf.Core.Cos;

namespace Mivoza.Pdf.PdfFunctions
{
    /// <summary>
    /// Exponential interpolation function
    /// </summary>
    public class PdfExponentialFunction : PdfFunction
    {
        /// <summary>
        /// Wraps an existing dictionary read from a document without changing it. FunctionType is
        /// not written here.
        /// </summary>
        internal PdfExponentialFunction(PdfCosDictionary cosFunction)
            : base(cosFunction)
        {
        }

        /// <summary>
        /// Constructs exponential interpolation function
        /// </summary>
        public PdfExponentialFunction()
        {
            // FunctionType 2 marks an exponential function. Domain is not set, and Calculate needs
            // it.
            CosDictionary[PdfNames.FunctionType] = new PdfCosNumber(2.0);
        }

        /// <summary>
        /// Defaults for a resource: domain [0 1], four output ranges of [0 1], linear exponent and
        /// C0 of four zeros. C1 is left unset, so Calculate uses ones for it.
        /// </summary>
        internal PdfExponentialFunction(bool isResource)
            : this()
        {
            Domain = new double[] { 0, 1 };
            Range = new double[] { 0, 1, 0, 1, 0, 1, 0, 1 };
            Exponent = 1.0;
            C0 = new double[] { 0, 0, 0, 0 };
            CosDictionary[PdfNames.FunctionType] = new PdfCosNumber(2.0);
        }

        /// <summary>
        /// Constructs exponential interpolation function
        /// </summary>
        /// <param name="c0">The function result when x = 0.0. 
        /// It must be an array of Nr numbers.
        /// Array values must be specified according to the colour space in which the function results will be interpreted.
        /// </param>
        /// <param name="c1">The function result when x = 1.0.
        /// It must be an array of Nr numbers.
        /// Array values must be specified according to the colour space in which the function results will be interpreted.
        /// </param>
        /// <param name="exponent">interpolation exponent</param>
        public PdfExponentialFunction(double[] c0, double[] c1, int exponent)
        {
            C0 = c0;
            C1 = c1;
            // The exponent is an int here, so this constructor cannot give fractional exponents.
            Exponent = exponent;
            CosDictionary[PdfNames.FunctionType] = new PdfCosNumber(2.0);
        }

        /// <summary>
        /// Gets or sets an array of N numbers that constitutes the first input
        /// value for which the function is defined.
        /// A value in the Domain array controls whether a corresponding input
        /// value is limited to that domain.
        /// </summary>
        public double[] C0
        {
            get
            {
                double[] c0 = null;
                PdfCosArray cosC0;
                cosC0 = CosDictionary[PdfNames.C0] as PdfCosArray;
                if (cosC0 != null)
                {
                    // A new copy of the stored numbers, so changing the returned array does not
                    // change the dictionary.
                    c0 = cosC0.CheckImage();
                }
                return c0;
            }
            set
            {
                if (value != null)
                {
                    CosDictionary[PdfNames.C0] = new PdfCosArray(value);
                }
                else
                {
                    // Assigning null removes C0, and Calculate then uses zeros.
                    CosDictionary[PdfNames.C0] = null;
                }
            }
        }

        /// <summary>
        /// Gets or sets an array of N numbers that constitutes the last input
        /// value for which the function is defined.
        /// A value in the Domain array controls whether a corresponding input
        /// value is limited to that domain. 
        /// </summary>
        public double[] C1
        {
            get
            {
                double[] c1 = null;
                PdfCosArray cosC1;
                cosC1 = CosDictionary[PdfNames.C1] as PdfCosArray;
                if (cosC1 != null)
                {
                    c1 = cosC1.CheckImage();
                }
                return c1;
            }
            set
            {
                if (value != null)
                {
                    CosDictionary[PdfNames.C1] = new PdfCosArray(value);
                }
                else
                {
                    CosDictionary[PdfNames.C1] = null;
                }

            }
        }

        /// <summary>
        /// Gets or sets interpolation exponent.
        /// Each input value, x, must be an nonnegative number and the function are defined only fox x >= 0.
        /// When N > 1 exponent must not be zero and x must not be a negative integer.
        /// When N = 1 a negative value f exponent is not allowed.
        /// Note: outputs may overflow if function result approaches infinity.
        /// </summary>
        public double Exponent
        {
            get
            {
                // A missing N reads as 0. Pow then gives 1 for every input, so the output is
                // always C1.
                return CosDictionary.AttachTemplate("/N", 0.0);
            }
            set
            {
                CosDictionary[PdfNames.N] = new PdfCosNumber(value);
            }
        }

        /// <summary>
        /// The output count comes from Range when it is present, else from the length of C0, else
        /// C1, else 1.
        /// </summary>
        internal override int OutputCount
        {
            get
            {
                int rangeLength = base.OutputCount;
                if (rangeLength == 0)
                {
                    double[] c0 = this.C0;
                    if (c0 != null)
                    {
                        rangeLength = c0.Length;
                    }
                    else
                    {
                        double[] c1 = this.C1;
                        if (c1 != null)
                        {
                            rangeLength = c1.Length;
                        }
                        else
                        {
                            rangeLength = 1;
                        }
                    }

                }
                return rangeLength;
            }
        }

        /// <summary>
        /// For internal use only.
        /// </summary>
        [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
        public override double[] Calculate(double[] input)
        {
            int n = OutputCount;
            double[] c0 = C0;
            // A missing C0 is treated as all zeros and a missing C1 as all ones, in line with the
            // output count.
            if (c0 == null)
            {
                c0 = new double[n];
            }

            double[] c1 = C1;
            if (c1 == null)
            {
                c1 = new double[n];
                for (int i = 0; i < n; i++)
                {
                    c1[i] = 1;
                }
            }

            double[] range = Range;
            if (range == null)
            {
                // With no Range, every output is clamped to [0 1].
                range = new double[2 * n];
                for (int i = 0; i < range.Length; i += 2)
                {
                    range[i] = 0;
                    range[i + 1] = 1;
                }
            }

            // Domain has no default. If it is missing, the next line throws a null reference.
            double[] domain = Domain;
            double exponent = Exponent;
            // Only the first input is used. It is clamped to the domain and raised to N. For
            // example, an input of 0.5 with N = 2 gives y = 0.25.
            double y = Math.Pow(input[0] > domain[1] ? domain[1] : input[0] < domain[0] ? domain[0] : input[0], exponent);
            double[] output = new double[n];
            for (int i = 0; i < n; i++)
            {
                // Linear blend from C0 to C1 by y. For example, C0 = 0, C1 = 10 and y = 0.25 give
                // 2.5.
                output[i] = c0[i] + y * (c1[i] - c0[i]);
                // Each output is clamped to its own pair in the range.
                output[i] = output[i] > range[2 * i + 1] ? range[2 * i + 1] : output[i] < range[2 * i] ? range[2 * i] : output[i];
            }

            return output;
        }
    }
}
