using Mivoza.Pdf.Core.Cos;

namespace Mivoza.Pdf.Graphics
{
    /// <summary>
    /// Base of all colour spaces: a device space is written as its name, the others as an array.
    /// </summary>
    public abstract class PdfColorSpace
    {
        internal PdfCosObject _cosObject;
        protected PdfColorSpaceType type;

        /// <summary>
        /// The operators that set a colour of this space when the subclass names them (SCN, scn).
        /// </summary>
        protected string strokeOperator;
        protected string fillOperator;

        internal PdfColorSpace(PdfCosName name)
        {
            _cosObject = name;
        }

        internal PdfColorSpace(PdfCosArray array)
        {
            _cosObject = array;
        }

        /// <summary>
        /// Creates the colour space a PDF object (a device name or a colour space array) describes.
        /// </summary>
        internal static PdfColorSpace CreateFromCosColorSpace(PdfCosObject cosColorSpace)
        {
            PdfCosName name = cosColorSpace as PdfCosName;
            PdfCosArray array = cosColorSpace as PdfCosArray;
            if (array != null && array.Length > 0)
            {
                name = array[0] as PdfCosName;
            }
            string value = name != null ? name.Value : "";
            switch (value)
            {
                case "/DeviceGray":
                case "/G":
                    return new PdfGrayColorSpace();
                case "/DeviceCMYK":
                case "/CMYK":
                    return new PdfCmykColorSpace();
                case "/CalGray":
                    return new PdfCalGrayColorSpace(array);
                case "/CalRGB":
                    return new PdfCalRgbColorSpace(array);
                case "/Lab":
                    return new PdfLabColorSpace(array);
                case "/ICCBased":
                    return new PdfIccColorSpace(array);
                case "/Indexed":
                case "/I":
                    return new PdfIndexedColorSpace(array);
                case "/Separation":
                    return new PdfSeparationColorSpace(array);
                case "/DeviceN":
                    return new PdfDeviceNColorSpace(array);
                case "/Pattern":
                    return new PdfPatternColorSpace(null);
                default:
                    return new PdfRgbColorSpace();
            }
        }

        /// <summary>
        /// Prepares the space for colour conversion; the spaces that need it override this.
        /// </summary>
        [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
        public virtual void Init()
        {
        }

        /// <summary>
        /// Gets the type of the colour space.
        /// </summary>
        public PdfColorSpaceType Type
        {
            get { return type; }
        }

        /// <summary>
        /// The PDF object written for the colour space (name or array).
        /// </summary>
        internal PdfCosObject CosObject
        {
            get { return _cosObject; }
        }

        /// <summary>
        /// The name of the space in a content stream: the device space name, or the resource name
        /// a read content stream gave it.
        /// </summary>
        internal virtual string ResourceName
        {
            get { return resourceName; }
            set { resourceName = value; }
        }

        private string resourceName;

        internal virtual PdfColorSpaceType ProcessColorSpaceType
        {
            get { return type; }
        }

        /// <summary>
        /// The operator that sets a stroking colour of this space.
        /// </summary>
        internal virtual string StrokeOperator
        {
            get
            {
                if (strokeOperator != null)
                {
                    return strokeOperator;
                }
                switch (type)
                {
                    case PdfColorSpaceType.Rgb: return "RG";
                    case PdfColorSpaceType.Gray: return "G";
                    case PdfColorSpaceType.Cmyk: return "K";
                    default: return "SC";
                }
            }
        }

        /// <summary>
        /// The operator that sets a non-stroking (fill) colour of this space.
        /// </summary>
        internal virtual string FillOperator
        {
            get { return fillOperator ?? StrokeOperator.ToLowerInvariant(); }
        }

        /// <summary>
        /// Gets the number of colour components.
        /// </summary>
        public abstract int ColorComponentCount { get; }

        /// <summary>
        /// Converts the components at colorOffset to 8-bit RGB at rgbOffset.
        /// </summary>
        public abstract void ConvertToRgb(double[] color, int colorOffset, byte[] rgb, int rgbOffset);

        /// <summary>
        /// Converts the components at colorOffset to the components of the base (device) space.
        /// </summary>
        internal abstract void ConvertToProcessColor(double[] color, int colorOffset, double[] result, int resultOffset);

        /// <summary>
        /// Creates a colour of this space from its components.
        /// </summary>
        internal abstract PdfColor CreateColor(double[] components);
    }
}
