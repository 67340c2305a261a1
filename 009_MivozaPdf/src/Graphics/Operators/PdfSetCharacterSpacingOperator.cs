/*
 * Holds the extra spacing applied between glyphs, and writes it as the single operand of the
 * character spacing keyword.
 */
using System.IO;
using Mivoza.Pdf.NetStandard;

namespace Mivoza.Pdf.Graphics.Operators
{
    public class PdfSetCharacterSpacingOperator : PdfContentStreamOperator
    {
        private double spacing;
        public PdfSetCharacterSpacingOperator()
          : base(PdfContentStreamOperatorType.SetCharacterSpacing)
        {
        }
        public PdfSetCharacterSpacingOperator(double characterSpacing)
          : base(PdfContentStreamOperatorType.SetCharacterSpacing)
        {
            spacing = characterSpacing;
        }
        public double CharacterSpacing
        {
            get
            {
                return spacing;
            }
            set
            {
                spacing = value;
            }
        }
        internal override void WriteTo(Stream stream)
        {
            // Writes one number only. For example, 0.5 before the keyword adds half a unit after
            // each glyph, and the 0 left by the parameterless constructor means no extra spacing.
            PdfTokenWriter.WriteNumbers(stream, new double[1] { spacing });
            base.WriteTo(stream);
        }
    }
}
