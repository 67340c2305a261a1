/*
 * Builds and represents text encodings for PDF fonts. PdfEncoding is a base class whose virtual
 * members return empty defaults: no mapping, code -1, and null or 0 for bytes and strings.
 * Subclasses override these defaults, and the static factories choose which subclass to create.
 * CreateEncoding reads a binary code-to-Unicode layout from a stream, CreateFromName picks a class
 * from a PDF encoding name, and CreateFromCosObject handles a name or an encoding dictionary,
 * applying the dictionary's Differences through SetMapping.
 */
using System;
using System.IO;
using Mivoza.Pdf.Core;
using Mivoza.Pdf.Core.Cos;
using Mivoza.Pdf.NetStandard;

using EncodedByte = System.UInt16;

namespace Mivoza.Pdf.Core.Encodings
{
    public class PdfEncoding
    {
        string m_cmapName;

        /// <summary>
        /// Instantiate new instance of the type.
        /// </summary>
        public PdfEncoding()
        {
        }

        /// <summary>
        /// Expects a first line holding the CMap name, ended by '\n', followed by four-byte
        /// records. Each record holds two big-endian 16-bit values: the source code and the Unicode
        /// value. The result is a ToUnicodeCMap typed as PdfEncoding.
        /// </summary>
        public static PdfEncoding CreateEncoding(Stream stream)
        {
            ToUnicodeCMap info = new ToUnicodeCMap();

            Byte[] buffer = new Byte[32];

            int b, index = 0;
            while ((b = stream.ReadByte()) != '\n' && b != -1)
            {
                // The buffer doubles when full, so names longer than 32 bytes are still read
                // whole.
                if (index == buffer.Length)
                {
                    Array.Resize(ref buffer, buffer.Length * 2);
                }
                buffer[index++] = (Byte)b;
            }
            // The last byte before the newline is left out of the name. An empty line or an
            // immediate end of stream makes Math.Max give 0, so the name is empty.
            info.CMapName = WinAnsiEncoding.Instance.GetString(buffer, 0, Math.Max(index - 1, 0));
            int iFrom = 0;
            int iTo = 0;

            // The same buffer is reused for the records. Reading stops at the first call that
            // returns fewer than four bytes, so a trailing partial record is dropped.
            while (stream.Read(buffer, 0, 4) == 4)
            {
                // Example: the bytes 0x00 0x41 0x00 0x42 map code 65 to the string "B" (66). A
                // repeated code overwrites the earlier mapping.
                iFrom = buffer[0] * 256 + buffer[1];
                iTo = buffer[2] * 256 + buffer[3];
                info.SetMapping(iFrom, ((char)iTo).ToString());
            }

            return info;
        }

        /// <summary>
        /// Names not listed, including /WinAnsiEncoding, keep the WinAnsiEncoding instance.
        /// </summary>
        internal static PdfEncoding CreateFromName(String name)
        {
            PdfEncoding encoding = new WinAnsiEncoding();

            // Each case compares the whole name including its leading slash, and the match is
            // case-sensitive.
            switch (name)
            {
                case "/WinAnsiEncoding":
                    break;
                case "/MacRomanEncoding":
                    encoding = new MacRomanEncoding();
                    break;
                // These names all get the two-byte IdentityHEncoding encoding.
                case "/Identity-H":
                case "/UniJIS-UCS2-H":
                case "/UniJIS-UTF16-H":
                case "/UniKS-UCS2-H":
                case "/UniCNS-UCS2-H":
                case "/UniGB-UCS2-H":
                    encoding = new IdentityHEncoding();
                    break;
            }

            return encoding;
        }

        /// <summary>
        /// Accepts a name or a dictionary. Any other object, including null, yields the shared
        /// WinAnsiEncoding.Instance.
        /// </summary>
        internal static PdfEncoding CreateFromCosObject(PdfCosObject obj)
        {
            PdfEncoding encoding = WinAnsiEncoding.Instance;

            PdfCosName name = obj as PdfCosName;
            if (name != null)
            {
                encoding = CreateFromName(name.Value);
            }
            else
            {
                PdfCosDictionary dictionary = obj as PdfCosDictionary;
                if (dictionary != null)
                {
                    // A dictionary gets its own copy of the default encoding, so its Differences
                    // never change the shared WinAnsiEncoding.Instance.
                    encoding = new WinAnsiEncoding();
                    // A BaseEncoding name replaces the default with a fresh instance from
                    // CreateFromName, so the Differences below still change a private object.
                    name = dictionary[PdfNames.BaseEncoding] as PdfCosName;
                    if (name != null)
                    {
                        encoding = CreateFromName(name.Value);
                    }
                    PdfCosArray array = dictionary[PdfNames.Differences] as PdfCosArray;
                    if (array != null)
                    {
                        int pos = 0;
                        // Differences lists a starting code followed by glyph names for
                        // consecutive codes. Example: [32 /space /a 65 /A] maps codes 32, 33 and
                        // 65. Entries of other types are skipped.
                        for (int i = 0; i < array.Length; i++)
                        {
                            PdfCosNumber number = array[i] as PdfCosNumber;
                            if (number != null)
                            {
                                pos = (int)number.Value;
                            }
                            name = array[i] as PdfCosName;
                            if (name != null)
                            {
                                // Name values keep their leading slash, hence Substring(1). A bare
                                // '/' maps nothing but still advances pos. A glyph that
                                // LookupGlyphCode can't resolve yields 0, so its code maps to
                                // character 0.
                                if (name.Value.Length > 1)
                                {
                                    char c = (char)PdfAdobeGlyphList.LookupGlyphCode(name.Value.Substring(1));
                                    encoding.SetMapping(pos, c.ToString());
                                }
                                pos++;
                            }
                        }
                    }
                }
            }
            return encoding;
        }

        /// <summary>
        /// Filled from the first line that CreateEncoding reads.
        /// </summary>
        internal string CMapName
        {
            get 
            { 
                return m_cmapName; 
            }
            set 
            { 
                m_cmapName = value; 
            }
        }

        /// <summary>
        /// The base defaults below do nothing or return -1, null or 0. Callers get these results
        /// from any subclass that doesn't override them.
        /// </summary>
        internal virtual void SetMapping(int iFrom, string toString)
        {
        }

        internal virtual int GetCode(Char value)
        {
            return -1;
        }

        internal virtual char[] GetChars(int value)
        {
            return null;
        }

        internal virtual Byte[] GetBytes(string value)
        {
            return null;
        }

        internal virtual int GetBytes(string value, Byte[] toBytes)
        {
            return 0;
        }

        /// <summary>
        /// A null buffer gives null; any other buffer is decoded whole through the virtual
        /// overload.
        /// </summary>
        internal string GetString(Byte[] buffer)
        {
            if (buffer == null)
                return null;

            return GetString(buffer, 0, buffer.Length);
        }

        internal virtual string GetString(Byte[] buffer, int offset, int length)
        {
            return null;
        }

        internal virtual bool CanEncode(string toString)
        {
            return true;
        }

        /// <summary>
        /// Returns true when some character cannot be encoded by a fresh WinAnsiEncoding, that is, when
        /// GetCode returns -1. Returns false for null or when every character is found.
        /// </summary>
        internal static bool HasNonWinAnsiCharacters(string value)
        {
            if (value == null) return false;

            WinAnsiEncoding controller = new WinAnsiEncoding();

            for (int i = 0; i < value.Length; ++i)
            {
                if (controller.GetCode(value[i]) == -1) return true;
            }

            return false;
        }
    }
}
