/*
 * Holds a destination whose element 0 is a page number instead of a page object, read and written
 * through PageNumber.
 */
using System;
using Mivoza.Pdf.Core;
using Mivoza.Pdf.Core.Cos;

namespace Mivoza.Pdf.Destinations
{
    /// <summary>
    /// Represents a page number destination in a PDF document.
    /// </summary>
    public class PdfPageNumberDestination : PdfPageDestination
    {
        #region Constructors

        public PdfPageNumberDestination()
        {
            this.type = PdfDestinationType.PageNumberDestination;
        }

        internal PdfPageNumberDestination(PdfCosArray array)
        {
            DestinationArray = array;
            this.type = PdfDestinationType.PageNumberDestination;
        }

        #endregion Constructors

        #region Properties

        public int PageNumber
        {
            get
            {
                // The stored number is truncated to an int, so 2.9 reads as 2.
                return (int)(DestinationArray[0] as PdfCosNumber).Value;
            }
            set
            {
                // Zero is accepted; only negative values throw.
                if (value < 0)
                    throw new ArgumentOutOfRangeException("PageNumber", "PageNumber cannot be less than 0.");

                // An existing number in element 0 is updated in place, while any other value there
                // is replaced by a new number object.
                var number = DestinationArray[0] as PdfCosNumber;

                if (number == null)
                {
                    number = new PdfCosNumber();
                    DestinationArray[0] = number;
                }

                number.Value = value;
            }
        }

        #endregion Properties
    }
}
