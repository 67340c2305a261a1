using System.Globalization;

namespace Mivoza.Pdf.Content
{
    /// <summary>
    /// Represents the Bates number provider.
    /// </summary>
    public class PdfBatesNumberProvider
    {
        private int _StartNumber;
        private int _NumberOfDigits;
        private string _Prefix;
        private string _Suffix;

        /// <summary>
        /// Initializes a new instance of the <see cref="PdfBatesNumberProvider"/> class.
        /// </summary>
        public PdfBatesNumberProvider()
        {
            // By default the first page is numbered 000001 with no prefix or suffix.
            _StartNumber = 1;
            _NumberOfDigits = 6;
            _Prefix = "";
            _Suffix = "";
        }

        /// <summary>
        /// Gets or sets the start number.
        /// </summary>
        /// <value>
        /// The start number.
        /// </value>
        public int StartNumber
        {
            get
            {
                return _StartNumber;
            }
            set
            {
                _StartNumber = value;
            }
        }

        /// <summary>
        /// Gets or sets the number of digits.
        /// </summary>
        /// <value>
        /// The number of digits.
        /// </value>
        public int NumberOfDigits
        {
            get
            {
                return _NumberOfDigits;
            }
            set
            {
                _NumberOfDigits = value;
            }
        }

        /// <summary>
        /// Gets or sets the prefix.
        /// </summary>
        /// <value>
        /// The prefix.
        /// </value>
        public string Prefix
        {
            get
            {
                return _Prefix;
            }
            set
            {
                // Null is stored as an empty string so that building the number and the settings
                // string never meets null.
                _Prefix = value ?? "";
            }
        }

        /// <summary>
        /// Gets or sets the suffix.
        /// </summary>
        /// <value>
        /// The suffix.
        /// </value>
        public string Suffix
        {
            get
            {
                return _Suffix;
            }
            set
            {
                _Suffix = value ?? "";
            }
        }

        internal string GetDocSettings()
        {
            // The settings string is built with the invariant culture so numbers are formatted the
            // same way on every machine. Prefix and suffix go in as they are, without escaping.
            return string.Format(CultureInfo.InvariantCulture, "<Bates start=\"{0}\" ndigits=\"{1}\" prefix=\"{2}\" suffix=\"{3}\"/>", _StartNumber, _NumberOfDigits, _Prefix, _Suffix);
        }

        internal string GetBatesNumber(int pageIndex)
        {
            // PadLeft only pads and never cuts, so numbers longer than NumberOfDigits stay whole.
            // For example, start 1, page index 4 and 6 digits give "000005", while 1234567 stays
            // seven digits.
            string app = string.Format(CultureInfo.InvariantCulture, "{0}", _StartNumber + pageIndex).PadLeft(_NumberOfDigits, '0');
            return _Prefix + app + _Suffix;
        }
    }
}
