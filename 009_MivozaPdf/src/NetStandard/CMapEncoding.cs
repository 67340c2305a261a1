/*
 * Base class for the CMap-based encodings IdentityHEncoding, ToUnicodeCMap and UnicodeMapEncoding.
 * Each override returns the same empty results as PdfEncoding: mappings are dropped, GetCode gives
 * -1, and the byte and string conversions give null or 0. The subclasses supply the working
 * members.
 */
using System;
using Mivoza.Pdf.Core;
using Mivoza.Pdf.Core.Cos;
using Mivoza.Pdf.Core.Encodings;

namespace Mivoza.Pdf.NetStandard
{
    /// <summary>
    /// Encapsulates a Reference CMap.
    /// </summary>
    internal class CMapEncoding : PdfEncoding
    {
        public CMapEncoding()
        {
        }

        internal override void SetMapping(int range, string value)
        {
        }

        internal override int GetCode(char value)
        {
            return -1;
        }

        internal override char[] GetChars(int value)
        {
            return null;
        }

        internal override Byte[] GetBytes(string toBytes)
        {
            return null;
        }

        internal override int GetBytes(string toBytes, Byte[] checkType)
        {
            return 0;
        }

        internal override string GetString(Byte[] buffer, int offset, int length)
        {
            return null;
        }
    }
}
