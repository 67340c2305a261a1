/*
 * Builds and edits the COS dictionary of a media clip data object. The constructor sets /S to the
 * MCD name and adds a /P dictionary whose /TF entry holds a fixed string. Name and ContentType
 * write their values under /N and /CT as PdfCosString and read them back through CleanPath with an
 * empty-string default. Data keeps a file specification in a field and puts that specification's
 * Dictionary under /D, so the two stay in step only while changes go through Data.
 */
using Mivoza.Pdf.Core.Cos;
using Mivoza.Pdf.Core;

#pragma warning disable 1591

namespace Mivoza.Pdf.NetStandard
{
    internal class MediaClipData
    {
        private PdfCosDictionaryContainer cosDictionaryContainer;
        private FileSpecification associatedNumberList;

        internal MediaClipData()
        {
            cosDictionaryContainer = new PdfCosDictionaryContainer();
            cosDictionaryContainer[PdfNames.S] = PdfNames.MCD;

            PdfCosDictionary pdfCosDictionary = new PdfCosDictionary();
            // The /P dictionary is created here, at construction, so a new clip always has it;
            // assigning Dictionary later replaces the whole container, /P included.
            pdfCosDictionary[PdfNames.TF] = new PdfCosString("TEMPACCESS");
            cosDictionaryContainer[PdfNames.P] = pdfCosDictionary;
        }

        internal PdfCosDictionaryContainer Dictionary
        {
            get
            {
                return cosDictionaryContainer;
            }
            set
            {
                cosDictionaryContainer = value;
            }
        }

        internal string Name
        {
            get
            {
                return cosDictionaryContainer.CleanPath("/N", "");
            }
            set
            {
                // There is no null branch here: the value is always wrapped in a new PdfCosString.
                cosDictionaryContainer[PdfNames.N] = new PdfCosString(value);
            }
        }

        public string ContentType
        {
            get
            {
                return cosDictionaryContainer.CleanPath("/CT", "");
            }
            set
            {
                cosDictionaryContainer[PdfNames.CT] = new PdfCosString(value);
            }
        }

        internal FileSpecification Data
        {
            get
            {
                return associatedNumberList;
            }
            set
            {
                associatedNumberList = value;
                if (associatedNumberList != null)
                {
                    cosDictionaryContainer[PdfNames.D] = associatedNumberList.Dictionary;
                }
                else
                {
                    // When cleared, both the field and the /D entry become null, so Data and the
                    // dictionary agree.
                    cosDictionaryContainer[PdfNames.D] = null;
                }
            }
        }
    }
}
#pragma warning restore 1591
