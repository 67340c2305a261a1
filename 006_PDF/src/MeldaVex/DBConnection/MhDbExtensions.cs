using System.Data;
using System.IO;
using System.Text;
using System.Text.RegularExpressions;

namespace MeldaVex.DBConnection
{
    /// <summary>
    /// Extension methods of the database layer.
    /// </summary>
    public static class MhDbExtensions
    {
        /// <summary>
        /// Reads a whole blob column.
        /// </summary>
        public static byte[] GetBlob(this IDataReader reader, int index)
        {
            var value = reader.GetValue(index);
            if (value is byte[] bytes)
                return bytes;
            if (value is string str)
                return str.StringToByteArray();
            using (var ms = new MemoryStream())
            {
                var buffer = new byte[8192];
                long offset = 0;
                long read;
                while ((read = reader.GetBytes(index, offset, buffer, 0, buffer.Length)) > 0)
                {
                    ms.Write(buffer, 0, (int)read);
                    offset += read;
                }
                return ms.ToArray();
            }
        }

        /// <summary>
        /// The text's bytes in the database's character set (ISO 8859-1).
        /// </summary>
        public static byte[] StringToByteArray(this string str)
        {
            return str == null ? null : Encoding.GetEncoding("ISO-8859-1").GetBytes(str);
        }

        /// <summary>
        /// Turns a mask with * and ? into a regular expression that matches the whole text.
        /// </summary>
        public static string WildCardToRegular(this string value)
        {
            return "^" + Regex.Escape(value).Replace("\\?", ".").Replace("\\*", ".*") + "$";
        }
    }
}
