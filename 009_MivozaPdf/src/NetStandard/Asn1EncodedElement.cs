namespace Mivoza.Pdf.NetStandard
{
    /// <summary>
    /// An ASN.1 element kept as bytes: either a whole DER encoding that is written as it is
    /// (certificates, names, tokens), or a primitive element read from DER (tag and value).
    /// </summary>
    internal class Asn1EncodedElement : Asn1Element
    {
        private byte[] encoded;
        private Asn1Tag tag;
        private byte[] value;

        internal Asn1EncodedElement(byte[] encoded)
        {
            this.encoded = encoded;
        }

        internal Asn1EncodedElement(int tag, byte[] value, byte[] encoded)
        {
            this.tag = (Asn1Tag)tag;
            this.value = value;
            this.encoded = encoded;
        }

        /// <summary>
        /// The tag of an element read from DER.
        /// </summary>
        internal Asn1Tag Tag
        {
            get { return tag; }
        }

        /// <summary>
        /// The value of an element read from DER.
        /// </summary>
        internal byte[] GetValue()
        {
            return value;
        }

        internal override byte[] GetEncoded()
        {
            return encoded;
        }
    }
}
