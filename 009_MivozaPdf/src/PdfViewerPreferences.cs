namespace Mivoza.Pdf
{
    /// <summary>
    /// Represents the viewer preferences object that controls how the document 
    /// is to be presented on the screen or in print. 
    /// </summary>
    public class PdfViewerPreferences
    {
        private Mivoza.Pdf.Core.Cos.PdfCosDictionary dictionary;

        /// <summary>
        /// Initializes a new instance of the PdfViewerPreferences class.
        /// </summary>
        public PdfViewerPreferences() : this(new Mivoza.Pdf.Core.Cos.PdfCosDictionary())
        {
        }

        /// <summary>
        /// Wraps an existing viewer preferences dictionary; setters write straight into it.
        /// </summary>
        internal PdfViewerPreferences(Mivoza.Pdf.Core.Cos.PdfCosDictionary dictionary)
        {
            this.dictionary = dictionary;
        }

        /// <summary>
        /// Gets a .NET wrapper around a viewer preferences dictionary.
        /// </summary>
        public Mivoza.Pdf.Core.Cos.PdfCosDictionary CosDictionary
        {
            get
            {
                return this.dictionary;
            }
        }

        /// <summary>
        /// A boolean specifying whether to hide the viewer application's tool bars when the document is active. 
        /// Default value: false.
        /// </summary>
        public bool HideToolbar
        {
            get
            {
                // A missing entry reads as false.
                return this.dictionary.GetKeyValueAsBool(Mivoza.Pdf.Core.PdfNames.HideToolbar, false);
            }
            set
            {
                this.dictionary[Mivoza.Pdf.Core.PdfNames.HideToolbar] = new Mivoza.Pdf.Core.Cos.PdfCosBoolean(value);
            }
        }

        /// <summary>
        /// A boolean specifying whether to hide the viewer application's menu bar when the document is active. 
        /// Default value: false.
        /// </summary>
        public bool HideMenubar
        {
            get
            {
                return this.dictionary.GetKeyValueAsBool(Mivoza.Pdf.Core.PdfNames.HideMenubar, false);
            }
            set
            {
                this.dictionary[Mivoza.Pdf.Core.PdfNames.HideMenubar] = new Mivoza.Pdf.Core.Cos.PdfCosBoolean(value);
            }
        }

        /// <summary>
        /// A boolean specifying whether to hide user interface elements in the document's window (such as scroll bars and navigation controls), 
        /// leaving only the document's contents displayed. 
        /// Default value: false.
        /// </summary>
        public bool HideWindowUI
        {
            get
            {
                return this.dictionary.GetKeyValueAsBool(Mivoza.Pdf.Core.PdfNames.HideWindowUI, false);
            }
            set
            {
                this.dictionary[Mivoza.Pdf.Core.PdfNames.HideWindowUI] = new Mivoza.Pdf.Core.Cos.PdfCosBoolean(value);
            }
        }

        /// <summary>
        /// A boolean specifying whether to resize the document's window to fit the size of the first displayed page. 
        /// Default value: false.
        /// </summary>
        public bool FitWindow
        {
            get
            {
                return this.dictionary.GetKeyValueAsBool(Mivoza.Pdf.Core.PdfNames.FitWindow, false);
            }
            set
            {
                this.dictionary[Mivoza.Pdf.Core.PdfNames.FitWindow] = new Mivoza.Pdf.Core.Cos.PdfCosBoolean(value);
            }
        }

        /// <summary>
        /// A boolean specifying whether to position the document's window in the center of the screen. 
        /// Default value: false.
        /// </summary>
        public bool CenterWindow
        {
            get
            {
                return this.dictionary.GetKeyValueAsBool(Mivoza.Pdf.Core.PdfNames.CenterWindow, false);
            }
            set
            {
                this.dictionary[Mivoza.Pdf.Core.PdfNames.CenterWindow] = new Mivoza.Pdf.Core.Cos.PdfCosBoolean(value);
            }
        }

        /// <summary>
        /// A boolean specifying whether the window's title bar should display the document title taken from the 
        /// title entry of document information dictionary. 
        /// Default value: false.
        /// </summary>
        public bool DisplayDocumentTitle
        {
            get
            {
                return this.dictionary.GetKeyValueAsBool(Mivoza.Pdf.Core.PdfNames.DisplayDocTitle, false);
            }
            set
            {
                this.dictionary[Mivoza.Pdf.Core.PdfNames.DisplayDocTitle] = new Mivoza.Pdf.Core.Cos.PdfCosBoolean(value);
            }
        }

        /// <summary>
        /// Gets or sets the page mode. 
        /// Default value: PdfDisplayMode.UseNone.
        /// </summary>
        public PdfDisplayMode NonFullScreenPageMode
        {
            get
            {
                // A missing or unrecognised mode reads as UseNone.
                PdfDisplayMode pageMode = PdfDisplayMode.UseNone;

                string mode = this.dictionary.GetKeyValueAsString(Mivoza.Pdf.Core.PdfNames.NonFullScreenPageMode, "/UseNone");

                if (mode == "/UseNone")
                {
                    pageMode = PdfDisplayMode.UseNone;
                }
                else if (mode == "/UseOutlines")
                {
                    pageMode = PdfDisplayMode.UseOutlines;
                }
                else if (mode == "/UseThumbs")
                {
                    pageMode = PdfDisplayMode.UseThumbs;
                }
                else if (mode == "/FullScreen")
                {
                    pageMode = PdfDisplayMode.FullScreen;
                }
                else if (mode == "/UseOC")
                {
                    pageMode = PdfDisplayMode.UseOC;
                }
                else if (mode == "/UseAttachments")
                {
                    pageMode = PdfDisplayMode.UseAttachments;
                }

                return pageMode;
            }
            set
            {
                // Writing is skipped when the value already matches, so reading a default does not
                // add the key.
                if (this.NonFullScreenPageMode != value)
                {
                    // The name is the enum member name with a slash, e.g. UseOutlines becomes
                    // "/UseOutlines", so member names must match the PDF names.
                    this.dictionary[Mivoza.Pdf.Core.PdfNames.NonFullScreenPageMode] = new Mivoza.Pdf.Core.Cos.PdfCosName("/" + value.ToString());
                }
            }
        }

        /// <summary>
        /// Gets or sets the page scaling option that shall be selected when a print 
        /// dialog is displayed for this document. 
        /// Default value: PdfPrintScaling.AppDefault.
        /// </summary>
        public PdfPrintScaling PrintScaling
        {
            get
            {
                // A missing or unrecognised value reads as AppDefault.
                PdfPrintScaling pageScaling = PdfPrintScaling.AppDefault;

                string scaling = this.dictionary.GetKeyValueAsString(Mivoza.Pdf.Core.PdfNames.PrintScaling, "/AppDefault");

                if (scaling == "/AppDefault")
                {
                    pageScaling = PdfPrintScaling.AppDefault;
                }
                else if (scaling == "/None")
                {
                    pageScaling = PdfPrintScaling.None;
                }

                return pageScaling;
            }
            set
            {
                if (this.PrintScaling != value)
                {
                    // Name taken from the enum member, e.g. None becomes "/None".
                    this.dictionary[Mivoza.Pdf.Core.PdfNames.PrintScaling] = new Mivoza.Pdf.Core.Cos.PdfCosName("/" + value.ToString());
                }
            }
        }

        /// <summary>
        /// Gets or sets the paper handling option that shall be used when printing the 
        /// file from the print dialog. 
        /// Default value: PdfDuplexPrinting.None.
        /// </summary>
        public PdfDuplexPrinting DuplexPrinting
        {
            get
            {
                // A missing or unrecognised entry reads as None.
                PdfDuplexPrinting duplex = PdfDuplexPrinting.None;

                string duplexVal = this.dictionary.GetKeyValueAsString(Mivoza.Pdf.Core.PdfNames.Duplex, "/None");

                if (duplexVal == "/None")
                {
                    duplex = PdfDuplexPrinting.None;
                }
                else if (duplexVal == "/Simplex")
                {
                    duplex = PdfDuplexPrinting.Simplex;
                }
                else if (duplexVal == "/DuplexFlipLongEdge")
                {
                    duplex = PdfDuplexPrinting.DuplexFlipLongEdge;
                }
                else if (duplexVal == "/DuplexFlipShortEdge")
                {
                    duplex = PdfDuplexPrinting.DuplexFlipShortEdge;
                }

                return duplex;
            }
            set
            {
                if (this.DuplexPrinting != value)
                {
                    // None is stored by removing the key rather than writing a /None name.
                    if (value == PdfDuplexPrinting.None)
                    {
                        this.dictionary[Mivoza.Pdf.Core.PdfNames.Duplex] = null;
                    }
                    else
                    {
                        // The member name gives the PDF name, e.g. DuplexFlipLongEdge becomes
                        // "/DuplexFlipLongEdge".
                        this.dictionary[Mivoza.Pdf.Core.PdfNames.Duplex] = new Mivoza.Pdf.Core.Cos.PdfCosName("/" + value.ToString());
                    }
                }
            }
        }

        /// <summary>
        /// Gets or sets a boolean indicating whether the PDF page size is to be used to select the input paper tray. 
        /// Default value: false.
        /// </summary>
        public bool PickTrayByPdfSize
        {
            get
            {
                return this.dictionary.GetKeyValueAsBool(Mivoza.Pdf.Core.PdfNames.PickTrayByPDFSize, false);
            }
            set
            {
                this.dictionary[Mivoza.Pdf.Core.PdfNames.PickTrayByPDFSize] = new Mivoza.Pdf.Core.Cos.PdfCosBoolean(value);
            }
        }

        /// <summary>
        /// Gets or sets the page range for printing.
        /// </summary>
        public int[] PrintPageRange
        {
            get
            {
                // Returns null when no range is stored, not an empty array.
                int[] printPageRange = null;

                Mivoza.Pdf.Core.Cos.PdfCosArray printPageRangeArray = this.dictionary[Mivoza.Pdf.Core.PdfNames.PrintPageRange] as Mivoza.Pdf.Core.Cos.PdfCosArray;
                if (printPageRangeArray != null)
                {
                    printPageRange = printPageRangeArray.ChangeImage();
                }

                return printPageRange;
            }
            set
            {
                if (value == null)
                {
                    // Null removes the entry.
                    this.dictionary[Mivoza.Pdf.Core.PdfNames.PrintPageRange] = null;
                }
                else
                {
                    // The array holds start and end page pairs, so an odd count is rejected.
                    // Example: {1, 3, 5, 5} means pages 1 to 3 and page 5.
                    if (value.Length % 2 == 1)
                    {
                        throw new System.ArgumentException("PrintPageRange array must have an even number of elements.");
                    }

                    this.dictionary[Mivoza.Pdf.Core.PdfNames.PrintPageRange] = new Mivoza.Pdf.Core.Cos.PdfCosArray(value);
                }
            }
        }

        /// <summary>
        /// Gets or sets the number of copies to be printed when the print dialog is opened for this document 
        /// Supported PDF versions 1.6 and up. 
        /// Default value: 1.
        /// </summary>
        public int NumberOfCopies
        {
            get
            {
                // A missing entry reads as 1 copy.
                return this.dictionary.EditMenu("/NumCopies", 1);
            }
            set
            {
                // The value is written as given, with no range check.
                this.dictionary[Mivoza.Pdf.Core.PdfNames.NumCopies] = new Mivoza.Pdf.Core.Cos.PdfCosNumber(value);
            }
        }
    }
}
