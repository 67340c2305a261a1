using System.IO;
using Mivoza.Pdf.NetStandard;

namespace Mivoza.Pdf.Core
{
    /// <summary>
    /// Writes the parts of a PDF file that are not objects: header, cross-reference lines,
    /// trailer keywords.
    /// </summary>
    internal static class FileWriter
    {
        /// <summary>
        /// Writes "%PDF-version" and a comment line of bytes above 127 that marks the file as
        /// binary.
        /// </summary>
        internal static void WriteFileHeader(Stream stream, string version)
        {
            WriteString(stream, "%PDF-" + version + "\n");
            byte[] binary = { (byte)'%', 0xE2, 0xE3, 0xCF, 0xD3, (byte)'\n' };
            stream.Write(binary, 0, binary.Length);
        }

        internal static void WriteString(Stream stream, string text)
        {
            PdfTokenWriter.WriteString(stream, text);
        }

        internal static void WriteNumbers(Stream stream, double[] values)
        {
            PdfTokenWriter.WriteNumbers(stream, values);
        }
    }
}
