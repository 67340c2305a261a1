namespace Mivoza.Pdf.NetStandard
{
    /// <summary>
    /// Version strings kept as constants.
    /// </summary>
    internal class LineInfo
    {
        internal const string variableMap = "8.3.3.1";

        private const string shortVersion = "8.3.3";

        internal const string idInitialized = "8.3.3";
    }
}
