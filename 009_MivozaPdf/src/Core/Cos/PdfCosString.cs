/*
 * Holds a PDF string as text, as raw bytes, or both, and writes it as a literal string in
 * parentheses. Setting Value discards any raw bytes. On save the raw bytes, when present, take the
 * place of the text encoded by PdfStringHelper.EncodeTextString. The chosen bytes are then passed
 * through the security handler under the given object number and escaped into the literal. Copy
 * duplicates the byte array, and IsLogicalMatch compares both text and bytes.
 */
using System;
using System.ComponentModel;
using System.Linq;
using Mivoza.Pdf.NetStandard;

#pragma warning disable 1591
namespace Mivoza.Pdf.Core.Cos
{
    public class PdfCosString : PdfCosObject
    {
        string text;
        byte[] bytes;

        public PdfCosString() : base()
        {
            objectType = PdfCosObjectType.String;
        }

        public PdfCosString(string value) : this()
        {
            text = value;
        }

        /// <summary>
        /// The byte constructor leaves the text null, so Value and ToString return null for a
        /// string built from bytes alone.
        /// </summary>
        internal PdfCosString(byte[] data) : this()
        {
            bytes = data;
        }
        /// <summary>
        /// Gets or sets string.
        /// </summary>
        public string Value
        {
            get
            {
                return text;
            }
            set
            {
                text = value;
                // Clearing the bytes makes Save encode the new text instead of writing the old raw
                // bytes.
                bytes = null;
            }
        }

        
        [EditorBrowsable(EditorBrowsableState.Never)]
        /// <summary>
        /// Gets bytes that represent string.
        /// </summary>
        public byte[] BinaryValue
        {
            get
            {
                return bytes;
            }
            // This setter leaves the text as it is, so both can be set at once, and the bytes then
            // win on save.
            internal set
            {
                bytes = value;
            }
        }

        public override string ToString()
        {
            return text;
        }

        internal override void Save(SaveContext saveContext, long objectNumber)
        {

            // The text is encoded first and then replaced by the raw bytes whenever they exist.
            byte[] buffer = PdfStringHelper.EncodeTextString(text);

            if (bytes != null)
            {
                buffer = bytes;
            }

            if (buffer != null)
            {
                // Encryption uses objectNumber with generation 0, and the encrypted bytes, not the
                // originals, are what get escaped.
                buffer = saveContext.SecurityHandler.EncryptData(buffer, (int)objectNumber, 0);
            }

            WriteLiteral(saveContext.Stream, buffer);
        }

        internal void WriteLiteral(System.IO.Stream output, byte[] data)
        {
            output.WriteByte((byte)'(');

            // Null data writes the empty literal "()".
            if (data != null)
            {
                // Only the eight bytes below are escaped with a backslash, and every other byte,
                // including zero and non-ASCII values, is written unchanged. For example, the
                // bytes of a(b become (a\(b).
                for (int i = 0; i < data.Length; i++)
                {
                    if (data[i] == 0x0A) // line feed
                    {
                        output.WriteByte((byte)'\\');
                        output.WriteByte((byte)'n');
                    }
                    else if (data[i] == 0x0D) // carriage return
                    {
                        output.WriteByte((byte)'\\');
                        output.WriteByte((byte)'r');
                    }
                    else if (data[i] == 0x09) // horizontal tab
                    {
                        output.WriteByte((byte)'\\');
                        output.WriteByte((byte)'t');
                    }
                    else if (data[i] == 0x08) // backspace
                    {
                        output.WriteByte((byte)'\\');
                        output.WriteByte((byte)'b');
                    }
                    else if (data[i] == 0x0C) // form feed
                    {
                        output.WriteByte((byte)'\\');
                        output.WriteByte((byte)'f');
                    }
                    else if (data[i] == 0x5C) // reverse solidus
                    {
                        output.WriteByte((byte)'\\');
                        output.WriteByte((byte)'\\');
                    }
                    else if (data[i] == 0x28) // left parenthesis
                    {
                        output.WriteByte((byte)'\\');
                        output.WriteByte((byte)'(');
                    }
                    else if (data[i] == 0x29) // right parenthesis
                    {
                        output.WriteByte((byte)'\\');
                        output.WriteByte((byte)')');
                    }
                    else
                    {
                        output.WriteByte(data[i]);
                    }
                }
            }

            output.WriteByte((byte)')');
        }

        protected internal override bool IsLogicalMatch(PdfCosObject objectToMatch)
        {
            // Byte arrays match when both are null, are the same array, or hold the same sequence.
            // A null array never matches a non-null one, even when the text agrees.
            PdfCosString name = objectToMatch as PdfCosString;
            if (name == null)
                return false;

            // Both the text and the raw bytes are compared.
            return name.Value == Value
                && (name.bytes == bytes || (name.bytes != null && bytes != null && name.bytes.SequenceEqual(bytes)));
        }

        internal override PdfCosObject Copy()
        {
            // The copy keeps the text and its own copy of any raw bytes.
            PdfCosString copy = new PdfCosString(text);
            // Cloning keeps later changes to either object's byte array from reaching the other.
            copy.bytes = bytes == null ? null : (byte[])bytes.Clone();
            return copy;
        }
    }
}
