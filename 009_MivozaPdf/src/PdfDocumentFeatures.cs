/*
 * Holds the on/off switches that choose which parts of a PDF document are enabled: eight public
 * flags and two internal-only ones. Each property reads and writes its own private field with no
 * checks and no links between flags, so any mix can be set in any order. The public constructor
 * turns on only pages, while the internal one sets every flag to the single value it is given.
 */
namespace Mivoza.Pdf
{
    public class PdfDocumentFeatures
    {
        /// <summary>
        /// Only EnablePages starts true. Fields not assigned here keep the bool default of false,
        /// so a new instance reads false for EnablePageGraphics and the other six public flags. The
        /// two explicit false assignments give the same value as that default.
        /// </summary>
        public PdfDocumentFeatures()
        {
            this.replaceServer = false;
            this.testBitmap = false;
            this.enablePages = true;
        }

        /// <summary>
        /// Sets all ten flags, including the two internal ones, to enableAll. Passing false leaves
        /// every flag false, which differs from the public constructor because there EnablePages
        /// stays true.
        /// </summary>
        internal PdfDocumentFeatures(bool enableAll)
        {
            this.enableDocumentFileAttachments = enableAll;
            this.enableDocumentFormFields = enableAll;
            this.enableDocumentJavaScriptFragments = enableAll;
            this.enableDocumentNamedDestinations = enableAll;
            this.enableDocumentOutline = enableAll;
            this.testBitmap = enableAll;
            this.replaceServer = enableAll;
            this.enablePageAnnotations = enableAll;
            this.enablePageGraphics = enableAll;
            this.enablePages = enableAll;
        }

        /// <summary>
        /// Turning this off does not change EnablePageGraphics or EnablePageAnnotations; each flag
        /// is stored and read on its own.
        /// </summary>
        public bool EnablePages
        {
            get
            {
                return this.enablePages;
            }

            set
            {
                this.enablePages = value;
            }
        }

        public bool EnablePageGraphics
        {
            get
            {
                return this.enablePageGraphics;
            }

            set
            {
                this.enablePageGraphics = value;
            }
        }

        public bool EnablePageAnnotations
        {
            get
            {
                return this.enablePageAnnotations;
            }

            set
            {
                this.enablePageAnnotations = value;
            }
        }

        public bool EnableDocumentOutline
        {
            get
            {
                return this.enableDocumentOutline;
            }

            set
            {
                this.enableDocumentOutline = value;
            }
        }

        public bool EnableDocumentFormFields
        {
            get
            {
                return this.enableDocumentFormFields;
            }

            set
            {
                this.enableDocumentFormFields = value;
            }
        }

        public bool EnableDocumentJavaScriptFragments
        {
            get
            {
                return this.enableDocumentJavaScriptFragments;
            }

            set
            {
                this.enableDocumentJavaScriptFragments = value;
            }
        }

        public bool EnableDocumentFileAttachments
        {
            get
            {
                return this.enableDocumentFileAttachments;
            }

            set
            {
                this.enableDocumentFileAttachments = value;
            }
        }

        public bool EnableDocumentNamedDestinations
        {
            get
            {
                return this.enableDocumentNamedDestinations;
            }

            set
            {
                this.enableDocumentNamedDestinations = value;
            }
        }

        /// <summary>
        /// Only internal code can read or set this, through this property or the internal
        /// constructor; public callers cannot change it.
        /// </summary>
        internal bool ReplaceServer
        {
            get
            {
                return this.replaceServer;
            }

            set
            {
                this.replaceServer = value;
            }
        }

        internal bool TestBitmap
        {
            get
            {
                return this.testBitmap;
            }

            set
            {
                this.testBitmap = value;
            }
        }

        /// <summary>
        /// These fields back the public properties one to one and start false unless a constructor
        /// assigns them.
        /// </summary>
        private bool enablePages;
        private bool enablePageGraphics;
        private bool enablePageAnnotations;
        private bool enableDocumentOutline;
        private bool enableDocumentFormFields;
        private bool enableDocumentJavaScriptFragments;
        private bool enableDocumentFileAttachments;
        private bool enableDocumentNamedDestinations;

        /// <summary>
        /// Kept apart from the public feature flags and reachable only through the internal
        /// ReplaceServer property.
        /// </summary>
        private bool replaceServer;

        private bool testBitmap;
    }
}
