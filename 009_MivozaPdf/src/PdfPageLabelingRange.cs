/*
 * Presents one page label range: a label dictionary holding the start number (/St), the prefix
 * (/P) and the number style (/S), plus the page index where the range begins. That index is kept
 * in a field rather than in the dictionary. The collection writes it as the number stored just
 * before the dictionary in the Nums array. Style enum values map to and from the single-letter
 * names /D, /R, /r, /A and /a.
 */
namespace Mivoza.Pdf
{
    /// <summary>
    /// Represents a PDF file's page labeling labeling range.
    /// </summary>
    public class PdfPageLabelingRange
    {
        private Mivoza.Pdf.Core.Cos.PdfCosDictionary dictionary;

        /// <summary>
        /// Changing this after the range is in a collection does not update the number the
        /// collection already wrote to Nums.
        /// </summary>
        private int documentPageNumber;

        /// <summary>
        /// Initializes a new instance of the PdfPageLabelingRange class.
        /// </summary>
        public PdfPageLabelingRange()
        {
            // Each default below goes through its setter, so a freshly made range already holds
            // /St, /P and /S entries.
            this.dictionary = new Mivoza.Pdf.Core.Cos.PdfCosDictionary();
            this.DocumentPageNumber = 0;
            this.LabelPageNumber = 1;
            this.Prefix = "";
            
            this.PageLabelNumberStyle = Mivoza.Pdf.PdfPageLabelNumberStyle.Arabic;
        }

        /// <summary>
        /// Leaves documentPageNumber at 0. LoadRanges in the collection assigns the real value from
        /// the Nums pair right after construction.
        /// </summary>
        internal PdfPageLabelingRange(Mivoza.Pdf.Core.Cos.PdfCosDictionary dictionary)
        {
            this.dictionary = dictionary;
        }

        internal Mivoza.Pdf.Core.Cos.PdfCosDictionary CosDictionary
        {
            get
            {
                return this.dictionary;
            }
            set
            {
                this.dictionary = value;
            }
        }

        /// <summary>
        /// Gets or sets the page index number of document's page.
        /// </summary>
        public int DocumentPageNumber
        {
            get
            {
                return this.documentPageNumber;
            }
            set
            {
                this.documentPageNumber = value;
            }
        }
        
        /// <summary>
        /// Gets or sets the page label number related to document's page.
        /// </summary>
        public int LabelPageNumber
        {
            get
            {
                // EditMenu is called with "/St" and 1, the same value the public constructor
                // writes.
                return this.dictionary.EditMenu("/St", 1);
            }
            set
            {
                this.dictionary[Mivoza.Pdf.Core.PdfNames.St] = new Mivoza.Pdf.Core.Cos.PdfCosNumber(value);
            }
        }

        /// <summary>
        /// Gets or sets the prefix of label.
        /// </summary>
        public string Prefix
        {
            get
            {
                return this.dictionary.CleanPath("/P", "");
            }
            set
            {
                this.dictionary[Mivoza.Pdf.Core.PdfNames.P] = new Mivoza.Pdf.Core.Cos.PdfCosString(value);
            }
        }

        /// <summary>
        /// Gets or sets the label number style.
        /// </summary>
        public Mivoza.Pdf.PdfPageLabelNumberStyle PageLabelNumberStyle
        {
            get
            {
                Mivoza.Pdf.PdfPageLabelNumberStyle labelNumberStyle = Mivoza.Pdf.PdfPageLabelNumberStyle.None;

                // Any string other than the five matched below leaves the result as None.
                string name = this.dictionary.CleanPath("/S", "");

                // Case matters here. /R is uppercase Roman and /r is lowercase, and /A and /a
                // split letters the same way.
                if (name == "/D")
                {
                    labelNumberStyle = Mivoza.Pdf.PdfPageLabelNumberStyle.Arabic;
                }
                else if (name == "/R")
                {
                    labelNumberStyle = Mivoza.Pdf.PdfPageLabelNumberStyle.UppercaseRoman;
                }
                else if (name == "/r")
                {
                    labelNumberStyle = Mivoza.Pdf.PdfPageLabelNumberStyle.LowercaseRoman;
                }
                else if (name == "/A")
                {
                    labelNumberStyle = Mivoza.Pdf.PdfPageLabelNumberStyle.UppercaseLetter;
                }
                else if (name == "/a")
                {
                    labelNumberStyle = Mivoza.Pdf.PdfPageLabelNumberStyle.LowercaseLetter;
                }

                return labelNumberStyle;
            }
            set
            {
                // None, and any other value without a case, keeps this initial string, and a
                // PdfCosName is still written from it.
                string name = "";

                switch (value)
                {
                    case Mivoza.Pdf.PdfPageLabelNumberStyle.Arabic:
                        {
                            name = "/D";
                            break;
                        }
                    case Mivoza.Pdf.PdfPageLabelNumberStyle.UppercaseRoman:
                        {
                            name = "/R";
                            break;
                        }
                    case Mivoza.Pdf.PdfPageLabelNumberStyle.LowercaseRoman:
                        {
                            name = "/r";
                            break;
                        }
                    case Mivoza.Pdf.PdfPageLabelNumberStyle.UppercaseLetter:
                        {
                            name = "/A";
                            break;
                        }
                    case Mivoza.Pdf.PdfPageLabelNumberStyle.LowercaseLetter:
                        {
                            name = "/a";
                            break;
                        }
                }

                this.dictionary[Mivoza.Pdf.Core.PdfNames.S] = new Mivoza.Pdf.Core.Cos.PdfCosName(name);
            }
        }
    }
}
