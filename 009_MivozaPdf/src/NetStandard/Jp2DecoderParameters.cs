// Stand-in: part of the JPEG 2000 (JPXDecode) decoder engine, which this library does not hold.
// It keeps the members JpxDecoder calls; decoding JPEG 2000 data is refused (see Jp2StreamReader).
using System.Collections.Generic;

namespace Mivoza.Pdf.NetStandard
{
    /// <summary>
    /// Decoder options by name, with defaults.
    /// </summary>
    internal class Jp2DecoderParameters
    {
        private Dictionary<string, string> values = new Dictionary<string, string>();
        private Jp2DecoderParameters defaults;

        internal Jp2DecoderParameters()
        {
        }

        internal Jp2DecoderParameters(Jp2DecoderParameters defaults)
        {
            this.defaults = defaults;
        }

        internal void Add(string name, string value)
        {
            values[name] = value;
        }

        /// <summary>
        /// The option's value, or its default, or null.
        /// </summary>
        internal string Get(string name)
        {
            string value;
            if (values.TryGetValue(name, out value))
            {
                return value;
            }
            return defaults != null ? defaults.Get(name) : null;
        }
    }
}
