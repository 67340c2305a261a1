/*
 * Holds the two sound icon names as constants and reports whether a string is exactly one of them,
 * compared case-sensitively.
 */
namespace Mivoza.Pdf.Annotations
{
    /// <summary>
    /// PdfSoundAnnotationName.
    /// </summary>
    public class PdfSoundAnnotationName
    {
        /// <summary>
        ///  Speaker.
        /// </summary>
        public const string Speaker = "Speaker";

        /// <summary>
        /// Microphone.
        /// </summary>
        public const string Microphone = "Microphone";

        internal static bool IsKnownName(string v)
        {
            return v == Speaker || v == Microphone;
        }
    }
}
