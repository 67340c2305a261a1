/*
 * Ties a page destination to a PdfPage object by storing the page's ContentStreamContainer as
 * element 0 of the array. It also converts Top between a distance measured from the page top and
 * the stored value, using the page's height, width and rotation.
 */
using Mivoza.Pdf.Core;
using Mivoza.Pdf.Core.Cos;

namespace Mivoza.Pdf.Destinations
{
    /// <summary>
    /// Represents a direct page destination in a PDF document.
    /// </summary>
    public class PdfPageDirectDestination : PdfPageDestination
    {
        #region Fields

        /// <summary>
        /// Assigned only by the Page setter, so it stays null after the array constructor until a
        /// page is set.
        /// </summary>
        PdfPage page;

        #endregion Fields

        #region Constructors

        public PdfPageDirectDestination()
        {
            this.type = PdfDestinationType.PageDestination;
        }

        internal PdfPageDirectDestination(PdfCosArray array)
        {
            DestinationArray = array;
            this.type = PdfDestinationType.PageDestination;
        }

        #endregion Constructors

        #region Properties

        public PdfPage Page
        {
            get
            {
                return page;
            }
            set
            {
                // Compares references, bypassing any equality operator, and writes element 0 only
                // when the page actually changes. A null page stores a PdfCosNull there.
                if ((object)page != (object)value)
                {
                    page = value;

                    if (page == null)
                        DestinationArray[0] = new PdfCosNull();
                    else
                        DestinationArray[0] = page.ContentStreamContainer;
                }
            }
        }

        public override double Top
        {
            get
            {
                // With a page set, the stored value is turned into a distance from the page top;
                // for example, height 792 and a stored 700 read as 92.
                var top = base.Top;

                if (Page != null)
                    top = Page.Height - top;

                return top;
            }
            set
            {
                var top = 0d;
                var left = Left;

                if (Page != null)
                {
                    // The rotation decides which stored values receive the input. At 0, setting 92
                    // on a 792-high page stores 700; at 90, the input goes to Left and top becomes
                    // 0. Any other rotation stores 0 as top and leaves Left unchanged. Left is
                    // written last and is kept only in modes that have a Left slot.
                    switch (Page.Rotation)
                    {
                        case 0:
                            top = Page.Height - value;
                            break;
                        case 90:
                            left = value;
                            top = 0;
                            break;
                        case 180:
                            left = Page.Width;
                            top = value;
                            break;
                        case 270:
                            top = Page.Width;
                            left = Page.Height - value;
                            break;
                    }
                }
                else
                {
                    top = value;
                }

                base.Top = top;
                Left = left;
            }
        }

        #endregion Properties
    }
}
