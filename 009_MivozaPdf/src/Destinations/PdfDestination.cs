using Mivoza.Pdf.Core.Cos;

namespace Mivoza.Pdf.Destinations
{
    /// <summary>
    /// Base of destinations: a place in the document that an action, link or outline item goes to.
    /// </summary>
    public abstract class PdfDestination
    {
        protected PdfDestinationType type;
        private PdfCosArray destinationArray;

        protected PdfDestination()
        {
            destinationArray = new PdfCosArray();
            destinationArray.Add(new PdfCosNull());
            destinationArray.Add(new PdfCosName("/XYZ"));
            // Left, top and zoom stay null (unchanged by the viewer) until they are given.
            destinationArray.Add(new PdfCosNull());
            destinationArray.Add(new PdfCosNull());
            destinationArray.Add(new PdfCosNull());
        }

        /// <summary>
        /// Gets the destination type.
        /// </summary>
        public PdfDestinationType Type
        {
            get { return type; }
        }

        /// <summary>
        /// The destination array: page, fit type and its parameters.
        /// </summary>
        internal PdfCosArray DestinationArray
        {
            get { return destinationArray; }
            set { destinationArray = value; }
        }
    }
}
