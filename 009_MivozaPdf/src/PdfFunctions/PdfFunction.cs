using System;
using System.ComponentModel;
using Mivoza.Pdf.Core;
using Mivoza.Pdf.Core.Cos;

namespace Mivoza.Pdf.PdfFunctions
{
    /// <summary>
    /// Represents PDF function.
    /// </summary>
    public abstract class PdfFunction
    {
        /// <summary>
        /// The dictionary that holds all of the function's entries. The properties read and write
        /// it directly.
        /// </summary>
        private PdfCosDictionary m_cosFunction;

        internal PdfFunction(PdfCosDictionary cosFunction)
        {
            m_cosFunction = cosFunction;
        }

        /// <summary>
        /// Constructs function.
        /// </summary>
        public PdfFunction()
        {
            // A new function starts with an empty dictionary. Subclasses write FunctionType.
            m_cosFunction = new PdfCosDictionaryContainer();
        }

        internal PdfCosDictionary CosDictionary
        {
            get { return m_cosFunction; }
            set { m_cosFunction = value; }
        }

        internal int InputCount
        {
            get
            {
                // The input count is half the Domain length, or 0 when Domain is missing.
                return Domain == null ? 0 : Domain.Length / 2;
            }
        }

        internal virtual int OutputCount
        {
            get
            {
                // The output count is half the Range length, or 0 when Range is missing.
                // Subclasses may derive it another way.
                return Range == null ? 0 : Range.Length / 2;
            }
        }

        /// <summary>
        /// Gets or sets the function's domain (required for all types of functions).
        /// An array of 2 × m numbers, where m is the number of input values.
        /// The Argument operand to the function must be an array of m numbers. 
        /// Each pair of numbers specifies a closed interval: [domain_{2·i}, domain_{2·i+1}], where i ranges from 0 to m - 1. 
        /// Values outside the specified range are clipped using known domain to fit the range.
        /// </summary>
        public double[] Domain
        {
            get
            {
                double[] domain = null;
                PdfCosArray cosDomain;
                cosDomain = CosDictionary[PdfNames.Domain] as PdfCosArray;
                if (cosDomain != null)
                {
                    domain = cosDomain.CheckImage();
                }
                return domain;
            }
            set
            {
                if (value == null)
                {
                    // Domain is required for every function type, so null is rejected here instead
                    // of removing the entry.
                    throw new ArgumentNullException("Domain");
                }
                CosDictionary[PdfNames.Domain] = new PdfCosArray(value);
            }
        }

        /// <summary>
        /// Gets or sets the function's range (required for Type 0 functions and Type 4 functions; optional for others).
        /// An array of 2 × n numbers, where n is the number of output values. 
        /// Each pair of numbers specifies a closed interval: [range_{2·i}, range_{2·i+1}], where i ranges from 0 to n - 1. 
        /// Values outside the specified range are clipped using known range to fit the range.
        /// </summary>
        public double[] Range
        {
            get
            {
                double[] range = null;
                PdfCosArray cosRange;
                cosRange = CosDictionary[PdfNames.Range] as PdfCosArray;
                if (cosRange != null)
                {
                    range = cosRange.CheckImage();
                }
                return range;
            }
            set
            {
                if (value != null)
                {
                    CosDictionary[PdfNames.Range] = new PdfCosArray(value);
                }
                else
                {
                    CosDictionary[PdfNames.Range] = null;
                }
            }
        }

        /// <summary>
        /// For internal use only.
        /// </summary>
        [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
        public static PdfFunction CreateFromCosFunction(PdfCosDictionary cosFunction)
        {
            PdfFunction function = null;
            // A missing FunctionType reads as -1, and it, type 1 and any other unknown value give
            // null.
            switch (cosFunction.EditMenu("/FunctionType", -1))
            {
                case 0:
                    function = new PdfSampleFunction(cosFunction);
                    break;
                case 2:
                    function = new PdfExponentialFunction(cosFunction);
                    break;
                case 3:
                    function = new PdfStitchingFunction(cosFunction);
                    break;
                case 4:
                    function = new PdfPostScriptFunction(cosFunction);
                    break;
                default:
                    break;
            }
            return function;
        }

        /// <summary>
        /// For internal use only.
        /// </summary>
        [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
        public virtual double[] Calculate(double[] input)
        {
            // Overridden by the types that can be evaluated.
            throw new NotSupportedException();
        }
    }
}
