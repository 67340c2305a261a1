using Mivoza.Pdf.Core;
using Mivoza.Pdf.Core.Cos;
using Mivoza.Pdf.NetStandard;
using System;
using System.ComponentModel;

namespace Mivoza.Pdf.PdfFunctions
{
    /// <summary>
    /// Represents the stitching function object. 
    /// </summary>
    public class PdfStitchingFunction : PdfFunction
    {
        /// <summary>
        /// A loaded dictionary without /Functions gets an empty array, so the collection always has
        /// a backing array in the dictionary.
        /// </summary>
        internal PdfStitchingFunction(PdfCosDictionary baseObject)
            : base(baseObject)
        {
            // Make sure that "/Functions" array exists. Create it if needed.
            PdfCosArray array = CosDictionary[PdfNames.Functions] as PdfCosArray;
            if (array == null)
            {
                array = new PdfCosArray();
                CosDictionary[PdfNames.Functions] = array;
            }
            functions = new PdfFunctionCollection(array);
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="PdfStitchingFunction"/> class.
        /// </summary>
        public PdfStitchingFunction()
        {
            // Create the "/Functions" array.
            PdfCosArray array = new PdfCosArray();
            CosDictionary[PdfNames.Functions] = array;
            functions = new PdfFunctionCollection(array);
            // Function type 3 is the stitching type.
            CosDictionary[PdfNames.FunctionType] = new PdfCosNumber(3d);
        }

        /// <summary>
        /// Returns the functions collection.
        /// </summary>
        public PdfFunctionCollection Functions
        {
            get
            {
                return functions;
            }
        }

        /// <summary>
        /// Gets or sets the array of (k - 1) bounds pairs.
        /// </summary>
        public double[] Bounds
        {
            get
            {
                double[] returnValue = null;
                PdfCosArray boundsArray = CosDictionary[PdfNames.Bounds] as PdfCosArray;
                if (boundsArray != null)
                {
                    returnValue = boundsArray.ToDoubleArray();
                }
                return returnValue;
            }
            set
            {
                if (value == null)
                {
                    throw new ArgumentNullException("Bounds");
                }
                CosDictionary[PdfNames.Bounds] = new PdfCosArray(value);
            }
        }

        /// <summary>
        /// Gets or sets the array of (2 * k) values being the linear defenition to use for each stiching function.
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
                    throw new ArgumentNullException("Encode");
                }
                CosDictionary[PdfNames.Encode] = new PdfCosArray(value);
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
            int i;
            double l, u;
            // At least one function is required, because functions[i] is always indexed.
            int k = functions.Count;
            double[] bounds = Bounds;
            double[] d = Domain;
            double[] encode = Encode;

            // Default Encode maps every subdomain onto [0, 1].
            if (encode == null)
            {
                encode = new double[2 * k];
                for (i = 0; i < k; i++)
                {
                    encode[2 * i] = 0;
                    encode[2 * i + 1] = 1;
                }
            }

            // Only the first input is used, and it is clamped in place, which modifies the
            // caller's array.
            input[0] = input[0] > d[1] ? d[1] : input[0] < d[0] ? d[0] : input[0];
            
            // Find the first function to use.
            for (i = 0; i < k - 1; i++)
            {
                if (input[0] < bounds[i])
                {
                    break;
                }
            }

            // A single function covers the whole domain and needs no bounds.
            if (i == 0 && k == 1) 
            {
                l = d[0];
                u = d[1];
            }
            else if (i == 0)
            {
                l = d[0];
                u = bounds[0];
            }
            else if (i == (k -1)) // Last function
            {
                l = bounds[k - 2];
                u = d[1];
            }
            else
            {
                l = bounds[i - 1];
                u = bounds[i];
            }
            
            // Maps the chosen subdomain onto its Encode pair. Subdomain [0.3, 0.7] with Encode [0,
            // 1] turns 0.4 into 0.25, and the same array is passed on.
            input[0] = PdfMath.Interpolate(input[0], l, u, encode[2 * i], encode[2 * i + 1]); 

            return functions[i].Calculate(input);
        }

        // stitching function collection
        protected PdfFunctionCollection functions;
    }
}
