/*
 * Wraps one output intent dictionary so that its entries can be read and written as .NET values.
 * Most getters read a key of that shared dictionary and most setters write it back, with the /S
 * subtype mapped to and from an enum and text wrapped in PdfCosString. The destination profile is
 * also held outside the dictionary. The internal constructor builds a PdfIccColorSpace from a
 * two-element array around the stored profile, and the setter writes element 1 of that array back.
 * The public constructor passes a new container to the internal one before writing its defaults.
 */
namespace Mivoza.Pdf
{     
    /// <summary>
    /// Represents a object that specifies a desired device output intent.
    /// </summary>
    public class PdfOutputIntent
    {
        /// <summary>
        /// The dictionary that every dictionary-backed property reads and writes. The collection
        /// class inserts this same object into its array through CosDictionary.
        /// </summary>
        private Mivoza.Pdf.Core.Cos.PdfCosDictionary dictionary;

        /// <summary>
        /// Initializes a new instance of the PdfOutputIntent class.
        /// </summary>
        public PdfOutputIntent()
            : this(new Mivoza.Pdf.Core.Cos.PdfCosDictionaryContainer())
        {
            // These lines run after the internal constructor, so every intent made this way has
            // /Type and an identifier. "Custom" passes the identifier setter, which rejects null
            // and empty strings.
            this.dictionary[Mivoza.Pdf.Core.PdfNames.Type] = Mivoza.Pdf.Core.PdfNames.OutputIntent;
            this.OutputConditionIdentifier = "Custom";
        }

        /// <summary>
        /// Keeps a reference to the given dictionary, so later property writes change that
        /// dictionary in place.
        /// </summary>
        internal PdfOutputIntent(Mivoza.Pdf.Core.Cos.PdfCosDictionary dictionary)
        {
            this.dictionary = dictionary;

            // Only a dictionary stored under /DestOutputProfile yields a profile. Any other value,
            // or no entry at all, leaves destinationOutputProfile null.
            Mivoza.Pdf.Core.Cos.PdfCosDictionary test = this.dictionary[Mivoza.Pdf.Core.PdfNames.DestOutputProfile] as Mivoza.Pdf.Core.Cos.PdfCosDictionary;
            if (test != null)
            {
                // Builds the array [ /ICCBased, profile ] that the color space is made from. The
                // DestinationOutputProfile setter relies on this order when it writes element 1
                // back.
                Mivoza.Pdf.Core.Cos.PdfCosArray paletteCO = new Mivoza.Pdf.Core.Cos.PdfCosArray();
                paletteCO.Add(Mivoza.Pdf.Core.PdfNames.ICCBased);
                paletteCO.Add(test);
                this.destinationOutputProfile = new Mivoza.Pdf.Graphics.PdfIccColorSpace(paletteCO);
            }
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
        /// Gets or sets the type of this output intent.
        /// </summary>
        public Mivoza.Pdf.PdfOutputIntentType Type
        {
            get
            {
                // Unknown is returned when /S matches neither name below.
                Mivoza.Pdf.PdfOutputIntentType intentType = Mivoza.Pdf.PdfOutputIntentType.Unknown;

                // The string from CleanPath is compared as text with its leading slash. For
                // example, "/GTS_PDFX" gives PdfX, and any other string leaves Unknown.
                string type = this.dictionary.CleanPath("/S", "");

                if (type == "/GTS_PDFX")
                {
                    intentType = Mivoza.Pdf.PdfOutputIntentType.PdfX;
                }
                else if (type == "/GTS_PDFA1")
                {
                    intentType = Mivoza.Pdf.PdfOutputIntentType.PdfA1;
                }

                return intentType;
            }
            set
            {
                // Unknown can be read but not written: it throws instead of clearing /S. A value
                // that no branch handles leaves /S as it was.
                if (value == Mivoza.Pdf.PdfOutputIntentType.Unknown)
                {
                    throw new System.ArgumentOutOfRangeException("Type", "Output intent type cannot be unknown.");
                }
                else if (value == Mivoza.Pdf.PdfOutputIntentType.PdfX)
                {
                    this.dictionary[Mivoza.Pdf.Core.PdfNames.S] = Mivoza.Pdf.Core.PdfNames.GTS_PDFX;
                }
                else if (value == Mivoza.Pdf.PdfOutputIntentType.PdfA1)
                {
                    this.dictionary[Mivoza.Pdf.Core.PdfNames.S] = Mivoza.Pdf.Core.PdfNames.GTS_PDFA1;
                }
            }
        }

        /// <summary>
        /// Gets or sets the output condition.
        /// </summary>
        public string OutputCondition
        {
            get
            {
                return this.dictionary.CleanPath("/OutputCondition", null);
            }
            set
            {
                // Null is passed straight to the dictionary indexer. Any other string is wrapped
                // in a new PdfCosString, the same pattern RegistryName and Info follow.
                if (value == null)
                {
                    this.dictionary[Mivoza.Pdf.Core.PdfNames.OutputCondition] = null;
                }
                else
                {
                    this.dictionary[Mivoza.Pdf.Core.PdfNames.OutputCondition] = new Mivoza.Pdf.Core.Cos.PdfCosString(value);
                }
            }
        }

        /// <summary>
        /// Gets or sets the output condition identifier.
        /// </summary>
        public string OutputConditionIdentifier
        {
            get
            {
                return this.dictionary.CleanPath("/OutputConditionIdentifier", null);
            }
            set
            {
                // Unlike the other string properties, the identifier cannot be cleared. Null and
                // empty strings both throw, so an existing entry can only be replaced.
                if (string.IsNullOrEmpty(value))
                {
                    throw new System.ArgumentNullException("OutputConditionIdentified");
                }
                else
                {
                    this.dictionary[Mivoza.Pdf.Core.PdfNames.OutputConditionIdentifier] = new Mivoza.Pdf.Core.Cos.PdfCosString(value);
                }
            }
        }

        /// <summary>
        /// Gets or sets the registry name for the output condition.
        /// </summary>
        public string RegistryName
        {
            get
            {
                return this.dictionary.CleanPath("/RegistryName", null);
            }
            set
            {
                if (value == null)
                {
                    this.dictionary[Mivoza.Pdf.Core.PdfNames.RegistryName] = null;
                }
                else
                {
                    this.dictionary[Mivoza.Pdf.Core.PdfNames.RegistryName] = new Mivoza.Pdf.Core.Cos.PdfCosString(value);
                }
            }
        }

        /// <summary>
        /// Gets or sets human readable description of the output condition.
        /// </summary>
        public string Info
        {
            get
            {
                return this.dictionary.CleanPath("/Info", null);
            }
            set
            {
                if (value == null)
                {
                    this.dictionary[Mivoza.Pdf.Core.PdfNames.Info] = null;
                }
                else
                {
                    this.dictionary[Mivoza.Pdf.Core.PdfNames.Info] = new Mivoza.Pdf.Core.Cos.PdfCosString(value);
                }
            }
        }

        /// <summary>
        /// Gets or sets a Cie-Based profile.
        /// </summary>
        public Mivoza.Pdf.Graphics.PdfIccColorSpace DestinationOutputProfile
        {
            get
            {
                return this.destinationOutputProfile;
            }
            set
            {
                // The field is updated first, so the getter returns exactly the value just set,
                // including null.
                this.destinationOutputProfile = value;

                if (this.destinationOutputProfile == null)
                {
                    this.dictionary[Mivoza.Pdf.Core.PdfNames.DestOutputProfile] = null;
                }
                else
                {
                    // Index 1 holds the profile, matching the [ /ICCBased, profile ] layout built
                    // in the internal constructor.
                    this.dictionary[Mivoza.Pdf.Core.PdfNames.DestOutputProfile] = this.destinationOutputProfile.CosArray[1];
                }
            }
        }

        /// <summary>
        /// Cached color space for DestinationOutputProfile. It is built only in the internal
        /// constructor and in the setter, so replacing CosDictionary leaves it unchanged.
        /// </summary>
        private Mivoza.Pdf.Graphics.PdfIccColorSpace destinationOutputProfile;
    }
}
