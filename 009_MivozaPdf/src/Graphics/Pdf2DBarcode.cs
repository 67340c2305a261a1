using Mivoza.Pdf.NetStandard;

namespace Mivoza.Pdf.Graphics
{
    /// <summary>
    /// A 2D barcode made up of square modules arranged in a matrix pattern.
    /// </summary>
    public abstract class Pdf2DBarcode : PdfBarcode
    {
        /// <summary>
        /// Encoded barcode data.
        /// </summary>
        protected byte[] binaryData;

        /// <summary>
        /// Initializes a new instance of the Pdf2DBarcode class.
        /// </summary>
        public Pdf2DBarcode()
        {
            data = null;
            xDimension = 0.8640000224113464d;
            yDimension = 9.0d;
        }

        /// <summary>
        /// Gets or sets the binary encoded data to be rendered in the barcode.
        /// </summary>
        public byte[] BinaryData
        {
            get { return binaryData; }
            set { binaryData = value; }
        }

        /// <summary>
        /// Gets byte array encoded string data.
        /// </summary>
        protected byte[] GetData()
        {
            // Binary data takes priority, so when it is set the text data is ignored.
            if (binaryData != null)
                return binaryData;
            if (data != null)
                return WinAnsiEncoding.Instance.GetBytes(data);
            return null;
        }

        /// <summary>
        /// Overridden for internal purposes, do not use.
        /// Validates data to be encoded to the barcode.
        /// </summary>
        /// <param name="rawData">Raw data rendered in the barcode.</param>
        protected internal override bool ValidateData(string rawData)
        {
            // Always accepts the input. Character checks for numeric encoding happen later, when
            // the data is encoded.
            return true;
        }
    }
}
