/*
 * Implements a PDF sampled function (type 0). Its parameters are entries of the function's stream
 * dictionary, and the sample table is the stream data. On the first Calculate call, LoadSamples
 * decodes the stream into a cache of samples scaled to 0..1, and later calls reuse it. Calculate
 * clips each input to the domain, maps it onto the sample grid through Encode and blends
 * neighbouring samples linearly: directly for one or two inputs and recursively for more. The
 * result goes through Decode and is clipped to Range. When Encode or Decode is absent, defaults
 * built from Size and Range are used instead.
 */
using Mivoza.Pdf.Core;
using Mivoza.Pdf.Core.Cos;
using Mivoza.Pdf.NetStandard;
using System;
using System.IO;
using System.ComponentModel;

namespace Mivoza.Pdf.PdfFunctions
{
    /// <summary>
    /// Represents the Sampled function object. 
    /// </summary>
    public class PdfSampleFunction : PdfFunction
    {
        internal PdfSampleFunction(PdfCosDictionary baseObject)
            : base(baseObject)
        {
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="PdfSampleFunction"/> class.
        /// </summary>
        public PdfSampleFunction()
        {
            // FunctionType 0 marks the dictionary as a sampled function.
            CosDictionary[PdfNames.FunctionType] = new PdfCosNumber(0d);
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="PdfSampleFunction"/> class.
        /// </summary>
        /// <param name="size">The array of integers defining the sample table dimensions.</param>
        /// <param name="bitsPerSample">The number of bits used to represent each sample.</param>
        /// <param name="interpolationMode">The interpolation mode between sample table entries.</param>
        /// <param name="encode">The array encode consisting (2 * number of input parameters) values in the range [0, Size - 1].</param>
        /// <param name="decode">The array decode consisting (2 * number of output values) values in output value range.</param>
        /// <param name="samples">The array of bytes providing sample table.</param>
        public PdfSampleFunction(int[] size, int bitsPerSample, PdfFunctionInterpolationMode interpolationMode, double[] encode, double[] decode, byte[] samples)
            : this()
        {
            // Each setter writes its own dictionary entry. A null size or null samples throws,
            // while a null encode or decode is stored as null, and Calculate then falls back to
            // defaults.
            Size = size;
            BitsPerSample = bitsPerSample;
            InterpolationMode = interpolationMode;
            Encode = encode;
            Decode = decode;
            Samples = samples;
        }

        /// <summary>
        /// Gets or sets the array of bytes providing sample table.
        /// </summary>
        public byte[] Samples
        {
            get
            {
                // The sample bytes are the stream data of CosDictionary, so this cast needs the
                // dictionary to be a PdfCosStream.
                return (CosDictionary as PdfCosStream).Stream;
            }
            set
            {
                if (value == null)
                {
                    throw new ArgumentNullException("Samples");
                }
                (CosDictionary as PdfCosStream).Stream = value;
            }
        }

        /// <summary>
        /// Gets or sets the array of integers defining the sample table dimensions in direction of each input.
        /// </summary>
        public int[] Size
        {
            get
            {
                // Returns null when Size is missing or is not an array.
                int[] returnValue = null;
                PdfCosArray sizeArray = CosDictionary[PdfNames.Size] as PdfCosArray;
                if (sizeArray != null)
                {
                    returnValue = sizeArray.ToIntArray();
                }
                return returnValue;
            }
            set
            {
                if (value == null)
                {
                    throw new ArgumentNullException("Size");
                }
                CosDictionary[PdfNames.Size] = new PdfCosArray(value);
            }
        }

        /// <summary>
        /// Gets or sets the array consisting (2 * number of input parameters) of values in the range.
        /// </summary>
        public double[] Encode
        {
            get
            {
                double[] returnValue = null;
                PdfCosArray encodeArray = CosDictionary[PdfNames.Encode] as PdfCosArray;
                if (encodeArray != null)
                {
                    returnValue = encodeArray.ToDoubleArray();
                }
                return returnValue;
            }
            set
            {
                if (value == null)
                {
                    // With Encode unset, Calculate maps each input onto the full grid range [0,
                    // Size-1].
                    CosDictionary[PdfNames.Encode] = null;
                }
                else
                {
                    CosDictionary[PdfNames.Encode] = new PdfCosArray(value);
                }
            }
        }

        /// <summary>
        /// Gets or sets the array consisting (2 * number of output values) of values in output value range.
        /// </summary>
        public double[] Decode
        {
            get
            {
                double[] returnValue = null;
                PdfCosArray decodeArray = CosDictionary[PdfNames.Decode] as PdfCosArray;
                if (decodeArray != null)
                {
                    returnValue = decodeArray.ToDoubleArray();
                }
                return returnValue;
            }
            set
            {
                if (value == null)
                {
                    // With Decode unset, Calculate uses Range as the decode interval for each
                    // output.
                    CosDictionary[PdfNames.Decode] = null;
                }
                else
                {
                    CosDictionary[PdfNames.Decode] = new PdfCosArray(value);
                }
            }
        }

        /// <summary>
        /// Gets or sets the number of bits used to represent each sample.
        /// </summary>
        public int BitsPerSample
        {
            get
            {
                // A missing BitsPerSample reads as 0.
                return (CosDictionary.GetValue("/BitsPerSample", 0));
            }
            set
            {
                CosDictionary[PdfNames.BitsPerSample] = new PdfCosNumber((double)value);
            }
        }

        /// <summary>
        /// Gets or sets the integer order value to use to specify the interpolation order between sample points.
        /// </summary>
        public PdfFunctionInterpolationMode InterpolationMode
        {
            get
            {
                // A missing Order entry reads as 1.
                return (PdfFunctionInterpolationMode)(CosDictionary.GetValue("/Order", 1));
            }
            set
            {
                // The enum is stored as its integer value in the Order entry.
                CosDictionary[PdfNames.Order] = new PdfCosNumber((double)(int)value);
            }
        }

        /// <summary>
        /// Calculates the results of the function.
        /// </summary>
        /// <param name="input">The function input values.</param>
        /// <returns>The function result values.</returns>
        [EditorBrowsable(EditorBrowsableState.Never)]
        public override double[] Calculate(double[] input)
        {
            // The sample table is decoded only on the first call and kept in sampleValues for
            // later calls.
            if (sampleValues == null)
            {
                LoadSamples();
            }

            // Number of values in Size and Encode arrays. 
            const int N = 32;

            // These scratch arrays hold one slot per input, up to N inputs.
            int[] e0 = new int[N];
            int[] e1 = new int[N];
            int[] multipliers = new int[N];
            double[] fractionals = new double[N];
            
            int[] size = Size;
            int m = InputCount;
            int n = OutputCount;
            double[] output = new double[n];

            double[] d = Domain;
            double[] r = Range;

            double[] encode = Encode;

            if (encode == null)
            {
                // The default encode spans the whole grid for each input; for example, Size 5
                // gives [0, 4].
                encode = new double[2 * m];
                for (int j = 0; j < m; j++)
                {
                    encode[2 * j] = 0;
                    encode[2 * j + 1] = size[j] - 1;
                }
            }

            double[] decode = Decode;
            
            if (decode == null)
            {
                // The default decode copies each output's Range pair, so scaled samples are mapped
                // straight onto the range.
                decode = new double[2 * n];
                for (int j = 0; j < n; j++)
                {
                    decode[2 * j] = r[2 * j];
                    decode[2 * j + 1] = r[2 * j + 1];
                }
            }

            double xd; // Variable to hold tempory double value.

            for (int j = 0; j < m; j++)
            {
                // A traced example: domain [0, 1], Size 5, default encode [0, 4]. Input 0.3 maps
                // to 1.2, so e0 is 1, e1 is 2 and the fraction is 0.2. An input of 1.5 is first
                // clipped to 1, which lands on 4 with e0 and e1 both 4 and a fraction of 0.
                xd = input[j] > d[2 * j + 1] ? d[2 * j + 1] : input[j] < d[2 * j] ? d[2 * j] : input[j];
                xd = PdfMath.Interpolate(xd, d[2 * j], d[2 * j + 1], encode[2 * j], encode[2 * j + 1]);
                // Clamping keeps both neighbour indices inside the grid, even when Encode maps
                // past its ends.
                xd = xd > size[j] - 1 ? size[j] - 1 : xd < 0 ? 0 : xd;
                e0[j] = (int)Math.Floor(xd);
                e1[j] = (int)Math.Ceiling(xd);
                fractionals[j] = xd - e0[j];
            }

            // The output index varies fastest in the table, then the first input, then the next.
            // The stride of input j is n times the product of the earlier sizes. For example, 3
            // outputs with Size [4, 5, 6] give strides 3, 12 and 60, so output 0 of grid point (1,
            // 2, 3) sits at 3 + 24 + 180 = 207.
            multipliers[0] = n;
            for (int j = 1; j < m; j++)
            {
                multipliers[j] = multipliers[j - 1] * size[j - 1];
            }

            for (int j = 0; j < n; j++)
            {
                // With one input, output j blends the samples at grid points e0 and e1 by the
                // fraction. For example, samples 0.2 and 0.6 with a fraction of 0.25 give 0.3.
                if (m == 1)
                {
                    //always linear mode
                    double a = sampleValues[e0[0] * n + j];
                    double b = sampleValues[e1[0] * n + j];
                    double x = a + (b - a) * fractionals[0];
                    // The blended value lies in 0..1, so it is mapped onto the decode interval for
                    // output j and then clipped to Range.
                    output[j] = PdfMath.Interpolate(x, 0, (double)1, decode[2*j], decode[2*j + 1]);
                    output[j] = output[j] > r[2 * j + 1] ? r[2 * j + 1] : output[j] < r[2 * j] ? r[2 * j] : output[j];
                }
                else if (m == 2)
                {
                    int n0 = n;
                    // n01 is the stride of the second input. The four corner samples are blended
                    // along the first input, and the two results are then blended along the
                    // second.
                    int n01 = n0 * size[0];
                    double a = sampleValues[e0[0] * n0 + e0[1] * n01 + j];
                    double b = sampleValues[e1[0] * n0 + e0[1] * n01 + j];
                    double c = sampleValues[e0[0] * n0 + e1[1] * n01 + j];
                    double d0 = sampleValues[e1[0] * n0 + e1[1] * n01 + j];
                    double q = a + (b - a) * fractionals[0];
                    double w = c + (d0 - c) * fractionals[0];
                    double x = q + (w - q) * fractionals[1];
                    output[j] = PdfMath.Interpolate(x, 0, (double)1, decode[2*j], decode[2*j + 1]);
                    output[j] = output[j] > r[2 * j + 1] ? r[2 * j + 1] : output[j] < r[2 * j] ? r[2 * j] : output[j];
                }
                else
                {
                    // With three or more inputs, the recursion starts at the last input with
                    // offset j and works down to the first.
                    xd = InterpolateSamples(sampleValues, multipliers, e0, e1, fractionals, m - 1, j);
                    output[j] = PdfMath.Interpolate(xd, 0, (double)1, decode[2 * j], decode[2 * j + 1]);
                    output[j] = output[j] > r[2 * j + 1] ? r[2 * j + 1] : output[j] < r[2 * j] ? r[2 * j] : output[j];
                }
            }

            return output;
        }

        /// <summary>
        /// Each level adds its lower and upper grid index times its stride to the offset and
        /// recurses one dimension down. At dimension 0 it reads two samples, so a full call reads
        /// 2^(dimension+1) samples in total. Each level blends its pair by that dimension's
        /// fraction.
        /// </summary>
        private double InterpolateSamples(double[] samples, int[] multipliers, int[] e0, int[] e1, double[] fractionals, int dimension, int offset)
        {
            double prevL, prevU;

            int id0 = e0[dimension] * multipliers[dimension] + offset;
            int id1 = e1[dimension] * multipliers[dimension] + offset;

            if (dimension == 0)
            {
                prevL = samples[id0];
                prevU = samples[id1];
            }
            else
            {
                prevL = InterpolateSamples(samples, multipliers, e0, e1, fractionals, dimension - 1, id0);
                prevU = InterpolateSamples(samples, multipliers, e0, e1, fractionals, dimension - 1, id1);
            }

            // When e0 equals e1, both reads are the same, so the fraction has no effect.
            return prevL + ((prevU - prevL) * fractionals[dimension]);
        }

        // Loads and store sample table.
        private void LoadSamples()
        {
            int i = 0;
            // The sample count starts at the output count and is multiplied by each Size entry.
            // For example, 3 outputs with Size [4, 5] give 60 samples.
            int numberOfSamples = OutputCount; // Starts with the number of output values.
            int inputCount = InputCount; // Number of input values.

            int[] size = Size;
            // Size needs at least one entry per input; a negative output count is rejected too.
            if (size == null || size.Length < inputCount || numberOfSamples < 0)
            {
                throw new InvalidDataException("The sample table dimensions are invalid.");
            }

            // The product is built in a long and checked after every factor, so a table past the
            // int range is caught before the cast below.
            long totalSamples = numberOfSamples;
            for (i = 0; i < inputCount; i++)
            {
                if (size[i] <= 0)
                {
                    throw new InvalidDataException("The sample table dimensions are invalid.");
                }
                totalSamples *= size[i];
                if (totalSamples > int.MaxValue)
                {
                    throw new InvalidDataException("The sample table is too large.");
                }
            }
            numberOfSamples = (int)totalSamples;

            PdfCosStream stream = CosDictionary as PdfCosStream;
            Stream data = stream.DecodedStream;
            int bitsPerSample = BitsPerSample;

            // The length check runs only for seekable streams. The bit count is rounded up to
            // whole bytes: 60 samples at 12 bits are 720 bits, or 90 bytes.
            if (data.CanSeek && ((long)numberOfSamples * bitsPerSample + 7) / 8 > data.Length - data.Position)
            {
                throw new InvalidDataException("The sample table is larger than the sample data.");
            }

            sampleValues = new double[numberOfSamples];

            // The 1-, 2-, 4- and 12-bit widths are read through the bit reader, while the 8-, 16-,
            // 24- and 32-bit widths read bytes straight from the same stream.
            BitStreamReader binaryReader = new BitStreamReader(data); // used to read bit values
            const double Max = 4.294967295E9; // (1 << 32) - 1 = 4294967295. 
            double val = 0;

            // Each sample is divided by the largest value its width can hold, so results lie in
            // 0..1. For example, an 8-bit sample of 51 becomes 0.2.
            for (i = 0; i < numberOfSamples; i++)
            {
                switch (bitsPerSample)
                {
                    case 1:
                        val = binaryReader.ReadBits(1);
                        break;
                    case 2:
                        val = binaryReader.ReadBits(2) / 3.0;
                        break;
                    case 4:
                        val = binaryReader.ReadBits(4) / 15.0;
                        break;
                    case 8:
                        val = data.ReadByte() / 255.0;
                        break;
                    case 12:
                        val = binaryReader.ReadBits(12) / 4095.0;
                        break;
                    case 16:
                        // Multi-byte samples are read high byte first.
                        val = ((uint)(data.ReadByte() << 8 | data.ReadByte())) / 65535.0;
                        break;
                    case 24:
                        val = ((uint)((data.ReadByte() << 16) | (data.ReadByte() << 8) | (data.ReadByte()))) / 16777215.0;
                        break;
                    case 32:
                        val = ((uint)((data.ReadByte() << 24) | (data.ReadByte() << 16) | (data.ReadByte() << 8) | (data.ReadByte()))) / Max;
                        break;
                }
                sampleValues[i] = val;
            }
        }

        /// <summary>
        /// Holds the scaled sample table, output index fastest; it stays null until Calculate first
        /// runs.
        /// </summary>
        private double[] sampleValues;
    }
}
