using System.Collections.Generic;
using System.IO;
using System.Text;

namespace LorleVel
{
    /// <summary>
    /// Text file helpers.
    /// </summary>
    public static class CyneVan
    {
        /// <summary>
        /// The lines of the file, read with the given encoding (null: UTF-8, or the encoding its
        /// byte order mark names).
        /// </summary>
        public static List<string> ReadToList(FileInfo file, Encoding encoding)
        {
            return new List<string>(File.ReadAllLines(file.FullName, encoding ?? Encoding.UTF8));
        }

        /// <summary>
        /// Writes the text to the file, replacing it (default encoding UTF-8).
        /// </summary>
        public static void SaveToFile(string text, string fileName, Encoding encoding = null)
        {
            File.WriteAllText(fileName, text, encoding ?? Encoding.UTF8);
        }
    }
}
