/*
 * Wraps an extension dictionary holding /ExtensionLevel and /BaseVersion and exposes them as an
 * int and a PdfVersion enum. The developer ID lives in a separate PdfCosName field rather than in
 * the dictionary, and ExtensionDeveloperID reads and writes that field's Value. Every public
 * constructor reaches the internal one first, which sets the dictionary and that name. The
 * defaults or arguments are then written through the property setters.
 */
namespace Mivoza.Pdf
{
    /// <summary>
    /// Represents a version extended according to an ISO-relevant extension.
    /// </summary>
    public class PdfVersionExtension
    {
        private Mivoza.Pdf.Core.Cos.PdfCosDictionary dictionary;

        /// <summary>
        /// Initializes a new instance of the PdfVersionExtension class.
        /// </summary>
        public PdfVersionExtension()
            : this(new Mivoza.Pdf.Core.Cos.PdfCosDictionary())
        {
            // Both values go through the setters, so a new extension holds /ExtensionLevel 3 and
            // /BaseVersion /1.7 until they are changed.
            this.Level = 3;
            this.PdfVersion = Mivoza.Pdf.PdfVersion.Version17;
        }

        /// <summary>
        /// Initializes a new instance of the PdfVersionExtension class with specified parameters.
        /// </summary>
        /// <param name="extensionDeveloperID">Extension developer ID.</param>
        /// <param name="level">Extension level.</param>
        /// <param name="version">PDF version.</param>
        public PdfVersionExtension(string extensionDeveloperID, int level, Mivoza.Pdf.PdfVersion version)
            : this()
        {
            // this() has already written level 3 and version 1.7, and these assignments replace
            // them. Passing PdfVersion.Unknown throws from the setter after the ID and level have
            // already been set.
            this.ExtensionDeveloperID = extensionDeveloperID;
            this.Level = level;
            this.PdfVersion = version;
        }

        internal PdfVersionExtension(Mivoza.Pdf.Core.Cos.PdfCosDictionary dictionary)
        {
            this.dictionary = dictionary;
            // Every instance starts with this developer name, including instances wrapping an
            // existing dictionary, because the name is not read from that dictionary.
            this.developerId = new Mivoza.Pdf.Core.Cos.PdfCosName("/ADBE");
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
        /// Gets or sets the ID of the extension's developer.
        /// </summary>
        public string ExtensionDeveloperID
        {
            get
            {
                // Reads the separate name object, so getting or setting the ID leaves the
                // dictionary untouched.
                return this.developerId.Value;
            }
            set
            {
                this.developerId.Value = value;
            }
        }
                
        /// <summary>
        /// Gets or sets the extension level.
        /// </summary>
        public int Level
        {
            get
            {
                // EditMenu is called with "/ExtensionLevel" and 0.
                return this.dictionary.EditMenu("/ExtensionLevel", 0);
            }
            set
            {
                // Negative levels are clamped, so -2 is stored as 0. There is no upper bound.
                if (value < 0)
                {
                    value = 0;
                }

                this.dictionary[Mivoza.Pdf.Core.PdfNames.ExtensionLevel] = new Mivoza.Pdf.Core.Cos.PdfCosNumber(value);
            }
        }

        /// <summary>
        /// Gets or sets the extension's base PDF version.
        /// </summary>
        public Mivoza.Pdf.PdfVersion PdfVersion
        {
            get
            {
                // Unknown is the result for any string other than the eight listed below.
                Mivoza.Pdf.PdfVersion pdfVersion = Mivoza.Pdf.PdfVersion.Unknown;

                string bV = this.dictionary.CleanPath("/BaseVersion", "");

                // The comparison includes the leading slash, so "/1.7" gives Version17.
                if (bV == "/1.0")
                {
                    pdfVersion = Mivoza.Pdf.PdfVersion.Version10;
                }
                else if (bV == "/1.1")
                {
                    pdfVersion = Mivoza.Pdf.PdfVersion.Version11;
                }
                else if (bV == "/1.2")
                {
                    pdfVersion = Mivoza.Pdf.PdfVersion.Version12;
                }
                else if (bV == "/1.3")
                {
                    pdfVersion = Mivoza.Pdf.PdfVersion.Version13;
                }
                else if (bV == "/1.4")
                {
                    pdfVersion = Mivoza.Pdf.PdfVersion.Version14;
                }
                else if (bV == "/1.5")
                {
                    pdfVersion = Mivoza.Pdf.PdfVersion.Version15;
                }
                else if (bV == "/1.6")
                {
                    pdfVersion = Mivoza.Pdf.PdfVersion.Version16;
                }
                else if (bV == "/1.7")
                {
                    pdfVersion = Mivoza.Pdf.PdfVersion.Version17;
                }

                return pdfVersion;
            }
            set
            {
                // Unknown is rejected before the switch, so it cannot end up stored as the /1.4
                // fallback.
                if (value == Mivoza.Pdf.PdfVersion.Unknown)
                {
                    throw new System.ArgumentOutOfRangeException("PdfVersion", "PdfVersion cannot be set to unknown.");
                }

                // Fallback for any value the switch does not list; each listed case overwrites it.
                string bV = "/1.4";

                switch (value)
                {
                    case Mivoza.Pdf.PdfVersion.Version10:
                        {
                            bV = "/1.0";
                            break;
                        }
                    case Mivoza.Pdf.PdfVersion.Version11:
                        {
                            bV = "/1.1";
                            break;
                        }
                    case Mivoza.Pdf.PdfVersion.Version12:
                        {
                            bV = "/1.2";
                            break;
                        }
                    case Mivoza.Pdf.PdfVersion.Version13:
                        {
                            bV = "/1.3";
                            break;
                        }
                    case Mivoza.Pdf.PdfVersion.Version14:
                        {
                            bV = "/1.4";
                            break;
                        }
                    case Mivoza.Pdf.PdfVersion.Version15:
                        {
                            bV = "/1.5";
                            break;
                        }
                    case Mivoza.Pdf.PdfVersion.Version16:
                        {
                            bV = "/1.6";
                            break;
                        }
                    case Mivoza.Pdf.PdfVersion.Version17:
                        {
                            bV = "/1.7";
                            break;
                        }
                }

                // Stored as a name object, matching the slash-prefixed strings the getter compares
                // against.
                this.dictionary[Mivoza.Pdf.Core.PdfNames.BaseVersion] = new Mivoza.Pdf.Core.Cos.PdfCosName(bV);
            }
        }

        /// <summary>
        /// Holds the developer ID apart from the dictionary. ExtensionDeveloperID edits this
        /// object's Value in place.
        /// </summary>
        private Mivoza.Pdf.Core.Cos.PdfCosName developerId;
    }
}
