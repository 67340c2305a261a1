/*
 * Splits DER bytes into tag-length-value elements laid back to back. ReadHeader decodes each
 * header and checks that the value fits in the buffer. Copy takes out the value and the whole
 * encoding as new arrays. Both readers recurse into the copied value of constructed elements.
 * ReadElements stops at a given depth and keeps raw bytes, while ReadAsn1Elements descends into
 * every SEQUENCE, SET and constructed context tag and builds Asn1 objects.
 */
using System;
using System.Collections.Generic;

namespace Mivoza.Pdf.NetStandard
{
    /// <summary>
    /// An element read from DER (tag, whole encoding, value and, when constructed, its elements),
    /// and the readers of DER data.
    /// </summary>
    internal class DerElement
    {
        /// <summary>Tag.</summary>
        internal int Tag;

        /// <summary>Whole encoding: tag, length, value.</summary>
        internal byte[] Encoded;

        /// <summary>Value.</summary>
        internal byte[] Value;

        /// <summary>Elements of a constructed element read to the requested depth.</summary>
        internal List<DerElement> Elements = new List<DerElement>();

        /// <summary>
        /// Reads the elements of data; constructed elements are read depth levels deep.
        /// </summary>
        internal static List<DerElement> ReadElements(byte[] data, int depth)
        {
            List<DerElement> result = new List<DerElement>();
            int position = 0;
            while (position < data.Length)
            {
                int tag, start, length;
                // ReadHeader returns position unchanged, so position still points at the tag byte
                // and the Encoded copy below starts there.
                position = ReadHeader(data, position, out tag, out start, out length);
                DerElement element = new DerElement();
                element.Tag = tag;
                element.Value = Copy(data, start, length);
                element.Encoded = Copy(data, position, start + length - position);
                // Bit 0x20 marks a constructed encoding. A depth of 1 leaves Elements as the empty
                // list; depth 2 on a SEQUENCE holding a SET fills the SEQUENCE's Elements but not
                // the SET's.
                if (depth > 1 && (tag & 0x20) != 0)
                {
                    element.Elements = ReadElements(element.Value, depth - 1);
                }
                result.Add(element);
                position = start + length;
            }
            return result;
        }

        /// <summary>
        /// Reads data into SEQUENCE, SET, [n] and primitive elements.
        /// </summary>
        internal static List<Asn1Element> ReadAsn1Elements(byte[] data)
        {
            List<Asn1Element> result = new List<Asn1Element>();
            int position = 0;
            while (position < data.Length)
            {
                int tag, start, length;
                position = ReadHeader(data, position, out tag, out start, out length);
                byte[] value = Copy(data, start, length);
                // 0x30 and 0x31 are the constructed SEQUENCE and SET tags; their values are parsed
                // again with no depth limit.
                if (tag == 0x30)
                {
                    Asn1Sequence sequence = new Asn1Sequence();
                    sequence.Elements.AddRange(ReadAsn1Elements(value));
                    result.Add(sequence);
                }
                else if (tag == 0x31)
                {
                    Asn1Set set = new Asn1Set();
                    set.Elements.AddRange(ReadAsn1Elements(value));
                    result.Add(set);
                }
                else if ((tag & 0xE0) == 0xA0)
                {
                    // A tag from 0xA0 to 0xBF is context-specific and constructed; the low five
                    // bits give n, so 0xA3 becomes [3].
                    Asn1ContextTagged tagged = new Asn1ContextTagged(tag & 0x1F);
                    tagged.Elements.AddRange(ReadAsn1Elements(value));
                    result.Add(tagged);
                }
                else
                {
                    // Any other tag, including primitive context tags such as 0x80, is kept with
                    // its value and whole encoding unparsed.
                    result.Add(new Asn1EncodedElement(tag, value, Copy(data, position, start + length - position)));
                }
                position = start + length;
            }
            return result;
        }

        private static int ReadHeader(byte[] data, int position, out int tag, out int start, out int length)
        {
            tag = data[position];
            int index = position + 1;
            // In short form, a byte below 0x80 is the length itself. In long form, its low seven
            // bits count the big-endian length bytes that follow, so 0x82 0x01 0x00 gives 256 and
            // the value starts four bytes after the tag.
            length = data[index++];
            if ((length & 0x80) != 0)
            {
                int count = length & 0x7F;
                length = 0;
                for (int i = 0; i < count; i++)
                {
                    length = (length << 8) | data[index++];
                }
            }
            start = index;
            if (start + length > data.Length)
            {
                throw new FormatException("Invalid DER length.");
            }
            return position;
        }

        private static byte[] Copy(byte[] data, int offset, int count)
        {
            byte[] result = new byte[count];
            Array.Copy(data, offset, result, 0, count);
            return result;
        }
    }
}
