/*
 * A text block that carries one extra character alongside its text and keeps it when the block is
 * copied or split.
 */
using Mivoza.Pdf.Graphics.FormattedContent;

namespace Mivoza.Pdf.NetStandard
{
    internal class ContextInvoker : PdfFormattedTextBlock
    {
        private char character;

        internal ContextInvoker()
            : base("")
        {
        }

        internal ContextInvoker(string text)
            : base(text)
        {
        }

        internal ContextInvoker(string text, Graphics.PdfFont font)
            : base(text, font)
        {
        }

        internal ContextInvoker(ContextInvoker source)
            : base(source)
        {
            // Copying the character keeps it on copies and on pieces made by CopyPiece.
            this.character = source.character;
        }

        internal char SelectAssembly
        {
            get { return character; }
            set { character = value; }
        }

        internal override PdfFormattedTextBlock CopyPiece(int start, int length)
        {
            // For text "Hello", start 1 and length 3 give "ell".
            var subText = Text.Substring(start, length);
            // The piece starts as a copy of this block, character included, and then takes the
            // sliced text.
            return new ContextInvoker(this) { Text = subText };
        }
    }
}
