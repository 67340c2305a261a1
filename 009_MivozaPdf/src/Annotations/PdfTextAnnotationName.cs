namespace Mivoza.Pdf.Annotations
{
    /// <summary>
    /// Specifies the name of the text annotation.
    /// </summary>
    public class PdfTextAnnotationName
    {
        /// <summary>
        /// Specifies the comment text annotation.
        /// </summary>
        public const string Comment = "Comment";
        /// <summary>
        /// Specifies the check mark text annotation.
        /// </summary>
        public const string Check = "Check";
        /// <summary>
        /// Specifies the circle text annotation.
        /// </summary>
        public const string Circle = "Circle";
        /// <summary>
        /// Specifies the cross text annotation.
        /// </summary>
        public const string Cross = "Cross";
        /// <summary>
        /// Specifies the help text annotation.
        /// </summary>
        public const string Help = "Help";
        /// <summary>
        /// Specifies the insert text annotation.
        /// </summary>
        public const string Insert = "Insert";
        /// <summary>
        /// Specifies the key text annotation.
        /// </summary>
        public const string Key = "Key";
        /// <summary>
        /// Specifies the new paragraph text annotation.
        /// </summary>
        public const string NewParagraph = "NewParagraph";
        /// <summary>
        /// Specifies the note text annotation.
        /// </summary>
        public const string Note = "Note";
        /// <summary>
        /// Specifies the paragraph text annotation.
        /// </summary>
        public const string Paragraph = "Paragraph";
        /// <summary>
        /// Specifies the right arrow text annotation.
        /// </summary>
        public const string RightArrow = "RightArrow";
        /// <summary>
        /// Specifies the right pointer text annotation.
        /// </summary>
        public const string RightPointer = "RightPointer";
        /// <summary>
        /// Specifies the star text annotation.
        /// </summary>
        public const string Star = "Star";
        /// <summary>
        /// Specifies the up arrow text annotation.
        /// </summary>
        public const string UpArrow = "UpArrow";
        /// <summary>
        /// Specifies the up left arrow text annotation.
        /// </summary>
        public const string UpLeftArrow = "UpLeftArrow";

        /// <summary>
        /// Returns true only when the name exactly matches one of the fifteen icon names above. The
        /// comparison is ordinal and case-sensitive, so "note" or "Note " is rejected. A null or
        /// empty name also returns false.
        /// </summary>
        internal static bool IsKnownName(string name)
        {
            // Keep this list in step with the constants above. A new constant that is not added
            // here will never be accepted as a known name.
            return (name == Comment) ||
                (name == Check) ||
                (name == Circle) ||
                (name == Cross) ||
                (name == Help) ||
                (name == Insert) ||
                (name == Key) ||
                (name == NewParagraph) ||
                (name == Note) ||
                (name == Paragraph) ||
                (name == RightArrow) ||
                (name == RightPointer) ||
                (name == Star) ||
                (name == UpArrow) ||
                (name == UpLeftArrow);
        }
    }
}
