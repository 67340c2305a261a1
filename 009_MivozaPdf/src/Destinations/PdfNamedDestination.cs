using Mivoza.Pdf.Core;
using Mivoza.Pdf.Core.Cos;

namespace Mivoza.Pdf.Destinations
{
    /// <summary>
    /// A destination named in the document's /Dests name tree; actions and links refer to it by
    /// name.
    /// </summary>
    public class PdfNamedDestination : PdfDestination
    {
        private PdfCosString name;
        private PdfCosDictionary value;
        private PdfPageDestination destination;

        public PdfNamedDestination()
        {
            type = PdfDestinationType.NamedDestination;
            value = new PdfCosDictionary();
        }

        internal PdfNamedDestination(PdfCosDictionary value)
        {
            type = PdfDestinationType.NamedDestination;
            this.value = value;
            PdfCosArray array = value[PdfNames.D] as PdfCosArray;
            if (array != null && array.Length > 0)
            {
                DestinationArray = array;
                if (array[0] is PdfCosNumber)
                {
                    destination = new PdfPageNumberDestination(array);
                }
                else
                {
                    destination = new PdfPageDirectDestination(array);
                }
            }
        }

        /// <summary>
        /// Gets or sets the name.
        /// </summary>
        public string Name
        {
            get { return name != null ? name.Value : null; }
            set { name = value != null ? new PdfCosString(value) : null; }
        }

        /// <summary>
        /// Gets or sets the page destination the name stands for.
        /// </summary>
        public PdfPageDestination Destination
        {
            get { return destination; }
            set
            {
                destination = value;
                this.value[PdfNames.D] = value != null ? value.DestinationArray : null;
            }
        }

        /// <summary>
        /// The name as a PDF string.
        /// </summary>
        internal PdfCosString CosName
        {
            get { return name; }
            set { name = value; }
        }

        /// <summary>
        /// The value written in the name tree: a dictionary with the destination array in /D.
        /// </summary>
        internal PdfCosDictionary ValueDictionary
        {
            get { return value; }
        }
    }
}
