namespace Mivoza.Pdf.Rendering
{
    /// <summary>
    /// What rendering does with damaged page content.
    /// </summary>
    public enum XfaErrorHandling
    {
        /// <summary>
        /// Rendering stops quietly and the result so far is kept.
        /// </summary>
        Ignore,
        /// <summary>
        /// The content error is thrown to the caller.
        /// </summary>
        Throw
    }
}
