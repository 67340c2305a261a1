namespace Mivoza.Pdf.Core.Security
{
    /// <summary>
    /// String conversions of the security handlers.
    /// </summary>
    internal static class StringUtils
    {
        internal static class Bytes
        {
            /// <summary>
            /// One byte per character (the low 8 bits), as passwords of the RC4 and AES-128
            /// handlers are taken.
            /// </summary>
            internal static byte[] FromString(string text)
            {
                byte[] bytes = new byte[text.Length];
                for (int i = 0; i < text.Length; i++)
                {
                    bytes[i] = (byte)text[i];
                }
                return bytes;
            }
        }
    }
}
