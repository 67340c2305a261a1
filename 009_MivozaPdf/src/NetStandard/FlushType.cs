namespace Mivoza.Pdf.NetStandard
{
    /// <summary>
    /// Flush mode of a flate codec call: None takes more input later, Finish finishes the data.
    /// </summary>
    internal enum FlushType
    {
        None = 0,
        Finish = 4,
    }
}
