namespace Mivoza.Pdf.Render.NetStandard
{
    /// <summary>
    /// A TrueType program standing in for a font of another kind; its codes are looked up the way
    /// that kind's are.
    /// </summary>
    internal abstract class SubstituteTrueTypeProgram : TrueTypeFontProgram
    {
        private FontProgramKind kind;

        protected SubstituteTrueTypeProgram(FontProgramKind kind)
        {
            this.kind = kind;
        }

        /// <summary>
        /// Kind of font the program stands in for.
        /// </summary>
        internal FontProgramKind SubstitutedKind
        {
            get { return kind; }
        }
    }
}
